/*
 * Serializes the guild-war data model into ProudNet Messages and back. This covers small records
 * such as magic books, members, deck characters, pets and defense units, and the composites built
 * from them, up to GwRoomInfo, which nests player info, resources, magic-book info, field tiles
 * and the online member list. Composite overloads call the other Read and Write overloads, and C#
 * picks each one from the field's declared type. Lists are a ushort count followed by their
 * elements, and eGwERROR travels as a ushort. Every Read must consume fields in the order its
 * Write emits them.
 */
using System.Collections.Generic;
using Nettention.Proud;

public class gwmar : Marshaler
{
    public gwmar()
        : base()
    {
    }

    static public bool Read(Message a, out GwMagicBook b)
    {
        bool ret = true;
        b = new GwMagicBook();

        // Both reads run even if the first fails, and ret becomes false if either does; the other
        // flat record overloads below follow the same pattern.
        if (false == a.Read(out b.magic_id)) ret = false;
        if (false == a.Read(out b.count)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwMagicBook b)
    {
        a.Write(b.magic_id);
        a.Write(b.count);
    }

    static public bool Read(Message a, out GwMagicBookSelect b)
    {
        bool ret = true;
        b = new GwMagicBookSelect();

        if (false == a.Read(out b.group)) ret = false;
        if (false == a.Read(out b.count)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwMagicBookSelect b)
    {
        a.Write(b.group);
        a.Write(b.count);
    }

    static public bool Read(Message a, out GwMagicBookAbility b)
    {
        bool ret = true;
        b = new GwMagicBookAbility();

        if (false == a.Read(out b.magic_id)) ret = false;
        if (false == a.Read(out b.remain_seconds)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwMagicBookAbility b)
    {
        a.Write(b.magic_id);
        a.Write(b.remain_seconds);
    }

    static public bool Read(Message a, out GwMyInfo b)
    {
        bool ret = true;
        b = new GwMyInfo();

        // There are seven fields in a fixed order, so adding one means changing this Read and the
        // Write below together, or every field read after it shifts.
        if (false == a.Read(out b.team_color)) ret = false;
        if (false == a.Read(out b.behavior)) ret = false;
        if (false == a.Read(out b.hp)) ret = false;
        if (false == a.Read(out b.max_hp)) ret = false;
        if (false == a.Read(out b.placement_id)) ret = false;
        if (false == a.Read(out b.placement_cooltime)) ret = false;
        if (false == a.Read(out b.placement_cooltime_max)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwMyInfo b)
    {
        a.Write(b.team_color);
        a.Write(b.behavior);
        a.Write(b.hp);
        a.Write(b.max_hp);
        a.Write(b.placement_id);
        a.Write(b.placement_cooltime);
        a.Write(b.placement_cooltime_max);
    }

    static public bool Read(Message a, out GwBattleUserInfo b)
    {
        bool ret = true;
        b = new GwBattleUserInfo();

        // damage sits between usn and nick on the wire, matching the Write order below.
        if (false == a.Read(out b.usn)) ret = false;
        if (false == a.Read(out b.damage)) ret = false;
        if (false == a.Read(out b.nick)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwBattleUserInfo b)
    {
        a.Write(b.usn);
        a.Write(b.damage);
        a.Write(b.nick);
    }

    static public bool Read(Message a, out GwDeckChar b)
    {
        bool ret = true;
        b = new GwDeckChar();

        // char_index comes first and aggro_type last, and Write emits the five fields in that same
        // order.
        if (false == a.Read(out b.char_index)) ret = false;
        if (false == a.Read(out b.lv)) ret = false;
        if (false == a.Read(out b.costume_id)) ret = false;
        if (false == a.Read(out b.enchant_lv)) ret = false;
        if (false == a.Read(out b.aggro_type)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwDeckChar b)
    {
        a.Write(b.char_index);
        a.Write(b.lv);
        a.Write(b.costume_id);
        a.Write(b.enchant_lv);
        a.Write(b.aggro_type);
    }

    static public bool Read(Message a, out GwPet b)
    {
        bool ret = true;
        b = new GwPet();

        if (false == a.Read(out b.pet_no)) ret = false;
        if (false == a.Read(out b.pet_id)) ret = false;
        if (false == a.Read(out b.enchant_lv)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwPet b)
    {
        a.Write(b.pet_no);
        a.Write(b.pet_id);
        a.Write(b.enchant_lv);
    }

    static public bool Read(Message a, out GwFieldTileDeckInfo b)
    {
        bool ret = true;
        b = new GwFieldTileDeckInfo();

        // Only the four scalar reads set ret; the nested character-list and pet reads after them
        // always run and do not change it.
        if (false == a.Read(out b.usn)) ret = false;
        if (false == a.Read(out b.hp)) ret = false;
        if (false == a.Read(out b.max_hp)) ret = false;
        if (false == a.Read(out b.nick)) ret = false;

        // Resolves to the overload for char_list's declared type, so the list is encoded exactly
        // as that overload encodes it.
        Read(a, out b.char_list);
        Read(a, out b.pet);

        return ret;
    }

    public static void Write(Message a, GwFieldTileDeckInfo b)
    {
        a.Write(b.usn);
        a.Write(b.hp);
        a.Write(b.max_hp);
        a.Write(b.nick);

        Write(a, b.char_list);
        Write(a, b.pet);
    }

    static public bool Read(Message a, out GwMagicBookInfo b)
    {
        bool ret = true;
        b = new GwMagicBookInfo();

        // All three nested reads are unchecked, so this overload returns true whatever they
        // report; the order (select list, book list, ability list) must match Write.
        Read(a, out b.marble_magic_book_select_list);
        Read(a, out b.magic_book_list);
        Read(a, out b.magic_book_ability_list);

        return ret;
    }

    public static void Write(Message a, GwMagicBookInfo b)
    {
        // Write emits the same three lists in the same order, each as a ushort count and its
        // elements.
        Write(a, b.marble_magic_book_select_list);
        Write(a, b.magic_book_list);
        Write(a, b.magic_book_ability_list);
    }

    static public bool Read(Message a, out GwGuildResourceInfo b)
    {
        bool ret = true;
        b = new GwGuildResourceInfo();

        // Fields go score, gain_gold, gain_cash, online_user_count, and GwRoomInfo uses this
        // overload for both guild_res_blue and guild_res_red.
        if (false == a.Read(out b.score)) ret = false;
        if (false == a.Read(out b.gain_gold)) ret = false;
        if (false == a.Read(out b.gain_cash)) ret = false;
        if (false == a.Read(out b.online_user_count)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwGuildResourceInfo b)
    {
        a.Write(b.score);
        a.Write(b.gain_gold);
        a.Write(b.gain_cash);
        a.Write(b.online_user_count);
    }

    static public bool Read(Message a, out GwFieldTile b)
    {
        bool ret = true;
        b = new GwFieldTile();

        if (false == a.Read(out b.tile_index)) ret = false;
        if (false == a.Read(out b.owner_team_color)) ret = false;
        if (false == a.Read(out b.state)) ret = false;
        if (false == a.Read(out b.battle_remain_time)) ret = false;
        // The two magic-book cooldown reads are made, but their results do not affect ret, unlike
        // the scalar fields around them.
        a.Read(out b.magic_book_cooltime);
        a.Read(out b.magic_book_cooltime_max);
        if (false == a.Read(out b.blue_damage)) ret = false;
        if (false == a.Read(out b.red_damage)) ret = false;
        if (false == a.Read(out b.blue_command_type)) ret = false;
        if (false == a.Read(out b.red_command_type)) ret = false;

        // Deck info and the blue and red battle lists follow the ten scalars, and their reads do
        // not affect ret.
        Read(a, out b.deck_info);
        Read(a, out b.battle_blue_list);
        Read(a, out b.battle_red_list);

        return ret;
    }

    public static void Write(Message a, GwFieldTile b)
    {
        a.Write(b.tile_index);
        a.Write(b.owner_team_color);
        a.Write(b.state);
        a.Write(b.battle_remain_time);
        a.Write(b.magic_book_cooltime);
        a.Write(b.magic_book_cooltime_max);
        a.Write(b.blue_damage);
        a.Write(b.red_damage);
        a.Write(b.blue_command_type);
        a.Write(b.red_command_type);

        // Write emits the nested parts after all ten scalars, mirroring Read, so a tile's size on
        // the wire depends on its list lengths.
        Write(a, b.deck_info);
        Write(a, b.battle_blue_list);
        Write(a, b.battle_red_list);
    }

    static public bool Read(Message a, out GwMember b)
    {
        bool ret = true;
        b = new GwMember();

        if (false == a.Read(out b.usn)) ret = false;
        if (false == a.Read(out b.voice_talk_id)) ret = false;
        if (false == a.Read(out b.guild_member_grade)) ret = false;
        if (false == a.Read(out b.is_spectator)) ret = false;
        if (false == a.Read(out b.nick)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwMember b)
    {
        a.Write(b.usn);
        a.Write(b.voice_talk_id);
        a.Write(b.guild_member_grade);
        a.Write(b.is_spectator);
        a.Write(b.nick);
    }

    static public bool Read(Message a, out GwRoomInfo b)
    {
        bool ret = true;
        b = new GwRoomInfo();

        // my_info comes first and remain_time second; only remain_time's read affects ret, so the
        // method returns false only when that read fails.
        Read(a, out b.my_info);
        if (false == a.Read(out b.remain_time)) ret = false;
        // The blue side is serialized before the red side for both resources and magic-book info,
        // and Write keeps that order.
        Read(a, out b.guild_res_blue);
        Read(a, out b.guild_res_red);
        Read(a, out b.blue_magic_book_info);
        Read(a, out b.red_magic_book_info);
        Read(a, out b.tile_list);
        Read(a, out b.online_member_list);

        return ret;
    }

    public static void Write(Message a, GwRoomInfo b)
    {
        // This order mirrors Read exactly; changing one side alone shifts every later field for
        // the receiver.
        Write(a, b.my_info);
        a.Write(b.remain_time);
        Write(a, b.guild_res_blue);
        Write(a, b.guild_res_red);
        Write(a, b.blue_magic_book_info);
        Write(a, b.red_magic_book_info);
        Write(a, b.tile_list);
        Write(a, b.online_member_list);
    }

    static public bool Read(Message a, out GwDefenseUnit b)
    {
        bool ret = true;
        b = new GwDefenseUnit();

        if (false == a.Read(out b.tile_index)) ret = false;
        if (false == a.Read(out b.unit_index)) ret = false;
        if (false == a.Read(out b.usn)) ret = false;
        // The two HP fields come last, after tile_index, unit_index and usn.
        if (false == a.Read(out b.current_hp)) ret = false;
        if (false == a.Read(out b.max_hp)) ret = false;

        return ret;
    }

    public static void Write(Message a, GwDefenseUnit b)
    {
        a.Write(b.tile_index);
        a.Write(b.unit_index);
        a.Write(b.usn);
        a.Write(b.current_hp);
        a.Write(b.max_hp);
    }
    static public bool Read(Message a, out List<GwBattleUserInfo> b)
    {
        b = new List<GwBattleUserInfo>();

        ushort n = 0;
        // The count read is unchecked and each element's Read result is ignored, so this returns
        // true once n elements are appended; the record-list overloads below behave the same.
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            // This new instance is replaced by the one the out parameter receives from Read.
            GwBattleUserInfo elem = new GwBattleUserInfo();
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwBattleUserInfo> b)
    {
        // Casting Count to ushort wraps above 65535: 70000 elements write a count of 4464, yet all
        // 70000 still follow, and a null list throws on Count.
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (GwBattleUserInfo elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out List<GwMagicBookSelect> b)
    {
        b = new List<GwMagicBookSelect>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            GwMagicBookSelect elem = new GwMagicBookSelect();
            // Each element is read as group, then count.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwMagicBookSelect> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (GwMagicBookSelect elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out List<GwDeckChar> b)
    {
        b = new List<GwDeckChar>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            GwDeckChar elem = new GwDeckChar();
            // Each character uses the five-field GwDeckChar order.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwDeckChar> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (GwDeckChar elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out List<int> b)
    {
        b = new List<int>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            int elem = 0;
            // Unlike the record lists, this one stops at the first failed int read and returns
            // false, keeping the values read so far.
            if (false == a.Read(out elem))
            {
                return false;
            }
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<int> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (int elem in b)
        {
            a.Write(elem);
        }
    }
    static public bool Read(Message a, out List<GwFieldTile> b)
    {
        b = new List<GwFieldTile>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            GwFieldTile elem = new GwFieldTile();
            // Each tile reads ten scalars and three nested parts before the next tile begins.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwFieldTile> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        // Each tile's Write recurses into its deck info and battle lists.
        foreach (GwFieldTile elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out List<GwFieldTileDeckInfo> b)
    {
        b = new List<GwFieldTileDeckInfo>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            GwFieldTileDeckInfo elem = new GwFieldTileDeckInfo();
            // Each deck entry reads its own nested character list and pet, so an element's size
            // varies with that list's length.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwFieldTileDeckInfo> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (GwFieldTileDeckInfo elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out List<GwMagicBookInfo> b)
    {
        b = new List<GwMagicBookInfo>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            GwMagicBookInfo elem = new GwMagicBookInfo();
            // Each element reads three nested lists, and their results are not surfaced here
            // either.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwMagicBookInfo> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (GwMagicBookInfo elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out List<GwMagicBook> b)
    {
        b = new List<GwMagicBook>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            GwMagicBook elem = new GwMagicBook();
            // Each element is read as magic_id, then count.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwMagicBook> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (GwMagicBook elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out List<GwMember> b)
    {
        b = new List<GwMember>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            GwMember elem = new GwMember();
            // Elements are read in the five-field order defined by the GwMember overload.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwMember> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (GwMember elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out List<GwMagicBookAbility> b)
    {
        b = new List<GwMagicBookAbility>();

        ushort n = 0;
        a.Read(out n);

        for (int i = 0; i < n; i++)
        {
            GwMagicBookAbility elem = new GwMagicBookAbility();
            // Each element is read as magic_id, then remain_seconds.
            Read(a, out elem);
            b.Add(elem);
        }

        return true;
    }

    public static void Write(Message a, List<GwMagicBookAbility> b)
    {
        ushort n = (ushort)b.Count;
        a.Write(n);

        foreach (GwMagicBookAbility elem in b)
        {
            Write(a, elem);
        }
    }
    static public bool Read(Message a, out eGwERROR b)
    {
        // Left as eGwERROR_NONE when the ushort read fails, which is the value returned alongside
        // false.
        b = eGwERROR.eGwERROR_NONE;

        ushort value = 0;
        if (false == a.Read(out value))
        {
            return false;
        }

        b = (eGwERROR)value;
        return true;
    }

    public static void Write(Message a, eGwERROR b)
    {
        // Narrowed to 16 bits, so a value outside 0..65535 would lose its upper bits; Read casts
        // whatever ushort arrives straight back to eGwERROR.
        ushort value = (ushort)b;
        a.Write(value);
    }
}
