/*
 * Declares reply shapes for many server calls, plus a few shared entry classes. Each reply class
 * implements IJsonPacket and follows one pattern: err at the top level, now in most, and a nested
 * Detail holding the call's payload, with small nested classes for repeated entries. Mission and
 * ExclusiveEquipGroupObject are reused: Mission by GuildOccupyMission and by GameOver,
 * ExclusiveEquipGroupObject by CrackBlessCharList. Lists with an initializer start empty, while
 * those without one, as in NoteList, start null. The three equipment replies at the end fill their
 * mission lists with RaidPacket.Mission instead of the Mission declared here.
 */
using Monster;
using System;
using System.Collections.Generic;
using Definit;

namespace WWWPacket
{
    /// <summary>
    /// Fields carry starting values rather than zeros, and an entry keeps those values for anything
    /// never filled.
    /// </summary>
    public class Mission
    {
        [PropertyInt("mission_id")]
        public int mission_id = 9;

        /// <summary>
        /// acc_cnt starts at -1 so an unset count differs from an accumulated count of zero.
        /// </summary>
        [PropertyInt("acc_cnt")]
        public int acc_cnt = -1;

        /// <summary>
        /// These flags are bool with PropertyBool, unlike the int reward_yn fields of
        /// EquipmentCollectionList and SilverStarReward, which use PropertyInt.
        /// </summary>
        [PropertyBool("reward_yn")]
        public bool reward_yn = false;

        [PropertyBool("accomplish_yn")]
        public bool accomplish_yn = false;
    }

    /// <summary>
    /// Five feed values held as numbered fields, not a list; a sixth would need its own field and
    /// key.
    /// </summary>
    public class GuildMonster_Feed
    {
        [PropertyInt("satiety_feed_1")]
        public int satiety_feed_1;

        [PropertyInt("satiety_feed_2")]
        public int satiety_feed_2;

        [PropertyInt("satiety_feed_3")]
        public int satiety_feed_3;

        [PropertyInt("satiety_feed_4")]
        public int satiety_feed_4;

        [PropertyInt("satiety_feed_5")]
        public int satiety_feed_5;
    }

    /// <summary>
    /// char_id has no initializer and starts null, unlike the lists in CrackBlessCharList.Detail
    /// that hold these objects.
    /// </summary>
    public class ExclusiveEquipGroupObject
    {
        [PropertyInt("group_id")]
        public int group_id;

        [PropertyObject("char_id")]
        public List<int> char_id;

        [PropertyBool("is_multi_selectable")]
        public bool is_multi_selectable;
    }

    //===================================================================
    public class President
    {
        /// <summary>
        /// Limits and counters for one player: the char, equip and pet slot counts each have a vip
        /// bonus slot beside them. now is the only Int64 field, while the date-like values
        /// pvp_charge_dt and extinction_vip_date are int.
        /// </summary>
        [PropertyInt("pvp_life")]
        public int pvp_life;

        [PropertyInt("vip_char_bonus_slot")]
        public int vip_char_bonus_slot;

        [PropertyInt("equip_slot")]
        public int equip_slot;

        [PropertyInt("max_pvp_life")]
        public int max_pvp_life;

        [PropertyInt("weekday_daily_playcnt")]
        public int weekday_daily_playcnt;

        [PropertyInt("weekday_today_playcnt")]
        public int weekday_today_playcnt;

        [PropertyInt("soulstone_slot")]
        public int soulstone_slot;

        [PropertyInt("char_slot")]
        public int char_slot;

        [PropertyLong("now")]
        public Int64 now;

        [PropertyInt("max_friendship_point")]
        public int max_friendship_point;

        [PropertyInt("max_today_friendship_pnt")]
        public int max_today_friendship_pnt;

        [PropertyInt("pvp_charge_dt")]
        public int pvp_charge_dt;

        [PropertyInt("vip_equip_bonus_slot")]
        public int vip_equip_bonus_slot;

        [PropertyInt("raid_play_limit")]
        public int raid_play_limit;

        [PropertyInt("adv_boost_max_cnt")]
        public int adv_boost_max_cnt;

        [PropertyInt("pet_slot")]
        public int pet_slot;

        [PropertyInt("vip_pet_bonus_slot")]
        public int vip_pet_bonus_slot;

        [PropertyInt("extinction_vip_date")]
        public int extinction_vip_date;
    }

