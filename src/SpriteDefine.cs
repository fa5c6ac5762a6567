/// <summary>
/// Sprite names of the shared UI atlases. Each value is the constant's name in lower case without
/// the outer underscores.
/// </summary>
public static class SpriteDefine
{
	/// <summary>
	/// Each value is a sprite name used exactly as written. It keeps its spelling letter for
	/// letter, so changing a value means the sprite must carry the new name.
	/// </summary>
	public const string _ATTACK_AREA_SPRITE_AI = "attack_area_sprite_ai";
	public const string _ATTACK_AREA_SPRITE_ENEMY = "attack_area_sprite_enemy";
	public const string _COMBINEGAUGE_HP_ENEMY = "combinegauge_hp_enemy";
	public const string _COMBINEGAUGE_HP_NETURAL = "combinegauge_hp_netural";
	public const string _GUILDBATTLE_TIMER_ING = "guildbattle_timer_ing";
	public const string _GUILDBATTLE_TIMER_READY = "guildbattle_timer_ready";
	public const string _GUILDBATTLE_TIMER_SEASON_OFF = "guildbattle_timer_season_off";
	public const string _GUILD_BATTLEFIELD_HP_TYPE_BY_E = "guild_battlefield_hp_type_by_e";
	public const string _GUILD_BATTLEFIELD_HP_TYPE_BY_MY = "guild_battlefield_hp_type_by_my";
	public const string _GUILD_BATTLEFIELD_HP_TYPE_BY_N = "guild_battlefield_hp_type_by_n";
	public const string _GUILD_MAGICBOOK_BUFFICON_ATK = "guild_magicbook_bufficon_atk";
	public const string _GUILD_MAGICBOOK_BUFFICON_DEF = "guild_magicbook_bufficon_def";
	public const string _GUILD_OCC_ROUNDMARK_ENEMY = "guild_occ_roundmark_enemy";
	public const string _GUILD_OCC_ROUNDMARK_NETURAL = "guild_occ_roundmark_netural";
	public const string _GUIL_OCC_ABAILABLE_BG = "guil_occ_abailable_bg";
	public const string _GUIL_OCC_NOT_ABAILABLE_BG = "guil_occ_not_abailable_bg";
	public const string _ORIENTAL_GAUGE_BASE = "oriental_gauge_base";
	public const string _ORIENTAL_LEVEL_BASE = "oriental_level_base";
	/// <summary>
	/// A trailing underscore in a constant's name is not in its value: _SPRITE_CRACK_BLESS_OFF_
	/// holds sprite_crack_bless_off.
	/// </summary>
	public const string _SPRITE_CRACK_BLESS_OFF_ = "sprite_crack_bless_off";
	public const string _SPRITE_CRACK_BLESS_ON_ = "sprite_crack_bless_on";
	public const string _SPRITE_GUILDOCC_ENEMY_OFF = "sprite_guildocc_enemy_off";
	public const string _SPRITE_ICO_CHAT_BALLOON_ = "sprite_ico_chat_balloon";
	public const string _SPRITE_ID_ATTACK_DOWN = "sprite_id_attack_down";
	public const string _SPRITE_ID_ATTACK_UP = "sprite_id_attack_up";
	public const string _SPRITE_ID_BURNING_CRACK = "sprite_id_burning_crack";
	public const string _SPRITE_ID_BURNING_EQUIP = "sprite_id_burning_equip";
	public const string _SPRITE_ID_BURNING_EXP = "sprite_id_burning_exp";
	public const string _SPRITE_ID_BURNING_GOLD = "sprite_id_burning_gold";
	public const string _SPRITE_ID_BURNING_MONSTER = "sprite_id_burning_monster";
	public const string _SPRITE_ID_BURNING_MYSTERIOUS = "sprite_id_burning_mysterious";
	public const string _SPRITE_ID_CHAR_GRADE_7 = "sprite_id_char_grade_7";
	public const string _SPRITE_ID_CHAR_GRADE_BEYOUD = "sprite_id_char_grade_beyoud";
	public const string _SPRITE_ID_CHAR_GRADE_DESTRUCTION = "sprite_id_char_grade_destruction";
	public const string _SPRITE_ID_CHAR_GRADE_DIMENTIONAL = "sprite_id_char_grade_dimentional";
	public const string _SPRITE_ID_CHAR_GRADE_EVOLVE_ABLE = "sprite_id_char_grade_evolve_able";
	public const string _SPRITE_ID_CHAR_GRADE_IMMORTAL_BEYOND = "sprite_id_char_grade_immortal_beyond";
	public const string _SPRITE_ID_CHAR_GRADE_NATURE = "sprite_id_char_grade_nature";
	public const string _SPRITE_ID_CHAR_GRADE_ORIENTAL = "sprite_id_char_grade_oriental";
	public const string _SPRITE_ID_DEFENCE_DOWN = "sprite_id_defence_down";
	public const string _SPRITE_ID_DEFENCE_UP = "sprite_id_defence_up";
	/// <summary>
	/// The equipment grade constants differ only in the grade letter or word at the end, and
	/// _SPRITE_ID_EQUIP_GRADE_L_BEYOND keeps _beyond in its value.
	/// </summary>
	public const string _SPRITE_ID_EQUIP_GRADE_A_ = "sprite_id_equip_grade_a";
	public const string _SPRITE_ID_EQUIP_GRADE_L_ = "sprite_id_equip_grade_l";
	public const string _SPRITE_ID_EQUIP_GRADE_L_BEYOND = "sprite_id_equip_grade_l_beyond";
	public const string _SPRITE_ID_EQUIP_GRADE_NORMAL_ = "sprite_id_equip_grade_normal";
	public const string _SPRITE_ID_EQUIP_GRADE_N_ = "sprite_id_equip_grade_n";
	public const string _SPRITE_ID_ICO_ENTER = "sprite_id_ico_enter";
	/// <summary>
	/// The team constants end in the team number, 1 to 3, in both name and value.
	/// </summary>
	public const string _SPRITE_ID_ICO_ENTER_TEAM1 = "sprite_id_ico_enter_team1";
	public const string _SPRITE_ID_ICO_ENTER_TEAM2 = "sprite_id_ico_enter_team2";
	public const string _SPRITE_ID_ICO_ENTER_TEAM3 = "sprite_id_ico_enter_team3";
	public const string _SPRITE_ID_RAID_SUMBAR_M_ = "sprite_id_raid_sumbar_m";
	/// <summary>
	/// In the tap constants the first number runs from 1 to 3 while the second is always 2, in name
	/// and value alike.
	/// </summary>
	public const string _SPRITE_ID_TAP_1_2 = "sprite_id_tap_1_2";
	public const string _SPRITE_ID_TAP_2_2 = "sprite_id_tap_2_2";
	public const string _SPRITE_ID_TAP_3_2 = "sprite_id_tap_3_2";
	public const string _SPRITE_LINE_CHAT_ = "sprite_line_chat";
	public const string _SPRITE_MAGICBOOK_ATTACK = "sprite_magicbook_attack";
	public const string _SPRITE_MAGICBOOK_DEFENCE = "sprite_magicbook_defence";
	public const string _SPRITE_MAGICBOOK_SLOT_DISENABLE = "sprite_magicbook_slot_disenable";
	public const string _SPRITE_MAGICBOOK_SLOT_ENABLE = "sprite_magicbook_slot_enable";
	public const string _SPRITE_MAGICBOOK_SPECIAL = "sprite_magicbook_special";
	public const string _SPRITE_TOOLTIP_BG_4 = "sprite_tooltip_bg_4";
	public const string _SPRITE_TOOLTIP_CHAT_BG = "sprite_tooltip_chat_bg";
}
