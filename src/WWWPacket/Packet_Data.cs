/*
 * Declares the response shapes for equipment and oriental enchanting, character decomposition,
 * friendship points, event shops and exchanges, auto-enchant settings, guild monster feeding and
 * exclusive item summons. Each top-level packet implements IJsonPacket and pairs a nested Detail
 * class, held in detail, with an error field tagged err; many also carry now. Every field is
 * tagged with a Monster property attribute giving its key string. That key usually matches the
 * field name but not always, as with err for error. Small shared classes such as ExchangeEvent,
 * TrainingInfo and TrainingEquipInfo are embedded inside several Detail classes.
 */
using System.Collections.Generic;

namespace WWWPacket
{
    /// <summary>
    /// Detail nests an Item holding its isn, enchant level and enchant points, next to coin, cash,
    /// material, mission and flag fields.
    /// </summary>
    public class EnchantEquip : IJsonPacket
    {
        public class Item
        {
            [Monster.PropertyInt("enchant_pnt")]
            public int enchant_pnt;

            [Monster.PropertyLong("isn")]
            public long isn;

            [Monster.PropertyInt("enchant_lv")]
            public int enchant_lv;
        }

        public class Detail
        {
            [Monster.PropertyObject("president")]
            public President president;

            [Monster.PropertyLong("isn")]
            public long isn;

            [Monster.PropertyInt("coin")]
            public int coin;

            [Monster.PropertyObject("item")]
            public Item item;

            [Monster.PropertyInt("cash")]
            public int cash;

            [Monster.PropertyInt("enchant_result")]
            public int enchant_result;

            [Monster.PropertyInt("m_item_qty")]
            public int m_item_qty;

            [Monster.PropertyInt("m_item_id")]
            public int m_item_id;

            /// <summary>
            /// Starts as an empty list rather than null when Detail is constructed. This packet,
            /// BeyondCharacterDecompose and GuildMonsterEat use RaidPacket.Mission, while the other
            /// packets in this file name Mission unqualified.
            /// </summary>
            [Monster.PropertyObject("mission_list")]
            public List<RaidPacket.Mission> mission_list = new List<RaidPacket.Mission>();
            
            [Monster.PropertyInt("friendship_pnt")]
            public int friendship_pnt;
            
            [Monster.PropertyBool("exception")]
            public bool exception;
            
            [Monster.PropertyBool("broken")]
            public bool broken;
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyInt("err")]
        public int error;
    }
    
