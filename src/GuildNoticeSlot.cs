/*
 * Animates one notice line after Init. Each frame it eases the label toward a y position set by
 * its slot index and shrinks it when it is not the newest. Once its display time runs out, it
 * fades and then marks itself dead. GuildNotice sets slotIndex and despawns the slot when IsAlive
 * turns false, and all timings and distances come from the shared GuildNoticeData.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/GuildOccupy/GuildNoticeSlot")]
public class GuildNoticeSlot : MonoBehaviour
{
	public UILabel			_notice					= null;	// 공지 텍스트.
	public UISprite			_bg						= null;	// 배경.
	private float			_deltaTime				= 0;    // 델타타임
	private float			_scaleDeltaTime			= 0;    // 스케일 델타 시간.
	private float			_deleteDeltaTime		= 0;    // 삭제 델타 시간.
	private E_NS_LIFE_STATE	_state					= 0;    // 슬롯 상태.
	private GuildNoticeData	_noticeData				= null; // 공지 데이터.
	private int				_slotIndex				= 0;    // 슬롯 인덱스.
	private Transform		_cachedTransform		= null; // 캐쉬 트렌스폼.
	private float			_duration				= 0;    // 듀레이션.
	private E_GNOTICE_TYPE	_type					= 0;    // 공지 타입.


	/// <summary>
	/// Changing the index restarts the position easing toward the new target; setting the same
	/// value keeps the progress made so far.
	/// </summary>
	public int slotIndex
	{
		get	    { return _slotIndex; }
		set
		{
			if (_slotIndex != value)
			{
				_deltaTime = 0;
			}
			_slotIndex = value;
		}
	}
	
	/// <summary>
	/// Pooled slots are reused, so alpha, position, scale, counters and state are all reset here.
	/// </summary>
	public void Init(GuildNoticeData a_noticeData, string a_notice, E_GNOTICE_TYPE a_type)
	{
		_noticeData   = a_noticeData;
        _notice.color = new Color(_notice.color.r, _notice.color.g, _notice.color.b, 1);
        _notice.text  = a_notice;
		_notice.gameObject.SetActive(true);

		_cachedTransform = _notice.gameObject.transform;
		_cachedTransform.localPosition = Vector3.zero;
		_cachedTransform.localScale = Vector3.one ;

		_duration             = a_noticeData._duration;
		_state                = E_NS_LIFE_STATE.eNS_ALIVE;

		_deltaTime            = 0;
		_scaleDeltaTime       = 0;
		_slotIndex            = 0;
		_deleteDeltaTime      = 0;
		_type = a_type;
		if(a_type ==  E_GNOTICE_TYPE.eNT_NORMAL)
		{
			_bg.gameObject.SetActive(true);
			_bg.color = new Color(_bg.color.r, _bg.color.g, _bg.color.b, 1);
			_bg.cachedTransform.localScale = new Vector3(1,1,1);
		}
    }

    void Update()
    {
        _deltaTime += Time.deltaTime;
        // Lerp starts from the current y each frame and its factor is clamped to 1, so the label
        // eases in and lands on the target once _rollingDuration has passed. With _rollingDistance
        // at 30 and slotIndex 2, the target is y 60.
        var tmpLocalPosition = Mathf.Lerp(_cachedTransform.localPosition.y, (_noticeData._rollingDistance * slotIndex), (_deltaTime / _noticeData._rollingDuration));
        _cachedTransform.SetLocalPositionY(tmpLocalPosition);

        _scaleDeltaTime += Time.deltaTime;
        // The newest notice keeps scale 1; older ones move toward _scale over _scaleDuration.
        var tmpScale = Mathf.Lerp(1, (slotIndex == 0? 1: _noticeData._scale), (_scaleDeltaTime / _noticeData._scaleDuration));
        _cachedTransform.SetLocalScaleXY(tmpScale, tmpScale);
        
        _duration -= Time.deltaTime;

        if(_duration <= 0)
        {
            _deleteDeltaTime += Time.deltaTime;
            var alpha = Mathf.Lerp(1, 0, _deleteDeltaTime / _noticeData._deleteTime);

            _notice.color = new Color(_notice.color.r, _notice.color.g, _notice.color.b, alpha);
            if(_type == E_GNOTICE_TYPE.eNT_NORMAL)
            {
                _bg.color = new Color(_bg.color.r, _bg.color.g, _bg.color.b, alpha);
            }
			// After _deleteTime of fading, the slot reports dead so its owner can despawn it.
			if(_deleteDeltaTime >= _noticeData._deleteTime)
			{
				_state = E_NS_LIFE_STATE.eNS_DEAD;
			}
        }
    }

    public bool IsAlive()
    {
        return _state == E_NS_LIFE_STATE.eNS_ALIVE;
    }
}
