/// <summary>
/// The error texts the web server answers with (the reply's error reason), by name: each name's
/// words joined by hyphens; "percent_d" stands for a number in the text ("%d").
/// </summary>
public static class WWWErrorText
{
	public const string Error_already_equip_exclusive_item = "already-equip-exclusive-item";
	public const string Error_beyond_limit_break_character = "beyond-limit-break-character";
	public const string Error_character_in_arena_defense = "character-in-arena-defense";
	public const string Error_character_in_capture_deck = "character-in-capture-deck";
	public const string Error_character_in_gb_deck = "character-in-gb-deck";
	public const string Error_character_in_party = "character-in-party";
	public const string Error_character_in_pvp_deck = "character-in-pvp-deck";
	public const string Error_character_in_raid_deck = "character-in-raid-deck";
	public const string Error_db_err = "db-err";
	public const string Error_db_error = "db-error";
	public const string Error_db_error_percent_d = "db-error-%d";
	public const string Error_invalid_parameter = "invalid-parameter";
	public const string Error_invalid_request = "invalid-request";
	public const string Error_locked_character = "locked-character";
	public const string Error_locked_item = "locked-item";
	public const string Error_locked_soulstone = "locked-soulstone";
	public const string Error_not_beyond_character = "not-beyond-character";
	public const string Error_not_enough_cash = "not-enough-cash";
	public const string Error_not_exists_character = "not-exists-character";
	public const string Error_not_exists_master = "not-exists-master";
	public const string Error_stored_character = "stored-character";
}
