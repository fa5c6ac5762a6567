/*
 * Declares plain data classes with public fields and no behaviour beyond constructors. Classes
 * that hold lists or other class instances allocate them in their constructors, so a fresh object
 * has empty lists and non-null children ready for Add or assignment. The rest leave every field at
 * its default: zero for numbers, null for strings. GwRoomInfo sits at the top, owning a GwMyInfo,
 * two GwGuildResourceInfo and two GwMagicBookInfo objects, plus lists of GwFieldTile and GwMember.
 * Each tile in turn lists GwFieldTileDeckInfo entries, each holding a GwDeckChar list and a GwPet.
 */
using System.Collections.Generic;


public class GwMagicBook
{
 public ushort magic_id;
 public byte count;
}
// The semicolon after the closing brace is an empty declaration that the language allows, and it
// does not change the class.
;
public class GwMagicBookSelect
{
 public byte group;
 public byte count;
}
;
public class GwMagicBookAbility
{
 public ushort magic_id;
 public uint remain_seconds;
}
;
public class GwMyInfo
{
 public byte team_color;
 public byte behavior;
 public ulong hp;
 public ulong max_hp;
 public byte placement_id;
 public uint placement_cooltime;
 public uint placement_cooltime_max;
}
;
public class GwBattleUserInfo
{
 public ulong usn;
 public ulong damage;
 /// <summary>
 /// nick has no initializer, so it stays null until set, unlike the lists in the classes below.
 /// </summary>
 public string nick;
}
;
public class GwDeckChar
{
 public uint char_index;
 public byte lv;
 public uint costume_id;
 public byte enchant_lv;
 public byte aggro_type;
}
;
public class GwPet
{
 public ulong pet_no;
 public uint pet_id;
 public byte enchant_lv;
}
;
public class GwFieldTileDeckInfo
{
 public ulong usn;
 public ulong hp;
 public ulong max_hp;
 public string nick;
 public System.Collections.Generic.List<GwDeckChar> char_list;
 public GwPet pet;
 /// <summary>
 /// Allocating char_list and pet here means a new deck entry can be filled without null checks.
 /// </summary>
 public GwFieldTileDeckInfo()
 {
  char_list = new System.Collections.Generic.List<GwDeckChar>();
  pet = new GwPet();
 }
};
public class GwMagicBookInfo
{
 public System.Collections.Generic.List<GwMagicBookSelect> marble_magic_book_select_list;
 public System.Collections.Generic.List<GwMagicBook> magic_book_list;
 public System.Collections.Generic.List<GwMagicBookAbility> magic_book_ability_list;
 public GwMagicBookInfo()
 {
  marble_magic_book_select_list = new System.Collections.Generic.List<GwMagicBookSelect>();
  magic_book_list = new System.Collections.Generic.List<GwMagicBook>();
  magic_book_ability_list = new System.Collections.Generic.List<GwMagicBookAbility>();
 }
};
public class GwGuildResourceInfo
{
 public ushort score;
 public uint gain_gold;
 public uint gain_cash;
 public ushort online_user_count;
}
;
public class GwFieldTile
{
 public byte tile_index;
 public byte owner_team_color;
 public byte state;
 public ulong battle_remain_time;
 public float magic_book_cooltime;
 public float magic_book_cooltime_max;
 public ulong blue_damage;
 public ulong red_damage;
 public byte blue_command_type;
 public byte red_command_type;
 public System.Collections.Generic.List<GwFieldTileDeckInfo> deck_info;
 /// <summary>
 /// The blue and red sides share GwBattleUserInfo as their element type but are kept in two
 /// separate lists.
 /// </summary>
 public System.Collections.Generic.List<GwBattleUserInfo> battle_blue_list;
 public System.Collections.Generic.List<GwBattleUserInfo> battle_red_list;
 public GwFieldTile()
 {
  deck_info = new System.Collections.Generic.List<GwFieldTileDeckInfo>();
  battle_blue_list = new System.Collections.Generic.List<GwBattleUserInfo>();
  battle_red_list = new System.Collections.Generic.List<GwBattleUserInfo>();
 }
};
public class GwMember
{
 public ulong usn;
 public int voice_talk_id;
 public byte guild_member_grade;
 public byte is_spectator;
 public string nick;
}
;
public class GwRoomInfo
{
 public GwMyInfo my_info;
 public ulong remain_time;
 public GwGuildResourceInfo guild_res_blue;
 public GwGuildResourceInfo guild_res_red;
 public GwMagicBookInfo blue_magic_book_info;
 public GwMagicBookInfo red_magic_book_info;
 public System.Collections.Generic.List<GwFieldTile> tile_list;
 public System.Collections.Generic.List<GwMember> online_member_list;
 /// <summary>
 /// Builds the whole tree of children eagerly, so my_info, both resource objects, both magic book
 /// objects and both lists are non-null on a fresh GwRoomInfo. The nested GwMagicBookInfo
 /// constructors in turn create their own three lists.
 /// </summary>
 public GwRoomInfo()
 {
  my_info = new GwMyInfo();
  guild_res_blue = new GwGuildResourceInfo();
  guild_res_red = new GwGuildResourceInfo();
  blue_magic_book_info = new GwMagicBookInfo();
  red_magic_book_info = new GwMagicBookInfo();
  tile_list = new System.Collections.Generic.List<GwFieldTile>();
  online_member_list = new System.Collections.Generic.List<GwMember>();
 }
};
public class GwDefenseUnit
{
 public byte tile_index;
 public byte unit_index;
 public ulong usn;
 public ulong current_hp;
 public ulong max_hp;
}
;
