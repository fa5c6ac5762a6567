/*
 * Shows the result popup after an equipment training step succeeds, filling one of two panels from
 * training table data. Show forwards to the shared instance's OnShow, which stores the character,
 * step data and close callback, picks the title by result type and resolves the matching
 * EquipTrainingData before UpdateUI runs. UpdateUI then routes to a level panel, an ability panel
 * or a skill description, each comparing the current step's values with an earlier step's to show
 * gains. Closing, by button or escape, reports the slot index and enchant level back through the
 * stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingEquipStepUpResultPopup : AbstractPopupUI<TrainingEquipStepUpResultPopup>, IEscapeListener
{
	private EquipTrainingData curTrainingData = null;

	private CharacterData selectedCharData = null;

	private TrainingEquipStepUpData curStepData = null;

	/// <summary>
	/// Receives the equipment slot index and the step's ENCHANT_LV when the popup closes; it stays
	/// null if the caller passed none.
	/// </summary>
	private System.Action<int, int> completeListener_ = null;

	[System.Serializable]
	public class LevelTrainingInfo
	{
		public GameObject					root;
		public UILabel						labelLevel;
		public UILabel						labelStatic;
		public UILabel						labelValue;
		public UILabel						labelInfo;
		public Transform					m_slotBaseTrans;
	}

	[System.Serializable]
	public class AbilityTrainingInfo
	{
		public GameObject					root;
		public UILabel						labelDesc;
	}

	protected readonly string SLOT_BASE_PREFAB_PATH = "ui/TrainingSlot/TrainingSlot_{0}.prefab";

	/// <summary>
	/// Set in OnShow before UpdateUI reads it; RESULT_CREATE picks the level or ability panels, and
	/// any other value shows the skill text.
	/// </summary>
	private TrainingEquipMain.RESULT_TYPE type_;
	/// <summary>
	/// Created on the first OnShow only and reused on later shows, so the character class passed at
	/// creation stays fixed for this popup instance.
	/// </summary>
	private TrainingSlotBase slotBase_ = null;

	public LevelTrainingInfo					levelTrainingInfo_		= new LevelTrainingInfo();
	public AbilityTrainingInfo					abilityTrainingInfo_	= new AbilityTrainingInfo();

	/// <summary>
	/// Index 0 is the title shown for RESULT_CREATE and index 1 is for every other result type, so
	/// the array needs both entries assigned.
	/// </summary>
	public GameObject[]							objTitle				= new GameObject[2];

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		OnClickClose();

		// Returning true reports that escape was handled here, after the popup closes and notifies
		// the listener.
		return true;
	}

	[NGUIEventHandler]
	public void OnClickClose()
	{
		// The popup closes first, and the listener is told afterwards, with values taken from the
		// step data stored by OnShow.
		OnClose();

		if (null != this.completeListener_)
		{
			int trainingIndex = CommonUtil.GetTrainingEquipSlotIndex((E_SUB_CATE)this.curStepData.SUBCATEGORY);
			this.completeListener_(trainingIndex, this.curStepData.ENCHANT_LV);
		}
	}

	// 연성성공
	public static void Show(ref CharacterData charData, ref TrainingEquipStepUpData stepUpData, TrainingEquipMain.RESULT_TYPE type, System.Action<int, int> completeListener)
	{
		instance.OnShow(ref charData, ref stepUpData, type, completeListener);
	}

	protected void OnShow(ref CharacterData charData, ref TrainingEquipStepUpData stepUpData, TrainingEquipMain.RESULT_TYPE type, System.Action<int, int> completeListener)
	{
		base.OnShow(null, string.Empty);

		type_ = type;

		if (TrainingEquipMain.RESULT_TYPE.RESULT_CREATE == type)
		{
			objTitle[0].SetActive(true);
			objTitle[1].SetActive(false);
		}
		else
		{
			objTitle[0].SetActive(false);
			objTitle[1].SetActive(true);
		}

		this.selectedCharData = charData;
		this.curStepData = stepUpData;
		this.completeListener_ = completeListener;

		// This lookup needs selectedCharData and curStepData assigned just above, and UpdateUI
		// reads training_type from its result.
		this.curTrainingData = EquipTrainingDataManager.Instance.GetData(this.selectedCharData.character, (E_SUB_CATE)this.curStepData.SUBCATEGORY, this.curStepData.ENCHANT_LV);

		if (null == this.slotBase_)
		{
			this.slotBase_ = TrainingSlotBase.Create(this.levelTrainingInfo_.m_slotBaseTrans, (int)charData.characterClass, TRAININGSLOT_TYPE.LEVEL);
		}

		UpdateUI();
	}

	private void UpdateUI()
	{
		// Both panels are hidden first so that only the branch chosen below shows its panel, even
		// when the popup is reused.
		levelTrainingInfo_.root.SetActive(false);
		abilityTrainingInfo_.root.SetActive(false);

		if (TrainingEquipMain.RESULT_TYPE.RESULT_CREATE == type_)
		{
			if (TRAING_EQUIP_TYPE.TYPE_DAN_UP == this.curTrainingData.training_type)
			{
				UpdateLevelUpInfo();
			}
			else
			{
				UpdateAbilityUpInfo();
			}
		}
		else
		{
			UpdateSkillAddInfo();
		}
	}

	private void UpdateLevelUpInfo()
	{
		this.levelTrainingInfo_.root.SetActive(true);

		if (null != this.slotBase_)
		{
			this.slotBase_.Init(TRAININGSLOT_TYPE.LEVEL);
			this.slotBase_.ApplyLevelEquip(this.curStepData.MENTAL_LV);
			this.slotBase_.UpdateUI(this.selectedCharData.character, TRAININGSLOT_STATE.COMPLETE, false);
		}

		// MergeUpValue with 1 appends the ENCHANT40 suffix to the level text, since 1 is above 0.
		this.levelTrainingInfo_.labelLevel.text = MergeUpValue(string.Format(Localization.Localize("COMMON10"), this.curStepData.MENTAL_LV), 1);

		int curDan = EquipTrainingDataManager.GetDan(this.selectedCharData.character, this.curTrainingData.enchant_lv, (E_SUB_CATE)this.curTrainingData.equip_index);
		// A dan below zero is clamped to 0, so at dan 0 the previous-level lookup below is asked
		// for dan -1.
		if (curDan <= 0)
		{
			curDan = 0;
		}

		int prevEnchantLevel = EquipTrainingDataManager.GetEnchantLv(this.selectedCharData.character, curDan - 1, (E_SUB_CATE)this.curTrainingData.equip_index);

		List<EquipTrainingData> prevDanList = EquipTrainingDataManager.Instance.GetAttachDataListWithType(this.selectedCharData.character, prevEnchantLevel, (E_SUB_CATE)this.curTrainingData.equip_index, TRAING_EQUIP_TYPE.TYPE_DAN_UP);
		List<EquipTrainingData> curDanList = EquipTrainingDataManager.Instance.GetAttachDataListWithType(this.selectedCharData.character, this.curTrainingData.enchant_lv, (E_SUB_CATE)this.curTrainingData.equip_index, TRAING_EQUIP_TYPE.TYPE_DAN_UP);

		string str = string.Empty;
		for(int i=0; i<curDanList.Count; i++)
		{
			EquipTrainingData curDan1 = curDanList[i];
			if (null == curDan1 || TRAING_EQUIP_TYPE.TYPE_DAN_UP != curDan1.training_type)
			{
				continue;
			}

			// The matching earlier entry must share both type1 and training_type; when none
			// exists, the gain is 0 and no suffix is added.
			EquipTrainingData prevDanData = prevDanList.Find((EquipTrainingData arg) =>
			{
				return arg.type1 == curDan1.type1 && arg.training_type == curDan1.training_type;
			});

			float prev = (null != prevDanData) ? (curDan1.value1 - prevDanData.value1) : 0;
			float curValue = curDan1.value1;

			// These labels are assigned inside the loop, so after several matching entries only
			// the last one's name and value remain.
			this.levelTrainingInfo_.labelStatic.text = Localization.Localize("EQUIPABIL_NAME_" + curDan1.type1);
			this.levelTrainingInfo_.labelValue.text = MergeUpValue(curValue.ToString(), prev);
		}

		this.levelTrainingInfo_.labelInfo.text = string.Format(Localization.Localize("TRAINIG_EQUIP_STEPUP2"), this.curStepData.MENTAL_LV);
	}

	private string MergeUpValue(string origin, float value)
	{
		// Gains of zero or less return the text unchanged; for example, a value of 120 against an
		// earlier 100 gives a gain of 20, which is formatted through ENCHANT40 and appended.
		if (0 >= value)
		{
			return origin;
		}

		return origin + string.Format(Localization.Localize("ENCHANT40"), value);
	}

	private void UpdateAbilityUpInfo()
	{
		this.abilityTrainingInfo_.root.SetActive(true);

		int curDan = EquipTrainingDataManager.GetDan(this.selectedCharData.character, this.curTrainingData.enchant_lv, (E_SUB_CATE)this.curTrainingData.equip_index);
		if (curDan <= 0)
		{
			curDan = 0;
		}

		// Unlike the level panel, this passes curDan itself rather than curDan - 1 when finding
		// the enchant level to compare against.
		int prevEnchantLevel = EquipTrainingDataManager.GetEnchantLv(this.selectedCharData.character, curDan, (E_SUB_CATE)this.curTrainingData.equip_index);

		List<EquipTrainingData> prevDanList = EquipTrainingDataManager.Instance.GetAttachDataListWithType(this.selectedCharData.character, prevEnchantLevel, (E_SUB_CATE)this.curTrainingData.equip_index, TRAING_EQUIP_TYPE.TYPE_ABILITY);
		List<EquipTrainingData> curDanList = EquipTrainingDataManager.Instance.GetAttachDataListWithType(this.selectedCharData.character, this.curTrainingData.enchant_lv, (E_SUB_CATE)this.curTrainingData.equip_index, TRAING_EQUIP_TYPE.TYPE_ABILITY);

		string str = string.Empty;
		for(int i=0; i<curDanList.Count; i++)
		{
			EquipTrainingData curDan1 = curDanList[i];
			if (null == curDan1 || TRAING_EQUIP_TYPE.TYPE_ABILITY != curDan1.training_type)
			{
				continue;
			}

			EquipTrainingData prevDanData = prevDanList.Find((EquipTrainingData arg) =>
			{
				return arg.type1 == curDan1.type1 && arg.training_type == curDan1.training_type;
			});

			float prev = (null != prevDanData) ? (curDan1.value1 - prevDanData.value1) : 0;
			float curValue = curDan1.value1;

			// Each ability becomes one line, so the label ends up with one line per type1 entry
			// plus one per positive type2, each ending in a newline.
			string abilStr = MergeUpValue(string.Format(Localization.Localize("EQUIPABIL" + curDan1.type1), curValue), prev);
			str += abilStr + "\n";

			// A type2 of zero or less means the entry has no second ability, and its second line
			// is skipped.
			if (0 < curDan1.type2)
			{
				prevDanData = prevDanList.Find((EquipTrainingData arg) =>
				{
					return arg.type2 == curDan1.type2 && arg.training_type == curDan1.training_type;
				});

				prev = (null != prevDanData) ? (curDan1.value2 - prevDanData.value2) : 0;
				curValue = curDan1.value2;

				abilStr = MergeUpValue(string.Format(Localization.Localize("EQUIPABIL" + curDan1.type2), curValue), prev);
				str += abilStr + "\n";
			}
		}
		this.abilityTrainingInfo_.labelDesc.text = str;
	}

	private void UpdateSkillAddInfo()
	{
		this.abilityTrainingInfo_.root.SetActive(true);

		int curDan = EquipTrainingDataManager.GetDan(this.selectedCharData.character, this.curTrainingData.enchant_lv, (E_SUB_CATE)this.curTrainingData.equip_index);

		// The key joins "E", the character id and the dan; for example, character 12 at dan 3
		// gives "E123".
		string strCreateText = string.Format("E{0}{1}", this.selectedCharData.character, curDan);
		this.abilityTrainingInfo_.labelDesc.text = SkillToolTipDataManager.Instance.GetDesc(strCreateText);
	}
}
