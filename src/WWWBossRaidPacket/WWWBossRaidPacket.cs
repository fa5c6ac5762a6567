/*
 * Declares the response shapes for three boss-raid web calls: a start-condition check, a status
 * query and a raid start. Each derives from CommonResPacket and holds a nested Detail object plus
 * a server time (now) and an error code (err). Every field carries a Monster property attribute
 * that pairs it with a key string and a value kind. Where a field's name differs from its key, as
 * with error for "err" or play_count for "raid_play_count", the attribute's string is the key and
 * the field name is only the C# name.
 */
using System.Collections.Generic;

namespace WWWBossRaidPacket
{
    public class CheckStartCondition : CommonResPacket
    {
        public class Detail
        {
            [Monster.PropertyFloat("raid_balance_atk")]
            public float raid_balance_atk;
            [Monster.PropertyFloat("raid_balance_def")]
            public float raid_balance_def;
            [Monster.PropertyFloat("raid_balance_hp")]
            public float raid_balance_hp;
            [Monster.PropertyObject("president")]
            public WWWPacket.President president;
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;
        [Monster.PropertyLong("now")]
        public long now;
        /// <summary>
        /// The field is named error, but its key is "err", the same key Status maps to a field
        /// named err.
        /// </summary>
        [Monster.PropertyInt("err")]
        public int error;
    }

    public class Status : CommonResPacket
    {
        public class RaidInfoList
        {
            [Monster.PropertyLong("raid_play_count_reset_dt")]
            public long raid_play_count_reset_dt;
            [Monster.PropertyInt("raid_play_count")]
            public int raid_play_count;
            [Monster.PropertyInt("raid_type")]
            public int raid_type;
            [Monster.PropertyInt("raid_tot_play_count")]
            public int raid_tot_play_count;
            /// <summary>
            /// Unlike raid_play_count_reset_dt, which is a long, this _dt value is an int with
            /// PropertyInt.
            /// </summary>
            [Monster.PropertyInt("raid_next_stage_dt")]
            public int raid_next_stage_dt;
            [Monster.PropertyInt("raid_base_stage")]
            public int raid_base_stage;
        }

        public class RaidPlayInfo
        {
            [Monster.PropertyInt("awaken_raid_play_limit")]
            public int awaken_raid_play_limit;
            [Monster.PropertyInt("raid_play_limit")]
            public int raid_play_limit;
            [Monster.PropertyBool("pause_enabled")]
            public bool pause_enabled;
            /// <summary>
            /// Starts as an empty list, so readers see an empty list rather than null until it is
            /// assigned or filled.
            /// </summary>
            [Monster.PropertyObject("raidInfoList")]
            public List<RaidInfoList> raidInfoList = new List<RaidInfoList>();
        }

        public class Detail
        {
            [Monster.PropertyObject("raidPlayInfo")]
            public RaidPlayInfo raidPlayInfo;
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;
        /// <summary>
        /// Declared as int with PropertyInt here, while CheckStartCondition and Start declare now
        /// as long with PropertyLong.
        /// </summary>
        [Monster.PropertyInt("now")]
        public int now;
        [Monster.PropertyInt("err")]
        public int err;
    }

    public class Start : CommonResPacket
    {
        public class Detail
        {
            [Monster.PropertyString("gamekey")]
            public string gamekey;
            [Monster.PropertyInt("coin")]
            public int coin;
            [Monster.PropertyInt("raid_play_count")]
            public int play_count;
            [Monster.PropertyInt("raid_tot_play_count")]
            public int tot_play_count;
            [Monster.PropertyLong("raid_play_count_reset_dt")]
            public long play_count_reset_dt;
            [Monster.PropertyInt("guild_buff_id")]
            public int guild_buff_id;
            [Monster.PropertyLong("guild_buff_start_time")]
            public long guild_buff_start_time;
            [Monster.PropertyLong("guild_buff_end_time")]
            public long guild_buff_end_time;
            [Monster.PropertyObject("guild_member_buff")]
            public WWWPacket.GuildMemberBuff guild_member_buff;
            [Monster.PropertyObject("president")]
            public WWWPacket.President president;
            /// <summary>
            /// Initialized empty, like raidInfoList, so code reading mission_list needs no null
            /// check unless something assigns null.
            /// </summary>
            [Monster.PropertyObject("mission_list")]
            public List<WWWPacket.Mission> mission_list = new List<WWWPacket.Mission>();
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;
        [Monster.PropertyLong("now")]
        public long now;
        [Monster.PropertyInt("err")]
        public int error;
    }
}