    /// <summary>
    /// Wraps mission progress only; its Detail has no other member.
    /// </summary>
    public class GuildOccupyMission : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;
        
        public class Detail
        {
            /// <summary>
            /// Created empty, so the list exists even when no mission entry is filled in.
            /// </summary>
            [PropertyObject("mission_list")]
            public List<Mission> mission_list = new List<Mission>();
        }
    }
    
    //===================================================================
    // 유저 차단
    //===================================================================
    public class NoteBlockAdd : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        public class Detail
        {
            [PropertyString("block_nick")]
            public string block_nick;

            /// <summary>
            /// block_usn is Int64 like every usn field in this namespace; narrowing it to int would
            /// lose high values.
            /// </summary>
            [PropertyLong("block_usn")]
            public Int64 block_usn;

            [PropertyString("img_url")]
            public string img_url;

            /// <summary>
            /// block_ctype is an int, matching send_ctype and receive_ctype in the NoteList
            /// entries.
            /// </summary>
            [PropertyInt("block_ctype")]
            public int block_ctype;
        }
    }

    //===================================================================
    // 블랙 리스트에 있는 유저들 중 특정 유저 삭제
    //===================================================================
    public class NoteBlackDelete : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        /// <summary>
        /// Empty, so the reply carries nothing beyond now and err; detail still needs a declared
        /// type.
        /// </summary>
        public class Detail
        {

        }
    }

    //===================================================================
    // 쪽지 보내기
    //===================================================================
    public class NoteSend : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        public class Detail
        {
            /// <summary>
            /// nsn is a 64-bit number under the same key that both NoteList entry types use.
            /// </summary>
            [PropertyLong("nsn")]
            public Int64 nsn;

            [PropertyString("receive_nick")]
            public string receive_nick;

            /// <summary>
            /// Field recive_usn is bound to key receive_usn; code must read the field by its
            /// declared name.
            /// </summary>
            [PropertyLong("receive_usn")]
            public Int64 recive_usn;

            [PropertyString("msg")]
            public string msg;

            [PropertyLong("reg_dt")]
            public Int64 reg_dt;

            [PropertyString("receive_img_url")]
            public string receive_img_url;

            [PropertyInt("receive_ctype")]
            public int receive_ctype;
        }
    }

    //===================================================================
    // 보낸쪽지 수신쪽지 삭제
    //===================================================================
    public class NoteDelete : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        /// <summary>
        /// Empty like NoteBlackDelete.Detail.
        /// </summary>
        public class Detail
        {

        }
    }

    //===================================================================
    // 쪽지 리스트를 가져옮
    //===================================================================
    public class NoteList : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        /// <summary>
        /// A received note carries the sender's image URL, ctype and enchant level; note_send_list
        /// carries those three for the receiver instead and adds read_dt.
        /// </summary>
        public class note_receive_list
        {
            [PropertyLong("nsn")]
            public Int64 nsn;

            [PropertyString("send_nick")]
            public string send_nick;

            [PropertyLong("send_usn")]
            public Int64 send_usn;

            [PropertyString("send_img_url")]
            public string send_img_url;

            [PropertyInt("send_ctype")]
            public int send_ctype;

            [PropertyInt("send_enchant_lv")]
            public int send_enchant_lv;

            [PropertyString("receive_nick")]
            public string receive_nick;

            [PropertyLong("receive_usn")]
            public Int64 receive_usn;

            [PropertyString("msg")]
            public string msg;

            [PropertyLong("reg_dt")]
            public Int64 reg_dt;
        }

        public class note_send_list
        {
            [PropertyLong("nsn")]
            public Int64 nsn;

            [PropertyString("send_nick")]
            public string send_nick;

            [PropertyLong("send_usn")]
            public Int64 send_usn;

            [PropertyString("receive_nick")]
            public string receive_nick;

            [PropertyLong("receive_usn")]
            public Int64 receive_usn;

            [PropertyInt("receive_ctype")]
            public int receive_ctype;

            [PropertyInt("receive_enchant_lv")]
            public int receive_enchant_lv;

            [PropertyString("receive_img_url")]
            public string receive_img_url;

            [PropertyString("msg")]
            public string msg;

            [PropertyLong("reg_dt")]
            public Int64 reg_dt;

            [PropertyLong("read_dt")]
            public Int64 read_dt;
        }

        public class Detail
        {
            /// <summary>
            /// Neither list has an initializer, so both stay null until filled; iterate only after
            /// a null check, unlike the lists created empty elsewhere here.
            /// </summary>
            [PropertyObject("note_receive_list")]
            public List<note_receive_list> _note_receive_list;

            [PropertyObject("note_send_list")]
            public List<note_send_list> _note_send_list;

            /// <summary>
            /// lst_read_dt is Int64 like reg_dt and read_dt of the entries.
            /// </summary>
            [PropertyLong("lst_read_dt")]
            public Int64 lst_read_dt;
        }
    }

    //===================================================================
    // 우정 고백의 종으로 선택할 수 있는 캐릭터 id 리스트를 받아온다.
    //===================================================================
    public class CrackBlessCharList : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        public class Detail
        {
            /// <summary>
            /// Two views of selectable characters: grouped entries with their own char_id lists,
            /// and a flat list of ids. Both outer lists start empty, but each group's inner char_id
            /// list starts null.
            /// </summary>
            [PropertyObject("char_select_group_list")]
            public List<ExclusiveEquipGroupObject> char_select_group_list = new List<ExclusiveEquipGroupObject>();

            [PropertyObject("char_id_list")]
            public List<int> char_id_list = new List<int>();
        }
    }

    //===================================================================
    // 우정 고백의 종으로 복구
    //===================================================================
    public class CrackBless : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        public class Detail
        {
            /// <summary>
            /// message_sn is Int64 while crack_bless_cnt is int; the char_id and group_id lists are
            /// created empty.
            /// </summary>
            [PropertyLong("message_sn")]
            public Int64 message_sn;

            [PropertyInt("crack_bless_cnt")]
            public int crack_bless_cnt;

            [PropertyObject("char_id")]
            public List<int> char_id = new List<int>();

            [PropertyObject("group_id")]
            public List<int> group_id = new List<int>();
        }
    }
    //===================================================================
    // 아이템 도감클리어 보상 획득
    //===================================================================
    public class EquipmentHistoryRewad : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        /// <summary>
        /// Holds the same four values that EquipmentCollectionList.item_collection_list uses for a
        /// collection's reward, without its yn flags or item_data.
        /// </summary>
        public class Reward
        {
            [PropertyInt("collection_id")]
            public int collection_id;

            [PropertyInt("reward_type")]
            public int reward_type;

            [PropertyInt("reward_value")]
            public int reward_value;

            [PropertyInt("reward_qty")]
            public int reward_qty;
        }

        public class Detail
        {
            [PropertyInt("coin")]
            public int coin;

            [PropertyInt("cash")]
            public int cash;

            /// <summary>
            /// message_box is bool here, while GameOver.MyReward declares a message_box of type int
            /// with PropertyInt.
            /// </summary>
            [PropertyBool("message_box")]
            public bool message_box;

            [PropertyObject("reward_list")]
            public List<Reward> reward_list = new List<Reward>();
        }
    }
    
    //===================================================================
    // 아이템 도감
    //===================================================================
    public class EquipmentCollectionList : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        public class item_collection_list
        {
            [PropertyInt("collection_id")]
            public int collection_id;

            [PropertyString("item_data")]
            public string item_data;

            /// <summary>
            /// reward_yn and complete_yn are int with PropertyInt, not bool; compare them as
            /// numbers.
            /// </summary>
            [PropertyInt("reward_yn")]
            public int reward_yn;

            [PropertyInt("complete_yn")]
            public int complete_yn;

            [PropertyInt("reward_type")]
            public int reward_type;

            [PropertyInt("reward_value")]
            public int reward_value;

            [PropertyInt("reward_qty")]
            public int reward_qty;
        }

        public class Detail
        {
            /// <summary>
            /// item_book_new and item_book are plain strings; nothing in this class parses their
            /// content.
            /// </summary>
            [PropertyString("item_book_new")]
            public string item_book_new;

            [PropertyString("item_book")]
            public string item_book;

            /// <summary>
            /// Key item_collection_list binds to field _collection_list; the list starts empty.
            /// </summary>
            [PropertyObject("item_collection_list")]
            public List<item_collection_list> _collection_list = new List<item_collection_list>();
        }
    }

    //===================================================================
    // 결투장 보상
    //===================================================================
    public class BattleReward : IJsonPacket
    {
        [PropertyLong("now")]
        public Int64 now;

        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        /// <summary>
        /// Keys ending in _no bind to fields without it: prev_league_no to prev_league_grade,
        /// league_no to league_grade, and prev_rank_no to prev_rank.
        /// </summary>
        public class leagueInfo
        {
            [PropertyInt("prev_league_no")]
            public int prev_league_grade;

            [PropertyInt("league_no")]
            public int league_grade;

            [PropertyInt("prev_rank_no")]
            public int prev_rank;

            [PropertyInt("prev_user_count")]
            public int prev_user_count;

            [PropertyInt("prev_play_count")]
            public int prev_play_count;

            [PropertyInt("prev_score")]
            public int prev_score;

            [PropertyInt("score")]
            public int score;
        }

        public class reward
        {
            [PropertyInt("reward_type")]
            public int reward_type;

            [PropertyInt("amount")]
            public int amount;
        }

        /// <summary>
        /// Each entry holds reward1 and reward2 with no initializer, so either starts null until
        /// filled; SilverStarReward.Rewards holds only reward1.
        /// </summary>
        public class uRewards
        {
            [PropertyObject("reward1")]
            public reward reward1;

            [PropertyObject("reward2")]
            public reward reward2;
        }

        public class Detail
        {
            /// <summary>
            /// league_info has no initializer and starts null, while rewards is created empty.
            /// </summary>
            [PropertyObject("league_info")]
            public leagueInfo league_info;

            [PropertyInt("coin")]
            public int coin; //소지코인

            /// <summary>
            /// coin, cash and friendship_pnt are the same three int keys that
            /// SilverStarReward.Detail and EnchantEquipContinuous.Detail carry.
            /// </summary>
            [PropertyInt("cash")]
            public int cash;

            [PropertyInt("friendship_pnt")]
            public int friendship_pnt;

            /// <summary>
            /// is_reward is an int, as in SilverStarReward.Detail.
            /// </summary>
            [PropertyInt("is_reward")]
            public int is_reward;

            [PropertyObject("rewards")]
            public List<uRewards> rewards = new List<uRewards>();
        }
    }
    //===================================================================
    // 실버 스타 보상
    //===================================================================
    public class SilverStarReward : IJsonPacket
    {
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyLong("now")]
        public Int64 now;

        /// <summary>
        /// Named err rather than error as in the other replies in this namespace, so code reading
        /// it here uses err.
        /// </summary>
        [PropertyInt("err")]
        public int err;

        public class PvpInfo
        {
            /// <summary>
            /// win_st and lose_st sit beside win, draw and lose; all twelve fields of PvpInfo are
            /// int.
            /// </summary>
            [PropertyInt("win_st")]
            public int win_st;

            [PropertyInt("draw")]
            public int draw;

            [PropertyInt("lose")]
            public int lose;

            [PropertyInt("reward_yn")]
            public int reward_yn;

            [PropertyInt("prev_play_count")]
            public int prev_play_count;

            [PropertyInt("prev_rank_no")]
            public int prev_rank_no;

            [PropertyInt("play_count")]
            public int play_count;

            /// <summary>
            /// Current and previous values come in pairs, rating with prev_rating and play_count
            /// with prev_play_count, while rank has only the previous value.
            /// </summary>
            [PropertyInt("prev_rating")]
            public int prev_rating;

            [PropertyInt("elo")]
            public int elo;

            [PropertyInt("win")]
            public int win;

            [PropertyInt("rating")]
            public int rating;

            [PropertyInt("lose_st")]
            public int lose_st;
        }

        public class Reward1
        {
            [PropertyInt("amount")]
            public int amount;

            [PropertyInt("reward_type")]
            public int reward_type;
        }

        public class Rewards
        {
            [PropertyObject("reward1")]
            public Reward1 reward1;
        }

        public class Detail
        {
            [PropertyInt("coin")]
            public int coin;

            /// <summary>
            /// Key pvpInfo is camel case, unlike the underscore keys around it; keep the attribute
            /// string as written. pvpInfo starts null while rewards starts empty.
            /// </summary>
            [PropertyObject("pvpInfo")]
            public PvpInfo pvpInfo;

            [PropertyInt("cash")]
            public int cash;

            [PropertyInt("is_reward")]
            public int is_reward;

            [PropertyInt("friendship_pnt")]
            public int friendship_pnt;

            [PropertyObject("rewards")]
            public List<Rewards> rewards = new List<Rewards>();
        }
    }
    //===================================================================
    // 소지 재화 정보 받아오기
    //===================================================================
    public class GetPlayerMoney : IJsonPacket
    {
        /// <summary>
        /// No now field at the top level, unlike most replies in this namespace; only detail and
        /// err are declared.
        /// </summary>
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        /// <summary>
        /// Sixteen int fields and nothing nested, so after a null check on detail every value can
        /// be read directly.
        /// </summary>
        public class Detail
        {
            [PropertyInt("raid_point")]
            public int raid_point;

            [PropertyInt("pvp_life")]
            public int pvp_life;

            /// <summary>
            /// charge_dt, survival_dt, pvp_charge_dt and raid_clear_count_reset_dt are int, while
            /// GameOver and GameFailed hold raid_play_count_reset_dt as Int64.
            /// </summary>
            [PropertyInt("charge_dt")]
            public int charge_dt;

            [PropertyInt("coin")]
            public int coin;

            [PropertyInt("conquest_pnt")]
            public int conquest_pnt;

            [PropertyInt("honor_pnt")]
            public int honor_pnt;

            [PropertyInt("survival_dt")]
            public int survival_dt;

            [PropertyInt("life")]
            public int life;

            [PropertyInt("victory_pnt")]
            public int victory_pnt;

            [PropertyInt("cash")]
            public int cash;

            [PropertyInt("survival_life")]
            public int survival_life;

            [PropertyInt("pvp_charge_dt")]
            public int pvp_charge_dt;

            [PropertyInt("friendship_pnt")]
            public int friendship_pnt;

            [PropertyInt("raid_clear_count_reset_count")]
            public int raid_clear_count_reset_count;

            [PropertyInt("raid_clear_count")]
            public int raid_clear_count;

            [PropertyInt("raid_clear_count_reset_dt")]
            public int raid_clear_count_reset_dt;
        }
    }

    //===================================================================
    // 잡템 일괄 판매하기
    //===================================================================
    public class SellEnchantMaterial : IJsonPacket
    {
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        public class Detail
        {
            /// <summary>
            /// A single item_id with coin and qty, not a list of entries.
            /// </summary>
            [PropertyInt("item_id")]
            public int item_id;
            
            [PropertyInt("coin")]
            public int coin;

            [PropertyInt("qty")]
            public int qty;
        }
    }
    //===================================================================
    // 아이템 초월
    //===================================================================
    public class BeyondEquipment : IJsonPacket
    {
        /// <summary>
        /// Like the other two equipment replies that follow, declares no now field.
        /// </summary>
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        public class Material
        {
            [PropertyInt("qty")]
            public int qty;

            [PropertyInt("id")]
            public int id;
        }

        /// <summary>
        /// Item numbers for five equipment slots, all long and starting at 0, plus csn.
        /// </summary>
        public class Equip
        {
            [PropertyLong("weapon_isn")]
            public long weapon_isn;
            
            [PropertyLong("armor_isn")]
            public long armor_isn;

            [PropertyLong("necklace_isn")]
            public long necklace_isn;
                
            [PropertyLong("ring_isn")]
            public long ring_isn;
                
            [PropertyLong("orb_isn")]
            public long orb_isn;

            /// <summary>
            /// csn starts at CommonConst.InvalidCSNId instead of 0, so an unfilled csn is found by
            /// comparing with that constant, not with 0.
            /// </summary>
            [PropertyLong("csn")]
            public long csn = CommonConst.InvalidCSNId;
        }

        public class Detail
        {
            [PropertyLong("isn")]
            public long isn;
            
            [PropertyInt("item_id")]
            public int item_id;

            /// <summary>
            /// isn and del_isn are separate long item numbers; item_id is an int id.
            /// </summary>
            [PropertyLong("del_isn")]
            public long del_isn;

            [PropertyInt("coin")]
            public int coin;

            /// <summary>
            /// is_new_item and lock_yn are int, not bool.
            /// </summary>
            [PropertyInt("is_new_item")]
            public int is_new_item;

            [PropertyInt("enchant_lv")]
            public int enchant_lv;

            [PropertyInt("enchant_exp")]
            public int enchant_exp;

            [PropertyInt("lock_yn")]
            public int lock_yn;

            [PropertyObject("material")]
            public List<Material> material = new List<Material>();

            /// <summary>
            /// equip is created at construction, unlike most nested objects here, so it is not null
            /// before filling.
            /// </summary>
            [PropertyObject("equip")]
            public Equip equip = new Equip();

            /// <summary>
            /// Element type is RaidPacket.Mission, a different type from the Mission above; a List
            /// of one cannot be assigned to a field declared with the other.
            /// </summary>
            [PropertyObject("mission_list")]
            public List<RaidPacket.Mission> mission_list = new List<RaidPacket.Mission>();
        }
    }
    //===================================================================
    // 아이템 강화
    //===================================================================
    public class EnchantEquipMaterial : IJsonPacket
    {
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        public class Detail
        {
            [PropertyLong("isn")]
            public long isn;
        
            /// <summary>
            /// luck_type, enchanted_lv, enchanted_exp and addexp are int; the enchanted_ keys
            /// differ from the enchant_ keys of BeyondEquipment and EnchantEquipContinuous.
            /// </summary>
            [PropertyInt("luck_type")]
            public int luck_type;

            [PropertyInt("enchanted_lv")]
            public int enchanted_lv;
            
            [PropertyInt("enchanted_exp")]
            public int enchanted_exp;

            [PropertyInt("addexp")]
            public int addexp;        

            [PropertyInt("mItemId")]
            public int mItemId; // 사용한 망치의 아이템 ID

            [PropertyInt("remain_mItemQty")]
            public int remain_mItemQty; // 사용한 망치의 남은 갯수
            
            [PropertyObject("hammer_id")]
            public int hammer_id;

            [PropertyObject("hammer_qty")]
            public int hammer_qty;
            
            /// <summary>
            /// remain_charm and coin start at -1, so an unset value stays apart from a real zero.
            /// </summary>
            [PropertyInt("remain_charm")]
            public int remain_charm = -1;

            [PropertyInt("coin")]
            public int coin = -1;

            /// <summary>
            /// Also RaidPacket.Mission, created empty.
            /// </summary>
            [PropertyObject("mission_list")]
            public List<RaidPacket.Mission> mission_list = new List<RaidPacket.Mission>();

            [PropertyObject("success")] // 강화 성공했는지 여부
            public int success = 1;
        }
    }
    //===================================================================
    // 아이템 계속 강화
    //===================================================================
    public class EnchantEquipContinuous : IJsonPacket
    {
        /// <summary>
        /// Nested names Material and Detail recur with different shapes in BeyondEquipment and
        /// here, so refer to them through the outer class.
        /// </summary>
        [PropertyObject("detail")]
        public Detail detail;

        [PropertyInt("err")]
        public int error;

        /// <summary>
        /// Differs from BeyondEquipment.Material: the key is quantity instead of qty, and each
        /// entry adds ret, enchant_lv and coin.
        /// </summary>
        public class Material
        {
            [PropertyInt("ret")]
            public int ret;

            [PropertyInt("enchant_lv")]
            public int enchant_lv;

            [PropertyInt("coin")]
            public int coin;

            [PropertyInt("quantity")]
            public int quantity;

            [PropertyInt("id")]
            public int id;

        }

        public class EnchantLogs
        {
            /// <summary>
            /// Each logged entry carries idx, lv and status as ints; the enchant_logs list that
            /// holds them starts empty.
            /// </summary>
            [PropertyInt("idx")]
            public int idx;

            [PropertyInt("lv")]
            public int lv;

            [PropertyInt("status")]
            public int status;
        }

        public class Detail
        {
            [PropertyLong("isn")]
            public long isn;

            [PropertyInt("enchant_lv")]
            public int enchant_lv;

            [PropertyInt("enchant_pnt")]
            public int enchant_pnt;

            [PropertyInt("coin")]
            public int coin;

            [PropertyInt("cash")]
            public int cash;

            [PropertyInt("friendship_pnt")]
            public int friendship_pnt;

            /// <summary>
            /// exception is bool with PropertyBool, the only bool in this Detail.
            /// </summary>
            [PropertyBool("exception")]
            public bool exception;

            /// <summary>
            /// material, enchant_logs and mission_list are all created empty, so none is null
            /// before filling.
            /// </summary>
            [PropertyObject("material")]
            public List<Material> material = new List<Material>();

            [PropertyObject("enchant_logs")]
            public List<EnchantLogs> enchant_logs = new List<EnchantLogs>();

            [PropertyObject("mission_list")]
            public List<RaidPacket.Mission> mission_list = new List<RaidPacket.Mission>();
        }

    }
}
