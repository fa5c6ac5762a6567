/*
 * Panel for rerolling one of a pet's four skill options by spending a material ticket. Show binds
 * a PetData and draws it. OnClickChange checks the chosen slot (1 to 4) and asks for confirmation,
 * then OnClickOk sends the request and disables that slot's button. OnSuccess parses the reply
 * into the same PetData, plays the slot effect, redraws, broadcasts refresh events and reports the
 * ability values before and after. The isChanged flag blocks a second request until a failure or
 * the half-second re-enable coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetOptionChange : MyCharacterBaseInfo, Monster.IEventListener
{
	/// <summary>
	/// Widgets for one skill row; indices 0 to 3 hold the normal, rare, rare-unique and awake hero
	/// skills.
	/// </summary>
	[System.Serializable]
	public class SkillData
	{
		public GameObject rot;
		public UITexture icon;
		public UILabel desc;
		public GameObject blind;
		public CustomEffectComponent effect;
	}

	/// <summary>
	/// _skillIcons and _objChangeBtn are both indexed 0 to 3 under this count, so each needs at
	/// least four entries.
	/// </summary>
	private const int MAXACTIVESKILL = 4;

	public GameObject _gameObjRoot;
	public SkillData[] _skillIcons = new SkillData[MAXACTIVESKILL];
	public LobbyCharacterView _characterView;
	public UIAtkTypeIcons _attackTypeIcon;
	public UILabel _labelTick;
	public GameObject[] _objChangeBtn;

	private PetData _petData;
	/// <summary>
	/// Selected slot, 1-based as sent to the server in skill_type; the arrays are indexed with
	/// _Type - 1.
	/// </summary>
	private int _Type = 1;
	/// <summary>
	/// Ticket count read in UpdateUI and clamped at 0; it appears in the confirmation text and is
	/// reported as the count before the change.
	/// </summary>
	private int _Tick;
	/// <summary>
	/// True from confirmation until a failed reply or until OkBtnWaitActive runs.
	/// </summary>
	private bool isChanged;
	public bool ISCHANGED { get { return isChanged; } }

	protected override void Awake()
	{
		// Redraws whenever UI_UPDATE is dispatched, including the dispatch made by OnSuccess
		// itself.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, this.gameObject, "UpdateUI");
	}

	/// <summary>
	/// Draws before re-enabling the buttons, and clears isChanged so a panel reopened mid-request
	/// accepts clicks again.
	/// </summary>
	public void Show(PetData petData_)
	{
		gameObject.SetActive(true);

		_petData = petData_;

		UpdateUI();

		for(int i = 0; i < MAXACTIVESKILL; ++i)
		{
			_objChangeBtn[i].SetActive(true);
		}

		isChanged = false;
	}

	/// <summary>
	/// Loads character 0 into the view, notifies the root through SendMessage, then hides the panel
	/// and tooltip and stops any pending button re-enable.
	/// </summary>
	public void Close()
	{
		if(null != _characterView)
			_characterView.LoadCharacter(1, 0, false, false, 0, false, 0);

		if(null != _gameObjRoot)
			_gameObjRoot.SendMessage("OnClickOptionClose");

		gameObject.SetActive(false);

		TooltipUI.Hide();

		StopCoroutine("OkBtnWaitActive");
	}

	void OnDestroy()
	{
		// Only slots whose effect has a prefab are destroyed; the same cleanup runs in OnDisable.
		for(int i = 0; i < MAXACTIVESKILL; ++i)
		{
			if(null != _skillIcons[i].effect.prefab)
			{
				_skillIcons[i].effect.Destroy();
			}
		}

		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(this.gameObject);
	}


	void OnDisable()
	{
		for(int i = 0; i < MAXACTIVESKILL; ++i)
		{
			if(null != _skillIcons[i].effect.prefab)
			{
				_skillIcons[i].effect.Destroy();
			}
		}
	}

	void UpdateUI()
	{
		if(_petData == null)
			return;

		if(null != _characterView)
			_characterView.LoadCharacter(1, _petData.character, true, false, 0, false, 0);

		if (nameLabel != null)
			nameLabel.text = CharacterDataManager.GetCharacterName(_petData.character, _petData.enchant_lv);

		if (expGauge != null && expLabel != null)
		{
			// At or above the maximum enchant level the gauge is full and labelled MAX instead of
			// showing a percentage.
			if (_petData.enchant_lv >= CommonConst.PET_MAX_ENCHANT_LV)
			{
				expGauge.value = 1.0f;
				expLabel.text = "MAX";
			}
			else
			{
				int nextLvExp = 0;
				PetEnchantExpDataManager.instance.GetMaxExp(_petData.grade, _petData.enchant_lv + 1, out nextLvExp);

				// Example: 30 enchant points toward a next level needing 120 gives 0.25, shown as
				// "25%".
				float exeExpValue = (float)_petData.enchant_pnt / (float)nextLvExp;
				expGauge.value = exeExpValue;
				expLabel.text = Mathf.FloorToInt(exeExpValue * 100f) + "%";
			}
		}

		if (_attackTypeIcon != null)
			_attackTypeIcon.petAttackType = _petData.petAttackType;

		if (null != _labelTick)
		{
			_Tick = Mathf.Max(FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_PET_OPTIONCHANGE, EnchantMaterialSubType.eMST_ENCHANT_PET_OPTIONCHANGE), 0);
			// The format groups thousands: 12345 becomes "12,345", and 0 still prints "0".
			_labelTick.text = string.Format("{0:#,###0}", _Tick);
		}

		// All rows are first shown with blinds hidden; each missing optional skill then gets its
		// blind, while the normal row is never blinded.
		for(int i = 0; i < MAXACTIVESKILL; ++i)
		{
			if(null != _skillIcons[i].rot)
			{
				_skillIcons[i].rot.SetActive(true);

				if(null != _skillIcons[i].blind)
					_skillIcons[i].blind.SetActive(false);
			}
		}

		Texture texture = null;
		if(_petData.NormalSkillData != null)
		{
			_skillIcons[0].rot.SetActive(true);
			// Icons are loaded from the asset bundle path built from the skill's icon name.
			texture = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", _petData.NormalSkillData.icon));
			_skillIcons[0].icon.mainTexture = texture;
			_skillIcons[0].desc.text = _petData.NormalSkillData.GetSkillDescription(_petData.enchant_lv);
		}

		if(_petData.RareSkillData != null)
		{
			_skillIcons[1].rot.SetActive(true);
			texture = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", _petData.RareSkillData.icon));
			_skillIcons[1].icon.mainTexture = texture;
			_skillIcons[1].desc.text = _petData.RareSkillData.GetSkillDescription(_petData.enchant_lv);
		}
		else
		{
			_skillIcons[1].blind.SetActive(true);
		}

		if(_petData.RareUniqueSkillData != null)
		{
			_skillIcons[2].rot.SetActive(true);
			texture = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", _petData.RareUniqueSkillData.icon));
			_skillIcons[2].icon.mainTexture = texture;
			_skillIcons[2].desc.text = _petData.RareUniqueSkillData.GetSkillDescription(_petData.enchant_lv);
		}
		else
		{
			_skillIcons[2].blind.SetActive(true);
		}

		if(_petData.AwakeHeroSkillData != null)
		{
			_skillIcons[3].rot.SetActive(true);
			texture = AssetBundleLoader.Load<Texture>(string.Format("ui/skillIcons/{0}.png", _petData.AwakeHeroSkillData.icon));
			_skillIcons[3].icon.mainTexture = texture;
			_skillIcons[3].desc.text = _petData.AwakeHeroSkillData.GetSkillDescription(_petData.enchant_lv);
		}
		else
		{
			_skillIcons[3].blind.SetActive(true);
		}
	}

	[NGUIEventHandler]
	void OnClickChange(int index)
	{
		// Ignored while a request is pending or when the slot has no skill.
		if(isChanged || !CheckSkillData(index))
			return;

		_Type = index;

		string text = string.Format(Localization.Localize("PET_OPTION_CHANGE_1"), _Tick);
		// Confirming calls OnClickOk; cancelling calls nothing.
		PopupUI.instance.ShowOkCancel(text, gameObject, "OnClickOk", string.Empty);
	}

	bool CheckSkillData(int index)
	{
		switch(index)
		{
		case 1: return null != _petData.NormalSkillData;	
		case 2: return null != _petData.RareSkillData;
		case 3: return null != _petData.RareUniqueSkillData;
		case 4: return null != _petData.AwakeHeroSkillData;
		default: return false;
		}
	}

	void OnClickOk()
	{
		// Set before sending, so repeated confirmations cannot stack requests.
		isChanged = true;

		string query = "petoptionchange?sid=" + FriendManager.instance.myData.sid;
		query += "&skill_type=" + _Type;
		query += "&pet_no="		+ _petData.csn;

		WWWUtil.instance.Get(query, gameObject, "OnSuccess", "OnFailed", false, false, true);

		// The slot's button stays disabled until OkBtnWaitActive re-enables it after success.
		_objChangeBtn[_Type - 1].SetActive(false);
	}

	void OnSuccess(string text)
	{
		// Ability type and value are captured before the reply is parsed into _petData, so they
		// can be reported next to the values read afterwards.
		int befUp = 0;
		int befVal = 0;

		if(_Type == 1)
		{
			befUp = (int)_petData.NormalSkillData.AbilityType;
			befVal = _petData.NormalSkillData.GetSkillEnchantLvValue(_petData.enchant_lv);
		}
		else if(_Type == 2)
		{
			befUp = (int)_petData.RareSkillData.AbilityType;
			befVal = _petData.RareSkillData.GetSkillEnchantLvValue(_petData.enchant_lv);
		}
		else if(_Type == 3)
		{
			befUp = (int)_petData.RareUniqueSkillData.AbilityType;
			befVal = _petData.RareUniqueSkillData.GetSkillEnchantLvValue(_petData.enchant_lv);
		}
		else
		{
			befUp = (int)_petData.AwakeHeroSkillData.AbilityType;
			befVal = _petData.AwakeHeroSkillData.GetSkillEnchantLvValue(_petData.enchant_lv);
		}

		// Snapshot of the ticket count before UpdateUI rereads it.
		int tick = _Tick;
		int useTicket = 0;

		// Streams the reply token by token; keys not named here are skipped.
		var reader = new LitJson.JsonReader(text);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "now"))
				{
					FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "ticket_qty"))
				{
					useTicket = JsonUtil.GetValueInt(reader);

					// Stores the returned ticket quantity in the player's material list.
					FriendManager.instance.myData.SetMaterialList(100000, useTicket);
				}
				else if(JsonUtil.IsPropertyName(reader, "pet_info"))
				{
					// This inner loop reads to the end of the reply, so a top-level now or
					// ticket_qty placed after pet_info is not handled by the outer checks.
					while(reader.Read())
					{
						if(JsonUtil.IsPropertyToken(reader))
						{
							if(JsonUtil.IsPropertyName(reader, "pet_id"))
							{
								_petData.character = JsonUtil.GetValueInt(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "lock_yn"))
							{
								_petData.locked = JsonUtil.GetValueBoolean(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "enchant_exp"))
							{
								_petData.enchant_pnt = JsonUtil.GetValueInt(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "skill_info_3"))
							{
								string sValue = JsonUtil.GetValue(reader);
								// An empty or non-numeric value sets the skill type to 0; TryParse
								// writes into the field directly.
								if(string.IsNullOrEmpty(sValue) || !int.TryParse(sValue, out _petData.awake_skill_type))
								    _petData.awake_skill_type = 0;
							}
							else if(JsonUtil.IsPropertyName(reader, "skill_info_2"))
							{
								string sValue = JsonUtil.GetValue(reader);
								if(string.IsNullOrEmpty(sValue) || !int.TryParse(sValue, out _petData.rare_unique_skill_type))
								    _petData.rare_unique_skill_type = 0;
							}
							else if(JsonUtil.IsPropertyName(reader, "pet_no"))
							{
								_petData.csn = JsonUtil.GetValueLong(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "skill_info_1"))
							{
								string sValue = JsonUtil.GetValue(reader);
								if(string.IsNullOrEmpty(sValue) || !int.TryParse(sValue, out _petData.rare_skill_type))
								    _petData.rare_skill_type = 0;
							}
							else if(JsonUtil.IsPropertyName(reader, "attribute_type"))
							{
								_petData.normal_skill_type = JsonUtil.GetValueInt(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "enchant_lv"))
							{
								_petData.enchant_lv = JsonUtil.GetValueInt(reader);
							}
						}
					}
				}
			}
		}
		reader.Close();

		// Stopping first lets the effect restart even if it is still playing.
		_skillIcons[_Type - 1].effect.Stop();
		_skillIcons[_Type - 1].effect.Play();

		UpdateUI();

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		// UI_UPDATE_INVENTORY_SLOT_COUNT is also the event PetList listens to for its rebuild.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT));

		CustomEventObj custEvent = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
		custEvent.arguments.Add("csn", _petData.csn);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(custEvent);

		int aftUp = 0;
		int aftVal = 0;

		if(_Type == 1)
		{
			aftUp = (int)_petData.NormalSkillData.AbilityType;
			aftVal = _petData.NormalSkillData.GetSkillEnchantLvValue(_petData.enchant_lv);
		}
		else if(_Type == 2)
		{
			aftUp = (int)_petData.RareSkillData.AbilityType;
			aftVal = _petData.RareSkillData.GetSkillEnchantLvValue(_petData.enchant_lv);
		}
		else if(_Type == 3)
		{
			aftUp = (int)_petData.RareUniqueSkillData.AbilityType;
			aftVal = _petData.RareUniqueSkillData.GetSkillEnchantLvValue(_petData.enchant_lv);
		}
		else
		{
			aftUp = (int)_petData.AwakeHeroSkillData.AbilityType;
			aftVal = _petData.AwakeHeroSkillData.GetSkillEnchantLvValue(_petData.enchant_lv);
		}

		// Stopping first leaves only one re-enable pending.
		StopCoroutine("OkBtnWaitActive");
		StartCoroutine("OkBtnWaitActive");

		// Reports the pet, the before and after ability type and value, the returned ticket
		// quantity and the count before the change.
		CyraVan.PetOptionChange(_petData.character, _petData.csn, (int)_petData.petAttackType, befUp, befVal, aftUp, aftVal, useTicket, tick);
	}

	void OnFailed(string error)
	{
		// A missing-material error offers a popup that closes the panel; any other error offers
		// one whose OK calls LoadTitle.
		if(error.Equals("not-enough-material"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_OPTION_CHANGE_2"), gameObject, "Close");
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}

		isChanged = false;
	}

	/// <summary>
	/// After half a second, re-enables the last used slot's button and allows another change.
	/// </summary>
	IEnumerator OkBtnWaitActive()
	{
		yield return new WaitForSeconds(0.5f);
		_objChangeBtn[_Type - 1].SetActive(true);

		isChanged = false;
	}
}
