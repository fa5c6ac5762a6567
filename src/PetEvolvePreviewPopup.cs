/*
 * Shows a preview of the pet that a given pet would become, by awakening or by evolving, depending
 * on the current EnchantPet mode. OnShow passes the pet to SetData, which builds PetData copies
 * for the target character or characters and hands them to the nested item classes. Each copy
 * carries over the source pet's four skill-type fields. UpdateUI then positions and redraws all
 * three items. Each nested item gathers its skill data in SetData and only turns it into icons in
 * UpdateUI, so SetData must run first; the popup-list handlers store the chosen row on the
 * matching item and redraw its icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetEvolvePreviewPopup : AbstractPopupUI<PetEvolvePreviewPopup>, Monster.IEventListener
{
	#region Inspector Public
		/// <summary>
		/// Receives the first candidate after sorting, which has the lowest rare_grade;
		/// _bigSuccessItem receives the second.
		/// </summary>
		public PetEvolvePreviewItem _successItem;
		public PetEvolvePreviewItem _bigSuccessItem;
		/// <summary>
		/// Filled only in awake mode; in evolve mode it is still redrawn from whatever its last
		/// SetData left.
		/// </summary>
		public PetAwakePreviewItem _awakeItem;

		/// <summary>
		/// _centerPosX is used when there is at most one evolve candidate, _leftPosX when there are
		/// two, so the two items can sit side by side.
		/// </summary>
		public float _centerPosX;
		public float _leftPosX = -187;
		/// <summary>
		/// These three values are passed to every item's UpdateUI and to each SetIcon call in the
		/// change handlers.
		/// </summary>
		public int skillDepth;
		public int skillTextureSize = 28;
		public TextAnchor skillAlignment = TextAnchor.UpperRight;

		public UILabel title;
	#endregion
	
	#region Private Member
		/// <summary>
		/// Evolve candidates built by SetData; UpdateUI also reads its Count to choose the layout.
		/// </summary>
		private List<PetData> dataList = new List<PetData>();
		/// <summary>
		/// One instance is reused for every awake preview, so fields that SetData does not assign
		/// keep their values from earlier calls.
		/// </summary>
		private PetData awakenPetData = new PetData();

	#endregion

	#region Public Interface
		/// <summary>
		/// A null pet only runs the base OnShow; the items keep their previous data and are not
		/// redrawn.
		/// </summary>
		public void OnShow(PetData data, GameObject eventListener = null, string methodName = "")
		{
			base.OnShow(eventListener, methodName);

			// Data Setting
			if (data != null)
				SetData(data);
		}
	#endregion

	#region Private Interface
		// Data Setting
		private void SetData(PetData preData)
		{
			// Cleared before the mode branch, so in awake mode Count is 0 and UpdateUI centres
			// _successItem.
			dataList.Clear();

			// Awake 모드 여부
			if (EnchantPet.instance.Mode == EnchantPet.EnchantMode.Awake)
			{
				title.text = Localization.Localize("PET_AWAKE_PREVIEW_POPUP1");

				// With no awake target this returns before UpdateUI, so only the title changes.
				sPetData pet_ = CharacterDataManager.GetAwakeNextPet(preData.character);
				if (pet_ == null) return;

				// Only the character and the skill-type fields are copied; grade, rare_grade and
				// enchant_lv are not set here.
				awakenPetData.character = pet_.id;
				awakenPetData.normal_skill_type = preData.normal_skill_type;
				awakenPetData.rare_skill_type = preData.rare_skill_type;
				awakenPetData.rare_unique_skill_type = preData.rare_unique_skill_type;
				awakenPetData.awake_skill_type = preData.awake_skill_type;
				_awakeItem.SetData(awakenPetData);
			}
			else
			{
				title.text = Localization.Localize("PET_EVOLVE_PREVIEW_POPUP1");

				List<sPetData> petList = null;

				// A pet already at the maximum grade is looked up in the special evolution list.
				if (CommonConst.PET_MAX_GRADE == preData.grade)
					petList = CharacterDataManager.GetEvolveSpecialPossibleNextPet(preData.character);
				else
					petList = CharacterDataManager.GetEvolvePossibleNextPet(preData.character);

				// A null list returns before UpdateUI; an empty list continues and both items are
				// given null, which hides them.
				if (petList == null) return;

				for (int i = 0; i < petList.Count; i++)
				{
					// A fresh PetData per candidate, so the list entries share no state.
					PetData petData_ = new PetData();
					petData_.character = petList[i].id;
					petData_.normal_skill_type = preData.normal_skill_type;
					petData_.rare_skill_type = preData.rare_skill_type;
					petData_.rare_unique_skill_type = preData.rare_unique_skill_type;
					petData_.awake_skill_type = preData.awake_skill_type;
					dataList.Add(petData_);
				}

				// Ascending by rare_grade. For example, candidates with rare grades 2 and 1 become
				// [1, 2], so grade 1 goes to _successItem. List.Sort is not stable, so candidates
				// with equal grades may end up in either order.
				dataList.Sort(
					(arg1, arg2) =>
					{
						if ((int)arg1.rare_grade < (int)arg2.rare_grade)
							return -1;
						else if ((int)arg1.rare_grade > (int)arg2.rare_grade)
							return 1;
						else
							return 0;
					});

				// At most two candidates are shown; any beyond the second are ignored, and a
				// missing one is passed as null so its item hides.
				_successItem.SetData(dataList.Count > 0 ? dataList[0] : null);
				_bigSuccessItem.SetData(dataList.Count > 1 ? dataList[1] : null);
			}
			// UI Setting
			UpdateUI();
		}

		private void UpdateUI()
		{
			// Only _successItem is moved; _bigSuccessItem keeps its scene position. Both the panel
			// and the character view get the same X, so they stay aligned.
			_successItem.obj.transform.SetLocalPositionX(dataList.Count > 1 ? _leftPosX : _centerPosX);
			_successItem.view.transform.SetLocalPositionX(dataList.Count > 1 ? _leftPosX : _centerPosX);

			// Every item is redrawn; an item whose data is null deactivates itself.
			_successItem.UpdateUI(skillTextureSize, skillDepth, skillAlignment);
			_bigSuccessItem.UpdateUI(skillTextureSize, skillDepth, skillAlignment);
			_awakeItem.UpdateUI(skillTextureSize, skillDepth, skillAlignment);
		}
	/// <summary>
	/// Runs when the rare popup of _successItem changes. The selected entry must parse as an
	/// integer, or nothing happens. Its row index is stored so the next UpdateUI can restore the
	/// selection, and the parsed number is passed to SetIcon.
	/// </summary>
	private void OnChangeValueRareSkillList()
	{
		string selectedItem = UIScrollablePopupList.current.data as string;
		int result;

		if (string.IsNullOrEmpty(selectedItem) || int.TryParse(selectedItem, out result) == false)
			return;

		_successItem.currentSelectedRareSkillItemIdx = UIScrollablePopupList.current.itemData.IndexOf(selectedItem);
		_successItem.rare.SetIcon(result, skillTextureSize, skillDepth, 0, false, false, string.Empty);
	}

	/// <summary>
	/// Same as the handler above, but for the rare popup of _bigSuccessItem.
	/// </summary>
	[NGUIEventHandler]
	private void OnChangeValueBigRareSkillList()
	{
		string selectedItem = UIScrollablePopupList.current.data as string;
		int result;

		if (string.IsNullOrEmpty(selectedItem) || int.TryParse(selectedItem, out result) == false)
			return;

		_bigSuccessItem.currentSelectedRareSkillItemIdx = UIScrollablePopupList.current.itemData.IndexOf(selectedItem);
		_bigSuccessItem.rare.SetIcon(result, skillTextureSize, skillDepth, 0, false, false, string.Empty);
	}

	/// <summary>
	/// Same pattern for the awake popup of _awakeItem, redrawing its awake icon.
	/// </summary>
	[NGUIEventHandler]
	private void OnChangeValueAwakeSkillList()
	{
		string selectedItem = UIScrollablePopupList.current.data as string;
		int result;

		if (string.IsNullOrEmpty(selectedItem) || int.TryParse(selectedItem, out result) == false)
			return;

		_awakeItem.currentSelectedRareSkillItemIdx = UIScrollablePopupList.current.itemData.IndexOf(selectedItem);
		_awakeItem.awake.SetIcon(result, skillTextureSize, skillDepth, 0, false, false, string.Empty);
	}



	#endregion

	#region Definitions PetEvolveItem
		/// <summary>
		/// Holds one awakened-pet preview: grade, rare label and model, plus the normal skill, two
		/// rare skills, the first unique skill and an awake skill. When the pet has more than one
		/// awake ability, the awake skill is chosen from a popup list.
		/// </summary>
		[System.Serializable]
		public class PetAwakePreviewItem
		{
			// Data
			[HideInInspector]
			public PetData pData;

			// Visual Elements
			public LobbyCharacterView view;
			public GameObject obj;
			public UIImageGauge grade;
			public UILabel rareGradeLabel;
			public MyCharacterSkillIcon normal;
			public MyCharacterSkillIcon rare_1;
			public MyCharacterSkillIcon rare_2;
			public MyCharacterSkillIcon unique;
			public MyCharacterSkillIcon awake;
			public UIScrollablePopupList awakePopupList;

			// Additional Data
			[HideInInspector]
			public MyCharacterSkillData m_normalSkill = new MyCharacterSkillData();
			[HideInInspector]
			public MyCharacterSkillData m_rareSkill_1 = new MyCharacterSkillData();
			[HideInInspector]
			public MyCharacterSkillData m_rareSkill_2 = new MyCharacterSkillData();
			[HideInInspector]
			public List<MyCharacterSkillData> m_uniqueSkills = new List<MyCharacterSkillData>();
			[HideInInspector]
			public List<MyCharacterSkillData> m_awakeSkills = new List<MyCharacterSkillData>();
			/// <summary>
			/// Stays -1 until a popup list is filled; filling resets it to 0, and the awake change
			/// handler overwrites it with the chosen row.
			/// </summary>
			[HideInInspector]
			public int currentSelectedRareSkillItemIdx = -1;
			/// <summary>
			/// A null pet skips all data building, so the old skill lists remain, but UpdateUI
			/// hides the item anyway.
			/// </summary>
			public void SetData(PetData data_)
			{
				pData = data_;

				CHAR_SKILL_DATA_TYPE type = CHAR_SKILL_DATA_TYPE.BASE;

				if (pData != null)
				{
					SetSkillData(type);
					// A null prefab leaves m_uniqueSkills empty, so no unique icon is drawn.
					SetDatasByCharacterPrefab(pData.character, type, CharacterDataManager.GetCharacterPrefab(pData.character));
					SetAwakeSkillDatas(type);

				}

			}
			public void UpdateUI(int skillTextureSize, int skillDepth, TextAnchor skillAlignment)
			{
				// The panel and the model are toggled together, so a null pet hides both.
				obj.SetActive(pData != null);
				view.gameObject.SetActive(pData != null);

				if (pData != null)
				{
					// Grade 
					grade.SetCountForCharacterGrade(pData.character);
					rareGradeLabel.text = CommonUtil.GetPetRareString(pData.rare_grade);

					// Character View
					view.LoadCharacter(1, pData.character, false, false);

					// Skill Icons 
					normal.SetIcon(0, m_normalSkill, skillTextureSize, skillDepth, skillAlignment, false);
					rare_1.SetIcon(0, m_rareSkill_1, skillTextureSize, skillDepth, skillAlignment, false);
					rare_2.SetIcon(0, m_rareSkill_2, skillTextureSize, skillDepth, skillAlignment, false);

					if (m_uniqueSkills.Count > 0)
						unique.SetPassiveIcon(0, m_uniqueSkills[0], skillTextureSize, skillDepth, skillAlignment, false);

					// With two or more awake abilities the skill is picked through the popup, with
					// exactly one a fixed icon is drawn, and with none the awake object is shown
					// without setting an icon.
					bool haveMultiAwakeSkill = m_awakeSkills.Count >= 2;

					awake.gameObject.SetActive(true);

					// BugFix : UI Component를 끄고 켤 경우 이벤트 호출 2회 발생하여 스크롤 리스트 인덱스 위치 이상하게 됨. 때문에 호출을 활성화한 이후에 해줌.
					if (awakePopupList != null)
						awakePopupList.gameObject.SetActive(haveMultiAwakeSkill);

					// In this branch no icon is set here; it is drawn by
					// OnChangeValueAwakeSkillList when the value change is reported. The index is
					// 0 after a fill, or the row last chosen.
					if (haveMultiAwakeSkill && awakePopupList != null)
					{
						// BugFix : UI Component를 Setting 하면서 Value가 바뀔 경우 이벤트 호출 2회 발생하여 스크롤 리스트 인덱스 위치 이상하게 됨. 때문에 Value 변경 시에는 스킬 아이콘 보이기 X.
						awakePopupList.value = awakePopupList.items[currentSelectedRareSkillItemIdx];
					}
					else if (m_awakeSkills.Count >= 1)
					{
						awake.SetIcon(0, m_awakeSkills[0], skillTextureSize, skillDepth, skillAlignment, false);
					}
				}
			}
			/// <summary>
			/// Builds three single-entry skill data objects from the pet's own normal, rare and
			/// rare-unique skill data. Indexer assignment replaces an existing entry for the type,
			/// so repeated calls do not throw.
			/// </summary>
			private void SetSkillData(CHAR_SKILL_DATA_TYPE type)
			{
				// Normal Skill
				m_normalSkill.character = pData.character;
				m_normalSkill.skillIndex = 0;

				m_normalSkill.datas[type] = new MyCharacterSkillData.Data(pData.NormalSkillData, pData.enchant_lv, -1, string.Empty, false);

				// Rare Skill1
				m_rareSkill_1.character = pData.character;
				m_rareSkill_1.skillIndex = 0;

				m_rareSkill_1.datas[type] = new MyCharacterSkillData.Data(pData.RareSkillData, pData.enchant_lv, -1, string.Empty, false);

				// Rare Skill2
				m_rareSkill_2.character = pData.character;
				m_rareSkill_2.skillIndex = 0;

				m_rareSkill_2.datas[type] = new MyCharacterSkillData.Data(pData.RareUniqueSkillData, pData.enchant_lv, -1, string.Empty, false);

				Debug.Log("Normal(type1): skill_type : " + pData.normal_skill_type + ", grade : " + pData.grade + ", rare_grade : " + pData.rare_grade );
				Debug.Log("Rare_1(type2): skill_type : " + pData.rare_skill_type + ", grade : " + pData.grade + ", rare_grade : " + pData.rare_grade );
				Debug.Log("Rare_2(type3): skill_type : " + pData.rare_unique_skill_type + ", grade : " + pData.grade + ", rare_grade : " + pData.rare_grade );
			}

			/// <summary>
			/// Collects unique skills from the leader skill list of the first SkillManager in the
			/// prefab, searching inactive children too. Entries that are null or have no icon are
			/// skipped, and each skill's idx is its position in that list.
			/// </summary>
			private void SetDatasByCharacterPrefab(int character, CHAR_SKILL_DATA_TYPE type, GameObject characterPrefab)
			{
				// Unique Skill
				m_uniqueSkills.Clear();

				if (null != characterPrefab)
				{
					SkillManager[] skillManagers = characterPrefab.GetComponentsInChildren<SkillManager>(true);

					if (skillManagers != null && 0 < skillManagers.Length && null != skillManagers[0])
					{
						for (var i = 0; i < skillManagers[0].LeaderSkillList.Count; i++)
						{
							if (skillManagers[0].LeaderSkillList[i] != null && null != skillManagers[0].LeaderSkillList[i].skillIcon)
							{
								MyCharacterSkillData skill = m_uniqueSkills.Find(arg => arg.idx == i);

								if (skill == null)
								{
									skill = new MyCharacterSkillData();
									skill.character = character;
									skill.idx = i;
									MyCharacterSkillData.Data data = new MyCharacterSkillData.Data(skillManagers[0].LeaderSkillList[i], string.Empty);
									// The tooltip key is the character id, a dash, then the
									// constant; for example, character 1001 gives "1001-" followed
									// by UNIQUE_SKILL_INDEX_DESCRIPTION.
									data.desc = SkillToolTipDataManager.Instance.GetDesc(string.Format("{0}-{1}", character, PetDataManager.UNIQUE_SKILL_INDEX_DESCRIPTION));
									skill.datas.Add(type, data);
									m_uniqueSkills.Add(skill);
								}
								else if (type != CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK) // BASE나 SKILL_UNLOCK이 아닐 때 기본값에서 Skill Data 추가
								{
									skill.datas.Add(type, new MyCharacterSkillData.Data(skillManagers[0].LeaderSkillList[i], string.Empty));
								}
							}
						}

						// 신성 보유 여부
						var data_ = CharacterAbliltyDataManager.Instance.GetPetPassiveSkillData(character, CharacterAbliltyDataManager.Instance.m_petPassive);

						if (data_ != null)
						{
							int skillIndex = skillManagers[0].LeaderSkillList.Count;
							var skill = new MyCharacterSkillData();
							skill.idx = skillIndex;
							skill.character = character;
							var data = new MyCharacterSkillData.Data(data_, string.Empty);
							data.desc = SkillToolTipDataManager.Instance.GetDesc(string.Format("{0}-{1}", character, PetDataManager.UNIQUE_SKILL_INDEX_DESCRIPTION));
							skill.datas.Add(type, data);
							m_uniqueSkills.Add(skill);
						}
					}
				}

				Debug.Log("Unique :" + character + ":" + PetDataManager.UNIQUE_SKILL_INDEX_DESCRIPTION + ":" + pData.enchant_lv+":");
			}

			/// <summary>
			/// Builds one skill data per awake ability for this grade and rare grade, with
			/// skillIndex set to its position. The popup is filled only when the ability list is
			/// not null.
			/// </summary>
			private void SetAwakeSkillDatas(CHAR_SKILL_DATA_TYPE type)
			{
				m_awakeSkills.Clear();
				MyCharacterSkillData skill = null;
				List<PetAbilityData> abilities = PetDataManager.Instance.GetAbilitiesWithSkillType(PET_SKILL_TYPE.AWAKE, pData.grade, pData.rare_grade);

				if (abilities != null)
				{
					for (var i = 0; i < abilities.Count; i++)
					{
						skill = new MyCharacterSkillData();
						skill.character = pData.character;
						skill.skillIndex = i;
						skill.datas.Add(type, new MyCharacterSkillData.Data(abilities[i], pData.enchant_lv, -1, string.Empty, false));
						m_awakeSkills.Add(skill);
					}

					SetFillPopupListWithSkillDescription(awakePopupList, abilities);
				}
			}
			/// <summary>
			/// Replaces all popup rows with one description and icon per ability and resets the
			/// selection to row 0, so UpdateUI selects the first row.
			/// </summary>
			private void SetFillPopupListWithSkillDescription(UIScrollablePopupList uiPopupList, List<PetAbilityData> petAbilityList)
			{
				if (uiPopupList == null || petAbilityList == null)
					return;

				uiPopupList.Clear();

				currentSelectedRareSkillItemIdx = 0;

				for (int i = 0; i < petAbilityList.Count; ++i)
				{
					var abilityData = petAbilityList[i];
					var skillDesc = string.Empty;
					skillDesc = abilityData.GetSkillDescription();

					uiPopupList.AddItem(skillDesc, abilityData.icon);
				}
			}

		}
		/// <summary>
		/// Holds one evolve-candidate preview. Its rare_grade decides which skill icons appear:
		/// NORMAL shows the normal icon, RARE adds the rare icon or popup, and UNIQUE adds the
		/// unique icon.
		/// </summary>
		[System.Serializable]
		public class PetEvolvePreviewItem
		{
			// Data
			[HideInInspector]
			public PetData data;

			// Visual Elements
			public LobbyCharacterView view;
			public GameObject obj;
			/// <summary>
			/// Active only while the pet evolve event timer has not ended; this is updated even
			/// when SetData gets null.
			/// </summary>
			public GameObject evolveUpEventObj;
			public UIImageGauge grade;
			public UILabel rareLabel;
			public MyCharacterSkillIcon normal;
			public MyCharacterSkillIcon rare;
			public UIScrollablePopupList rarePopupList;
			public MyCharacterSkillIcon unique;
			
			// Additional Data
			[HideInInspector]
			public List<MyCharacterSkillData> m_normalSkills = new List<MyCharacterSkillData>();
			[HideInInspector]
			public List<MyCharacterSkillData> m_rareSkills = new List<MyCharacterSkillData>();
			[HideInInspector]
			public List<MyCharacterSkillData> m_uniqueSkills = new List<MyCharacterSkillData>();

			[HideInInspector]
			public int currentSelectedRareSkillItemIdx = -1;

			// Data Setting
			public void SetData(PetData data_)
			{
				data = data_;
				
				CHAR_SKILL_DATA_TYPE type = CHAR_SKILL_DATA_TYPE.BASE;

				if (data != null)
				{
					SetNormalSkillDatas(type);
					SetRareSkillDatas(type);
					SetDatasByCharacterPrefab(data.character, type, CharacterDataManager.GetCharacterPrefab(data.character));				
				}

				if (null != evolveUpEventObj) 
				{
					evolveUpEventObj.SetActive(!TimerManager.instance.petEvolveEventTimer.IsTimeEnd());
				}
			}

			// UI Setting
			public void UpdateUI(int skillTextureSize, int skillDepth, TextAnchor skillAlignment)
			{
				obj.SetActive(data != null);
				view.gameObject.SetActive(data != null);

				if (data != null)
				{
					// Grade 
					grade.SetCountForCharacterGrade(data.character);
					rareLabel.text = CommonUtil.GetPetRareString(data.rare_grade);

					// Character View
					view.LoadCharacter(1, data.character, false, false);

					// Skill Icons 
					if ((int)data.rare_grade >= (int)PET_RARE_GRADE.NORMAL)
					{
						normal.gameObject.SetActive(true);

						if (m_normalSkills.Count > 0)
							normal.SetIcon(0, m_normalSkills[0], skillTextureSize, skillDepth, skillAlignment, false);
					}
					else
						normal.gameObject.SetActive(false);

					if ((int)data.rare_grade >= (int)PET_RARE_GRADE.RARE)
					{
						bool haveMultiRareSkill = m_rareSkills.Count >= 2;

						rare.gameObject.SetActive(true);

						// BugFix : UI Component를 끄고 켤 경우 이벤트 호출 2회 발생하여 스크롤 리스트 인덱스 위치 이상하게 됨. 때문에 호출을 활성화한 이후에 해줌.
						if (rarePopupList != null)
							rarePopupList.gameObject.SetActive(haveMultiRareSkill);

						if (haveMultiRareSkill && rarePopupList != null)
						{
							// BugFix : UI Component를 Setting 하면서 Value가 바뀔 경우 이벤트 호출 2회 발생하여 스크롤 리스트 인덱스 위치 이상하게 됨. 때문에 Value 변경 시에는 스킬 아이콘 보이기 X.
							rarePopupList.value = rarePopupList.items[currentSelectedRareSkillItemIdx];
						}
						else if(m_rareSkills.Count >= 1)
						{
							rare.SetIcon(0, m_rareSkills[0], skillTextureSize, skillDepth, skillAlignment, false);
						}
					}
					else
						rare.gameObject.SetActive(false);

					if ((int)data.rare_grade >= (int)PET_RARE_GRADE.UNIQUE)
					{
						unique.gameObject.SetActive(true);

						if (m_uniqueSkills.Count > 0)
							unique.SetPassiveIcon(0, m_uniqueSkills[0], skillTextureSize, skillDepth, skillAlignment, false);
					}
					else
						unique.gameObject.SetActive(false);
				}
			}

			private void SetNormalSkillDatas(CHAR_SKILL_DATA_TYPE type)
			{
				m_normalSkills.Clear();
				MyCharacterSkillData skill = null;

				// When the pet has no fixed normal skill type (0 or less), every possible normal
				// ability is listed, though UpdateUI only draws the first. Otherwise, or when the
				// pet is below NORMAL, the pet's own normal skill data is used.
				if ((int)data.rare_grade >= (int)PET_RARE_GRADE.NORMAL && data.normal_skill_type <= 0)
				{
					var abilities = PetDataManager.Instance.GetAbilitiesWithSkillType(PET_SKILL_TYPE.NORMAL, data.grade, data.rare_grade);

					if (abilities != null)
					{
						for (var i = 0; i < abilities.Count; i++)
						{
							skill = new MyCharacterSkillData();
							skill.character = data.character;
							skill.skillIndex = i;
							skill.datas.Add(type, new MyCharacterSkillData.Data(abilities[i], data.enchant_lv, -1, string.Empty, false));
							m_normalSkills.Add(skill);
						}
					}
				}
				else
				{
					skill = new MyCharacterSkillData();
					skill.character = data.character;
					skill.skillIndex = 0;
					skill.datas.Add(type, new MyCharacterSkillData.Data(data.NormalSkillData, data.enchant_lv, -1, string.Empty, false));
					m_normalSkills.Add(skill);
				}
			}
			/// <summary>
			/// Rare abilities are fetched whatever the rare grade; UpdateUI hides the rare icon
			/// below RARE.
			/// </summary>
			private void SetRareSkillDatas(CHAR_SKILL_DATA_TYPE type)
			{
				m_rareSkills.Clear();
				MyCharacterSkillData skill = null;

				var abilities = PetDataManager.Instance.GetAbilitiesWithSkillType(PET_SKILL_TYPE.RARE, data.grade, data.rare_grade);

				if (abilities != null)
				{
					for (var i = 0; i < abilities.Count; i++)
					{
						skill = new MyCharacterSkillData();
						skill.character = data.character;
						skill.skillIndex = i;
						skill.datas.Add(type, new MyCharacterSkillData.Data(abilities[i], data.enchant_lv, -1, string.Empty, false));
						m_rareSkills.Add(skill);
					}

					SetFillPopupListWithSkillDescription(rarePopupList, abilities);
				}
			}

			/// <summary>
			/// Same unique-skill collection as in PetAwakePreviewItem: leader skills of the first
			/// SkillManager, then an optional passive at the next idx.
			/// </summary>
			private void SetDatasByCharacterPrefab(int character, CHAR_SKILL_DATA_TYPE type, GameObject characterPrefab)
			{
				// Unique Skill
				m_uniqueSkills.Clear();

				if (null != characterPrefab)
				{
					SkillManager[] skillManagers = characterPrefab.GetComponentsInChildren<SkillManager>(true);

					if (skillManagers != null && 0 < skillManagers.Length && null != skillManagers[0])
					{
						for (var i = 0; i < skillManagers[0].LeaderSkillList.Count; i++)
						{
							if (skillManagers[0].LeaderSkillList[i] != null && null != skillManagers[0].LeaderSkillList[i].skillIcon)
							{
								MyCharacterSkillData skill = m_uniqueSkills.Find(arg => arg.idx == i);

								if (skill == null)
								{
									skill = new MyCharacterSkillData();
									skill.character = character;
									skill.idx = i;
									MyCharacterSkillData.Data data = new MyCharacterSkillData.Data(skillManagers[0].LeaderSkillList[i], string.Empty);
									data.desc = SkillToolTipDataManager.Instance.GetDesc(string.Format("{0}-{1}", character, PetDataManager.UNIQUE_SKILL_INDEX_DESCRIPTION));
									skill.datas.Add(type, data);
									m_uniqueSkills.Add(skill);
								}
								else if(type != CHAR_SKILL_DATA_TYPE.SKILL_UNLOCK) // BASE나 SKILL_UNLOCK이 아닐 때 기본값에서 Skill Data 추가
								{
									skill.datas.Add(type, new MyCharacterSkillData.Data(skillManagers[0].LeaderSkillList[i], string.Empty));
								}
							}
						}

						// 신성 보유 여부
						var data_ = CharacterAbliltyDataManager.Instance.GetPetPassiveSkillData(character, CharacterAbliltyDataManager.Instance.m_petPassive);

						if (data_ != null)
						{
							int skillIndex = skillManagers[0].LeaderSkillList.Count;
							var skill = new MyCharacterSkillData();
							skill.idx = skillIndex;
							skill.character = character;
							var data = new MyCharacterSkillData.Data(data_, string.Empty);
							data.desc = SkillToolTipDataManager.Instance.GetDesc(string.Format("{0}-{1}", character, PetDataManager.UNIQUE_SKILL_INDEX_DESCRIPTION));
							skill.datas.Add(type, data);
							m_uniqueSkills.Add(skill);
						}
					}
				}
			}

			/// <summary>
			/// Refills the rare popup with one row per ability and resets the selection to row 0,
			/// which the next UpdateUI applies.
			/// </summary>
			private void SetFillPopupListWithSkillDescription(UIScrollablePopupList uiPopupList, List<PetAbilityData> petAbilityList)
			{
				if (uiPopupList == null || petAbilityList == null)
					return;

				uiPopupList.Clear();

				currentSelectedRareSkillItemIdx = 0;

				for (int i = 0; i < petAbilityList.Count; ++i)
				{
					var abilityData = petAbilityList[i];
					var skillDesc = string.Empty;
					skillDesc = abilityData.GetSkillDescription();

					uiPopupList.AddItem(skillDesc, abilityData.icon);
				}
			}

		}
	#endregion
}