    /// <summary>
    /// Decomposition response carrying the character csn, cash, one material id and quantity, and
    /// two separate orb isn fields rather than a list.
    /// </summary>
    public class BeyondCharacterDecompose : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyLong("csn")]
            public long csn;

            [Monster.PropertyInt("cash")]
            public int cash;

            [Monster.PropertyInt("mitem_id")]
            public int mitem_id;

            [Monster.PropertyInt("mitem_qty")]
            public int mitem_qty;

            [Monster.PropertyLong("orb_isn_1")]
            public long orb_isn_1;

            [Monster.PropertyLong("orb_isn_2")]
            public long orb_isn_2;

            [Monster.PropertyObject("mission_list")]
            public List<RaidPacket.Mission> mission_list = new List<RaidPacket.Mission>();
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyInt("err")]
        public int error;
        
        [Monster.PropertyLong("now")]
        public long now;
    }

    /// <summary>
    /// Each Result reports one target usn with its block_message flag and an integer is_send.
    /// </summary>
    public class SendFriendShipPoint : IJsonPacket
    {
        public class Result
        {
            [Monster.PropertyLong("usn")]
            public long usn;
            
            [Monster.PropertyBool("block_message")]
            public bool block_message;

            [Monster.PropertyInt("is_send")]
            public int is_send;
            
        }
        
        public class Detail
        {
            /// <summary>
            /// The key send_result differs from the field name result_list. Both lists in this
            /// Detail start empty.
            /// </summary>
            [Monster.PropertyObject("send_result")]
            public List<Result> result_list = new List<Result>();
            
            [Monster.PropertyObject("mission_list")]
            public List<Mission> mission_list = new List<Mission>();
        }
        
        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyInt("err")]
        public int error;
    }

    /// <summary>
    /// Reward response with the special point, a message type and value, quantity, coin, cash and a
    /// message_box flag.
    /// </summary>
    public class EventShopSpecialReward : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("event_shop_special_point")]
            public int event_shop_special_point;

            [Monster.PropertyInt("msg_type")]
            public int msg_type;

            [Monster.PropertyInt("mag_value")]
            public int mag_value;

            [Monster.PropertyInt("qty")]
            public int qty;

            [Monster.PropertyInt("coin")]
            public int coin;
            
            [Monster.PropertyInt("cash")]
            public int cash;
            
            [Monster.PropertyBool("message_box")]
            public bool message_box;
        }
        
        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyInt("err")]
        public int error;
    }

    /// <summary>
    /// Snapshot of coin, cash and friendship.
    /// </summary>
    public class UserGoods : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("coin")]
            public int coin;
            
            [Monster.PropertyInt("cash")]
            public int cash;
            
            [Monster.PropertyInt("friendship")]
            public int friendship;
        }
        
        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyInt("err")]
        public int error;
    }

    /// <summary>
    /// This packet and AutoEnchantCharacter declare structurally identical DetailOption and Detail
    /// classes. Because they are separate nested types, one cannot be assigned to the other, and
    /// converting needs a field-by-field copy.
    /// </summary>
    public class AutoEnchantCharOptionUpdate : IJsonPacket
    {
        public class DetailOption
        {
            [Monster.PropertyInt("target_char_grade")]
            public int target_char_grade;

            [Monster.PropertyInt("source_char_grade")]
            public int source_char_grade;

            [Monster.PropertyInt("setting_probability")]
            public int setting_probability;

            [Monster.PropertyInt("on_off")]
            public int on_off;
        }

        public class Detail
        {
            [Monster.PropertyObject("auto_enchant_char_option")]
            public DetailOption option;
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyInt("err")]
        public int error;
    }
    
    public class AutoEnchantCharacter : IJsonPacket
    {
        public class DetailOption
        {
            [Monster.PropertyInt("target_char_grade")]
            public int target_char_grade;

            [Monster.PropertyInt("source_char_grade")]
            public int source_char_grade;

            [Monster.PropertyInt("setting_probability")]
            public int setting_probability;

            [Monster.PropertyInt("on_off")]
            public int on_off;
        }

        public class Detail
        {
            [Monster.PropertyObject("auto_enchant_char_option")]
            public DetailOption option;
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyInt("err")]
        public int error;
    }

    /// <summary>
    /// Detail holds the history object beside an is_empty flag.
    /// </summary>
    public class AutoEnchantCharHistory : IJsonPacket
    {
        public class GradeInfo
        {
            [Monster.PropertyInt("enchant_lv_5_success")]
            public int enchant_lv_5_success;

            [Monster.PropertyInt("mat1")]
            public int mat1;

            [Monster.PropertyInt("mat2")]
            public int mat2;
        }

        public class EnchantHistory
        {
            [Monster.PropertyInt("use_coin")]
            public int use_coin;

            [Monster.PropertyInt("discount_coin")]
            public int discount_coin;

            /// <summary>
            /// Keys beginning with a digit, such as 6_grade_info, cannot be C# identifiers, so the
            /// attribute carries the key and the field is named grade_6.
            /// </summary>
            [Monster.PropertyObject("6_grade_info")]
            public GradeInfo grade_6;

            [Monster.PropertyObject("5_grade_info")]
            public GradeInfo grade_5;
        }

        public class Detail
        {
            [Monster.PropertyObject("auto_enchant_char_history")]
            public EnchantHistory info;
            
            [Monster.PropertyBool("is_empty")]
            public bool is_empty;
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;
        
        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;
    }
    
    /// <summary>
    /// GuildMonsterEat, GuildMonsterRewardBox and GuildMonsterEvolve repeat monster_grade and
    /// monster_exp, so all four guild monster responses carry the monster's grade and experience.
    /// All but Evolve also carry level_up_reward_enabled and monster_satiety.
    /// </summary>
    public class GuildMonsterInfo : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("monster_grade")]
            public int monster_grade;
            
            [Monster.PropertyInt("monster_exp")]
            public int monster_exp;
            
            [Monster.PropertyInt("level_up_reward_enabled")]
            public int level_up_reward_enabled;
            
            [Monster.PropertyInt("monster_satiety")]
            public int monster_satiety;
            
            [Monster.PropertyObject("monster_feeds")]
            public GuildMonster_Feed monster_feeds;
            
            [Monster.PropertyInt("member_ruby")]
            public int member_ruby;
            
            [Monster.PropertyInt("cash")]
            public int cash;
        }
        
        [Monster.PropertyObject("detail")]
        public Detail detail;
        
        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;
    }

    public class GuildMonsterEat : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("monster_grade")]
            public int monster_grade;
            
            [Monster.PropertyInt("monster_exp")]
            public int monster_exp;
            
            [Monster.PropertyInt("level_up_reward_enabled")]
            public int level_up_reward_enabled;
            
            [Monster.PropertyInt("monster_satiety")]
            public int monster_satiety;
            
            [Monster.PropertyObject("monster_feeds")]
            public GuildMonster_Feed monster_feeds;
            
            [Monster.PropertyObject("mission_list")]
            public List<RaidPacket.Mission> mission_list = new List<RaidPacket.Mission>();
        }
        
        [Monster.PropertyObject("detail")]
        public Detail detail;
        
        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;
    }

    /// <summary>
    /// Combines one reward message type, value and quantity with the monster's grade, experience,
    /// level-up flag and satiety.
    /// </summary>
    public class GuildMonsterRewardBox : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("msg_type")]
            public int msg_type;
            [Monster.PropertyInt("msg_value")]
            public int msg_value;
            [Monster.PropertyInt("qty")]
            public int qty;
            [Monster.PropertyInt("monster_grade")]
            public int monster_grade;
            [Monster.PropertyInt("monster_exp")]
            public int monster_exp;
            [Monster.PropertyInt("level_up_reward_enabled")]
            public int level_up_reward_enabled;
            [Monster.PropertyInt("monster_satiety")]
            public int monster_satiety;
        }
        
        [Monster.PropertyObject("detail")]
        public Detail detail;
        
        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;
    }

    /// <summary>
    /// Unlike the other guild monster packets, it has guild_ruby and no satiety or level-up reward
    /// field.
    /// </summary>
    public class GuildMonsterEvolve : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("monster_grade")]
            public int monster_grade;
            [Monster.PropertyInt("monster_exp")]
            public int monster_exp;
            [Monster.PropertyInt("guild_ruby")]
            public int guild_ruby;
        }
        
        [Monster.PropertyObject("detail")]
        public Detail detail;
        
        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;
    }
    
    /// <summary>
    /// Group objects plus plain lists of group ids and character ids, all starting empty.
    /// </summary>
    public class SummonExclusiveItemMaster : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyObject("char_select_group_list")]
            public List<ExclusiveEquipGroupObject> char_select_group_list = new List<ExclusiveEquipGroupObject>();

            [Monster.PropertyObject("group_id_list")]
            public List<int> group_id_list = new List<int>();

            [Monster.PropertyObject("char_id_list")]
            public List<int> char_id_list = new List<int>();


        }

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyInt("err")]
        public int error;
    }
    
    /// <summary>
    /// Result for a single item: category, count, item id and isn, with is_new_item and lock_yn
    /// flags and a mission list.
    /// </summary>
    public class SummonExclusiveItem : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("category")]
            public int category;

            [Monster.PropertyInt("cnt")]
            public int cnt;

            [Monster.PropertyInt("item_id")]
            public int item_id;

            [Monster.PropertyLong("isn")]
            public long isn;

            [Monster.PropertyBool("is_new_item")]
            public bool is_new_item;

            [Monster.PropertyBool("lock_yn")]
            public bool lock_yn;

            [Monster.PropertyObject("mission_list")]
            public List<Mission> mission_list = new List<Mission>();


        }

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;

        [Monster.PropertyObject("detail")]
        public Detail detail;
    }
    
    /// <summary>
    /// Exchange progress shared by EventExchangeGet and EventExchangeReward, with three source
    /// quantity fields.
    /// </summary>
    public class ExchangeEvent
    {
        [Monster.PropertyInt("event_type")]
        public int event_type;

        [Monster.PropertyInt("event_id")]
        public int event_id;

        [Monster.PropertyObject("source_1_qty")]
        public int source_1_qty;

        [Monster.PropertyObject("source_2_qty")]
        public int source_2_qty;

        [Monster.PropertyObject("source_3_qty")]
        public int source_3_qty;


    }

    public class EventExchangeGet : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyObject("exchange_event")]
            public ExchangeEvent exchange;
        }

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;

        [Monster.PropertyObject("detail")]
        public Detail detail;

    }

    /// <summary>
    /// Returns the ExchangeEvent together with a reward list. Each Reward types message_box as an
    /// int, whereas EventShopSpecialReward types that key as bool.
    /// </summary>
    public class EventExchangeReward : IJsonPacket
    {
        public class Reward
        {
            [Monster.PropertyInt("message_box")]
            public int message_box;

            [Monster.PropertyInt("msg_type")]
            public int msg_type;

            [Monster.PropertyObject("qty")]
            public int qty;

            [Monster.PropertyObject("msg_value")]
            public int msg_value;

        }

        public class Detail
        {
            [Monster.PropertyObject("exchange_event")]
            public ExchangeEvent exchange;

            [Monster.PropertyObject("reward_list")]
            public List<Reward> reward_list = new List<Reward>();
        }

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;

        [Monster.PropertyObject("detail")]
        public Detail detail;

    }

    /// <summary>
    /// Per-character training entry holding ctype, qty and mlv, listed under training_info in
    /// EnchantOrientalAddMaterial.
    /// </summary>
    public class TrainingInfo
    {
        [Monster.PropertyInt("ctype")]
        public int ctype;

        [Monster.PropertyInt("qty")]
        public int qty;

        [Monster.PropertyInt("mlv")]
        public int mlv;
    }
    
    public class EnchantOrientalAddMaterial : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyObject("training_info")]
            public List<TrainingInfo> training_info = new List<TrainingInfo>();

            [Monster.PropertyObject("mission_list")]
            public List<Mission> mission_list = new List<Mission>();
        }

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;

        [Monster.PropertyObject("detail")]
        public Detail detail;
    }

    /// <summary>
    /// Reports the material id and quantity, coin and enchant_lv, with missions in a list that
    /// starts empty.
    /// </summary>
    public class EnchantOriental : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("material_id")]
            public int material_id;

            [Monster.PropertyInt("material_qty")]
            public int material_qty;

            [Monster.PropertyInt("coin")]
            public int coin;

            [Monster.PropertyInt("enchant_lv")]
            public int enchant_lv;

            [Monster.PropertyObject("mission_list")]
            public List<Mission> mission_list = new List<Mission>();
        }

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;

        [Monster.PropertyObject("detail")]
        public Detail detail;
    }

    /// <summary>
    /// Four exchange counters keyed exc_cnt through exc_cnt4.
    /// </summary>
    public class EventExchangeGet2 : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyObject("exc_cnt")]
            public int exc_cnt;

            [Monster.PropertyObject("exc_cnt2")]
            public int exc_cnt2;

            [Monster.PropertyObject("exc_cnt3")]
            public int exc_cnt3;

            [Monster.PropertyObject("exc_cnt4")]
            public int exc_cnt4;
        }

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;

        [Monster.PropertyObject("detail")]
        public Detail detail;
    }
    
    /// <summary>
    /// Item training entry reused by EnchantEquipAddMaterial under the key training_info and by
    /// EnchantEquipOriental under item_training_info.
    /// </summary>
    public class TrainingEquipInfo
    {
        [Monster.PropertyInt("itemid")]
        public int itemid;

        [Monster.PropertyInt("qty")]
        public int qty;
    }

    public class EnchantEquipAddMaterial : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyObject("mission_list")]
            public List<Mission> mission_list = new List<Mission>();

            /// <summary>
            /// isn values listed under del_isns, starting as an empty list.
            /// </summary>
            [Monster.PropertyObject("del_isns")]
            public List<long> del_isns = new List<long>();

            [Monster.PropertyObject("training_info")]
            public List<TrainingEquipInfo> training_info = new List<TrainingEquipInfo>();
        }

        [Monster.PropertyObject("detail")]
        public Detail detail;

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;
    }

    /// <summary>
    /// Material entry whose key id maps to the field itemid.
    /// </summary>
    public class EnchantEquipOrientalInfo
    {
        [Monster.PropertyInt("id")]
        public int itemid;

        [Monster.PropertyInt("qty")]
        public int qty;
    }

    /// <summary>
    /// Reports coin and enchant_lv, the materials as EnchantEquipOrientalInfo entries, training
    /// entries and missions. Every list starts empty.
    /// </summary>
    public class EnchantEquipOriental : IJsonPacket
    {
        public class Detail
        {
            [Monster.PropertyInt("coin")]
            public int coin;

            [Monster.PropertyInt("enchant_lv")]
            public int enchant_lv;

            [Monster.PropertyObject("mission_list")]
            public List<Mission> mission_list = new List<Mission>();

            [Monster.PropertyObject("materials")]
            public List<EnchantEquipOrientalInfo> materials = new List<EnchantEquipOrientalInfo>();

            /// <summary>
            /// The key item_training_info maps to training_info, the same field name
            /// EnchantEquipAddMaterial uses for the key training_info.
            /// </summary>
            [Monster.PropertyObject("item_training_info")]
            public List<TrainingEquipInfo> training_info = new List<TrainingEquipInfo>();

        }

        [Monster.PropertyLong("now")]
        public long now;

        [Monster.PropertyInt("err")]
        public int error;

        [Monster.PropertyObject("detail")]
        public Detail detail;

    }
}
