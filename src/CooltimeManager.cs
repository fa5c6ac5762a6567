/*
 * Holds per-character lists of active and passive skill cooldown records keyed by csn, and ticks
 * every record's remainTime down each frame except during level fades or stage animations. The Get
 * methods create an empty list on first request, while the Add methods only append to a list that
 * already exists, so a list must be obtained or set before records are added. A passiveOff flag
 * set by SetMyPassiveSkillOff is cleared by Update once that record's remaining time reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/Level/CooltimeManager")]
public class CooltimeManager : MonoBehaviour
{
	public static CooltimeManager instance = null;

	// <AI csn, <cooltimetable>>
	private Dictionary<long, List<SkillTimeData>> cooltimeList = null;
	// <AI csn, <cooltimetable>>
	private Dictionary<long, List<SkillTimeData>> passiveCooltimeList = null;

	void Awake()
	{
		instance = this;

		cooltimeList = new Dictionary<long, List<SkillTimeData>>();
		passiveCooltimeList = new Dictionary<long, List<SkillTimeData>>();
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{
		if (LevelUIManager.IsFading() || StageAnimationUI.IsPlaying())
		{
			return;
		}

		var Enumerator = cooltimeList.GetEnumerator();
		while (Enumerator.MoveNext())
		{
			KeyValuePair<long, List<SkillTimeData>> pair = Enumerator.Current;

			for (int i = 0; i < pair.Value.Count; ++i)
			{
				// remainTime is never clamped and keeps falling below zero; 0.5 seconds at a 0.02
				// deltaTime reaches zero after 25 frames.
				SkillTimeData data = cooltimeList[pair.Key][i];
				data.remainTime -= Time.deltaTime;

				if (data.remainTime <= 0f && data.passiveOff)
				{
					data.passiveOff = false;
				}

				cooltimeList[pair.Key][i] = data;
			}
		}

		Enumerator = passiveCooltimeList.GetEnumerator();
		while (Enumerator.MoveNext())
		{
			KeyValuePair<long, List<SkillTimeData>> pair = Enumerator.Current;

			for (int i = 0; i < pair.Value.Count; ++i)
			{
				SkillTimeData data = passiveCooltimeList[pair.Key][i];
				data.remainTime -= Time.deltaTime;

				if (data.remainTime <= 0f && data.passiveOff)
				{
					data.passiveOff = false;
				}

				passiveCooltimeList[pair.Key][i] = data;
			}
		}
	}

	/// <summary>
	/// Silently does nothing when no list exists yet for csn.
	/// </summary>
	public void AddMySkillCooltime(long csn, SkillTimeData _data)
	{
		if (cooltimeList.ContainsKey(csn))
		{
			cooltimeList[csn].Add(_data);
		}
	}

	/// <summary>
	/// Stores the caller's list object itself, so later changes the caller makes to it are ticked
	/// by Update.
	/// </summary>
	public void SetMySkillCooltime(long csn, List<SkillTimeData> _timetable)
	{
		if (cooltimeList.ContainsKey(csn))
		{
			cooltimeList[csn] = _timetable;
		}
		else
		{
			cooltimeList.Add(csn, _timetable);
		}
	}

	// SetMySkillCooltime 의 리셋버젼
	public void ResetMyActiveSkillCooltime(long csn)
	{
		if (cooltimeList.ContainsKey(csn))
		{
			cooltimeList[csn].Clear();
		}
	}

	// 액티브 + 패시브
	public void ResetMySkillCooltime(long csn)
	{
		// Clears both the active and passive records, but the keys remain; it only runs when an
		// active list exists for csn.
		if (cooltimeList.ContainsKey(csn))
		{
			cooltimeList[csn].Clear();
			passiveCooltimeList[csn].Clear();
		}
	}

	/// <summary>
	/// Creating the list on demand returns a live list that the caller can fill and that Update
	/// will tick.
	/// </summary>
	public List<SkillTimeData> GetMySkillCooltime(long csn)
	{
		if (!cooltimeList.ContainsKey(csn))
		{
			cooltimeList.Add(csn, new List<SkillTimeData>());
		}

		return cooltimeList[csn];
	}

	public void AddMyPassiveSkillCooltime(long csn, SkillTimeData _data)
	{
		if (passiveCooltimeList.ContainsKey(csn))
		{
			passiveCooltimeList[csn].Add(_data);
		}
	}

	public void SetMyPassiveSkillCooltime(long csn, List<SkillTimeData> _timetable)
	{
		if (passiveCooltimeList.ContainsKey(csn))
		{
			passiveCooltimeList[csn] = _timetable;
		}
		else
		{
			passiveCooltimeList.Add(csn, _timetable);
		}
	}

	public List<SkillTimeData> GetMyPassiveSkillCooltime(long csn)
	{
		if (!passiveCooltimeList.ContainsKey(csn))
		{
			passiveCooltimeList.Add(csn, new List<SkillTimeData>());
		}

		return passiveCooltimeList[csn];
	}

	/// <summary>
	/// Removes every character's entries, not just their records.
	/// </summary>
	public void ResetAllSkillCooltime()
	{
		if (cooltimeList != null)
		{
			cooltimeList.Clear();
		}
		if (passiveCooltimeList != null)
		{
			passiveCooltimeList.Clear();
		}
	}

	/// <summary>
	/// Flags every passive record with this skillIndex; the flag stays on until Update sees that
	/// record's remainTime at or below zero.
	/// </summary>
	public void SetMyPassiveSkillOff(long csn, int skillIndex)
	{
		if (passiveCooltimeList.ContainsKey(csn))
		{
			for (int i = 0; i < passiveCooltimeList[csn].Count; ++i)
			{
				SkillTimeData data = passiveCooltimeList[csn][i];

				if (data != null && data.skillIndex == skillIndex)
				{
					data.passiveOff = true;
				}
			}
		}
	}
}
