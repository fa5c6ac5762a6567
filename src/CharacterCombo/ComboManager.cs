/*
 * Tracks combo counters per character, keyed by the AI's csn, and turns qualifying hits into combo
 * rewards. OnCombo picks the character's entries of the given combo type that are off cooldown and
 * whose skill condition matches, then raises each entry's count and restarts its validity timer.
 * When the new count equals an option's activeCombo, ChangeComboState undoes the previous option
 * and applies the new option's buffs and passive skills. Update counts cooldowns and validity
 * windows down each frame, and an expired window resets the count and plays the fail effect.
 * Across level loads, OnEnableLevel marks every entry unused, RegisterComboData marks reused
 * entries again, and OnLoadLevelComplete drops whatever stayed unused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CharacterCombo
{
	[AddComponentMenu("Script/Level/ComboManager")]
	public class ComboManager : MonoBehaviour
	{
		/// <summary>
		/// Gates every LogError diagnostic in this class.
		/// </summary>
		public static bool bDebug = false;
		/// <summary>
		/// Assigned in Awake, so the most recently awakened ComboManager is the one reachable here.
		/// </summary>
		public static ComboManager instance = null;

		// <AI CSN, <콤보 데이터 리스트>>
		public Dictionary<long, List<ComboData>> combos = null;

		void Awake()
		{
			instance = this;

			// Every method except RemoveAll relies on this dictionary already existing.
			combos = new Dictionary<long, List<ComboData>>();
		}

		public void Restart()
		{
			Debug.Log("ComboManager.Restart()");
			// Only empties the lists; buffs and effects granted by active options are not removed
			// here.
			combos.Clear();
		}

		/// <summary>
		/// Zeroes count, cooldown and validity timer for each of the AI's entries, but leaves
		/// curComboOption set, so buffs from an applied option stay on.
		/// </summary>
		public void Reset(AI ai)
		{
			if (null != ai)
			{
				long key = ai.csn;

				if (combos.ContainsKey(key))
				{
					for (int i = 0, count = combos[key].Count; i < count; ++i)
					{
						ComboData data = combos[key][i];

						if (data != null)
						{
							data.curCombo = 0;
							data.remainCooltime = 0.0f;
							data.remainTime = 0f;
						}
					}
				}
			}
		}

		/// <summary>
		/// Works in two passes: first resets the AI's own Strike_Aw entries, then looks up entries
		/// under Buffdata.csn instead of the AI's csn. For those with an applied option, it resets
		/// Strike_Aw entries and stops the option's target effect on this AI when one of its buff
		/// options has the same buff type as Buffdata.
		/// </summary>
		public void Buff_Reset(AI ai, BuffData Buffdata)
		{
			if (null != ai)
			{
				long key = ai.csn;

				if (combos.ContainsKey(key))
				{
					for (int i = 0, count = combos[key].Count; i < count; ++i)
					{
						ComboData data = combos[key][i];

						if (data != null)
						{
							if (ComboType.Strike_Aw == data.type)
							{
								data.curCombo = 0;
								data.remainCooltime = 0.0f;
								data.remainTime = 0f;
							}
						}
					}
				}

				if (Buffdata != null)
				{
					key = Buffdata.csn;

					if (combos.ContainsKey(key))
					{
						for (int i = 0, count = combos[key].Count; i < count; ++i)
						{
							ComboData data = combos[key][i];

							if (data != null)
							{
								if (data.curComboOption != null)
								{
									if (ComboType.Strike_Aw == data.type)
									{
										data.curCombo = 0;
										data.remainCooltime = 0.0f;
										data.remainTime = 0f;
									}

									for (int j = 0, opCount = data.curComboOption.options.Count; j < opCount; ++j)
									{
										var activeOption = data.curComboOption.options[j];
										if (activeOption != null && activeOption.type == OptionType.Buff)
										{
											// paramString is parsed as an integer and passed to
											// GetBuff to fetch the buff template.
											BuffData2 b = SkillManager.commonBuff_.GetBuff(System.Convert.ToInt32(activeOption.paramString));
											if (b.type == Buffdata.type && null != ai._aniCtrl && false == string.IsNullOrEmpty(data.curComboOption.TargetEffName))
											{
												ai._aniCtrl.SendEffectStopSignal(data.curComboOption.TargetEffName);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The first entry for a csn creates its list. Later, an entry with the same index is
		/// reused: the stored object gets the AI and bUse = true, and the passed data is not
		/// stored. Otherwise data is appended.
		/// </summary>
		public void RegisterComboData(AI ai, int dataIndex, ComboData data)
		{
			long csn = ai.csn;
			data.ai = ai;

			if (!combos.ContainsKey(csn))
			{
				List<ComboData> list = new List<ComboData>();
				list.Add(data);

				combos.Add(csn, list);
			}
			else
			{
				ComboData temp = combos[csn].Find((ComboData item) => { return item.index == dataIndex; });
				if (temp != null)
				{
					temp.ai = ai;
					temp.bUse = true;
					if (bDebug) Debug.LogError(csn + " 의 " + dataIndex + "번째 콤보 데이터 재사용");
				}
				else
				{
					combos[csn].Add(data);
				}
			}

			if (bDebug)
			{
				Debug.LogError("At RegisterComboData");

				foreach (var item in combos.Keys)
				{
					Debug.LogError(item + " 의 콤보 갯수 " + combos[item].Count);
				}
			}
		}

		/// <summary>
		/// Removes by reference and drops the key once its list is empty.
		/// </summary>
		public void RemoveComboData(long csn, ComboData data)
		{
			if (!combos.ContainsKey(csn))
			{
				if (bDebug) Debug.LogError("이미 없음");
			}
			else
			{
				combos[csn].Remove(data);

				if (combos[csn].Count == 0)
				{
					combos.Remove(csn);
					if (bDebug) Debug.LogError(csn + " 의 콤보가 다 지워졌다.");
				}
			}

			if (bDebug)
			{
				Debug.LogError("At RemoveComboData");

				foreach (var item in combos.Keys)
				{
					Debug.LogError(item + " 의 콤보 갯수 " + combos[item].Count);
				}
			}
		}

		/// <summary>
		/// Mark phase: everything is unused until RegisterComboData claims it again.
		/// </summary>
		public void OnEnableLevel()
		{
			foreach (var value in combos.Values)
			{
				for (int i = 0; i < value.Count; ++i)
				{
					ComboData d = value[i];
					if (d != null)
					{
						d.bUse = false;
					}
				}
			}
		}

		/// <summary>
		/// Sweep phase: entries not re-registered since OnEnableLevel are removed, but their keys
		/// stay even when a list ends up empty.
		/// </summary>
		public void OnLoadLevelComplete()
		{
			foreach (var value in combos.Values)
			{
				value.RemoveAll((ComboData data) => { return !data.bUse; });
			}
		}

		/// <summary>
		/// Per CheckComboCodition, skillIndex 0 is a basic attack and 1 to 4 are the skill slots.
		/// </summary>
		public void OnCombo(AI ai, AI targetAI, int skillIndex, ComboType type)
		{
			OnCondition(ai, targetAI, type, skillIndex);
		}

		void OnCondition(AI ai, AI targetAI, ComboType comboType, int skillIndex)
		{
			long csn = ai.csn;
			if (combos.ContainsKey(csn))
			{
				// FindAll returns a new list, so every matching entry advances on its own count.
				List<ComboData> dataList = combos[csn].FindAll((ComboData item) => { return item.type == comboType; });
				for (int i = 0; i < dataList.Count; ++i)
				{
					ComboData data = dataList[i];
					// An entry still cooling down ignores hits and its count does not move.
					if (data.remainCooltime > 0f) continue;

					if (CheckComboCodition(data, skillIndex))
					{
						data.curCombo += 1;
						// Each qualifying hit restarts the window: with validTime 3, Update clears
						// the count if 3 seconds pass with no further hit.
						data.remainTime = data.validTime;
						if (bDebug) Debug.LogError("On" + comboType + ", " + csn + " curCombo : " + data.curCombo);

						// Only counts that match an option's activeCombo trigger anything; other
						// counts just accumulate.
						int listIndex = data.options.FindIndex((ComboOption option) =>
						{
							return option.activeCombo == data.curCombo;
						});

						if (listIndex != -1)
						{
							ComboOption activeOption = data.options[listIndex];
							if (activeOption != null)
							{
								ChangeComboState(data, activeOption, ai, targetAI);

								// Reaching the last option in the list starts the cooldown. For
								// example, with options at counts 3 and 5, the fifth hit applies
								// the second option and starts the cooldown; clearOnLastCombo also
								// sets the count back to 0 at that point.
								if (data.options.Count - 1 == listIndex)
								{
									if (bDebug) Debug.LogError("라스트 콤보 발동");
									data.remainCooltime = data.cooltime;

									if (data.clearOnLastCombo)
									{
										if (bDebug) Debug.LogError("clerOnLastCombo 에 의해 클리어");
										data.curCombo = 0;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Stops ticking while the level UI fades or a stage animation plays, so timers freeze
		/// during those.
		/// </summary>
		void Update()
		{
			if (combos.Values.Count == 0) return;

			if (LevelUIManager.IsFading() || StageAnimationUI.IsPlaying())
			{
				return;
			}

			foreach (var value in combos.Values)
			{
				for (int i = 0; i < value.Count; ++i)
				{
					ComboData d = value[i];

					// The cooldown keeps counting down even while the AI is petrified; only the
					// validity window below pauses.
					if (d.remainCooltime > 0)
					{
						d.remainCooltime -= Time.deltaTime;
					}

					if (d != null && d.remainTime > 0f && null != d.ai
						&& false == d.ai._buffManager.IsExistPetrificationSelf())
					{
						d.remainTime -= Time.deltaTime;

						// Expiry resets the count, then RemoveComboOption with the fail flag
						// strips the applied option and plays the fail effect.
						if (d.remainTime < 0f)
						{
							d.curCombo = 0;
							if (bDebug) Debug.LogError("콤보 실패!! " + d.type);

							RemoveComboOption(d, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// The target's anger time is read before the previous option is undone. The start effects
		/// are then sent and each detail is applied. The option is stored last so the next
		/// RemoveComboOption knows what to undo.
		/// </summary>
		void ChangeComboState(ComboData data, ComboOption activeOption, AI ai, AI targetAI)
		{
			if (bDebug) Debug.LogError("효과 발동, " + activeOption.activeCombo);

			data.ai = ai;
			data.tagetai = targetAI;

			float angerTime = 0.0f;
			if (null != targetAI && null != targetAI._buffManager)
			{
				// The anger timer is looked up by this combo's index, and its time later becomes
				// the duration of buffs placed on the target.
				var AngerTimer = targetAI._buffManager.GetAngerTimer(data.index);
				if (null != AngerTimer)
				{
					angerTime = AngerTimer.time;
				}
			}

			RemoveComboOption(data);

			if (!string.IsNullOrEmpty(activeOption.effName) && null != ai && null != ai._aniCtrl)
			{
				ai._aniCtrl.SendEffectSignal(activeOption.effName, 0.0f);
			}

			if (!string.IsNullOrEmpty(activeOption.TargetEffName) && null != targetAI && null != targetAI._aniCtrl)
			{
				targetAI._aniCtrl.SendEffectSignal(activeOption.TargetEffName, 0.0f);
			}

			for (int i = 0; i < activeOption.options.Count; ++i)
			{
				ComboOptionDetail optionDetail = activeOption.options[i];

				switch (optionDetail.type)
				{
					case OptionType.Buff:
						BuffData2 buffTemplet = SkillManager.commonBuff_.GetBuff(System.Convert.ToInt32(optionDetail.paramString));

						if (buffTemplet != null)
						{
							BuffData buffData = new BuffData(buffTemplet);
							buffData.SetCaster(ai);
							buffData.comboBuffIndex = data.index;
							// Taken from the buff template; in party play it makes
							// RemoveComboOption strip the combo buff from the whole team.
							data.maintainTag = buffData.maintainTag;

							// For a self buff, param <= 0 means infinite duration, lasting until
							// RemoveComboOption clears it; param 5 gives 5 seconds.
							if (BuffManager.IsSelf(ref buffData))
							{
								if (optionDetail.param <= 0)
								{
									buffData.time = float.PositiveInfinity;
								}
								else
								{
									buffData.time = optionDetail.param;
								}

								Debug.Log(buffData.type + " " + buffData.time);
								ai._skillManager.AddBuff(ref buffData);
							}
							else if (null != targetAI)
							{
								// A buff on the target uses the anger time when it is positive,
								// otherwise the template's own time.
								buffData.time = angerTime > 0 ? angerTime : buffData.time;
								targetAI._buffManager.AddBuff(buffData);
							}
						}
						break;
					case OptionType.PassiveSkill:
						// The passive skill is found by the string in paramString; -1 means no
						// match and the detail is skipped.
						int idx = ai._skillManager.GetPassiveSKillIndex(optionDetail.paramString);

						if (idx != -1)
						{
							ai._skillManager.ActivatePassiveSkill(idx, targetAI, null);
						}
						break;
				}
			}

			data.curComboOption = activeOption;
		}

		/// <summary>
		/// Undoes curComboOption. In party play with maintainTag, it removes combo buffs tagged
		/// with data.index from every living team member, or from the caster when there is no team
		/// list; otherwise only from the caster. It also stops the option's effects. Afterwards the
		/// fail flag either plays failEffName, when the caster is active in the hierarchy, or stops
		/// it.
		/// </summary>
		void RemoveComboOption(ComboData data, bool _comboFail = false)
		{
			AI ai = data.ai;
			AI targetAI = data.tagetai;
			int comboBuffIndex = data.index;
			ComboOption currentOption = data.curComboOption;

			if (currentOption != null)
			{
				if (SharedData.IsPartyPlayMode() && data.maintainTag)
				{
					List<AI> pvpteamlist = ai.GetPvPTeamAIList();
					if (pvpteamlist == null)
					{
						ai._buffManager.RemoveComboBuff(comboBuffIndex);

						if (!string.IsNullOrEmpty(currentOption.effName) && null != ai && null != ai._aniCtrl)
						{
							ai._aniCtrl.SendEffectStopSignal(currentOption.effName);
						}
					}
					else
					{
						for (int i = 0, count = pvpteamlist.Count; i < count; ++i)
						{
							AI e = pvpteamlist[i];
							if (!e.IsDead())
							{
								e._buffManager.RemoveComboBuff(comboBuffIndex);

								if (!string.IsNullOrEmpty(currentOption.effName) && null != e && null != e._aniCtrl)
								{
									e._aniCtrl.SendEffectStopSignal(currentOption.effName);
								}
							}
						}
					}
				}
				else
				{
					ai._buffManager.RemoveComboBuff(comboBuffIndex);

					if (!string.IsNullOrEmpty(currentOption.effName) && null != ai && null != ai._aniCtrl)
					{
						ai._aniCtrl.SendEffectStopSignal(currentOption.effName);
					}
				}

				if (!string.IsNullOrEmpty(currentOption.TargetEffName) && null != targetAI && null != targetAI._aniCtrl)
				{
					targetAI._aniCtrl.SendEffectStopSignal(currentOption.TargetEffName);
				}

				data.curComboOption = null;
			}

			if (_comboFail)
			{
				if (null != ai && null != ai._aniCtrl && ai.cachedRootGameObject.activeInHierarchy)
				{
					ai._aniCtrl.SendEffectSignal(data.failEffName, 0.0f);
				}
			}
			else
			{
				if (null != ai && null != ai._aniCtrl)
				{
					ai._aniCtrl.SendEffectStopSignal(data.failEffName);
				}
			}
		}

		/// <summary>
		/// Maps each condition to the skill index that satisfies it; Custom compares against the
		/// entry's own CustomSkillIndex, and unknown conditions never match.
		/// </summary>
		bool CheckComboCodition(ComboData data, int skillIndex)
		{
			if (data == null) return false;

			switch (data.condition)
			{
				case ComboCondition.All:
					return true;
				case ComboCondition.FristSkill:
					return skillIndex == 1 ? true : false;
				case ComboCondition.SecondSkill:
					return skillIndex == 2 ? true : false;
				case ComboCondition.ThirdSkill:
					return skillIndex == 3 ? true : false;
				case ComboCondition.FourthSkill:
					return skillIndex == 4 ? true : false;
				case ComboCondition.OnlyAttack:
					return skillIndex == 0 ? true : false;
				case ComboCondition.OnlySkill:
					return (skillIndex == 1 || skillIndex == 2 || skillIndex == 3 || skillIndex == 4) ? true : false;
				case ComboCondition.Custom:
					return (skillIndex == data.CustomSkillIndex) ? true : false;
				default:
					return false;
			}
		}

		/// <summary>
		/// Acts only on entries with an applied option in party play with maintainTag. It removes
		/// the combo buff from a living team member only when that member's first buff for the
		/// index has this csn, and the entries themselves stay in combos.
		/// </summary>
		public void RemoveAll(long csn)
		{
			if (combos == null) return;
			if (combos.Values.Count == 0) return;

			if (combos.ContainsKey(csn))
			{
				for (int i = 0, count = combos[csn].Count; i < count; ++i)
				{
					ComboData d = combos[csn][i];
					AI ai = d.ai;
					AI targetAI = d.tagetai;
					ComboOption currentOption = d.curComboOption;

					if (currentOption != null)
					{
						if (SharedData.IsPartyPlayMode() && d.maintainTag)
						{
							int index = d.index;
							// Without a team list, the caster alone is checked.
							List<AI> pvpteamlist = ai.GetPvPTeamAIList() ?? new List<AI> { ai };
							for (int j = 0, pvpteamlistCount = pvpteamlist.Count; j < pvpteamlistCount; ++j)
							{
								AI e = pvpteamlist[j];
								if (null != e)
								{
									List<BuffData> bugList = e._buffManager.GetComboBuffList(index);
									if (0 < bugList.Count)
									{
										BuffData buf = bugList[0];

										if (!e.IsDead() && buf != null && buf.csn == csn)
										{
											e._buffManager.RemoveComboBuff(index);

											if (!string.IsNullOrEmpty(currentOption.effName) && null != e && null != e._aniCtrl)
											{
												e._aniCtrl.SendEffectStopSignal(currentOption.effName);
											}
										}
									}
								}
							}

							if (null != ai && null != ai._aniCtrl)
							{
								if (!string.IsNullOrEmpty(currentOption.effName))
								{
									ai._aniCtrl.SendEffectStopSignal(currentOption.effName);
								}

								if (!string.IsNullOrEmpty(currentOption.TargetEffName) && null != targetAI && null != targetAI._aniCtrl)
								{
									targetAI._aniCtrl.SendEffectStopSignal(currentOption.TargetEffName);
								}

								if (!string.IsNullOrEmpty(currentOption.TargetEffName))
								{
									ai._aniCtrl.SendEffectStopSignal(d.failEffName);
								}
							}

							d.curComboOption = null;
						}
					}
				}
			}
		}
	}
}
