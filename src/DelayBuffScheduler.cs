/*
 * Holds buffs whose application is postponed and applies each one when its own countdown runs out.
 * It keeps one queue per player, keyed by a long csn, and one queue per monster, keyed by its AI
 * object. The register methods clone the incoming buff, move its delay into the queued entry's
 * countdown and zero the clone's delay, so the later AddBuff call applies it at once. Update ticks
 * every queue by frame time and removes expired entries. Clear empties both queues without
 * applying anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Script/Level/DelayBuffScheduler")]
public class DelayBuffScheduler : MonoBehaviour
{
	public static DelayBuffScheduler instance;
	/// <summary>
	/// Player queues are keyed by csn rather than by AI, so Update has to find the matching AI
	/// again on every frame that has pending entries.
	/// </summary>
	Dictionary<long, List<BuffDelayData>> playerScheduleList = new Dictionary<long, List<BuffDelayData>>();
	/// <summary>
	/// Scratch list that Update fills for the csn lookup; it is reused across frames and cleared
	/// before each fill.
	/// </summary>
	List<AI> aiList = new List<AI>();

	Dictionary<AI, List<BuffDelayData>> monsterScheduleList = new Dictionary<AI, List<BuffDelayData>>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{
		// No time is subtracted while the level fades or a stage animation plays, so delays count
		// only live play time.
		if (LevelUIManager.IsFading() == true || StageAnimationUI.IsPlaying() == true)
		{
			return;
		}

		foreach (KeyValuePair<long, List<BuffDelayData>> pair in playerScheduleList)
		{
			if (pair.Value.Count > 0)
			{
				aiList.Clear();
				// PvP searches the PvP and enemy AI lists for the csn; every other mode searches
				// the player and monster lists.
				if (SharedData.GetGameMode() != GameMode.PvP)
				{
					aiList.AddRange(LevelManager.instance.GetPlayerAIList());
					aiList.AddRange(LevelManager.instance.GetMonsterAIList());
				}
				else
				{
					aiList.AddRange(LevelManager.instance.GetPvPAIList());
					aiList.AddRange(LevelManager.instance.GetEnemyAIList());
				}
				// If no AI carries this csn, targetAi is null and its expired entries are dropped
				// without being applied.
				AI targetAi = aiList.Find(item => item.csn == pair.Key);
				bool removed = false;
				for (int index = 0; index < pair.Value.Count; ++index)
				{
					BuffDelayData data = pair.Value[index];
					// Example: an entry registered with delay 1.5 at 60 fps loses about 0.0167 per
					// frame and fires on roughly the 90th frame.
					data.remainTime = data.remainTime - Time.deltaTime;
					if (data.remainTime <= 0.0f)
					{
						Debug.Log("Delayed Add Buff " + data.buffData.type);
						// An expired buff is discarded when the target is inactive or dead; it is
						// not kept for a retry.
						if (targetAi != null && targetAi.cachedRootGameObject.activeSelf == true && targetAi.IsDead() == false)
						{
							targetAi._buffManager.AddBuff(data.buffData, data.isTag, data.onBuffFail, data.isEnfoce); // Buff Set
						}
						data.buffData = null;
						removed = true;
					}
				}
				if (removed == true)
				{
					// Removal waits until the loop ends so indices stay valid while iterating; the
					// entries at or below zero are exactly the ones just handled.
					pair.Value.RemoveAll(item => item.remainTime <= 0.0f);
				}
			}
		}

		foreach (KeyValuePair<AI, List<BuffDelayData>> pair in monsterScheduleList)
		{
			bool removed = false;
			if (pair.Value.Count > 0)
			{
				for (int index = 0; index < pair.Value.Count; ++index)
				{
					BuffDelayData data = pair.Value[index];
					data.remainTime = data.remainTime - Time.deltaTime;
					if (data.remainTime <= 0.0f)
					{
						Debug.Log("Delayed Add Buff " + data.buffData.type);
						// Same rule as for players: an expired buff for an inactive or dead
						// monster is dropped without being applied.
						if (pair.Key != null && pair.Key.cachedRootGameObject.activeSelf == true && pair.Key.IsDead() == false)
						{
							pair.Key._buffManager.AddBuff(data.buffData, data.isTag, data.onBuffFail, data.isEnfoce);
						}
						data.buffData = null;
						removed = true;
					}
				}
			}

			if (removed == true)
			{
				pair.Value.RemoveAll(item => item.remainTime <= 0.0f);
			}
		}
	}

	public void RegisterPlayerSchedule(long csn, BuffData buffData, bool isTag, BuffManager.OnBuffFail onBuffFail, bool isEnforce)
	{
		if (!playerScheduleList.ContainsKey(csn))
		{
			List<BuffDelayData> newList = new List<BuffDelayData>();
			playerScheduleList.Add(csn, newList);
		}

		BuffDelayData data = new BuffDelayData();
		data.csn = csn;
		// The queued entry holds the result of Clone; the delay is read from the passed buffData
		// and zeroed only on the clone.
		data.buffData = buffData.Clone();
		data.remainTime = buffData.delay;
		data.buffData.delay = 0.0f;
		data.isTag = isTag;
		data.onBuffFail = onBuffFail;
		data.isEnfoce = isEnforce;
		playerScheduleList[csn].Add(data);
		Debug.Log("Register Player schedule, csn - " + csn + " Type - " + data.buffData.type + " delay - " + data.remainTime);
	}

	public void RegisterMonsterSchedule(AI ai, BuffData buffData, bool isTag, BuffManager.OnBuffFail onBuffFail, bool isEnforce)
	{
		if (!monsterScheduleList.ContainsKey(ai))
		{
			List<BuffDelayData> newList = new List<BuffDelayData>();
			monsterScheduleList.Add(ai, newList);
		}

		BuffDelayData data = new BuffDelayData();
		// Monster entries are keyed by AI, so they carry -1 as csn.
		data.csn = -1;
		data.buffData = buffData.Clone();
		data.remainTime = buffData.delay;
		data.buffData.delay = 0.0f;
		data.isTag = isTag;
		data.onBuffFail = onBuffFail;
		data.isEnfoce = isEnforce;
		monsterScheduleList[ai].Add(data);
		Debug.Log("Register Monster schedule, ai - " + ai.name + " Type - " + data.buffData.type + " delay - " + data.remainTime);
	}

	/// <summary>
	/// Discards every pending buff in both queues and releases each entry's buff reference before
	/// emptying the dictionaries.
	/// </summary>
	public void Clear()
	{
		Debug.Log("DelayBuffScheduler.Clear");
		foreach (KeyValuePair<long, List<BuffDelayData>> pair in playerScheduleList)
		{
			for (int index = 0; index < pair.Value.Count; index++)
			{
				BuffDelayData delayBuff = pair.Value[index];
				delayBuff.buffData = null;
			}
		}
		playerScheduleList.Clear();

		foreach (KeyValuePair<AI, List<BuffDelayData>> pair in monsterScheduleList)
		{
			for (int index = 0; index < pair.Value.Count; index++)
			{
				BuffDelayData delayBuff = pair.Value[index];
				delayBuff.buffData = null;
			}
		}
		monsterScheduleList.Clear();
	}
}
