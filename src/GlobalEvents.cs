/// <summary>
/// The event types of Monster.EventManager. They are plain ints, which its AddEventListener and
/// SendEvent take; each type has its own number.
/// </summary>
public static class GlobalEvents
{
	/// <summary>
	/// The numbers follow the names in ordinal, case-sensitive order, so EVENT_ comes before Event_
	/// and UI_OPEN_SHOP_WITH_SN before UI_OnGotoShop. Inserting a new name in its sorted place
	/// would renumber everything after it. Because const values are copied into the code that uses
	/// them, that breaks any sender or listener compiled against the old numbers.
	/// </summary>
	public const int EVENT_ENCHANT_MATERIAL_SLOT_CHECK = 1;
	public const int EVENT_UI_TakeOrdealMonsterDie = 2;
	public const int Event_GrandArena_OpenCharacterListSlot = 3;
	public const int Event_GrandArena_OpenPetListSlot = 4;
	public const int Event_GrandArena_SetCharacterSlot = 5;
	public const int Event_GrandArena_SetPetSlot = 6;
	public const int Event_Raid_ProcessExpiredHostAuthority = 7;
	public const int Event_Raid_ProcessLoginResult = 8;
	public const int Event_Success_BillingItem = 9;
	public const int Event_UI_CharacterInfo_Close = 10;
	public const int Event_UI_ClickGift = 11;
	public const int Event_UI_EquipTutorialSendEnd = 12;
	public const int Event_UI_Lobby_LoadComplete = 13;
	public const int Event_UI_Lobby_RequestLoad = 14;
	public const int Event_UI_QuickLinkType = 15;
	public const int Event_UI_Select_RaidCharacter = 16;
	public const int Event_UI_ShowGiftFriendList = 17;
	public const int Event_UI_SwitchScene = 18;
	public const int GNB_OnClickButton = 19;
	public const int UI_ABLILTYTOHOLD_CHARACTER_INFO = 20;
	public const int UI_EVENTTOKEN_GET_STATUS = 21;
	public const int UI_EVENTTOKEN_REWARDITEM = 22;
	public const int UI_EVENT_EXCHANGE2_TYPE_SELECT = 23;
	public const int UI_EVENT_EXCHANGE_TYPE_SELECT = 24;
	public const int UI_EVENT_EXCHANGE_UPDATE_UI = 25;
	public const int UI_EXCHANGE_GACHASHOP_GET_STATUS = 26;
	public const int UI_EXCHANGE_SHOP_GET_STATUS = 27;
	/// <summary>
	/// The UI_GUILD_BATTLE_FIELD_ types sit together at 28 to 47 only because of that name order;
	/// nothing in this class treats a span of numbers as a group.
	/// </summary>
	public const int UI_GUILD_BATTLE_FIELD_ABILITY_REFRESH = 28;
	public const int UI_GUILD_BATTLE_FIELD_ACCEL = 29;
	public const int UI_GUILD_BATTLE_FIELD_ADD_LOG = 30;
	public const int UI_GUILD_BATTLE_FIELD_CHANGE_BATTLE_DECK = 31;
	public const int UI_GUILD_BATTLE_FIELD_CHANGE_TILE_OWNER = 32;
	public const int UI_GUILD_BATTLE_FIELD_COMMAND_ERROR = 33;
	public const int UI_GUILD_BATTLE_FIELD_DISCONNECT_SERVER = 34;
	public const int UI_GUILD_BATTLE_FIELD_REFESH_ONLINEUSER = 35;
	public const int UI_GUILD_BATTLE_FIELD_TILE_POPUP_REFRESH = 36;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_BOARD = 37;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_BOARD_SLOT = 38;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_COMMAND = 39;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_HP = 40;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_MAGICBOOK_COUNT = 41;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO = 42;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_BEHAVIOR = 43;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_BEHAVIOR_SLOT = 44;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_HP = 45;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_TYPE = 46;
	public const int UI_GUILD_BATTLE_FIELD_UPDATE_RESOURCE = 47;
	public const int UI_GUILD_BATTLE_MARBLE_MAGICBOOK = 48;
	public const int UI_GUILD_BATTLE_ORB_MAGICBOOK_NEWMARK = 49;
	public const int UI_GUILD_BATTLE_ORB_MAGICBOOK_STATE = 50;
	public const int UI_GUILD_BF_UPDATE_BATTLE_JOIN_USER = 51;
	public const int UI_GUILD_BF_UPDATE_BATTLE_JOIN_USER_DAMAGE = 52;
	public const int UI_GUILD_COMMAND_NOTICE = 53;
	/// <summary>
	/// Raised by MagicBookManager.Update once in a frame in which at least one magic tile's wait
	/// has run out and been removed. A listener can then reread GetMagicBookSelectCoolTime, which
	/// now returns null for those tiles.
	/// </summary>
	public const int UI_GUILD_MAGICBOOK_REFRESH = 54;
	public const int UI_GUILD_MAGICBOOK_SELECTTILE = 55;
	public const int UI_GUILD_MAGICBOOK_SELECTTILE_MODE = 56;
	public const int UI_GUILD_NOTICE = 57;
	public const int UI_MAGICBOOK_ALARM = 58;
	public const int UI_MAGICBOOK_NEW_MARK = 59;
	public const int UI_MAGICBOOK_REFERSHUI = 60;
	public const int UI_MAGICBOOK_REFRESH_SELECTEDINDEX = 61;
	public const int UI_MAGICBOOK_SELECTED_MODE_CANCEL = 62;
	public const int UI_MAGICBOOK_SLOT_SELECTED = 63;
	public const int UI_MAGICBOOK_UPDATE_DETAIL_PANEL = 64;
	public const int UI_MESSAGELIST_REMOVE_SN = 65;
	public const int UI_OPEN_SHOP = 66;
	public const int UI_OPEN_SHOP_WITH_POPUPCHECK = 67;
	public const int UI_OPEN_SHOP_WITH_SN = 68;
	public const int UI_OnGotoShop = 69;
	public const int UI_PARTY_CHANGED = 70;
	public const int UI_POPOP_CHANCELAND_SETDECK_LIST = 71;
	public const int UI_POPUP_CHANCELAND_SETDECK = 72;
	public const int UI_POPUP_CHANCELAND_TEAMEDITOR_LIST = 73;
	public const int UI_PVPMyCharacterSlotUpdate = 74;
	public const int UI_PVPREADY_UPDATE = 75;
	public const int UI_PvPCharacterSlotUpdate = 76;
	public const int UI_SELECTED_CHARACTER = 77;
	public const int UI_SELECT_TRAINING_CHAR = 78;
	public const int UI_SELECT_TRAINING_EQUIP = 79;
	public const int UI_SHOP_ONBACK = 80;
	public const int UI_UNSELECTED_CHARACTER = 81;
	public const int UI_Update_CharacterLockState = 82;
	public const int UI_Update_ItemLockState = 83;
	public const int UI_Update_SoulStoneLockState = 84;
	public const int UI_WH_CHANGETAB_SELECTION_INIT_WEAPON = 85;
	public const int UI_WH_DESC_UPDATE = 86;
	public const int UI_WH_NEWICON = 87;
	public const int UI_WH_REFRESH_EVOLUTION_STEP = 88;
	public const int UI_WH_REFRESH_NEWICON = 89;
	public const int UI_WH_SELECTED_ICON = 90;
	public const int UI_WH_UPDATE_ENCHANGE_LV = 91;
	/// <summary>
	/// The highest number, 92; a type appended after it would take 93, which no type here uses.
	/// </summary>
	public const int UpdateUIShopItemSlot = 92;

	/// <summary>
	/// Indexes of SharedData.isManageClear, the "refresh on next open" flags of the manage screen's
	/// tabs.
	/// </summary>
	public enum ESceneType
	{
		/// <summary>
		/// Used as an index, so the value has to stay below the length of SharedData.isManageClear.
		/// A member added with the next number, 1, needs that array to hold at least two flags.
		/// </summary>
		LobbyManageTab = 0,
	}
}
