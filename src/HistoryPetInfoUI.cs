/*
 * Shows one pet's details on a lobby history or manage screen: name, grade gauge, rare grade,
 * enchant level, skill lists, the unique skill and a background. Show and OnSelectCharacter reset
 * the popup selections, then run SetPetData (grade, rare grade, enchant cap), SetNeighborPetData
 * (same-grade pets the user can step through) and UpdateUI, which redraws everything from those
 * fields. The enchant and rare-grade buttons change the fields and call UpdateUI again, and model
 * loading is put off to Update through a flag. Awake stores the static instance, so the static
 * SendGotoStage and SendGotoQuickLink can navigate and then close the panel. A stage jump first
 * fetches dungeon info when absent and resumes in onSuccessMyDungeonInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/history/HistoryPetInfoUI")]
public class HistoryPetInfoUI : MonoBehaviour, IStatHoldCheckerListener
{
	public GameObject _gameObjRoot;
	/// <summary>
	/// Message name that Close sends to _gameObjRoot; an empty value means Close sends nothing.
	/// </summary>
	public string _strRootCloseEventName = "OnClickClose";

	public LobbyCharacterView _characterView;
	public UITexture _textureBG;

	public HistoryPetGrowUpUI _popupGrowUpUI;
	public QuickStageUI _popupQuickStateUI;

	public UILabel _labelName;
	public UIImageGauge _imgGuageGrade;

	public UIButton _buttonEnchantUp;
	public UIButton _buttonEnchantDown;
	public UILabel _labelEnchantLevel;

	public UIButton _buttonRareGradeUp;
	public UIButton _buttonRareGradeDown;
	public UILabel _labelRareGrade;

	public UIAtkTypeIcons _attackTypeIcon;

	public GameObject _uiGroupNormalSkill;
	public MyCharacterSkillIcon _iconNormalSkill;
	public UIScrollablePopupList _popupListNormalSkill;

	public GameObject _uiGroupRareSkill;
	public MyCharacterSkillIcon _iconRareSkill;
	public UIScrollablePopupList _popupListRareSkill;

	public GameObject _uiGroupRareUniqueSkill;
	public MyCharacterSkillIcon _iconRareUniqueSkill;
	public UIScrollablePopupList _popupListRareUniqueSkill;

	public GameObject _uiGroupAwakeHeroSkill;
	public MyCharacterSkillIcon _iconAwakeHeroSkill;
	public UIScrollablePopupList _popupListAwakeHeroSkill;

	public GameObject _uiGroupUniqueSkill;
	public MyCharacterSkillIcon _iconUniqueSkill;
	public UILabel _labelUniqueSkill;

	/// <summary>
	/// Holds the stage from SendGotoStage while the dungeon-info request is in flight, so
	/// onSuccessMyDungeonInfo can still navigate to it.
	/// </summary>
	private int _gotoStageID;
	/// <summary>
	/// Set by UpdateUI and cleared by Update, so the model is reloaded at most once per frame
	/// however many times UpdateUI runs.
	/// </summary>
	private bool _doUpdateCharacterView;

	/// <summary>
	/// Ids of same-grade pets in ascending order; _currentSelectedNeighborListIdx is the current
	/// pet's position and decides whether the rare-grade buttons are enabled.
	/// </summary>
	private List<int> _listNeighborPetID;
	private int _currentSelectedNeighborListIdx;

	private int _currentCharacterID;
	private int _currentPetGrade;
	private int _currentEnchantLevel;
	/// <summary>
	/// Enchant cap from rare grade: PET_SPRITE_MAX_ENCHANT_LV for UNIQUE pets, PET_MAX_ENCHANT_LV
	/// for all others.
	/// </summary>
	private int _currentEnchantMaxLevel;
	private PET_RARE_GRADE _currentRareGrade;

	/// <summary>
	/// Saved item index for each popup list; each refill reselects it, and every pet change resets
	/// it to 0.
	/// </summary>
	private int _currentSelectedNormalSkillItemIdx;
	private int _currentSelectedRareSkillItemIdx;
	private EquipAbilityType _currentSelectedRareSkill;
	private int _currentSelectedRareUniqueSkillItemIdx;
	private int _currentSelectedAwarkeHeroSKillItemIdx;

	private CHARACTER_CATEGORY _category;

	/// <summary>
	/// Colour string passed as argument {0} when the unique skill description is formatted.
	/// </summary>
	public string _stringUniqueSkillColor = "FF6F28";

	public enum OPEN_TYPE
	{
		NONE = -1,
		HISTORY,
		MANAGE,
	}
	private OPEN_TYPE _historyOpenType = OPEN_TYPE.NONE;
	/// <summary>
	/// Recorded in Awake; UpdateUI moves the unique skill group back here when both the rare-unique
	/// and awake groups are visible.
	/// </summary>
	private Vector3 _originLocalPositionUniqueSkill = Vector3.zero;

	[NGUIEventHandler]
	public void OnInputEvent(eHoldCheckerDirect direct, eChangeStatType type)
	{
		// Hold checkers on the enchant buttons report here; only ENCHANT changes are handled, and
		// they go through the click handlers, so the enabled-button guard still applies.
		if (eChangeStatType.ENCHANT == type)
		{
			if (eHoldCheckerDirect.DOWN == direct)
				OnClickEnchantDown();
			else if(eHoldCheckerDirect.UP == direct)
				OnClickEnchantUp();
		}
	}

	private static HistoryPetInfoUI m_instance = null;
	/// <summary>
	/// Set in Awake to the most recently awoken panel; while it is null, the static senders do no
	/// panel work.
	/// </summary>
	public static HistoryPetInfoUI instance
	{
		get
		{
			return m_instance;
		}
	}

	public static void SendGotoQuickLink(QUICK_LINK_TYPE link, int option = 0)
	{
		// The quick link runs even with no instance; only the close depends on one.
		CommonUtil.QuickLink(link, option);

		if( null != instance )
			instance.Close();
	}

	public static void SendGotoStage(int stage)
	{
		if( null != instance )
		{
			instance._gotoStageID = stage;

			// Without dungeon info, it requests the data with this object as the callback target,
			// and GotoStage runs later in onSuccessMyDungeonInfo; otherwise it navigates at once.
			if( !FriendManager.instance.ExistMyDungeonInfo() )
			{
				FriendManager.instance.SendMyDungeonInfo( instance.gameObject , "onSuccessMyDungeonInfo" , "LoadTitle" );
			}
			else
			{
				instance.GotoStage( stage );
			}
		}
	}

	public void Show( int characterID , OPEN_TYPE openType = OPEN_TYPE.NONE )
	{
		// A non-positive id skips hiding the tooltip and popups, but the rest of Show still runs.
		if( 0 < characterID )
		{
			if (TooltipUI.IsCreated()) {
				TooltipUI.Hide ();
			}
			if( null != _popupGrowUpUI )
				_popupGrowUpUI.gameObject.SetActive( false );
			if( null != _popupQuickStateUI )
				_popupQuickStateUI.gameObject.SetActive( false );
		}

		_historyOpenType = openType;
		// Opens at the sprite maximum; SetPetData then lowers it to the pet's cap if the cap is
		// smaller, so this must run before SetPetData.
		_currentEnchantLevel = CommonConst.PET_SPRITE_MAX_ENCHANT_LV;
		_currentSelectedNormalSkillItemIdx = 0;
		_currentSelectedRareSkillItemIdx = 0;
		_currentSelectedRareUniqueSkillItemIdx = 0;
		_currentSelectedAwarkeHeroSKillItemIdx = 0;
		SetPetData(characterID);
		SetNeighborPetData(characterID);
		UpdateUI();
	}

	public void Close()
	{
		if( null != _popupQuickStateUI )
			_popupQuickStateUI.gameObject.SetActive( false );

		// Closing is left to the root object through SendMessage.
		if( null != _gameObjRoot && !String.IsNullOrEmpty(_strRootCloseEventName) )
		{
			_gameObjRoot.SendMessage( _strRootCloseEventName );
		}
	}

	// Use this for initialization
	void Awake()
	{
		// Loads the stage drop table and registers this panel as the static instance.
		LoadTableStageDropInfo.instance.LoadStageDropInfo();
		m_instance = this;

		if( null != _buttonEnchantUp )
		{
			// Makes this panel the hold listener, so holding a button repeats the step via
			// OnInputEvent.
			StatCtrlHoldChecker holdChecker = _buttonEnchantUp.GetComponent<StatCtrlHoldChecker>();
			if( null != holdChecker )
			{
				holdChecker.SetDelegate( this );
			}
		}

		if( null != _buttonEnchantDown )
		{
			StatCtrlHoldChecker holdChecker = _buttonEnchantDown.GetComponent<StatCtrlHoldChecker>();
			if( null != holdChecker )
			{
				holdChecker.SetDelegate( this );
			}
		}

		if(null != _uiGroupUniqueSkill)
		{
			// Records where the unique skill group starts before UpdateUI moves it.
			_originLocalPositionUniqueSkill = _uiGroupUniqueSkill.transform.localPosition;
		}
	}

	void OnDisable()
	{
		if( null != _popupQuickStateUI )
		{
			_popupQuickStateUI.gameObject.SetActive( false );
		}

		// Resets the open type so a later Show must set it again.
		_historyOpenType = OPEN_TYPE.NONE;
	}

	void Update()
	{
		if( _doUpdateCharacterView )
		{
			// Loads the model for _currentCharacterID, which is the pet chosen at the last
			// UpdateUI.
			_characterView.LoadCharacter(1,
			                               _currentCharacterID,
			                               true,
			                               false,
			                               0,
										   false,
										   0);
			_doUpdateCharacterView = false;
		}
	}

	/// <summary>
	/// Returns false and logs an error when the id has no data, is not of PET class, or does not
	/// cast to sPetData; petData is null in those cases.
	/// </summary>
	bool TryFindPetData(int characterID, out sPetData petData)
	{
		petData = null;

		sCharacterData new_data = CharacterDataManager.GetCharacterData(characterID);
		if( null == new_data || CHARACTER_CLASS.PET != new_data.characterClass )
		{
			Debug.LogError( ">>>>> not exist pet data : " + characterID );
			return false;
		}

		petData = new_data as sPetData;
		if( null == petData )
		{
			Debug.LogError( ">>>>> error to cast pet data : " + characterID );
			return false;
		}

		return true;
	}

	/// <summary>
	/// On lookup failure every field keeps its old value, so the panel goes on showing the previous
	/// pet. The enchant level is only ever lowered here, never raised.
	/// </summary>
	void SetPetData(int characterID)
	{
		sPetData petData = null;
		if( !TryFindPetData(characterID, out petData) )
		{
			return;
		}

		_currentCharacterID = characterID;
		_currentPetGrade = petData.grade;
		_currentRareGrade = (PET_RARE_GRADE)petData.rare_grade;
		
		if (_currentRareGrade == PET_RARE_GRADE.UNIQUE)
		{
			_currentEnchantMaxLevel = CommonConst.PET_SPRITE_MAX_ENCHANT_LV;
		}
		else
		{
			_currentEnchantMaxLevel = CommonConst.PET_MAX_ENCHANT_LV;
		}

		_category = petData.characterCategory;

		if( _currentEnchantMaxLevel < _currentEnchantLevel ) 
		{
			_currentEnchantLevel = _currentEnchantMaxLevel;
		}
	}

	/// <summary>
	/// Filters the evolve list to PET entries with the same grade as this pet, sorts them and finds
	/// this pet's index; IndexOf gives -1 when the id is not in the filtered list.
	/// </summary>
	void SetNeighborPetData(int characterID)
	{
		sPetData petData = null;
		if( !TryFindPetData(characterID, out petData) )
		{
			return;
		}

		List<int> list = CharacterDataManager.GetEvolveData(characterID);

		// characterID 캐릭터와 이웃한 동일한 등급의 펫 목록만 필터링한다.
		_listNeighborPetID = list.FindAll(
			delegate (int id)
			{
				sCharacterData characterData = CharacterDataManager.GetCharacterData(id);

				if( null == characterData || CHARACTER_CLASS.PET != characterData.characterClass )
					return false;

				if( characterData.grade != petData.grade )
					return false;

				return true;
			});

		// 오름차순 정렬
		_listNeighborPetID.Sort(delegate (int l_value, int r_value)
		{
			return l_value.CompareTo(r_value);
		});



		// For example, a filtered list [101, 105, 110] with id 105 gives index 1, so both
		// rare-grade buttons are enabled.
		_currentSelectedNeighborListIdx = _listNeighborPetID.IndexOf(characterID);
	}

	/// <summary>
	/// Redraws from the current fields. Skill groups are hidden first and shown again only when the
	/// rare grade reaches their level, so a pet with a lower grade hides any group left over from
	/// the last pet.
	/// </summary>
	void UpdateUI()
	{
		_doUpdateCharacterView = true;

		_labelName.text = CharacterDataManager.GetCharacterName(_currentCharacterID, 0);
		_imgGuageGrade.SetCountForCharacterGrade(_currentCharacterID, 1.0f);

		_labelEnchantLevel.text = string.Format("+{0}", _currentEnchantLevel);

		// The localization key is built from the numeric rare-grade value.
		_labelRareGrade.text = Localization.Localize("PET_GRADE_TEXT"+(int)_currentRareGrade);

		// 노말
		_uiGroupNormalSkill.SetActive(false);
		// Depends on PET_RARE_GRADE being declared in ascending order, so each higher grade also
		// shows the groups of lower grades.
		if( PET_RARE_GRADE.NORMAL <= _currentRareGrade )
		{
			_uiGroupNormalSkill.SetActive(true);

			FillPopupListWithSkillDescription( _popupListNormalSkill , PET_SKILL_TYPE.NORMAL );
		}

		// 레어
		_uiGroupRareSkill.SetActive(false);
		if( PET_RARE_GRADE.RARE <= _currentRareGrade )
		{
			_uiGroupRareSkill.SetActive(true);

			FillPopupListWithSkillDescription( _popupListRareSkill , PET_SKILL_TYPE.RARE );
		}

		// 레어 유니크
		fillRareUniqueSkillList();

		// -> 각성 영웅
		fillAwakeHeroSkillList();

		// 유니크 EX
		_uiGroupUniqueSkill.SetActive(false);
		if( PET_RARE_GRADE.UNIQUE <= _currentRareGrade )
		{
			_uiGroupUniqueSkill.SetActive(true);
			// The unique group fills the first open slot: the rare-unique slot if that group is
			// hidden, else the awake slot if that one is hidden, else its own Awake position.
			if( NGUITools.GetActive(_uiGroupRareUniqueSkill) )
			{
				if( NGUITools.GetActive(_uiGroupAwakeHeroSkill) )
				{
					_uiGroupUniqueSkill.transform.localPosition = _originLocalPositionUniqueSkill;
				}
				else
				{
					_uiGroupUniqueSkill.transform.localPosition = _uiGroupAwakeHeroSkill.transform.localPosition;
				}
			}
			else
			{
				_uiGroupUniqueSkill.transform.localPosition = _uiGroupRareUniqueSkill.transform.localPosition;
			}
			FillUniqueSkillInfo(_currentCharacterID, _currentEnchantLevel);
		}

		// Enchant down turns off at 0 and up at the cap; rare-grade down turns off at index 0 and
		// up at the last index.
		_buttonEnchantDown.isEnabled = !(0 == _currentEnchantLevel);
		_buttonEnchantUp.isEnabled = !(_currentEnchantMaxLevel <= _currentEnchantLevel);
		_buttonRareGradeDown.isEnabled = !(0 == _currentSelectedNeighborListIdx);
		_buttonRareGradeUp.isEnabled = !(_listNeighborPetID.Count-1 == _currentSelectedNeighborListIdx);

		CommonUtil.SetTexturePetInfoBG( _category, _textureBG );
	}

	/// <summary>
	/// NORMAL entries show a value computed from the current enchant level, so their text changes
	/// as the level steps. Other types show plain text, and the entry at the saved rare index also
	/// sets _currentSelectedRareSkill. The saved index has to lie within the refilled list.
	/// </summary>
	void FillPopupListWithSkillDescription( UIScrollablePopupList uiPopupList , PET_SKILL_TYPE petAbilityType )
	{
		uiPopupList.Clear();

		List<PetAbilityData> list = PetDataManager.Instance.GetAbilitiesWithSkillType( petAbilityType, _currentPetGrade, _currentRareGrade );
		for( int i = 0; i < list.Count; i++ )
		{
			PetAbilityData petAbilityData = list[i];
			string description = string.Empty;

			if( PET_SKILL_TYPE.NORMAL == petAbilityType )
			{
				int skillPoint = EquipmentEnchantFunc.GetValue( petAbilityData.enchant_type_id, petAbilityData.AbilityType, _currentEnchantLevel );
				description = petAbilityData.GetSkillDescriptionWithAdditiveValue(skillPoint);
			}
			else
			{
				description = petAbilityData.GetSkillDescription();

				if( i == _currentSelectedRareSkillItemIdx )
				{
					_currentSelectedRareSkill = (EquipAbilityType) petAbilityData.type;
				}
			}

			uiPopupList.AddItem( description , petAbilityData );
		}

		if( PET_SKILL_TYPE.NORMAL == petAbilityType )
		{
			uiPopupList.value = uiPopupList.items[_currentSelectedNormalSkillItemIdx];
		}
		else
		{
			// Every non-NORMAL type reselects using the rare skill index.
			uiPopupList.value = uiPopupList.items[_currentSelectedRareSkillItemIdx];
		}
	}


	/// <summary>
	/// Shown for UNIQUE pets only at exactly PET_SPRITE_MAX_ENCHANT_LV, and for AWAKE pets at any
	/// level. It stays hidden if no abilities come back, for example when a UNIQUE pet is one level
	/// under the sprite max.
	/// </summary>
	void fillRareUniqueSkillList()
	{
		if( null != _uiGroupRareUniqueSkill )
		{
			// 일단 끄기..
			_uiGroupRareUniqueSkill.SetActive(false);

			if( ( PET_RARE_GRADE.UNIQUE == _currentRareGrade && CommonConst.PET_SPRITE_MAX_ENCHANT_LV == _currentEnchantLevel ) || ( PET_RARE_GRADE.AWAKE == _currentRareGrade ) )
			{
				if( null != _popupListRareUniqueSkill )
				{
					_popupListRareUniqueSkill.Clear();

					List<PetAbilityData> list = PetDataManager.Instance.GetAbilitiesWithSkillType( PET_SKILL_TYPE.RARE_UNIQUE, _currentPetGrade, _currentRareGrade );
					if(0 < list.Count)
					{
						// 있을때만 켜주자..
						_uiGroupRareUniqueSkill.SetActive(true);
						for( int i = 0; i < list.Count; i++ )
						{
							PetAbilityData petAbilityData = list[i];
							string description = petAbilityData.GetSkillDescription();
							_popupListRareUniqueSkill.AddItem( description , petAbilityData );
						}
						
						_popupListRareUniqueSkill.value = _popupListRareUniqueSkill.items[_currentSelectedRareUniqueSkillItemIdx];
					}
				}
			}
		}
	}

	/// <summary>
	/// Shown only for AWAKE pets that have at least one AWAKE ability; otherwise it stays hidden.
	/// </summary>
	void fillAwakeHeroSkillList()
	{
		if( null != _uiGroupAwakeHeroSkill )
		{
			// 끄고..
			_uiGroupAwakeHeroSkill.SetActive(false);

			if( PET_RARE_GRADE.AWAKE == _currentRareGrade )
			{
				if( null != _popupListAwakeHeroSkill )
				{
					_popupListAwakeHeroSkill.Clear();

					List<PetAbilityData> list = PetDataManager.Instance.GetAbilitiesWithSkillType( PET_SKILL_TYPE.AWAKE, _currentPetGrade, _currentRareGrade );
					if(0 < list.Count)
					{
						// 있을때만 켜주자..
						_uiGroupAwakeHeroSkill.SetActive(true);
						for( int i = 0; i < list.Count; i++ )
						{
							PetAbilityData petAbilityData = list[i];
							string description = petAbilityData.GetSkillDescription();
							_popupListAwakeHeroSkill.AddItem( description , petAbilityData );
						}
						
						_popupListAwakeHeroSkill.value = _popupListAwakeHeroSkill.items[_currentSelectedAwarkeHeroSKillItemIdx];
					}
				}
			}
		}
	}

	/// <summary>
	/// When the pet has ability data, the icon id is fixed at 98. Otherwise it comes from the
	/// prefab's first SkillManager leader skills: each non-null icon name is parsed in turn, the
	/// last one wins, and a name that is not numeric leaves 0.
	/// </summary>
	void FillUniqueSkillInfo(int characterID, int enchantLv)
	{
		// //////////////////////// 스킬 아이콘 ////////////////////////
		// 펫의 유니크 스킬 아이콘을 얻는다.
		int skillIconID = 0;
		AbliltyData _skillAbilityData = CharacterAbliltyDataManager.Instance.GetAbliltyCharacterData(characterID);

		if (_skillAbilityData != null)
		{
			skillIconID = 98;
		}
		else
		{
			GameObject getPetPrefab = CharacterDataManager.GetCharacterPrefab(characterID);
			SkillManager[] skillMng = getPetPrefab.GetComponentsInChildren<SkillManager>(true);
			if (skillMng != null && skillMng.Length > 0 && skillMng[0] != null)
			{
				for (int i = 0; i < skillMng[0].LeaderSkillList.Count; ++i)
				{
					if (skillMng[0].LeaderSkillList[i] != null && skillMng[0].LeaderSkillList[i].skillIcon != null)
					{
						int.TryParse(skillMng[0].LeaderSkillList[i].skillIcon.name, out skillIconID);
					}
				}
			}
		}
		_iconUniqueSkill.SetPassiveIcon( skillIconID, 28, 55 );
		// //////////////////////// 스킬에 대한 설명 ////////////////////////
		//	펫의 유니크 스킬 dataTable 을 가져오자
		StringBuilder sbBuilder = new StringBuilder(32);
		// Key has the form id-6-level; id 1234 at enchant 5 gives "1234-6-5", and if that is empty
		// the lookup falls back to "1234-6".
		sbBuilder.AppendFormat("{0}-{1}-{2}",characterID,6,enchantLv);
		string strTemp = SkillToolTipDataManager.Instance.GetDesc(sbBuilder.ToString());

		//	데이터에 해당 enchant 레벨에 대한 구분이 없을 경우
		if(string.IsNullOrEmpty(strTemp))
		{
			sbBuilder.Remove(0, sbBuilder.Length);
			sbBuilder.AppendFormat("{0}-{1}",characterID,6);
			strTemp = SkillToolTipDataManager.Instance.GetDesc(sbBuilder.ToString());
		}

		if( !string.IsNullOrEmpty(strTemp) )
		{
			//  서식 문자에 해당 effect 값이 들어가는 형식으로 출력
			sbBuilder.Remove(0,sbBuilder.Length);
			// The found description is used as a format string, with {0} filled by
			// _stringUniqueSkillColor.
			sbBuilder.AppendFormat(strTemp,_stringUniqueSkillColor);
			_labelUniqueSkill.text = sbBuilder.ToString();
		}
		else
		{
			_labelUniqueSkill.text = string.Empty;
		}
	}

	void GotoStage(int stage)
	{
		CommonUtil.QuickLink( QUICK_LINK_TYPE.STAGE_NORMAL , stage );
		// Closes after the quick link, like SendGotoQuickLink.
		Close();
	}

	void onSuccessMyDungeonInfo( string text )
	{
		// Callback named by SendGotoStage; it stores the fetched dungeon info and then jumps to
		// the saved stage.
		FriendManager.instance.ParseMyDungeonInfo( text );
		GotoStage(_gotoStageID);
	}

	/// <summary>
	/// Callback handed to the grow-up popup. Unlike Show, it keeps the current enchant level and
	/// open type, and SetPetData lowers the level if the new pet's cap is smaller.
	/// </summary>
	void OnSelectCharacter(int characterID)
	{
		_currentSelectedNormalSkillItemIdx = 0;
		_currentSelectedRareSkillItemIdx = 0;
		_currentSelectedRareUniqueSkillItemIdx = 0;
		_currentSelectedAwarkeHeroSKillItemIdx = 0;
		SetPetData(characterID);
		SetNeighborPetData(characterID);
		UpdateUI();
	}


	#region NGUI Event Handlers

	/// <summary>
	/// 펫 스탯 다운 버튼 클릭
	/// </summary>
	[NGUIEventHandler]
	void OnClickEnchantDown()
	{
		if( null == _buttonEnchantDown || !_buttonEnchantDown.isEnabled )
			return;

		// Steps down by one and never goes below 0.
		_currentEnchantLevel = Mathf.Max(--_currentEnchantLevel, 0);

		UpdateUI();
	}

	/// <summary>
	/// 펫 스탯 업 버튼 클릭
	/// </summary>
	[NGUIEventHandler]
	void OnClickEnchantUp()
	{
		if( null == _buttonEnchantUp || !_buttonEnchantUp.isEnabled )
			return;

		// Steps up by one and never goes past the pet's cap.
		_currentEnchantLevel = Mathf.Min(++_currentEnchantLevel, _currentEnchantMaxLevel);

		UpdateUI();
	}

	/// <summary>
	/// 펫 레어도 다운 버튼 클릭
	/// </summary>
	[NGUIEventHandler]
	void OnClickRareGradeDown()
	{
		if( null == _buttonRareGradeDown || !_buttonRareGradeDown.isEnabled )
			return;

		// Moves one place down in the neighbor list and undoes the move below index 0. The list is
		// not rebuilt because every entry has the same grade.
		--_currentSelectedNeighborListIdx;

		if( 0 > _currentSelectedNeighborListIdx )
		{
			++_currentSelectedNeighborListIdx;
			return;
		}

		int characterID = _listNeighborPetID[_currentSelectedNeighborListIdx];

		// Keeps the enchant level; it only drops if the new pet's cap is lower.
		SetPetData(characterID);

		_currentSelectedNormalSkillItemIdx = 0;
		_currentSelectedRareSkillItemIdx = 0;
		_currentSelectedRareUniqueSkillItemIdx = 0;
		_currentSelectedAwarkeHeroSKillItemIdx = 0;

		UpdateUI();
	}

	/// <summary>
	/// 펫 레어도 업 버튼 클릭
	/// </summary>
	[NGUIEventHandler]
	void OnClickRareGradeUp()
	{
		if( null == _buttonRareGradeUp || !_buttonRareGradeUp.isEnabled )
			return;

		// Moves one place up and undoes the move past the last entry.
		++_currentSelectedNeighborListIdx;

		if( _listNeighborPetID.Count <= _currentSelectedNeighborListIdx )
		{
			--_currentSelectedNeighborListIdx;
			return;
		}

		int characterID = _listNeighborPetID[_currentSelectedNeighborListIdx];

		SetPetData(characterID);

		_currentSelectedNormalSkillItemIdx = 0;
		_currentSelectedRareSkillItemIdx = 0;
		_currentSelectedRareUniqueSkillItemIdx = 0;
		_currentSelectedAwarkeHeroSKillItemIdx = 0;

		UpdateUI();
	}

	/// <summary>
	/// 노말 스킬 콤보박스 값 변경시 호출
	/// </summary>
	[NGUIEventHandler]
	void OnChangeValueNormalSkillList()
	{
		// Reads the list that raised the event. A missing or non-numeric icon clears the
		// attack-type icon and keeps the saved index.
		PetAbilityData petAbilityData = UIScrollablePopupList.current.data as PetAbilityData;

		int skillIconID;
		if( null == petAbilityData || String.IsNullOrEmpty(petAbilityData.icon) || !int.TryParse(petAbilityData.icon, out skillIconID) )
		{
			_attackTypeIcon.petAttackType = PetAttackType.None;
			return;
		}

		_currentSelectedNormalSkillItemIdx = UIScrollablePopupList.current.itemData.IndexOf( petAbilityData );
		_iconNormalSkill.SetIcon( skillIconID, 28, 55 );

		// Fetches the NORMAL list again and reads the ability at the saved index, which assumes it
		// matches the order the popup was filled in.
		List<PetAbilityData> listPetAbility = PetDataManager.Instance.GetAbilitiesWithSkillType( PET_SKILL_TYPE.NORMAL, _currentPetGrade, _currentRareGrade );

		if( listPetAbility.Count > _currentSelectedNormalSkillItemIdx && listPetAbility[_currentSelectedNormalSkillItemIdx] != null )
		{
			PetAbilityData selectedAbility = listPetAbility[_currentSelectedNormalSkillItemIdx];
			EquipAbilityType abilityType = (selectedAbility != null) ? selectedAbility.AbilityType : EquipAbilityType.NONE;
			_attackTypeIcon.petAttackType = CharacterDataManager.GetPetAttackType((int)abilityType);
		}
	}

	/// <summary>
	/// 레어 스킬 콤보박스 값 변경시 호출
	/// </summary>
	[NGUIEventHandler]
	void OnChangeValueRareSkillList()
	{
		PetAbilityData petAbilityData = UIScrollablePopupList.current.data as PetAbilityData;

		int skillIconID;
		if( null == petAbilityData || String.IsNullOrEmpty(petAbilityData.icon) || !int.TryParse(petAbilityData.icon, out skillIconID) )
			return;

		_currentSelectedRareSkillItemIdx = UIScrollablePopupList.current.itemData.IndexOf( petAbilityData );
		// Also records the rare skill type, the same field that the refill sets.
		_currentSelectedRareSkill = (EquipAbilityType) petAbilityData.type;

		_iconRareSkill.SetIcon( skillIconID, 28, 55 );
	}
	
	/// <summary>
	/// 레어 유니크 스킬 콤보박스 값 변경시 호출
	/// </summary>
	[NGUIEventHandler]
	void OnChangeValueRareUniqueSkillList()
	{
		PetAbilityData petAbilityData = UIScrollablePopupList.current.data as PetAbilityData;

		int skillIconID;
		if( null == petAbilityData || String.IsNullOrEmpty(petAbilityData.icon) || !int.TryParse(petAbilityData.icon, out skillIconID) )
			return;

		_currentSelectedRareUniqueSkillItemIdx = UIScrollablePopupList.current.itemData.IndexOf( petAbilityData );

		_iconRareUniqueSkill.SetIcon( skillIconID, 28, 55 );
	}
	
	/// <summary>
	/// 각성 영웅 스킬 콤보박스 값 변경시 호출
	/// </summary>
	[NGUIEventHandler]
	void OnChangeValueAwakeHeroSkillList()
	{
		PetAbilityData petAbilityData = UIScrollablePopupList.current.data as PetAbilityData;

		int skillIconID;
		if( null == petAbilityData || String.IsNullOrEmpty(petAbilityData.icon) || !int.TryParse(petAbilityData.icon, out skillIconID) )
			return;

		_currentSelectedAwarkeHeroSKillItemIdx = UIScrollablePopupList.current.itemData.IndexOf( petAbilityData );

		_iconAwakeHeroSkill.SetIcon( skillIconID, 28, 55 );
	}

	/// <summary>
	/// 성장 관리 버튼 클릭
	/// </summary>
	[NGUIEventHandler]
	void OnClickOpenGrowUpUI()
	{
		if(null != ChatUI.instance) ChatUI.instance.ShowUI(false);
		// Hides chat and opens the grow-up popup; a pet picked there comes back through
		// OnSelectCharacter.
		_popupGrowUpUI.Show(_currentCharacterID, OnSelectCharacter);
	}

	/// <summary>
	/// 퀵스테이지 버튼 클릭
	/// </summary>
	[NGUIEventHandler]
	void OnClickOpenQuickStageUI()
	{
		if(null != ChatUI.instance) ChatUI.instance.ShowUI(false);
		// Hides chat and opens the quick stage popup for the current pet.
		_popupQuickStateUI.Show(_currentCharacterID, true);
	}

	[NGUIEventHandler]
	void OnClickCloseQuickStageUI()
	{
		_popupQuickStateUI.Close();
	}
	
	#endregion
}
