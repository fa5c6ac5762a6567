/*
 * Shows magic-book alarms in at most _showCount on-screen slots and queues the rest. SetAlarm
 * places an alarm in the first empty slot, spawning its object from a pool named after the prefab,
 * or appends it to _stackList when every slot is taken. Each slot calls Destroy with its index
 * when its hide animation ends. Destroy returns a finished slot to the pool and then feeds the
 * oldest queued alarm back into SetAlarm. Disabling clears the queue, despawns the pool's objects
 * and drops the slot array.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Holds the magic book index of an alarm waiting for a free slot.
/// </summary>
public class MagicBookAlarmData
{
    private int _magicBookIndex;

    public MagicBookAlarmData(int a_magicBookIndex)
    {
        magicBookIndex = a_magicBookIndex;
    }

    public int magicBookIndex
    {
        get { return _magicBookIndex; }
        set { _magicBookIndex = value; }
    }
}

[AddComponentMenu("Script/UI/newLobby/GuildOccupy/GuildMagicBookAlarm")]
public class GuildMagicBookAlarm : MonoBehaviour
{
    public GameObject               _prefab							= null;     // 슬롯 셋팅 프리팹.
    public bool                     _test							    = false;    // 테스틍.
    private GuildMagicBookAlarmSlot[] _storage                          = null;     // 실제 사용하는곳.
    private List<MagicBookAlarmData> _stackList                         = new List<MagicBookAlarmData>();   // 스텍 쌓아놓을.

    public int                      _showCount			            = 2;        // 보여질 목록 카운트.
    public int                      _offSetY			                = -50;      // y 오프셋.
    public float                    _delayTime							= 0.5f;     // 딜레이 타임.

    public void Awake()
    {
        // The pool must exist before SetAlarm or OnDisable look it up by the prefab name.
        PoolManager.Pools.Create(_prefab.name, gameObject);
    }

    void OnDisable()
    {
        _stackList.Clear();
        PoolManager.Pools[_prefab.name].DespawnAll();
        _storage = null;
    }

    public void SetAlarm(int a_magicBookIndex)
    {
        // The slot array is created on first use, and again after OnDisable sets it to null.
        if(_storage == null)
        {
            _storage = new GuildMagicBookAlarmSlot[_showCount];
        }

        #region EMPTY SLOT
        int iEmptyIndex = -1;
        for(int i = 0; i < _storage.Length; ++i)
        {
            GuildMagicBookAlarmSlot alarmSlot = _storage[i];
            if(null == alarmSlot)
            {
                iEmptyIndex = i;
                break;
            }
        }
        #endregion

        #region SLOT EXEC
        // 안 비워져있으면스텍 쌓기.
        if(iEmptyIndex == -1)
        {
            MagicBookAlarmData aleramData = new MagicBookAlarmData(a_magicBookIndex);
            _stackList.Add(aleramData);
        }
        else
        {
            GameObject spawnObject = PoolManager.Pools[_prefab.name].Spawn(_prefab).gameObject;
            GuildMagicBookAlarmSlot tmpSlot = spawnObject.GetComponent<GuildMagicBookAlarmSlot>();
            tmpSlot.gameObject.SetActive(true);
            // Slots stack by index: with _offSetY at -50, slot 1 sits at y -50.
            tmpSlot.gameObject.transform.localPosition = new Vector3(0, _offSetY * iEmptyIndex, 0);
            tmpSlot.gameObject.transform.localScale = Vector3.one;
            
            // 초기화.
            tmpSlot.Init(iEmptyIndex, a_magicBookIndex, _delayTime, Destroy);
            // 시작.
            tmpSlot.StartPosition();

            _storage[iEmptyIndex] = new GuildMagicBookAlarmSlot();
            _storage[iEmptyIndex] = tmpSlot;
        }
        #endregion
    }

    /// <summary>
    /// A slot is freed only when it exists and reports it is no longer live. The queued alarm is
    /// retried even if no slot was freed; SetAlarm then queues it again at the back before the
    /// front entry is removed, so the queue order rotates.
    /// </summary>
    public void Destroy(int a_slotIndex)
    {
        if(_storage != null)
        {
            GuildMagicBookAlarmSlot aleramSlot = _storage[a_slotIndex];
            if ((null != aleramSlot) && !aleramSlot.isLive)
            {
                PoolManager.Pools[_prefab.name].Despawn(aleramSlot.transform);
                _storage[a_slotIndex] = null;
            }
        }

        if(_stackList.Count > 0)
        {
            MagicBookAlarmData data = _stackList[0];
            SetAlarm(data.magicBookIndex);
            _stackList.Remove(data);
        }
    }
}
