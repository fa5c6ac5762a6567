/*
 * A level gimmick placed at a point with a radius. Init stores its regen data, resets state and
 * places it, choosing a spawn point when no position is set. Each Update counts its lifetime
 * toward lifeTime and then starts the destroy coroutine, and steps the radius through rangeList
 * while scaling the effect to match. IsInRange tests the local player's AI, or its active shadow,
 * against that radius. Subclasses override the virtual steps, and the DESTROY state stops all of
 * them.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/Level/Gimmick")]
public class Gimmick : MonoBehaviour
{
    public enum GIMMICK_STATE
    {
        START = 0,
        START_END,
        HIT,
        DESTROY,
    }

    public GimmickRegenData _data;
    public GameObject gimmickObj_;
    public CustomEffectComponent _effect;

    protected GIMMICK_STATE state = GIMMICK_STATE.START;
    protected bool isAudioPlayed_ = false;
    /// <summary>
    /// Seconds alive, compared with _data.lifeTime in UpdateDestroy.
    /// </summary>
    protected float _deltaTime;

    protected CommonBuff _commonBuff;
    protected BuffData _buffData = null;

    /// <summary>
    /// Time spent in the current rangeList segment; _rangeSettingIndex is the segment's start
    /// entry.
    /// </summary>
    protected float _rangeSettingDeltaTime = 0f;

    protected bool _rangeSettingEnd = false;
    protected int _rangeSettingIndex = 0;

    /// <summary>
    /// _data is assigned before Reset and CreateGimmick because CreateGimmick reads it.
    /// </summary>
    public virtual void Init(GimmickRegenData data)
    {
        _data = data;

        Reset();

        CreateGimmick();
    }
    public virtual void CreateGimmick()
    {
        // A zero position means unset, so a gimmick meant to sit exactly at the world origin is
        // moved to a chosen point.
        if (_data.pos.sqrMagnitude <= 0f)
        {
            _data.pos = GetGimmickRegenPoint();
        }
    }
    /// <summary>
    /// Compares squared 3D distance with squared range. Example: range 3 and an AI 2.5 away give
    /// 6.25 &lt; 9, so it is in range. Returns false once destroyed, or when there is no AI or it
    /// is dead.
    /// </summary>
    public virtual bool IsInRange(AI ai = null)
    {
        if (state == GIMMICK_STATE.DESTROY)
        {
            return false;
        }

        if (ai == null)
        {
            ai = GetMyPlayerAI();
        }

        if (ai == null || ai.IsDead())
        {
            return false;
        }

        if (null != ai)
        {
            return (_data.pos - ai.GetPosition()).sqrMagnitude < _data.range * _data.range;
        }

        return false;
    }

    /// <summary>
    /// The running coroutine is stopped first so destruction doesn't run twice; stopping by name
    /// needs the string-started form.
    /// </summary>
    public virtual void OnForceDestroy()
    {
        if (state != GIMMICK_STATE.DESTROY)
        {
            StopCoroutine("DestroyGimmick");
            StartCoroutine("DestroyGimmick");
        }
    }

    protected virtual void Awake()
    {
    }
    protected virtual void Reset()
    {
        state = GIMMICK_STATE.START;
        isAudioPlayed_ = false;
        _deltaTime = 0f;
        _buffData = null;

        _rangeSettingDeltaTime = 0f;

        _rangeSettingEnd = false;
        _rangeSettingIndex = 0;
    }

    protected virtual void Update()
    {
        UpdateDestroy();
        UpdateRangeList();
    }

    /// <summary>
    /// The prefab's rotation becomes the local rotation under this gimmick, at its local origin.
    /// </summary>
    protected GameObject CreateObject(GameObject prefab)
    {
        GameObject go = Spawner.Spawn(prefab, Vector3.zero, Quaternion.identity);

        go.transform.parent = this.transform;

        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = prefab.transform.rotation;
        go.transform.localScale = prefab.transform.localScale;
        return go;
    }

    /// <summary>
    /// The base point is the stored position for bosses or the player position otherwise; with a
    /// startPoint it is the stored position at player height. Random placement retries until a
    /// candidate lies inside the map box, on the GROUND navmesh and farther from a wall than the
    /// allowance, which starts at 1.5 and shrinks 0.1 per try.
    /// </summary>
    protected Vector3 GetGimmickRegenPoint()
    {
        GameObject myPlayer = LevelManager.instance.GetMyPlayer();
        Vector3 playerPos = myPlayer.transform.position;

        Vector3 position;

        if (_data.startPoint == null)
        {
            if (_data.isBoss)
            {
                position = _data.pos;
            }
            else
            {
                position = playerPos;
            }
        }
        else
        {
            position = _data.pos;

            position.y = playerPos.y;
        }

        Vector3 resultPos;
        
        if (_data.isRandom)
        {
            NavMeshHit hit;
            float _mustDistFromWall = 1.5f;
            bool posNearWall = true;
            do
            {
                // A distance of 0 means anywhere in the manager's range box; otherwise the point
                // falls inside a disc of that radius around the base point.
                if (_data.distance == 0f)
                {
                    resultPos = GetRandomPosition();
                }
                else
                {
                    resultPos = GetRandomPosition(position, _data.distance);
                }

                resultPos.y = playerPos.y;

                //벽과 얼마나 가까이에 젠되는지 체크
                if (NavMesh.FindClosestEdge(resultPos, out hit, -1))
                {
                    if ((resultPos - hit.position).sqrMagnitude > _mustDistFromWall * _mustDistFromWall)
                        posNearWall = false;
                    else
                        posNearWall = true;
                }
                _mustDistFromWall -= 0.1f;

            }
            while (_mustDistFromWall > 0f && (!IsInMapSize(resultPos)
                  || !NavMesh.SamplePosition(resultPos, out hit, 0f, (int)Locomotion.LocomotionType.GROUND) || posNearWall));

            // Once the wall allowance is used up, the base point is used instead of the last
            // candidate.
            if (_mustDistFromWall <= 0f)
            {
                resultPos = position;
            }
        }
        else
        {
            resultPos = position;
        }

        return resultPos;
    }

    /// <summary>
    /// When the player's Shadow2 or Shadow3 summon is active, range checks follow that shadow
    /// instead.
    /// </summary>
    protected AI GetMyPlayerAI()
    {
        AI ai = LevelManager.instance.GetMyPlayerAI();
        if (null != ai && null != ai.shadowAI && ai.shadowAI.cachedRootGameObject.activeInHierarchy)
        {
            if (ai.shadowAI.summonType == SummonType.Shadow2 || ai.shadowAI.summonType == SummonType.Shadow3)
            {
                ai = ai.shadowAI;
            }
        }
        return ai;
    }

    protected virtual void UpdateDestroy()
    {
        if (state != GIMMICK_STATE.DESTROY)
        {
            // A lifeTime of -1 means the gimmick never expires. DestroyGimmick sets DESTROY before
            // its first yield, so it starts only once.
            if (_data.lifeTime != -1)
            {
                _deltaTime += Time.deltaTime;

                if (_deltaTime > _data.lifeTime)
                {
                    StartCoroutine("DestroyGimmick");
                }
            }           
        }
    }
    /// <summary>
    /// A single entry sets the range once. With more entries, rangesettime is split into Count - 1
    /// slices: for [1, 3, 2] and 2 s, each slice lasts 1 s, so at 0.5 s the range is 2.
    /// </summary>
    protected virtual void UpdateRangeList()
    {
        if (_rangeSettingEnd)
            return;

        if(_data.rangeList != null && _data.rangeList.Count > 0)
        {
            if(_data.rangeList.Count == 1)
            {
                _data.range = _data.rangeList[0];
                UpdateRange();
                _rangeSettingEnd = true;
            }
            else
            {
                float sliceTime = _data.rangesettime / ((float)_data.rangeList.Count - 1f);
                if (_rangeSettingDeltaTime > sliceTime)
                {
                    _rangeSettingIndex += 1;
                    _rangeSettingDeltaTime = 0f;
                }

                _rangeSettingDeltaTime += Time.deltaTime;

                int nextIndex = _rangeSettingIndex + 1;
                if (nextIndex >= _data.rangeList.Count)
                {
                    _rangeSettingEnd = true;
                }
                else
                {

                    _data.range = Mathf.Lerp(_data.rangeList[_rangeSettingIndex], _data.rangeList[nextIndex], _rangeSettingDeltaTime / sliceTime);

                    UpdateRange();
                }
            }
        }
    }

    protected virtual void UpdateRange()
    {
        if (_effect != null)
        {
            // The effect's scale equals the radius on all three axes.
            _effect.transform.localScale = new Vector3(_data.range, _data.range, _data.range);
        }
    }
    /// <summary>
    /// The gimmick deregisters and is marked DESTROY before the 0.1 s wait, so range checks stop at
    /// once; the GameObject is destroyed after the wait.
    /// </summary>
    protected virtual IEnumerator DestroyGimmick()
    {
        WaitForSeconds deadDelay = new WaitForSeconds(0.1f);

        _deltaTime = 0f;

        GimmickManager.instance.DestroyGimmick(this);

        state = GIMMICK_STATE.DESTROY;

        yield return deadDelay;

        Destroy(gameObject);
    }

    private Vector3 GetRandomPosition()
    {
        float x = 0, z = 0;

        x = Random.Range(GimmickManager.instance.gimmickRange_.minX, GimmickManager.instance.gimmickRange_.maxX);
        z = Random.Range(GimmickManager.instance.gimmickRange_.minZ, GimmickManager.instance.gimmickRange_.maxZ);

        return new Vector3(x, 0f, z);
    }

    private Vector3 GetRandomPosition(Vector3 pos_, float dist_)
    {
        Vector3 pos = Vector3.zero;

        // The unit-circle sample is mapped onto the XZ plane; the caller later replaces y with the
        // player's height.
        Vector2 rand2D = Random.insideUnitCircle;
        pos = new Vector3(rand2D.x, 0f, rand2D.y);

        return pos_ + pos * dist_;
    }

    /// <summary>
    /// Bounds are inclusive and checked on X and Z only.
    /// </summary>
    private bool IsInMapSize(Vector3 pos)
    {
        return pos.x >= GimmickManager.instance.gimmickRange_.minX
               && pos.x <= GimmickManager.instance.gimmickRange_.maxX
               && pos.z >= GimmickManager.instance.gimmickRange_.minZ
               && pos.z <= GimmickManager.instance.gimmickRange_.maxZ;
    }
}
