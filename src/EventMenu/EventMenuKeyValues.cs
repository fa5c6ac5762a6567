/*
 * Each field is computed once, when the class is first used, by passing a string to Of. A key
 * received as text matches a field only when it is hashed the same way, through Of. The strings
 * must therefore stay exactly as they are, including spellings such as likabilty.
 */
namespace EventMenu
{
	/// <summary>
	/// The event keys that the client knows, each the hash of the key name the server sends.
	/// </summary>
	public static class EventMenuKeyValues
	{
		/// <summary>
		/// The string, not the field name, sets the value: renaming a field keeps its key, while
		/// changing its string makes a different key.
		/// </summary>
		public static readonly EventMenuHashCode achievement_event = Of("achievement_event");
		public static readonly EventMenuHashCode attendance_event = Of("attendance_event");
		public static readonly EventMenuHashCode bingo_event = Of("bingo_event");
		public static readonly EventMenuHashCode char_puzzle = Of("char_puzzle");
		public static readonly EventMenuHashCode crack_event = Of("crack_event");
		public static readonly EventMenuHashCode descent_dungeon = Of("descent_dungeon");
		public static readonly EventMenuHashCode dice_event = Of("dice_event");
		public static readonly EventMenuHashCode dungeon_event = Of("dungeon_event");
		public static readonly EventMenuHashCode event_shop = Of("event_shop");
		public static readonly EventMenuHashCode exchange_gilin = Of("exchange_gilin");
		public static readonly EventMenuHashCode exchange_immortal = Of("exchange_immortal");
		public static readonly EventMenuHashCode exchange_raid = Of("exchange_raid");
		public static readonly EventMenuHashCode exchange_shop = Of("exchange_shop");
		public static readonly EventMenuHashCode exchange_token = Of("exchange_token");
		public static readonly EventMenuHashCode growing_help = Of("growing_help");
		public static readonly EventMenuHashCode guildmonster_dungeon = Of("guildmonster_dungeon");
		public static readonly EventMenuHashCode hero_event = Of("hero_event");
		public static readonly EventMenuHashCode likabilty_event = Of("likabilty_event");
		public static readonly EventMenuHashCode likabilty_rank = Of("likabilty_rank");
		public static readonly EventMenuHashCode luckybag_event = Of("luckybag_event");
		public static readonly EventMenuHashCode mina_gacha = Of("mina_gacha");
		public static readonly EventMenuHashCode oxquiz_event = Of("oxquiz_event");
		public static readonly EventMenuHashCode recompose_event = Of("recompose_event");
		public static readonly EventMenuHashCode rock_paper_scissors_event = Of("rock_paper_scissors_event");
		public static readonly EventMenuHashCode silverstar = Of("silverstar");
		public static readonly EventMenuHashCode summer_event = Of("summer_event");
		public static readonly EventMenuHashCode third_oxquiz_event = Of("third_oxquiz_event");
		public static readonly EventMenuHashCode web_event = Of("web_event");
		public static readonly EventMenuHashCode xmas_event = Of("xmas_event");

		/// <summary>The key of a key name, as ExchangeSlot makes it from its own key string.</summary>
		public static EventMenuHashCode Of(string key)
		{
			// string.GetHashCode is not guaranteed to give the same number across runtimes or
			// processes. These values therefore serve comparisons made inside one running program,
			// not storage or transfer.
			return (EventMenuHashCode)key.GetHashCode();
		}
	}
}
