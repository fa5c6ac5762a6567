/*
 * Maps a login reply into nested classes whose attributes name the key of each value. The top
 * level holds an error code, a 64-bit server time and a Detail. Detail carries the player's ids
 * and nicknames, the match number and mode, a Server describing a host, and a DeckList of three
 * DeckInfo slots plus a PetInfo. It also carries the opposing guild's figures and the guild buff
 * window. No field has an initializer, so every nested object starts null and every number zero
 * until something fills it.
 */
using System;
using Monster;
using Definit;

namespace GuildOccupyPacket
{
   /// <summary>
   /// Implements IJsonPacket directly, while GameFailed and GameOver derive from CommonResPacket;
   /// err and now sit beside detail, not inside it.
   /// </summary>
   public class LoginByHash : IJsonPacket
    {
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        [PropertyLong("now")]
        public Int64 now;

        public class DeckInfo
        {
            [PropertyInt("costume_id")]
            public int costume_id;

            [PropertyInt("ctype")]
            public int ctype;

            [PropertyInt("lv")]
            public int lv;

            [PropertyInt("enchant")]
            public int enchant;

            [PropertyInt("costume_grade")]
            public int costume_grade;

            [PropertyInt("strategy")]
            public int strategy;
        }

        /// <summary>
        /// Three fixed DeckInfo slots held as separate fields rather than a list, so a fourth slot
        /// would need a new field and key; the pet travels with the decks.
        /// </summary>
        public class DeckList
        {
            [PropertyObject("deck_1")]
            public DeckInfo deck_1;

            [PropertyObject("deck_2")]
            public DeckInfo deck_2;

            [PropertyObject("deck_3")]
            public DeckInfo deck_3;

            /// <summary>
            /// Bound to key pet although the field is named petinfo; renaming the field leaves the
            /// key unchanged.
            /// </summary>
            [PropertyObject("pet")]
            public PetInfo petinfo;
        }

        public class PetInfo
        {
            [PropertyInt("pet_id")]
            public int pet_id;

            [PropertyInt("enchant_exp")]
            public int enchant_exp;

            /// <summary>
            /// skill_info_1 to skill_info_3 are strings, not numbers, and are declared out of
            /// numeric order (2, 1, 3).
            /// </summary>
            [PropertyString("skill_info_2")]
            public string skill_info_2;

            [PropertyLong("pet_no")]
            public Int64 pet_no;

            [PropertyString("skill_info_1")]
            public string skill_info_1;

            [PropertyInt("attribute_type")]
            public int attribute_type;

            [PropertyInt("enchant_lv")]
            public int enchant_lv;

            [PropertyString("skill_info_3")]
            public string skill_info_3;
        }
		 
        public class Server
        {
            [PropertyInt("sn")]
            public int sn;

            [PropertyString("ip")]
            public string ip;

            [PropertyInt("port")]
            public int port;

            [PropertyString("modify_user")]
            public string modify_user;

            [PropertyLong("modify_dt_m")]
            public Int64 modify_dt_m;

            [PropertyLong("modify_dt")]
            public Int64 modify_dt;

            [PropertyInt("http_port")]
            public int http_port;

            [PropertyInt("main_server")]
            public int main_server;

            [PropertyInt("match_no_mod")]
            public int match_no_mod;
        }

        public class Detail
        {
            [PropertyString("timestamp")]
            public string timestamp;

            [PropertyString("origin_nick")]
            public string origin_nick;

            [PropertyString("nick")]
            public string nick;

            [PropertyLong("match_no")]
            public Int64 match_no;

            [PropertyInt("match_mode")]
            public int match_mode;

            [PropertyInt("gid")]
            public int gid;

            [PropertyString("key")]
            public string key;

            [PropertyLong("usn")]
            public Int64 usn;

            /// <summary>
            /// Keyed server and deck_info although the fields are named serverinfo and deck_list.
            /// </summary>
            [PropertyObject("server")]
            public Server serverinfo;

            [PropertyObject("deck_info")]
            public DeckList deck_list;

            [PropertyInt("opponent_laboratory_level")]
            public int opponent_laboratory_level;

            [PropertyInt("opponent_monster_grade")]
            public int opponent_monster_grade;

            [PropertyString("opponent_guild_name")]
            public string opponent_guild_name;

            [PropertyInt("opponent_guild_level")]
            public int opponent_guild_level;

            [PropertyInt("opponent_gid")]
            public int opponent_gid;

            [PropertyInt("marble_level_enemy")]
            public int marble_level_enemy;

            [PropertyInt("member_grade")]
            public int member_grade;

            [PropertyInt("guild_buff_id")]
            public int guild_buff_id;

            /// <summary>
            /// Buff start and end are Int64 like now and match_no, while the guild ids gid and
            /// opponent_gid are plain int.
            /// </summary>
            [PropertyLong("guild_buff_start_time")]
            public Int64 guild_buff_start_time;

            [PropertyLong("guild_buff_end_time")]
            public Int64 guild_buff_end_time;

            [PropertyObject("guild_member_buff")]
            public WWWPacket.GuildMemberBuff guild_member_buff;
        }
    }
}
