/*
 * Keeps a short list of pooled notice slots, with the newest at index 0. SetNotice spawns and
 * initializes a slot, inserts it at the front and despawns the oldest once the list exceeds
 * _noticeData._noticeCount. Each frame, normal notices only have dead slots removed, while other
 * types first give every slot its current list index so GuildNoticeSlot can slide and shrink it
 * into place. The list is created in Start, so SetNotice must not run before Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;

[System.Serializable]
public class GuildNoticeData
{
	public float           _duration				= 0;                    // 보여지는 시간.
	public float           _rollingDuration			= 0;		            // 이동 시간.
    public float           _rollingDistance			= 0;		            // 이동거리.
    public int             _noticeCount			= 2;		            // 보여지는 카운트.
	public float		   _scale					= 0;                    // 가지고있는 공지들 크기.
	public float		   _scaleDuration			= 0;		            // 줄기는 시간.
	public float			_deleteTime				= 0;					// 삭제 시간.
}


[AddComponentMenu("Script/UI/newLobby/GuildOccupy/GuildNotice")]
public class GuildNotice :  MonoBehaviour
{
	public GameObject		    _prefab			                = null;     // 프리팹.
	public E_GNOTICE_TYPE	    _noticeType;                    // 공지 타입.
	public GuildNoticeData	    _noticeData		                = null;     // 공지 데이터.
	public bool				    _test			                = false;    // 테스트 여부.
	private readonly string		_poolName		                = "GuildNoticeSlot"; // 푸울 이름.
	
	private List<GuildNoticeSlot> _storage		                = null;     // 창고.
	private List<string>		_testStringStorage				= new List<string>();

	/*--------------------------------------------------------------------
	      유니티 콜.
	--------------------------------------------------------------------*/
	public void Awake()
	{
		PoolManager.Pools.Create(_poolName, gameObject);
	}

	public void Start()
	{
		_storage = new List<GuildNoticeSlot>();
	}

	public void SetNotice(string a_notice)
	{
		GameObject spawn = PoolManager.Pools[_poolName].Spawn(_prefab).gameObject;
		GuildNoticeSlot noticeSlot = spawn.GetComponent<GuildNoticeSlot>();
		noticeSlot.Init(_noticeData, a_notice, _noticeType);
		
		_storage.Insert(0, noticeSlot);
	
		// With _noticeCount at 2, a third notice brings the count to 3, and the last, oldest slot
		// goes back to the pool.
		if(_storage.Count > _noticeData._noticeCount)
		{
			GuildNoticeSlot tmp = _storage[_storage.Count -1];
			PoolManager.Pools[_poolName].Despawn(tmp.transform);
			_storage.RemoveAt(_storage.Count -1);
		}
	}

	void Update()
	{
		if(_noticeType == E_GNOTICE_TYPE.eNT_NORMAL)
		{
			processDespawn();
		}
		else
		{
			processNoticeRolling();
		}
	}
	
	private void processDespawn() // 삭제 처리.
	{
		// Removing at i shifts the next slot into i, so that slot is checked on a later frame.
		for(int i = 0; i < _storage.Count; i++)
		{
			GuildNoticeSlot noticeSlot = _storage[i];
			if((null != noticeSlot) && !noticeSlot.IsAlive())
			{
				PoolManager.Pools[_poolName].Despawn(noticeSlot.transform);
				_storage.RemoveAt(i);
			}
		}
	}

	private void processNoticeRolling() // 롤링 처리.
    {
		for(int i = 0; i < _storage.Count; ++i)
		{
			GuildNoticeSlot noticeSlot = _storage[i];
			if(null != noticeSlot)
			{
				// Renumbering each frame moves older notices one position down after every
				// insertion.
				noticeSlot.slotIndex = i;
			}
		}

		processDespawn();
    }
}
