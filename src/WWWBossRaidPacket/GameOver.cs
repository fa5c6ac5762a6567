/*
 * Holds a boss raid reply after the fight ends. Detail gives updated cash, mileage and ruby
 * figures, the play count with its reset time, mission progress and two reward views. drop_item
 * holds the caller's own rank, hp and bonus hp rewards as MyReward, while reward_list gives each
 * listed player's rank, damage and the same three parts as plain Reward. Because MyReward derives
 * from Reward, code that reads only msg_type, qty and msg_value handles both.
 */
using System;
using System.Collections.Generic;
using Monster;

namespace WWWBossRaidPacket
{
    public class GameOver : CommonResPacket
    {
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyLong("now")]
        public Int64 now;

        [PropertyInt("err")]
        public int error;

        public class Reward
        {
            [PropertyInt("msg_type")]
            public int msg_type;

            [PropertyInt("qty")]
            public int qty;

            [PropertyInt("msg_value")]
            public int msg_value;
        }

        public class MyReward : Reward
        {
            [PropertyInt("message_box")]
            public int message_box;

            [PropertyInt("new_char_hist")]
            public int new_char_hist;

            [PropertyObject("sn_array")]
            public List<Int64> sn_array = new List<Int64>();

            /// <summary>
            /// cur_qty starts at -1 rather than 0, so a value left unset stays apart from a real
            /// zero; the two lists beside it are created empty.
            /// </summary>
            [PropertyInt("cur_qty")]
            public int cur_qty = -1;

            [PropertyObject("sub_data_array")]
            public List<string> sub_data_array = new List<string>();
        }

        public class MyRewardInfo
        {
            [PropertyObject("rank_reward")]
            public MyReward rank_reward;

            [PropertyObject("hp_reward")]
            public MyReward hp_reward;

            [PropertyObject("bonus_hp_reward")]
            public MyReward bonus_hp_reward;
        }

        public class RewardInfo
        {
            [PropertyLong("usn")]
            public Int64 usn;

            [PropertyInt("rank")]
            public int rank;

            [PropertyLong("damage")]
            public Int64 damage;

            [PropertyObject("rank_reward")]
            public Reward rank_reward;

            [PropertyObject("hp_reward")]
            public Reward hp_reward;

            [PropertyObject("bonus_hp_reward")]
            public Reward bonus_hp_reward;
        }

        public class Detail
        {
            [PropertyInt("cash")]
            public int cash;

            [PropertyInt("mileage")]
            public int mileage;

            [PropertyLong("now")]
            public Int64 now;

            [PropertyInt("raid_play_count")]
            public int play_count;

            [PropertyLong("raid_play_count_reset_dt")]
            public Int64 play_count_reset_dt;

            [PropertyObject("drop_item")]
            public MyRewardInfo drop_item;

            /// <summary>
            /// Bound to key hp although the field is named hp_hit_rate.
            /// </summary>
            [PropertyInt("hp")]
            public int hp_hit_rate;

            [PropertyInt("add_ruby")]
            public int add_ruby;

            /// <summary>
            /// Only ruby starts at -1; add_ruby, daily_ruby and max_daily_ruby start at 0, so only
            /// ruby tells an unset value from zero.
            /// </summary>
            [PropertyInt("ruby")]
            public int ruby = -1;

            [PropertyInt("daily_ruby")]
            public int daily_ruby;

            [PropertyInt("max_daily_ruby")]
            public int max_daily_ruby;

            /// <summary>
            /// Element type is WWWPacket.Mission, whose own fields have non-zero starting values.
            /// </summary>
            [PropertyObject("mission_list")]
            public List<WWWPacket.Mission> mission_list = new List<WWWPacket.Mission>();

            [PropertyObject("reward_list")]
            public List<RewardInfo> reward_list = new List<RewardInfo>();
        }
    }
}
