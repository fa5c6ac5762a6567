/*
 * Builds the skill entries for one character, equipment item or pet into four public lists:
 * active, passive, leader, and the active skills of a character's negative-id form. The Create
 * factories and SetDatas variants decide which prefabs apply. SetDatasByCharacterPrefab then reads
 * each prefab's first SkillManager and either creates an entry on the BASE pass or adds a layer,
 * keyed by CHAR_SKILL_DATA_TYPE, to an entry that already exists. Equipment data only layers onto
 * existing entries, and pet abilities are appended after them, so the BASE pass has to run first.
 * No Set method clears the lists, so repeated calls on one instance accumulate entries unless
 * Clear runs in between.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class MyCharacterSkillDatas
{
	/// <summary>
	/// Active entries are matched by skillIndex, not list position. Pet ability entries are
	/// appended with skillIndex equal to this list's count at the moment they are added.
	/// </summary>
	public List<MyCharacterSkillData> m_activeSkills = new List<MyCharacterSkillData>();
	/// <summary>
	/// Passive entries are matched by idx, which is the position in the prefab's PassiveSkillList,
	/// or an equip skill's replacementIndex.
	/// </summary>
	public List<MyCharacterSkillData> m_passiveSkills = new List<MyCharacterSkillData>();
	/// <summary>
	/// Matched by idx like the passive list. A pet passive entry is appended with idx one past the
	/// prefab's leader skills.
	/// </summary>
	public List<MyCharacterSkillData> m_leaderSkills = new List<MyCharacterSkillData>();
	/// <summary>
	/// Filled only while reading a negative character id. At the end of each
	/// SetDatasByCharacterPrefab call, its icons are copied onto m_activeSkills by list position.
	/// </summary>
	public List<MyCharacterSkillData> m_activeSkillsTranform = new List<MyCharacterSkillData>();
	
	/// <summary>
	/// Each factory constructs an instance and delegates to the matching Set method, so the result
	/// stays empty when the lookups inside find nothing.
	/// </summary>
	public static MyCharacterSkillDatas Create(int character, int maxlevel, int enchant_lv)
	{
		MyCharacterSkillDatas _ret = new MyCharacterSkillDatas();
		
		_ret.SetDatas(character, maxlevel, enchant_lv);
		return _ret;
	}
	
	public static MyCharacterSkillDatas Create(CharacterData data)
	{
		MyCharacterSkillDatas _ret = new MyCharacterSkillDatas();
		
		_ret.SetDatas(data);
		return _ret;
	}
	
	/// <summary>
	/// Skills are read at enchant level 0. An equipItemId of zero or below yields an empty
	/// instance.
	/// </summary>
	public static MyCharacterSkillDatas CreateEquipSkillData(int equipItemId, int character, int maxlevel)
	{
		MyCharacterSkillDatas _ret = new MyCharacterSkillDatas();
		
		_ret.SetDatasWithEquipID(equipItemId, character, maxlevel);
		return _ret;
	}

	/// <summary>
	/// Needed before reusing an instance, because every Set method only appends.
	/// </summary>
	public void Clear()
	{
		m_activeSkills.Clear();
		m_passiveSkills.Clear();
		m_leaderSkills.Clear();
		m_activeSkillsTranform.Clear();
	}
	
	/// <summary>
	/// Chooses the prefab that supplies the BASE layer and the unlock layers stacked on top of it.
	/// For IMMORTAL characters, a lower maxlevel stacks more upgrade layers over the plain prefab.
	/// Once maxlevel reaches a threshold, the unlock controller prefab for maxlevel itself becomes
	/// the base, and that threshold's layer is dropped.
	/// </summary>
	public void SetDatas(int character, int maxlevel, int enchant_lv)
	{
		sCharacterData _data = CharacterDataManager.GetCharacterData(character);
		
		// An id with no character data leaves the lists untouched.
		if(_data != null)
		{
			if(_data.characterClass == CHARACTER_CLASS.IMMORTAL)
			{
				// The branches are tested in order, so each later branch runs only when maxlevel
				// is at or above every earlier threshold.
				if(CommonConst.IMMORTAL_CHARACTER_SKILLUPGRADE_UNLOCK > maxlevel)
				{
					// Inside SetDatasByCharacterPrefab, SKILL_UNLOCK layers attach only to active
					// entries, while the two LEADER_SKILL_UNLOCK layers attach only to passive and
					// leader entries. Immortal prefabs are read at the default enchant level 0, so
					// enchant_lv has no effect on this path.
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetCharacterPrefab(character));
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK, CharacterDataManager.GetSkillUnlockControllerPrefab(character, CommonConst.IMMORTAL_CHARACTER_SKILLUPGRADE_UNLOCK));
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44, CharacterDataManager.GetSkillUnlockControllerPrefab(character, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_44));
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50, CharacterDataManager.GetSkillUnlockControllerPrefab(character, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50));
				}
				else if(CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_44 > maxlevel)
				{
					// From this threshold on, the controller prefab for maxlevel replaces the
					// plain prefab as the base, and no SKILL_UNLOCK layer is added.
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetSkillUnlockControllerPrefab(character, maxlevel));
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44, CharacterDataManager.GetSkillUnlockControllerPrefab(character, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_44));
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50, CharacterDataManager.GetSkillUnlockControllerPrefab(character, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50));
				}
				else if(CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50 > maxlevel)
				{
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetSkillUnlockControllerPrefab(character, maxlevel));
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50, CharacterDataManager.GetSkillUnlockControllerPrefab(character, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50));
				}
				else
				{
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetSkillUnlockControllerPrefab(character, maxlevel));
				}
			}
			else if(character < 0)
			{
				// The negative id must already have character data to reach this branch. Its class
				// and prefabs are then read under the positive id, but the negative id is still
				// passed on. As a result, entries record the negative id and
				// SetDatasByCharacterPrefab also fills m_activeSkillsTranform from the negative
				// id's own prefab.
				int _characterId = character * -1;
				
				_data = CharacterDataManager.GetCharacterData(_characterId);
				if(_data.characterClass == CHARACTER_CLASS.IMMORTAL)
				{
					if(CommonConst.IMMORTAL_CHARACTER_SKILLUPGRADE_UNLOCK > maxlevel)
					{
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetCharacterPrefab(_characterId));
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, CommonConst.IMMORTAL_CHARACTER_SKILLUPGRADE_UNLOCK));
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_44));
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50));
					}
					else if(CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_44 > maxlevel)
					{
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, maxlevel));
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_44));
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50));
					}
					else if(CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50 > maxlevel)
					{
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, maxlevel));
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, CommonConst.IMMORTAL_CHARACTER_LEADER_SKILLUPGRADE_UNLOCK_50));
					}
					else
					{
						SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetSkillUnlockControllerPrefab(_characterId, maxlevel));
					}
				}
				else
				{
					// Non-immortal characters pass enchant_lv, which also selects training data
					// when the character is a training character.
					SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetCharacterPrefab(_characterId), enchant_lv);
				}
			}
			else
			{
				SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetCharacterPrefab(character), enchant_lv);
			}
		}
	}
	
	/// <summary>
	/// Builds the base skills first, then runs one EXCLUSIVE layer pass per equipped slot. The
	/// order matters because equipment layers only attach to entries that already exist.
	/// </summary>
	public void SetDatas(CharacterData data)
	{
		if(data != null)
		{
			SetDatas(data.character, data.maxLevel, data.enchant_lv);
			
			SetDatasByEquipData(data.weapon_item_id);
			SetDatasByEquipData(data.armor_item_id);
			SetDatasByEquipData(data.necklace_item_id);
			SetDatasByEquipData(data.ring_item_id);
			SetDatasByEquipData(data.orb_item_id);
		}
	}
	
	public void SetDatasWithEquipID(int equipItemId, int character, int maxlevel)
	{
		// A zero or negative item id builds nothing, not even the character's base skills.
		if(0 < equipItemId)
		{
			//set Data of Specified Character with level
			SetDatas(character, maxlevel, 0);
			//apply EquipSkill from the equip
			SetDatasByEquipData(equipItemId);
		}
	}
	
	/// <summary>
	/// A nextEnchantLv of -1 means no preview. Any other value makes leader descriptions and
	/// ability data reflect that level, coloured by whether it is above or below the current
	/// enchant level.
	/// </summary>
	public void SetDatasWithPetData(PetData data, int nextEnchantLv = -1)
	{
		if(data != null)
		{
			// Pets are read from the plain prefab at enchant 0, with no immortal unlock layering.
			SetDatasByCharacterPrefab(data.character, CHAR_SKILL_DATA_TYPE.BASE, CharacterDataManager.GetCharacterPrefab(data.character), 0);
			
			StringBuilder _sb = new StringBuilder(64);
			
			// Every layer of every leader entry gets its desc rewritten from the tooltip table.
			for(int i = 0, iCount = m_leaderSkills.Count; i < iCount; ++i)
			{
				foreach(KeyValuePair<CHAR_SKILL_DATA_TYPE, MyCharacterSkillData.Data> item in m_leaderSkills[i].datas)
				{
					MyCharacterSkillData.Data _data = item.Value;
					
					_sb.Remove(0, _sb.Length);
					// The key is the entry's character, a fixed 6, and the higher of the current
					// and preview enchant levels. For example, character 1203 with enchant_lv 2
					// and nextEnchantLv 4 gives "1203-6-4". If that key has no text, the
					// level-free "1203-6" is tried next.
					_sb.AppendFormat("{0}-{1}-{2}", m_leaderSkills[i].character, 6, Mathf.Max(data.enchant_lv, nextEnchantLv));
					
					string _desc = SkillToolTipDataManager.Instance.GetDesc(_sb.ToString());
					
					if(string.IsNullOrEmpty(_desc))
					{
						_sb.Remove(0, _sb.Length);
						_sb.AppendFormat("{0}-{1}", m_leaderSkills[i].character, 6);
					
						_desc = SkillToolTipDataManager.Instance.GetDesc(_sb.ToString());
					}
					
					// _desc is a format string whose {0} receives a localized colour value.
					// COLOR_2 is used when previewing a higher level, COLOR_3 a lower one, and
					// COLOR_1 when there is no preview or the levels are equal.
					if(string.IsNullOrEmpty(_desc) == false && _data != null)
					{
						_sb.Remove(0, _sb.Length);
						
						if(nextEnchantLv != -1 && data.enchant_lv < nextEnchantLv)
							_sb.AppendFormat(_desc, Localization.Localize("PET_ENCHANT_UNIQUE_COLOR_2"));
						else if(nextEnchantLv != -1 && data.enchant_lv > nextEnchantLv)
							_sb.AppendFormat(_desc, Localization.Localize("PET_ENCHANT_UNIQUE_COLOR_3"));
						else
							_sb.AppendFormat(_desc, Localization.Localize("PET_ENCHANT_UNIQUE_COLOR_1"));
						
						_data.desc = _sb.ToString();
					}
				}
			}
			
			// Ability entries are appended after the prefab skills in this order, each taking
			// skillIndex equal to m_activeSkills.Count at that moment. For example, with four
			// prefab active skills, the awake entry gets 4 and the next 5. An ability that is null
			// or has no icon is skipped without using up an index. Only the awake ability passes
			// the isNewAwake flag.
			SetDatasByPetAbilityData(data.character, data.enchant_lv, data.AwakeHeroSkillData, nextEnchantLv, CHAR_SKILL_DATA_TYPE.BASE, SharedData.isNewAwake);
			// With no rare-unique ability and a preview at the maximum enchant level, a fixed icon
			// string and a localized text fill that slot instead. Otherwise Mathf.Min(0,
			// nextEnchantLv) passes 0 for any non-negative preview level and keeps -1 when there
			// is no preview.
			if(data.RareUniqueSkillData == null && CommonConst.PET_SPRITE_MAX_ENCHANT_LV == nextEnchantLv)
				SetDatasByPetAbilityData(data.character, "137", Localization.Localize("PET_ENCHANT_UNIQUE_RARE_ADD"), CHAR_SKILL_DATA_TYPE.BASE);
			else
				SetDatasByPetAbilityData(data.character, data.enchant_lv, data.RareUniqueSkillData, Mathf.Min(0, nextEnchantLv), CHAR_SKILL_DATA_TYPE.BASE);	
			SetDatasByPetAbilityData(data.character, data.enchant_lv, data.RareSkillData, nextEnchantLv, CHAR_SKILL_DATA_TYPE.BASE);
			SetDatasByPetAbilityData(data.character, data.enchant_lv, data.NormalSkillData, nextEnchantLv, CHAR_SKILL_DATA_TYPE.BASE);
		}
	}
	
	/// <summary>
	/// Reads only the first SkillManager found under the prefab, including inactive children. The
	/// BASE pass creates entries; any other pass only adds a layer of its type to matching entries,
	/// so a layer for a skill without a BASE entry is dropped.
	/// </summary>
	private void SetDatasByCharacterPrefab(int character, CHAR_SKILL_DATA_TYPE type, GameObject characterPrefab, int enchant_lv = 0)
	{
		if(null != characterPrefab)
		{
			SkillManager[] skillManager = characterPrefab.GetComponentsInChildren<SkillManager>(true);
			
			if(skillManager != null && 0 < skillManager.Length
				&& null != skillManager[0])
			{
				List<CharTrainingData> trainValList = null;
				
				if(CharacterDataManager.IsTrainingCharacter(character))
				{
					// Training data is looked up by the positive id at this enchant level and
					// stays null for non-training characters; SetCoolTime receives it either way.
					trainValList = CharTrainingDataManager.Instance.GetAttachDataListWithType(character < 0 ? character * -1 : character, enchant_lv);					
				}
				
				for(int i = 0, iCount = skillManager[0].SkillList.Count ; i < iCount ; ++i)
				{
					if(skillManager[0].SkillList[i] != null
						&& null != skillManager[0].SkillList[i].skillIcon
						 && skillManager[0].SkillList[i].aniName.Contains("skill"))
					{
						// Only skills with an icon and an animation name containing "skill" are
						// listed. A negative skillIndex falls back to the list position. For
						// example, a skill at position 2 with skillIndex -1 is matched as 2, while
						// one with skillIndex 5 is matched as 5 wherever it sits.
						int skillIndex = (-1 < skillManager[0].SkillList[i].skillIndex) ? skillManager[0].SkillList[i].skillIndex : i;
						MyCharacterSkillData _data = m_activeSkills.Find(arg => arg.skillIndex == skillIndex);
						
						if(null == _data && type == CHAR_SKILL_DATA_TYPE.BASE)
						{
							_data = new MyCharacterSkillData();
							// idx keeps the list position, while skillIndex is the key later
							// matches use.
							_data.idx = i;
							_data.character = character;
							_data.skillIndex = skillIndex;
							_data.enchant_lv = enchant_lv;
							_data.datas.Add(type, new MyCharacterSkillData.Data(skillManager[0].SkillList[i], string.Empty));
							_data.datas[type].SetCoolTime(trainValList, skillManager[0].SkillList[i].skillLevelVariation, skillIndex, TRAINING_TYPE.TYPE_SKILL);
							
							m_activeSkills.Add(_data);
						}
						else if(type != CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44 && type != CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50 
								&& _data != null)
						{
							// Non-BASE layers only land on existing entries. Of those layers, only
							// TRANS gets its cool time computed with training data.
							_data.datas.Add(type, new MyCharacterSkillData.Data(skillManager[0].SkillList[i], string.Empty));
							if (type == CHAR_SKILL_DATA_TYPE.TRANS)
							{
								_data.datas[type].SetCoolTime(trainValList, skillManager[0].SkillList[i].skillLevelVariation, skillIndex, TRAINING_TYPE.TYPE_SKILL);
							}
						}
					}
				}
				
				for(int i = 0, iCount = skillManager[0].PassiveSkillList.Count ; i < iCount ; ++i)
				{
					if(skillManager[0].PassiveSkillList[i] != null
						&& null != skillManager[0].PassiveSkillList[i].skillIcon)
					{
						// Passive entries are matched by position i and need no animation-name
						// filter. Their cool time uses a fixed index of 1 and the passive training
						// type.
						MyCharacterSkillData _data = m_passiveSkills.Find(arg => arg.idx == i);
						
						if(null == _data && type == CHAR_SKILL_DATA_TYPE.BASE)
						{
							_data = new MyCharacterSkillData();
							_data.idx = i;
							_data.character = character;
							_data.enchant_lv = enchant_lv;
							_data.datas.Add(type, new MyCharacterSkillData.Data(skillManager[0].PassiveSkillList[i], string.Empty));
							_data.datas[type].SetCoolTime(trainValList, skillManager[0].PassiveSkillList[i].skillLevelVariation, 1, TRAINING_TYPE.TYPE_PASSIVE_SKILL);

							m_passiveSkills.Add(_data);
						}
						else if(type != CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK && _data != null)
						{
							// SKILL_UNLOCK layers are not added to passive entries.
							_data.datas.Add(type, new MyCharacterSkillData.Data(skillManager[0].PassiveSkillList[i], string.Empty));
						}
					}
				}
				
				for(int i = 0, iCount = skillManager[0].LeaderSkillList.Count ; i < iCount ; ++i)
				{
					if(skillManager[0].LeaderSkillList[i] != null
						&& null != skillManager[0].LeaderSkillList[i].skillIcon)
					{
						MyCharacterSkillData _data = m_leaderSkills.Find(arg => arg.idx == i);
						
						if(null == _data && type == CHAR_SKILL_DATA_TYPE.BASE)
						{
							_data = new MyCharacterSkillData();
							_data.idx = i;
							_data.character = character;
							// Leader entries get no cool time and no enchant level.
							_data.datas.Add(type, new MyCharacterSkillData.Data(skillManager[0].LeaderSkillList[i], string.Empty));
							
							m_leaderSkills.Add(_data);
						}
						else if(type != CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK && _data != null)
						{
							_data.datas.Add(type, new MyCharacterSkillData.Data(skillManager[0].LeaderSkillList[i], string.Empty));
						}
					}
				}
				
				PassiveSkillData petPassiveData = CharacterAbliltyDataManager.Instance.GetPetPassiveSkillData(character, CharacterAbliltyDataManager.Instance.m_petPassive);
				
				if (petPassiveData != null)
				{
					// The pet passive is appended after the prefab's leader skills, so its idx
					// equals LeaderSkillList.Count, for example 2 for a prefab with two leader
					// skills. This block runs for whatever type the call carries, whenever
					// petPassiveData is found.
					int skillIndex = skillManager[0].LeaderSkillList.Count;
					MyCharacterSkillData _data = new MyCharacterSkillData();
					
					_data.idx = skillIndex;
					_data.character = character;
					_data.datas.Add(type, new MyCharacterSkillData.Data(petPassiveData, string.Empty));
					
					m_leaderSkills.Add(_data);
				}
			}
			
			
			// A negative id also has a prefab of its own, whose active skills fill
			// m_activeSkillsTranform. skillManager now refers to that prefab for the
			// Transform_State check below.
			if(character < 0)
			{
				GameObject _prefab = CharacterDataManager.GetCharacterPrefab(character);
				
				skillManager = _prefab.GetComponentsInChildren<SkillManager>(true);
				
				if(skillManager != null && 0 < skillManager.Length
					&& null != skillManager[0])
				{
					for(int i = 0, iCount = skillManager[0].SkillList.Count ; i < iCount ; ++i)
					{
						if(skillManager[0].SkillList[i] != null
							&& null != skillManager[0].SkillList[i].skillIcon
							 && skillManager[0].SkillList[i].aniName.Contains("skill"))
						{
							int skillIndex = (-1 < skillManager[0].SkillList[i].skillIndex) ? skillManager[0].SkillList[i].skillIndex : i;
							MyCharacterSkillData _data = m_activeSkillsTranform.Find(arg => arg.skillIndex == skillIndex);
							
							if(null == _data && type == CHAR_SKILL_DATA_TYPE.BASE)
							{
								_data = new MyCharacterSkillData();
								_data.idx = i;
								_data.character = character;
								_data.skillIndex = skillIndex;
								_data.enchant_lv = enchant_lv;
								_data.datas.Add(type, new MyCharacterSkillData.Data(skillManager[0].SkillList[i], string.Empty));
								
								m_activeSkillsTranform.Add(_data);
							}
							else if(type != CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44 && type != CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50 
									&& _data != null)
							{
								_data.datas.Add(type, new MyCharacterSkillData.Data(skillManager[0].SkillList[i], string.Empty));
							}
						}
					}
				}
			}
			
			// When the SkillManager read last has a Transform_State buff list, the negative-id
			// prefab is read again as a TRANS layer. The expression always yields the negative id,
			// so 57 and -57 both give -57. The recursive call carries TRANS, so it cannot recurse
			// again.
			if( type == CHAR_SKILL_DATA_TYPE.BASE && 0 < skillManager.Length && skillManager[0].GetBuffDataList(BuffType.Transform_State) != null)
			{
				SetDatasByCharacterPrefab(character, CHAR_SKILL_DATA_TYPE.TRANS, CharacterDataManager.GetCharacterPrefab(character < 0 ? character : character * -1), enchant_lv);
			}
			// Transformed icons replace those of active entries at the same list position, pairing
			// by index i rather than skillIndex. Only pairs where both entries have a BASE layer
			// are touched.
			if(m_activeSkillsTranform.Count > 0)
			{
				for(int i = 0, iCount = m_activeSkillsTranform.Count ; i < iCount ; ++i)
				{
					MyCharacterSkillData _data = m_activeSkillsTranform[i];
						
					if(_data != null && _data.datas.ContainsKey(CHAR_SKILL_DATA_TYPE.BASE) && m_activeSkills[i].datas.ContainsKey(CHAR_SKILL_DATA_TYPE.BASE))
					{
						m_activeSkills[i].datas[CHAR_SKILL_DATA_TYPE.BASE].icon = _data.datas[CHAR_SKILL_DATA_TYPE.BASE].icon;
						m_activeSkills[i].datas[CHAR_SKILL_DATA_TYPE.BASE].iconNumber = _data.datas[CHAR_SKILL_DATA_TYPE.BASE].iconNumber;
					}
				}
			}
		}
	}	

	/// <summary>
	/// An id without equip data or without an exclusivePrefab adds nothing. Both the plain prefab
	/// and its "_T" variant are tried; for example, "Sword01" loads
	/// "characterEquip/Sword01.prefab", then "characterEquip/Sword01_T.prefab". Each one is
	/// instantiated so that ApplyLimitLvOption changes the copy rather than the loaded asset.
	/// </summary>
	private void SetDatasByEquipData(int itemId)
	{
		EquipData equipData = EquipDataManager.GetEquipData(itemId);
		
		//SpecialEquip
		if(equipData != null && !string.IsNullOrEmpty(equipData.exclusivePrefab))
		{
			StringBuilder _sb = new StringBuilder(128);
			
			_sb.AppendFormat("characterEquip/{0}.prefab", equipData.exclusivePrefab);
			
			GameObject _charEquipPref = AssetBundleLoader.Load<GameObject>(_sb.ToString());
			
			if(null != _charEquipPref)
			{
				SetDatasByCharacterEquipPrefab(equipData, CHAR_SKILL_DATA_TYPE.EXCLUSIVE, Object.Instantiate(_charEquipPref) as GameObject);
			}
			
			_sb.Remove(0, _sb.Length);
			
			_sb.AppendFormat("characterEquip/{0}_T.prefab", equipData.exclusivePrefab);
			
			_charEquipPref = AssetBundleLoader.Load<GameObject>(_sb.ToString());
			
			if(null != _charEquipPref)
			{
				SetDatasByCharacterEquipPrefab(equipData, CHAR_SKILL_DATA_TYPE.EXCLUSIVE_TRANS, Object.Instantiate(_charEquipPref) as GameObject);
			}
		}
	}
	
	/// <summary>
	/// Equipment only adds layers. Target entries must already exist and belong to
	/// equipData.limitCharID, and nothing is created when none match.
	/// </summary>
	private void SetDatasByCharacterEquipPrefab(EquipData equipData, CHAR_SKILL_DATA_TYPE type, GameObject characterEquipPrefab)
	{
		if(null != characterEquipPrefab)
		{
			CharacterEquipSkillData equipSkillData = characterEquipPrefab.GetComponent<CharacterEquipSkillData>();
			
			if(null != equipSkillData)
			{
				equipSkillData.ApplyLimitLvOption(equipData.limitLv);	// 유니크 스킬 레벨 초월 별 레벨 적용
				
				// The transformed variant records the item id negated, so item 3051 is stored as
				// "-3051" and the two variants carry different id strings.
				int _equipId = (type == CHAR_SKILL_DATA_TYPE.EXCLUSIVE_TRANS) ? (equipData.id * -1) : equipData.id;
				
				for(int i = 0, iCount = equipSkillData.skillList.Count ; i < iCount ; ++i)
				{
					// Active equip skills need an explicit non-negative skillIndex, because they
					// are matched by skillIndex together with the character id.
					if(equipSkillData.skillList[i] != null
						&& -1 < equipSkillData.skillList[i].skillIndex
						&& null != equipSkillData.skillList[i].skillIcon
						 && equipSkillData.skillList[i].aniName.Contains("skill"))
					{
						int replacementIndex = equipSkillData.skillList[i].replacementIndex;
						MyCharacterSkillData _data = m_activeSkills.Find(arg => arg.skillIndex == equipSkillData.skillList[i].skillIndex && arg.character == equipData.limitCharID);
						
						if(null != _data)
						{
							_data.datas.Add(type, new MyCharacterSkillData.Data(equipSkillData.skillList[i], _equipId.ToString()));
						}
					}
				}
				
				for(int i = 0, iCount = equipSkillData.passiveSkillList.Count ; i < iCount ; ++i)
				{
					if(equipSkillData.passiveSkillList[i] != null)
					{
						// Passive and leader equip skills pick their target by comparing
						// replacementIndex with idx, the entry's position in the prefab list.
						int idx = equipSkillData.passiveSkillList[i].replacementIndex;
						MyCharacterSkillData _data = m_passiveSkills.Find(arg => arg.idx == idx && arg.character == equipData.limitCharID);
						
						if(null != _data)
						{
							_data.datas.Add(type, new MyCharacterSkillData.Data(equipSkillData.passiveSkillList[i], _equipId.ToString()));
						}
					}
				}
				
				for(int i = 0, iCount = equipSkillData.leaderSkillList.Count ; i < iCount ; ++i)
				{
					if(equipSkillData.leaderSkillList[i] != null)
					{
						int idx = equipSkillData.leaderSkillList[i].replacementIndex;
							
						MyCharacterSkillData _data = m_leaderSkills.Find(arg => arg.idx == idx && arg.character == equipData.limitCharID);
						
						if(null != _data)
						{
							_data.datas.Add(type, new MyCharacterSkillData.Data(equipSkillData.leaderSkillList[i], _equipId.ToString()));
						}
					}
				}
			}
			
			// The copy is destroyed even when it had no CharacterEquipSkillData. Object.Destroy
			// takes effect at the end of the current frame.
			Object.Destroy(characterEquipPrefab);
			characterEquipPrefab = null;
		}
	}
	
	/// <summary>
	/// Appends one active entry when the ability has an icon, using the current count as
	/// skillIndex. If a prefab skill already holds that skillIndex, the data is added to that entry
	/// instead.
	/// </summary>
	private void SetDatasByPetAbilityData(int character, int enchantLv, PetAbilityData petSkill, int nextEnchantLv = -1, CHAR_SKILL_DATA_TYPE type = CHAR_SKILL_DATA_TYPE.BASE, bool isNew = false)
	{
		if( petSkill != null && string.IsNullOrEmpty(petSkill.icon) == false )
		{
			int skillIndex = m_activeSkills.Count;
			MyCharacterSkillData _data = m_activeSkills.Find(arg => arg.skillIndex == skillIndex);
			
			if(null == _data && type == CHAR_SKILL_DATA_TYPE.BASE)
			{
				_data = new MyCharacterSkillData();
				_data.character = character;
				_data.skillIndex = skillIndex;
				_data.datas.Add(type, new MyCharacterSkillData.Data(petSkill, enchantLv, nextEnchantLv, string.Empty, isNew));
				
				m_activeSkills.Add(_data);
			}
			else if(type != CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44 && type != CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50)
			{
				_data.datas.Add(type, new MyCharacterSkillData.Data(petSkill, enchantLv, nextEnchantLv, string.Empty, isNew));
			}
		}
	}
	
	/// <summary>
	/// Applies the same append rule to an entry built only from an icon string and a description,
	/// with no PetAbilityData behind it.
	/// </summary>
	private void SetDatasByPetAbilityData(int character, string icon, string desc, CHAR_SKILL_DATA_TYPE type = CHAR_SKILL_DATA_TYPE.BASE)
	{
		if(!string.IsNullOrEmpty(icon))
		{
			int skillIndex = m_activeSkills.Count;
			MyCharacterSkillData _data = m_activeSkills.Find(arg => arg.skillIndex == skillIndex);
			
			if(null == _data && type == CHAR_SKILL_DATA_TYPE.BASE)
			{
				_data = new MyCharacterSkillData();
				_data.character = character;
				_data.skillIndex = skillIndex;
				_data.datas.Add(type, new MyCharacterSkillData.Data(icon, desc, string.Empty));
				
				m_activeSkills.Add(_data);
			}
			else if(type != CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_44 && type != CHAR_SKILL_DATA_TYPE.LEADER_SKILL_UNLOCK_50)
			{
				_data.datas.Add(type, new MyCharacterSkillData.Data(icon, desc, string.Empty));
			}
		}
	}
}

/// <summary>
/// Holds a skill index together with an icon id, both set once by the constructor.
/// </summary>
public class CharacterSkillIcon
{
	public int skillIndex;
	public int iconId;
	
	public CharacterSkillIcon(int skillIndex, int iconId)
	{
		this.skillIndex = skillIndex;
		this.iconId = iconId;
	}
}
