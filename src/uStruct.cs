/*
 * Holds damage bookkeeping: a party index and damage pair that resets to zero, and a queue that
 * collects damage values in arrival order beside display settings it only stores.
 */
using UnityEngine;
using System.Collections.Generic;




internal struct stDamageData
{
	public int _partyIndex;
	public int _damage;

	public void Init()
	{
		_partyIndex = 0;
		_damage = 0;
	}
}




internal class uPacketQueue
{
	public uPacketQueue()
	{
	}

	// 데미지 총합.
	private long _totalDamage;
	public long totalDamage { get{ return _totalDamage; } set{ _totalDamage = value; } }

	// 한번에 표시하는 데미지 숫자.
	private int _stackCount = 10;
	public int stackCount { get{ return _stackCount; } set{ _stackCount = value; } }

	// 표시하는 텀.
	private float _stackTime = 0.5f;
	public float stackTime { get{ return _stackTime; } set{ _stackTime = value; } }

	// 쌓는 갯수
	private List<long> _damageList = new List<long>();

	public void AddDamageListLog( long a_damage ) 
	{
		_damageList.Add( a_damage );
	}

	/// <summary>
	/// Returns the live list rather than a copy, so a later ClearPacketDataList also empties what
	/// the caller holds.
	/// </summary>
	public List<long> GetPacketDataList()
	{
		return _damageList;
	}

	public void ClearPacketDataList()
	{
		_damageList.Clear();
	}
}
