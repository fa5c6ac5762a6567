/*
 * Drives the lobby's top bar: a title label, a back button, an optional help button and a row of
 * currency and counter widgets chosen per lobby scene. When Notify runs, it hides every slot in
 * _gameObject and resets the title and help button. It then builds a list of widgets for the
 * current LobbyScene, narrowed by game mode, shop tab or character group, and lays them out right
 * to left using the width measured at Awake. Labels are refreshed separately: OnUpdate rewrites
 * the currency counts, and a once-per-second coroutine started in OnEnable rewrites the two key
 * counters with their recharge timers. EventManager listeners registered in Awake and removed in
 * OnDestroy let other screens push a title, an entry-count text or the help button state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/common/TopUI_EtcGroup")]
public class TopUI_EtcGroup : MonoBehaviour, IObserver
{
	/// <summary>
	/// The back button's width, children included, decides where the help button sits; Notify and
	/// recomputHelpButtonPos use it without a null check, so it must be assigned.
	/// </summary>
	public GameObject				_backButton;
	public GameObject				_helpButton;
	/// <summary>
	/// Optional; SetTitleText returns early when it is null or inactive, and Notify_Shop checks it
	/// before writing.
	/// </summary>
	public UILabel			titleLabel;

	/// <summary>
	/// Widget slots indexed by E_GROUP_TYPE values cast to uint; the inspector array must follow
	/// the enum order and reach the highest index used, or the lookups throw. Empty slots are
	/// tolerated, because AllHide and the layout loop skip them.
	/// </summary>
	public GameObject[]		_gameObject;
	/// <summary>
	/// Most of these labels are null-checked before OnUpdate and the timer coroutine write them;
	/// _mileage in Notify_Shop, _enterStaticLabel, _enterCount and _stageLabel in processStageInfo
	/// are written without a check, so they must be assigned wherever those paths run.
	/// </summary>
	public UILabel			_key;
	public UILabel			_coin;
	public UILabel			_friendShipPoint;
	public UILabel			_crystal;
	public UILabel			_enterStaticLabel;
	public UILabel			_enterCount;
	public UILabel			_undertemple;
	public UILabel			_mileage;
	public UISprite			_areaSprite;
	public UILabel			_stageLabel;
	public UISprite			_battleSprite;
	public UILabel			_battlePoint;
	int						_battlePointType;
	public	UILabel						_crackStoneCount;
	public	UILabel						_ruby;
	public	UILabel						_guildRuby;
	public	UILabel						_orientalTile;
	public	UILabel						_legendmaterialTile;
	public	UILabel						_newGachaGold;
	public	UILabel						_dimentionalEye;
	public	UILabel						_lifeFruit;
	public	UILabel						_chanceBead;
	public	UILabel						_guildRaidEnterCountLabel;

	/// <summary>
	/// _baseGroup's width at Awake is the reference; Notify compares its current own-widget width
	/// against _originBounds to find where the widget row starts.
	/// </summary>
	public	GameObject					_baseGroup;
	Bounds								_originBounds;

	/// <summary>
	/// Remembers whether the help button should be visible, so OnEnable hides it on re-enable only
	/// when nothing has asked for it.
	/// </summary>
	bool								_onHelpBtn;

	/// <summary>
	/// Read on every access rather than cached, so each call sees the scene that is active at that
	/// moment.
	/// </summary>
	private LobbyScene currScene
	{
		get { return LobbySceneBase.GetCurrentScene(); }
	}

	/// <summary>
	/// Values are positions in _gameObject, starting at zero and counting up in declaration order;
	/// inserting a member shifts every later slot and breaks the inspector mapping.
	/// </summary>
	private enum E_GROUP_TYPE : int
	{
		eKey = 0,
		eCoin,
		eFriendShip,
		eCrystal,
		eEnterCount,
		eUndertemple,
		eMileage,
		eEssence,
		eStageInfo,
		eBattlePoint,
		eCrackStone,
		eRuby,
		eGuildRuby,
		eOrientalTile,
		eLegendMaterial,
		eNewGachaGold,
		eOrientalTile_ECjade,
		eOrientalTile_EECjade,
		eOrientalTile_ECamulet,
		eOrientalTile_EECamulet,
		eDimentionalEye,
		eDimentionalTile_EEECjade,
		eDimentionalTile_EEECamulet,
		eLifeFruit,
		eNatureTile_EEEECjade,
		eNatureTile_EEEECamulet,
		eChanceLandBead,
		eGuildRaidEnterCount,
	}

	void Awake()
	{
		// Measured once, before any widget is toggled, so later layouts compare against the
		// starting width.
		_originBounds = NGUIMath.CalculateRelativeWidgetBounds(_baseGroup.transform); // NGUITools.CalculateRelativeInnerBounds에서 UIScrollView아닌경우는 조건걸러버림

		// Handlers are given as method name strings, so renaming SetTitleText, EnterCount,
		// ShowHelpBtn or processStageInfo means changing these strings too; OnDestroy removes the
		// same four.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_TITLE, this.gameObject, "SetTitleText");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.TOPUI_ENTERCOUNT, this.gameObject, "EnterCount");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.TOPUI_HELP, this.gameObject, "ShowHelpBtn");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.TOPUI_STAGEINFO, this.gameObject, "processStageInfo");
	}

	public void OnEnable ()
	{
		// Hides the help button on each enable unless ShowHelpBtn or processHelpButton has set
		// _onHelpBtn.
		if( _onHelpBtn == false && null != _helpButton )
		{
			_helpButton.SetActive( false );
		}

		// Started by name so that OnDisable can stop it by the same name; while the component is
		// enabled, the loop refreshes both key timers once a second.
		StartCoroutine("UpdateTime");
	}

	public void OnDisable ()
	{
		StopCoroutine("UpdateTime");
	}

	void OnDestroy()
	{
		// When the EventManager was never created there is nothing to unregister, and Instance is
		// not touched.
		if(GlobalReferencingMonoBehaviour<EventManager>.IsCreated() == false)
			return;
		GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_TITLE, this.gameObject);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.TOPUI_ENTERCOUNT, this.gameObject);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.TOPUI_HELP, this.gameObject);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.TOPUI_STAGEINFO, this.gameObject);
	}

	void Start ()
	{
		// A null event makes SetTitleText skip the event title and derive the title from the
		// current scene.
		SetTitleText(null);
	}

	/// <summary>
	/// Appends widgets for the Ready scene based on the stage being prepared. Only the first
	/// matching branch runs, so order matters: guild raid and chance land are tested first, and the
	/// world-dungeon test excludes event and daily stages, which later branches catch. When nothing
	/// matches, nothing is added.
	/// </summary>
	void processStageInfo( ref List<GameObject> a_tempObject )
	{
		if (SharedData.GetGameMode(-1) == GameMode.GUILD_RAID)
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eGuildRaidEnterCount]);
		}
		else if (SharedData.GetGameMode(-1) == GameMode.CHANCELAND)
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
		}
		else if (SharedData.IsEventStage(-1) == false && SharedData.IsDailyStage(-1) == false && SharedData.IsWorldDungeonStage())
		{
			// World dungeon stages show stage info, then crack stones in Crack mode or keys
			// otherwise, then coin and crystal.
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eStageInfo]);
			if (SharedData.GetGameMode(-1) == GameMode.Crack)
			{
				a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrackStone]);
			}
			else
			{
				a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			}
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);

			int id = SharedData.stageIndex;
			// The last two digits give the stage number shown: for stageIndex 1207, 1207 % 100 = 7
			// and the label reads "7".
			int stage = id % 100;
			CommonUtil.SetSprite(_areaSprite, CommonUtil.GetThemeIconName(SharedData.stageIndex), 1f);
			_stageLabel.text = stage.ToString();

		}
		else if (SharedData.GetGameMode(-1) == GameMode.UnderTemple)
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eUndertemple]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
		}
		else if (SharedData.GetGameMode(-1) == GameMode.EventDescent)
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
		}
		else if (SharedData.IsDailyStage(-1) || SharedData.GetGameMode(-1) == GameMode.EventDungeon)
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
		}
		else if (SharedData.IsEventStage(-1))
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eStageInfo]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);

			// Event stages use the stage's theme icon for GoldCrack and a fixed event sprite
			// otherwise, each with its own localized label.
			if (SharedData.GetGameMode(-1) == GameMode.GoldCrack)
			{
				CommonUtil.SetSprite(_areaSprite, CommonUtil.GetThemeIconName(SharedData.stageIndex), 1f);
				if (null != _stageLabel)
				{
					_stageLabel.text = Localization.Localize("COMMON167");
				}
			}
			else
			{
				CommonUtil.SetSprite(_areaSprite, CommonConst.EVENT_AREA_SPRITEID, 1f);
				if (null != _stageLabel)
				{
					_stageLabel.text = Localization.Localize("COMMON150");
				}
			}
		}
		else if (SharedData.GetGameMode(-1) == GameMode.PvP || SharedData.GetGameMode(-1) == GameMode.Ordeal)
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
		}
		else if (SharedData.GetGameMode(-1) == GameMode.LiPin)
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
		}
	}

	/// <summary>
	/// Only turns the button on, and only for five scenes; other scenes leave both the button and
	/// _onHelpBtn as they were.
	/// </summary>
	void processHelpButton()
	{
		switch ( currScene )
		{
		case LobbyScene.GuildBattle:
		case LobbyScene.GrandArena:
		case LobbyScene.BossRaid:
		case LobbyScene.Ordeal:
		case LobbyScene.GUILD_RAID:
			if( null != _helpButton )
			{
				_helpButton.SetActive( true );
			}
			_onHelpBtn = true;
			break;
		}
	}

	/// <summary>
	/// Places the help button 10 units right of the back button's full width: with the back button
	/// at x = -300 and 80 wide, the help button moves to x = -300 + 80 + 10 = -210. Only x changes;
	/// y and z are kept.
	/// </summary>
	void recomputHelpButtonPos()
	{
		Bounds backBtnBounds = NGUIMath.CalculateRelativeWidgetBounds( _backButton.transform, true ); // object and children
		Vector3 backBtnPos = _backButton.transform.localPosition;

		Vector3 helpBtnPos = ( null != _helpButton ) ? _helpButton.transform.localPosition : Vector3.zero;

		helpBtnPos.x = backBtnPos.x + backBtnBounds.size.x + 10;

		if( null != _helpButton )
		{
			_helpButton.transform.localPosition = helpBtnPos;
		}
	}

	void ShowHelpBtn( CustomEventObj evt )
	{
		// The "show" argument must be a boxed bool, or the cast throws.
		bool show = (bool)evt.arguments["show"];

		// The position is updated before the button is shown, so it appears in place; _onHelpBtn
		// then keeps the choice across OnEnable.
		recomputHelpButtonPos();

		if( null != _helpButton )
		{
			_helpButton.SetActive( show );
		}

		_onHelpBtn = show;
	}

	/// <summary>
	/// Adds widgets for the given shop tab, and a tab not listed adds nothing. The mileage text is
	/// also written here directly from myData, and the title picks between two keys by tab number.
	/// </summary>
	void Notify_Shop( SHOP_TAB a_shopTab , ref List<GameObject> a_tempObject )
	{
		MyData myInfo = FriendManager.instance.myData;

		switch( a_shopTab )
		{
		case SHOP_TAB.RECOMMENDATION:
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			a_tempObject.Add(this._gameObject[(uint)E_GROUP_TYPE.eMileage]);
		}
		break;
		case SHOP_TAB.GACHA:
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eFriendShip]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eMileage]);
		}
		break;
		case SHOP_TAB.PACKAGE:
		case SHOP_TAB.CASH:
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eMileage]);
		}
		break;
		case SHOP_TAB.COIN_KEY:
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eFriendShip]);
		}
		break;
		case SHOP_TAB.ETC:
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eMileage]);
		}
		break;
		case SHOP_TAB.MILEAGE:
		{
			a_tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eMileage]);
		}
		break;
		}

		// Written without the null check used in OnUpdate, so _mileage must be assigned whenever
		// the Shop scene is shown.
		_mileage.text = string.Format("{0:#,###0}", myInfo.mileage_pnt);
		if (null != titleLabel)
		{
			// Tabs whose numeric value is 7 through 10 get TOPUI_TITLE5_1; tab 6 and tab 11, for
			// example, both get TOPUI_TITLE5.
			bool haveTo = (6 < (int)a_shopTab && 11 > (int)a_shopTab);
			titleLabel.text = Localization.Localize( haveTo ? "TOPUI_TITLE5_1" : "TOPUI_TITLE5");
		}
	}


	/// <summary>
	/// Rebuilds the whole bar for the current scene in a fixed order: hide every slot, refresh the
	/// title and help button, collect the widgets, then lay them out in the default case. Every
	/// scene case ends with goto default, and a scene not listed goes straight there with an empty
	/// list; the inner switch under Games uses break only to leave itself.
	/// </summary>
	public void Notify(CustomEventObj evt)
	{
		AllHide();

		SetTitleText(evt);

		processHelpButton();

		recomputHelpButtonPos();


		// Stays -1 when the event is null or has no subtype; each scene then falls back to its
		// own current selection.
		int subType = -1;
		// When present, subtype must be a boxed int, or the cast fails.
		if(evt != null && 0 < evt.arguments.Count && null != evt.arguments["subtype"])
		{
			subType = (int)evt.arguments["subtype"];
		}
		// Visible by default; only the Main scene turns it off, for GNB tabs other than Notice,
		// Battle, Challenge and Event.
		_backButton.SetActive(true);

		// Widgets run left to right in list order, so the last one added sits rightmost.
		List<GameObject> tempObject = new List<GameObject>(10);

		switch (currScene)
		{
		case LobbyScene.Main:
			if (subType == -1)
			{
				subType = (int)GNB.GNBController.instance.currType;
			}
			switch ((GNB.GNBButtonType)subType)
			{
			case GNB.GNBButtonType.Notice:
			case GNB.GNBButtonType.Battle:
			case GNB.GNBButtonType.Challenge:
			case GNB.GNBButtonType.Event:
				_backButton.SetActive(true);
				break;
			default:
				_backButton.SetActive(false);
				break;
			}
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eFriendShip]);
			goto default;
		case LobbyScene.Friend:
			_backButton.SetActive(true);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eFriendShip]);
			goto default;
		case LobbyScene.Guild:
			_backButton.SetActive(true);
			goto default;
		case LobbyScene.PetEnchant:
		case LobbyScene.Enchant:
			// Life fruit is shown before coin only in awakening mode; EnchantPet.instance is read
			// for both enchant scenes.
			if (EnchantPet.instance.Mode == EnchantPet.EnchantMode.Awake)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eLifeFruit]);
			}
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			goto default;
		case LobbyScene.Training:
			// The character group picks the amulet material for Training; a group outside the four
			// listed gets only coin, with no tile or eye.
			if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.PARTRON_SAINT)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eOrientalTile_ECamulet]);
			}
			else if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_DESTRUCTION)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eOrientalTile_EECamulet]);
			}
			else if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_DIMENTION)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eDimentionalTile_EEECamulet]);
			}
			else if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_NATURE)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eNatureTile_EEEECamulet]);
			}
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);

			if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.PARTRON_SAINT ||
				SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_DESTRUCTION)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eOrientalTile]);
			}
			else if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_DIMENTION ||
					SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_NATURE)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eDimentionalEye]);
			}
			goto default;
		case LobbyScene.TrainingEquip:
			// Same grouping as Training, but with the jade materials, followed by legend material,
			// crack stone and coin.
			if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.PARTRON_SAINT)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eOrientalTile_ECjade]);
			}
			else if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_DESTRUCTION)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eOrientalTile_EECjade]);
			}
			else if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_DIMENTION)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eDimentionalTile_EEECjade]);
			}
			else if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_NATURE)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eNatureTile_EEEECjade]);
			}
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eLegendMaterial]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrackStone]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);

			if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.PARTRON_SAINT ||
				SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_DESTRUCTION)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eOrientalTile]);
			}
			else if (SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_DIMENTION ||
					SharedData.nowSelectCharGroup == CHARACTER_GROUP.GOD_OF_NATURE)
			{
					tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eDimentionalEye]);
			}
			goto default;
		case LobbyScene.Ready:
			// Ready delegates to processStageInfo, which also sets the stage sprite and label.
			processStageInfo(ref tempObject);
			goto default;
		case LobbyScene.GuildBattleGuide:
		case LobbyScene.Mission:
		case LobbyScene.MissionSpecial:
		case LobbyScene.Dungeon_Region:
		case LobbyScene.Storage:
		case LobbyScene.Manage:
			// This case list is shared; only Dungeon_Region in Crack mode swaps keys for crack
			// stones.
			if (currScene == LobbyScene.Dungeon_Region && SharedData.GetGameMode(-1) == GameMode.Crack)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrackStone]);
			}
			else
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			}
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			goto default;
		case LobbyScene.GuildSquare:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eRuby]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eGuildRuby]);
			goto default;
		case LobbyScene.GuildManage:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eRuby]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eGuildRuby]);
			goto default;
		case LobbyScene.GuildLab:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eRuby]);
			goto default;
		case LobbyScene.GuildShop:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eRuby]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eGuildRuby]);
			goto default;
		case LobbyScene.GUILD_RAID:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eRuby]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eGuildRaidEnterCount]);
			goto default;
		case LobbyScene.Games:
			// subType is cast straight to SCENE_GAMES_MODE; with no subtype it stays -1 and
			// reaches the inner default, which shows keys, coin and crystal. ARENA shows nothing.
			switch ((SCENE_GAMES_MODE)subType)
			{
			case SCENE_GAMES_MODE.PVP:
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			}
			break;
			case SCENE_GAMES_MODE.ARENA:
				break;
			default:
				if (currScene == LobbyScene.Dungeon_Region && SharedData.GetGameMode(-1) == GameMode.Crack)
				{
					tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrackStone]);
				}
				else
				{
					tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
				}
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
				break;
			}
			goto default;
		case LobbyScene.RaidEnterUI:
		case LobbyScene.DailyDungeon:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eEnterCount]);
			goto default;
		case LobbyScene.Raid:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eEnterCount]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			goto default;
		case LobbyScene.GuildBattle:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			goto default;
		case LobbyScene.Undertemple:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eUndertemple]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			goto default;
		case LobbyScene.CostumeShop:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			goto default;

		case LobbyScene.Quest:
		case LobbyScene.QuestRequest:
		case LobbyScene.WeaponHistory:
		case LobbyScene.EventLuckyBag:
		case LobbyScene.EventLikability:
		case LobbyScene.EventExchange:
		case LobbyScene.MainQuest:
		case LobbyScene.EventExchange2:
		case LobbyScene.History:
			goto default;

		case LobbyScene.GrandArena:
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eEnterCount]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			goto default;

		case LobbyScene.Shop:
			// When no subtype is given, the tab currently selected in ShopMain is used.
			Notify_Shop( (subType == -1) ? ShopMain.SelectTab : (SHOP_TAB)subType , ref tempObject );
			goto default;

		case LobbyScene.EventShop:
		{
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
		}
		goto default;
		case LobbyScene.Ordeal:
		case LobbyScene.SilverStar:
		{
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eKey]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
		}
		goto default;
		case LobbyScene.ExchangeGacha:
		{
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eNewGachaGold]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eMileage]);
		}
		goto default;

		case LobbyScene.ChanceLand:
		{
			// The default lobby state shows coin and crystal; any other state shows only the bead
			// count.
			if (ChanceLandDataManager.instance.nowLobbyState == ChanceLandMain.LOBBYSTATE.DEFAULT)
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCoin]);
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eCrystal]);
			}
			else
			{
				tempObject.Add(_gameObject[(uint)E_GROUP_TYPE.eChanceLandBead]);
			}
		}
		goto default;

		default:
		{
			// xPos starts at minus the width lost since Awake: if _baseGroup was 400 wide then and
			// is 350 now, xPos = -50.
			float xPos = 0;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_baseGroup.transform, false); // object only
			xPos -= (_originBounds.size.x - bounds.size.x);

			// Walks the list backwards, adding each widget's width (children included) and placing
			// the widget at x = -xPos. Continuing the example with two widgets 100 wide, the last
			// goes to x = -50 and the first to x = -150, so the row grows leftward.
			for (int i = tempObject.Count - 1; i >= 0; --i)
			{
				GameObject tempObj = tempObject[i];

				// Unity's bool conversion skips unassigned or destroyed slots, and they take no
				// space in the row.
				if (!tempObj)
					continue;

				tempObj.SetActive(true);
				Vector3 gameObj_pos = tempObj.transform.localPosition;
				Bounds temmpObj_bounds = NGUIMath.CalculateRelativeWidgetBounds(tempObj.transform, true);
				xPos += temmpObj_bounds.size.x;

				gameObj_pos.x = xPos * -1f;
				tempObj.transform.localPosition = gameObj_pos;
			}
		}
		break;
		}
	}

	/// <summary>
	/// Rewrites every assigned counter label from FriendManager's myData without changing which
	/// widgets are shown. Counts use "{0:#,###0}", so 1234567 prints as 1,234,567 and 0 prints as
	/// 0.
	/// </summary>
	public void OnUpdate()
	{
		MyData myInfo = FriendManager.instance.myData;
		if (_crystal != null)
		{
			_crystal.text = string.Format("{0:#,###0}", myInfo.cash);
		}


		if ( _coin != null )
		{
			// "[-]" is NGUI's tag that restores the previous color. The two other tags mark coin
			// at or above HighLevelGold but below MaxGoldAmount, and coin at or above
			// MaxGoldAmount.
			string color = "[-]";

			if( CommonData.HighLevelGold <= myInfo.coin && CommonData.MaxGoldAmount > myInfo.coin )
			{
				color = "[ff625a]";
			}
			else if( CommonData.MaxGoldAmount <= myInfo.coin )
			{
				color = "[ff0000]";
			}

			_coin.text = string.Format(color + "{0:#,###0}", myInfo.coin);
		}

		if (_friendShipPoint != null)
		{
			// Shown as current/max, without thousands separators.
			_friendShipPoint.text = string.Concat(myInfo.friendship, "/",FriendManager.instance.myData.max_friendship_point.ToString());
		}

		if (_mileage != null)
		{
			_mileage.text = string.Format("{0:#,###0}", FriendManager.instance.myData.mileage_pnt);
		}

		if (null != _crackStoneCount)
		{
			// Quantities are clamped at 0 with Mathf.Max before formatting, so a negative count
			// prints as 0.
			_crackStoneCount.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_CRACK_STONE, EnchantMaterialSubType.eMST_CRACK_STONE), 0));
		}
		if (null != _ruby)
		{
			_ruby.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.ruby, 0));
		}
		if (null != _guildRuby)
		{
			_guildRuby.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.guildData.guild_ruby, 0));
		}
		if (null != _orientalTile)
		{
			_orientalTile.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_ENCHANT_ORIENTAL, EnchantMaterialSubType.eMST_ENCHANT_ORIENTAL_TILE), 0));
		}
		if (null != _dimentionalEye)
		{
			_dimentionalEye.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_ENCHANT_DIMENTION, EnchantMaterialSubType.eMST_ENCHANT_DIMETION_EYE), 0));
		}
		if (null != _legendmaterialTile)
		{
			_legendmaterialTile.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_ENCHANT_ESSENCE, EnchantMaterialSubType.eMST_ENCHANT_ESSENCE), 0));
		}
		if( null != _newGachaGold )
		{
			_newGachaGold.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.exchange_gacha_gold, 0));
		}
		if( null != _lifeFruit )
		{
			_lifeFruit.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_AROUSAL_MAT, EnchantMaterialSubType.eMST_AROUSAL_FRUIT), 0));
		}
		if (null != _chanceBead)
		{
			_chanceBead.text = string.Format("{0:#,###0}", Mathf.Max(FriendManager.instance.myData.GetMaterialQty(10009)));
		}

		if( null != _guildRaidEnterCountLabel )
		{
			// The localized template receives the remaining count, clamped at 0, and the limit.
			_guildRaidEnterCountLabel.text = Localization.Localize("GUILD_RAID_ENTER_COUNT_TOP_UI", Mathf.Max(FriendManager.instance.myData.guildRaidRemainPlayCount, 0), FriendManager.instance.myData.guildRaidLimitPlayCount);
		}
	}

	/// <summary>
	/// Deactivates every assigned slot; Notify calls this first so that only the widgets chosen for
	/// the scene stay active.
	/// </summary>
	public void AllHide()
	{
		for(int i = 0; i < _gameObject.Length; ++i)
		{
			if(_gameObject[i] == true)
				_gameObject[i].SetActive(false);
		}
	}

	/// <summary>
	/// Runs until OnDisable stops it, reusing one WaitForSeconds; each tick also drives the
	/// TimerManager update methods through the two helpers.
	/// </summary>
	IEnumerator UpdateTime()
	{
		WaitForSeconds delay = new WaitForSeconds(1f);
		while(true)
		{
			UpdateKeyUI();
			UpdateUndertempleKeyUI();
			yield return delay;
		}
	}

	/// <summary>
	/// The text is "life/maxlife", with the remaining recharge time on a second line when
	/// UpdateLifeChargeTimer returns non-zero.
	/// </summary>
	void UpdateKeyUI()
	{
		if(null == _key) return;
		if(_key != null) _key.text = string.Format("{0}/{1}", FriendManager.instance.myData.life, FriendManager.instance.myData.maxlife);

		int remainTime = TimerManager.instance.UpdateLifeChargeTimer();
		if(_key != null && remainTime != 0)
			_key.text += "\n" + TimerManager.GetTimeString(remainTime);
	}
	/// <summary>
	/// Shows "life/max", then appends MAX with no space when the count is full, or else a space and
	/// the remaining time when the timer is non-zero. The timer method is called even when the
	/// count is full.
	/// </summary>
	void UpdateUndertempleKeyUI()
	{
		if(_undertemple == null) return;
		_undertemple.text = string.Format("{0}/{1}", FriendManager.instance.myData.basement_life, FriendManager.instance.myData.max_basement_life);

		int remainTime = TimerManager.instance.UpdateUndertempleChargeTimer();
		if(_undertemple != null)
		{
			if(FriendManager.instance.myData.basement_life >= FriendManager.instance.myData.max_basement_life)
				_undertemple.text += "MAX";
			else if(remainTime != 0)
				_undertemple.text += " " + TimerManager.GetTimeString(remainTime);
		}
	}


	/// <summary>
	/// Both arguments are read with as string, so a non-string value becomes a null label text;
	/// both labels must be assigned.
	/// </summary>
	void EnterCount(CustomEventObj evt)
	{
		string strTitle = evt.arguments["title"] as string;
		string strMessage = evt.arguments["message"] as string;
		_enterStaticLabel.text = strTitle;
		_enterCount.text = strMessage;
	}

	/// <summary>
	/// Only Raid and GrandArena have a charge event; in any other scene the click does nothing.
	/// </summary>
	[NGUIEventHandler()]
	void ChargeEnterCount()
	{
		switch( currScene )
		{
		case LobbyScene.Raid:
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.RAID_ENTERCOUNT_CHARGE));
			break;
		case LobbyScene.GrandArena:
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.GRANDARENA_ENTERCOUNT_CHARGE));
			break;
		}
	}

	/// <summary>
	/// Picks the Ready title by stage type, testing the event stage first. A mode with no branch,
	/// or a PvP mode not listed, leaves the title empty. Called only from SetTitleText, after
	/// titleLabel has been checked.
	/// </summary>
	void processReadyMainTitleText()
	{
		string titleString = string.Empty;

		if( SharedData.IsEventStage( -1 ) )
		{
			titleString = Localization.Localize("TOPUI_TITLE4");
		}
		else
		{
			GameMode gameMode = SharedData.GetGameMode(-1);
			if( gameMode == GameMode.CHANCELAND )
			{
				titleString = ChanceLandDataManager.instance.curPointName;
			}
			else if( SharedData.GetGameMode(-1) == GameMode.GUILD_RAID )
			{
				titleString = Localization.Localize( "TOPUI_TITLE88" );
			}
			else if( SharedData.IsWorldDungeonStage(gameMode) )
			{
				titleString = Localization.Localize("TOPUI_TITLE4");
			}
			else if( gameMode == GameMode.PvP )
			{
				if( PVP_Mode.Normal == SharedData.pvpMode )
				{
					titleString = Localization.Localize("TOPUI_TITLE4_2");
				}
				else if( PVP_Mode.Friend == SharedData.pvpMode )
				{
					titleString = Localization.Localize("TOPUI_TITLE4_3");
				}
				else if( PVP_Mode.Guild_Friend == SharedData.pvpMode )
				{
					titleString = Localization.Localize("TOPUI_TITLE4_6");
				}
				else if( PVP_Mode.SliverStar == SharedData.pvpMode )
				{
					titleString = Localization.Localize("TOPUI_TITLE85");
				}
			}
			else if( gameMode == GameMode.UnderTemple )
			{
				if(UndertempleDataManager.Instance.difficulty_Type == STAGE_LEVEL_TYPE.HARD)
				{
					titleString = string.Format("{0}{1}", Localization.Localize("TOPUI_TITLE34"), Localization.Localize("DUNGEONLEVEL2") );
				}
				else
				{
					titleString = Localization.Localize("TOPUI_TITLE34");
				}
			}
			else if( gameMode == GameMode.EventDescent )
			{
				// Derives the event descent data index from the stage index: for 12345, 12345 %
				// 1000 = 345, and integer division by 10 gives 34. A null lookup leaves the title
				// empty.
				int index = ((SharedData.stageIndex % 1000) / 10);
				EventDescentData eventData = EventDescentDataManager.Instance.Get( index );
				if( null != eventData )
				{
					titleString = eventData.title;
				}
			}
			else if( gameMode == GameMode.Ordeal )
			{
				titleString = OrdealMain.Instance.SetReadySceneTitle(SharedData.stageIndex);
			}
			else if( gameMode == GameMode.LiPin )
			{
				titleString = Localization.Localize("TOPUI_TITLE34_1");
			}
		}

		titleLabel.text = titleString;
	}

	/// <summary>
	/// A non-empty title in the event wins; otherwise the title comes from the current scene. The
	/// method returns with the text unchanged when the label is null or its own GameObject is
	/// inactive.
	/// </summary>
	void SetTitleText(CustomEventObj evt)
	{
		if (null == titleLabel)
			return;

		if (false == titleLabel.gameObject.activeSelf)
			return;

		string titleString = string.Empty;
		// A non-string title value yields null, so the scene title is used instead.
		if(evt != null)
			titleString = evt.arguments["title"] as string;

		if(!string.IsNullOrEmpty(titleString))
		{
			titleLabel.text = titleString;
			recomputHelpButtonPos();
			return;
		}

		switch (currScene)
		{
			// HallOfFrame, and the exchange and event descent scenes further down, leave the
			// current text untouched.
			case LobbyScene.HallOfFrame:
				break;
			case LobbyScene.Manage:
			case LobbyScene.Friend:
			case LobbyScene.Guild:
			case LobbyScene.GuildBattle:
			case LobbyScene.DungeonMode:
			case LobbyScene.GuildBattleGuide:
			case LobbyScene.MissionSpecial:
			case LobbyScene.CostumeShop:
			case LobbyScene.Raid:
			case LobbyScene.TwoyearEvent:
			case LobbyScene.GuildBBS:
			case LobbyScene.GuildLab:
			case LobbyScene.GuildManage:
			case LobbyScene.GuildSquare:
			case LobbyScene.EventShop:
			case LobbyScene.RaidEnterUI:
			case LobbyScene.DailyDungeon:
			case LobbyScene.QuestRequest:
			case LobbyScene.WeaponHistory:
			case LobbyScene.EventLuckyBag:
			case LobbyScene.EventLikability:
			case LobbyScene.GuildMonster:
			case LobbyScene.GuildShop:
			case LobbyScene.Training:
			case LobbyScene.EventPuzzle2:
			case LobbyScene.MainQuest:
			case LobbyScene.TrainingEquip:
			case LobbyScene.BossRaid:
			case LobbyScene.EventToken:
			case LobbyScene.BossRaidEnter:
			case LobbyScene.Storage:
			case LobbyScene.Ordeal:
			case LobbyScene.GrowingHelp:
			case LobbyScene.SilverStar:
			case LobbyScene.ChanceLand:
			case LobbyScene.GUILD_RAID:
				// The key is built from the scene's enum value, so a scene numbered 12 reads
				// TOPUI_TITLE12; changing LobbyScene values changes which text is shown.
				titleLabel.text = Localization.Localize("TOPUI_TITLE" + (int)currScene);
				if ( currScene == LobbyScene.BossRaid )
				{
					// BossRaid overrides the title when the stage index equals the third entry of
					// CommonConst.BOSSRAID_STAGEINDEX.
					if ( SharedData.stageIndex == CommonConst.BOSSRAID_STAGEINDEX[2] )
					{
						titleLabel.text = Localization.Localize("TOPUI_TITLE86");
					}
				}
				break;
			case LobbyScene.Ready:
				processReadyMainTitleText();
				break;
			case LobbyScene.Undertemple:
				if(true == (UndertempleDataManager.Instance.difficulty_Type==STAGE_LEVEL_TYPE.HARD))
				{
					titleLabel.text = string.Format("{0}{1}", Localization.Localize("TOPUI_TITLE34"), Localization.Localize("DUNGEONLEVEL2") );
				}
				else
				{
					titleLabel.text = Localization.Localize("TOPUI_TITLE34");
				}
				break;
			case LobbyScene.EventExchange:
			case LobbyScene.EventExchange2:
			case LobbyScene.ExchangeShop:
			case LobbyScene.ExchangeGacha:
			case LobbyScene.EventDescent:
				break;
			case LobbyScene.Games:
				// Games reads the mode from GamesMain.GameMode, not from the event subtype that
				// Notify uses.
				switch(GamesMain.GameMode)
				{
					case SCENE_GAMES_MODE.PVP:
					case SCENE_GAMES_MODE.VALENTINE_SEND:
					case SCENE_GAMES_MODE.VALENTINE_RCV:
						titleLabel.text = Localization.Localize("TOPUI_TITLE3_1");
						break;
					default:
						titleLabel.text = string.Empty;
						break;
				}
				break;
			case LobbyScene.Main:
			{
				// Same subtype fallback as Notify: when the event gives no subtype, the GNB
				// controller's current tab is used.
				int subType = -1;
				if (evt != null && 0 < evt.arguments.Count)
				{
					if(null != evt.arguments["subtype"])
					{
						subType = (int)evt.arguments["subtype"];
					}
				}
				if (subType == -1)
				{
					subType = (int)GNB.GNBController.instance.currType;
				}

				switch ((GNB.GNBButtonType)subType)
				{
				case GNB.GNBButtonType.Notice:
					titleLabel.text = Localization.Localize("GNB_BUTTON01");
					break;
				case GNB.GNBButtonType.Challenge:
					titleLabel.text = Localization.Localize("LOBBY_MAIN03");
					break;
				case GNB.GNBButtonType.Battle:
					titleLabel.text = Localization.Localize("LOBBY_MAIN01");
					break;
				case GNB.GNBButtonType.Event:
					titleLabel.text = Localization.Localize("TOPUI_TITLE65");
					break;
				default:
					titleLabel.text = string.Empty;
					break;
				}
				break;
			}
			default:
				titleLabel.text = string.Empty;
				break;
		}

		// Every path except the early returns repositions the help button here.
		recomputHelpButtonPos();
	}

	[NGUIEventHandler()]
	void ClickChargeBasementKey()
	{
		// A full key count shows an error popup only; otherwise a confirm popup quotes the charge
		// price and calls SendChargeTempleKey by name on confirm.
		if(FriendManager.instance.myData.basement_life >= FriendManager.instance.myData.max_basement_life)
			PopupUI.instance.ShowOk(Localization.Localize("UNDERTEMPLE_ERROR1"), null);
		else
			PopupUI.instance.ShowOkCancel(string.Format(Localization.Localize("UNDERTEMPLE_UI7"), CommonData.chargeTempleKeyPrice), gameObject, "SendChargeTempleKey");
	}

	void SendChargeTempleKey()
	{
		// Sends the player's sid as a query parameter; the result comes back by method name to one
		// of the two handlers below.
		string url = "basementchargelife?sid=" + FriendManager.instance.myData.sid;
		WWWUtil.instance.Get(url, gameObject, "onSuccessChargeBasementKey", "onFailChargeBasementKey", true);
	}

	void onSuccessChargeBasementKey(string data)
	{
		// Parses the response into shared data, then broadcasts UI_UPDATE.
		CommonUtil.ParseChargeTemplekey(data);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
	}

	void onFailChargeBasementKey(string error)
	{
		// Error handling is delegated, with this object passed along.
		CommonUtil.ParseErrorChargeTempleKey(error, gameObject);
	}

	void OnClickMileagePoint()
	{
		// Opens the shortcut popup for the mileage reward.
		MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.MILEAGE_POINT);
	}
}
