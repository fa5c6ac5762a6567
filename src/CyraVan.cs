/*
 * Builds and sends structured key-value event logs for player actions, one record at a time. Each
 * public method picks a log id pair with Ready, adds named fields through Append, and hands the
 * record to one shared mobile builder with Send. Helpers flatten ids, lists and rewards into
 * dash-joined tuples separated by commas, and ConvertValue marks negative serial numbers with a
 * leading @. LogFlowMoney keeps a currency snapshot taken by Setup and turns the difference from
 * the current balances into Get, Use, before and current fields, filtered per currency by
 * MONEY_MASK flags. When Ready sees an id pair listed in needGoodsStampLogList, Send follows that
 * record with a separate 500-1 record that repeats the coin and cash changes and names the
 * originating ids. All state is static, so every method must run Ready, then its Appends, then
 * Send, with no other log call in between.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class CyraVan
{
    /// <summary>
    /// The single record builder behind every Append and Send in this class. Because it is shared
    /// and static, only one record can be under construction at any moment, and a second Ready
    /// before Send starts a new record on the same builder.
    /// </summary>
    static CyraVanBuilder builder = new CyraVanBuilderForMobile();
    
    /// <summary>
    /// Id pairs, written as "logId-logDetailId", whose records must be followed by a GoodsStamp
    /// record after Send. Lookup is a linear Contains on the formatted key, so entry order does not
    /// matter, but the text must match exactly: Ready(3, 1) builds "3-1" and matches, while
    /// Ready(3, 8) builds "3-8" and does not. Adding a pair here is enough to make every record
    /// with that pair send a stamp.
    /// </summary>
    static List<string> needGoodsStampLogList = new List<string>
    {
        "2-1",
        "2-2",
        "3-1",
        "3-2",
        "3-3",
        "3-4",
        "3-5",
        "3-6",
        "3-7",
        "3-9",
        "3-11",
        "3-12",
        "3-13",
        "3-17",
        "3-18",
        "3-20",
        "3-21",
        "4-1",
        "4-4",
        "4-6",
        "4-11",
        "4-12",
        "4-15",
        "6-1",
        "6-2",
        "6-5",
        "6-8",
        "6-11",
        "6-12",
        "6-13",
        "6-18",
        "6-21",
        "6-23",
        "6-25",
        "6-27",
        "6-28",
        "6-29",
        "6-32",
        "6-33",
        "6-35",
        "6-37",
        "6-38",
        "6-40",
        "6-41",
        "6-42",
        "6-43",
        "6-46",
        "6-48",
        "6-49",
        "8-1",
        "8-5",
        "8-6",
        "8-7",
        "11-1",
        "11-2",
        "11-3",
        "14-2",
        "15-1",
        "15-3",
        "16-1",
        "16-2",
        "16-3",
        "16-4",
        "17-1",
        "17-5",
        "20-3",
        "21-1",
        "24-1",
        "25-2",
        "25-3",
        "25-5",
        "25-10",
        "25-16",
        "29-1",
        "29-2",
        "29-4",
        "29-5",
        "29-6",
        "29-7",
        "29-9",
        "31-1",
        "30-2",
  };
    
    /// <summary>
    /// Recomputed by every Ready call and consumed by Send; true means the record now being built
    /// has an id pair listed above and needs a stamp after it is sent.
    /// </summary>
    static bool              afterSendGoodsStamp = false;
    /// <summary>
    /// Id pair of the last record flagged for a stamp, kept so GoodsStamp can report which record
    /// it follows. These are written only when the flag turns true and are reset to 0 by Send once
    /// the stamp has gone out.
    /// </summary>
    static int               tempLogID = 0;
    static int               tempLogDetailID = 0;
    /// <summary>
    /// Starts a new record on the shared builder and recomputes the stamp flag from scratch, so a
    /// flag left by an earlier record that was readied but never sent is overwritten here rather
    /// than carried forward. The temp ids are only replaced when the new pair needs a stamp; an
    /// unlisted pair leaves the stored ids untouched.
    /// </summary>
    static void Ready ( int logId, int logDetailId )
    {
        builder.Ready(logId, logDetailId);
        // Builds the lookup key from the two ids, e.g. Ready(6, 28) gives "6-28", which is in the
        // list, so the following Send will also emit a stamp record.
        string key = string.Format("{0}-{1}", logId, logDetailId);
        afterSendGoodsStamp = needGoodsStampLogList.Contains(key);
        if (afterSendGoodsStamp)
        {
            tempLogID = logId;
            tempLogDetailID = logDetailId;
        }
    }
    /// <summary>
    /// The two overloads decide how a value reaches the builder. Ints and other integral types
    /// widen to the long overload, and so does a char: there is no implicit conversion from char to
    /// string, so a call such as Append("Result", 'S') arrives here as the number 83, not as text.
    /// </summary>
    static void Append ( string key, string val ) { builder.Append(key, val); }
    static void Append ( string key, long val )   { builder.Append(key, val); }

    /// <summary>
    /// Forwards exactly like the string Append overload; the value is passed to the builder as
    /// given, with no extra splitting or formatting.
    /// </summary>
    static void AppendArray ( string key, string val) { builder.Append(key, val); }

    /// <summary>
    /// Sends the current record and then, if Ready flagged it, emits the stamp record. GoodsStamp
    /// begins with Ready(500, 1), which clears the flag because "500-1" is not listed, and sends
    /// through SendLog_GoodsStamp, so a stamp can never trigger another stamp. The flag and temp
    /// ids are reset here only after the stamp returns.
    /// </summary>
    static void Send ()
    {
        builder.Send();

        if(afterSendGoodsStamp)
        {
            // Runs after the original record is sent. LogFlowMoney.Print never moves the Setup
            // snapshot, so the stamp's coin and cash figures are computed against the same
            // baseline the original record used.
            GoodsStamp();
            afterSendGoodsStamp = false;
            tempLogID = 0;
            tempLogDetailID = 0;
        }
    }
    /// <summary>
    /// Sends whatever the builder holds without the stamp check; only GoodsStamp calls it, which
    /// keeps the stamp from being treated as a new listed record.
    /// </summary>
    static void SendLog_GoodsStamp ( )
    { builder.Send(); }
    
    /// <summary>
    /// Writes one character's identity, levels, caller-supplied stats and five equipment slots
    /// under keys suffixed with the slot index, e.g. index 2 yields CharacterIdx2, Lv2, Hp2,
    /// WeaponId2 and so on. hp, atk and def come from the arguments, not from cData. A null cData
    /// logs an error and writes nothing, so that slot's keys are simply absent from the record.
    /// </summary>
    static void AppendCharacterData(int index, CharacterData cData, long hp, int atk, int def)
    {
        if (cData == null )
        {
            Debug.LogError("cData has null.");
            return;
        }
        Append("CharacterIdx" + index, cData.character);
        Append("Lv" + index, cData.level);
        Append("EnchantLv" + index, cData.enchant_lv);
        // MentalLv is written only for training characters, so the number of keys per slot varies;
        // its value is derived by CharTrainingDataManager.GetDan from the character id and enchant
        // level.
        if(cData.isTrainingCharacter)
            Append("MentalLv" + index, CharTrainingDataManager.GetDan(cData.character, cData.enchant_lv));
        Append("Hp" + index, hp);
        Append("Atk" + index, atk);
        Append("Def" + index, def);
        Append("WeaponId" + index, cData.weapon_item_id);
        Append("WeaponEnchantLv" + index, cData.weapon_enchant_lv);
        Append("ArmorId" + index, cData.armor_item_id);
        Append("ArmorEnchantLv" + index, cData.armor_enchant_lv);
        Append("NecklaceId" + index, cData.necklace_item_id);
        Append("NecklaceEnchantLv" + index, cData.necklace_enchant_lv);
        Append("RingId" + index, cData.ring_item_id);
        Append("RingEnchantLv" + index, cData.ring_enchant_lv);
        Append("OrbId" + index, cData.orb_item_id);
        Append("OrbEnchantLv" + index, cData.orb_enchant_lv);
    }

    /// <summary>
    /// Writes the same five pet keys whether or not a pet is present, using zeros and an empty
    /// skill string for a null pet, so every pet slot index in a record carries a full key set.
    /// </summary>
    static void AppendPetData(int index, PetData petData)
    {
        if (petData != null)
        {
            Append("PetId" + index, petData.character);
            Append("PetGrade" + index, petData.grade);
            Append("PetEnchantLv" + index, petData.enchant_lv);
            // rare_grade is cast to int so the value takes the long Append overload.
            Append("PetRarity" + index, (int)petData.rare_grade);
            Append("PetSkill"+ index, GetPetSkillString(petData));
        }
        else
        {
            Append("PetId" + index, 0);
            Append("PetGrade" + index, 0);
            Append("PetEnchantLv" + index, 0);
            Append("PetRarity" + index, 0);
            Append("PetSkill"+index, string.Empty);
        }
    }

    /// <summary>
    /// Joins the four skill type fields with dashes in the fixed order normal, rare, rare unique,
    /// awake; values 3, 0, 7 and 1 give "3-0-7-1".
    /// </summary>
    static string GetPetSkillString(PetData petData)
    {
        StringBuilder sb = new StringBuilder(128);
        sb.AppendFormat("{0}-{1}-{2}-{3}", petData.normal_skill_type, petData.rare_skill_type, petData.rare_unique_skill_type, petData.awake_skill_type);
        return sb.ToString();
    }

    /// <summary>
    /// Formats local time as year-month-day hour:minute:second with zero padding, but reads
    /// DateTime.Now separately for each of the six components, so the fields come from six clock
    /// reads.
    /// </summary>
    private static string GetStringNowTime()
    {
        return string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}",
            DateTime.Now.Year,
            DateTime.Now.Month,
            DateTime.Now.Day,
            DateTime.Now.Hour,
            DateTime.Now.Minute,
            DateTime.Now.Second
            );
    }

    /// <summary>
    /// Same format as GetStringNowTime, but the clock is read once into a local so every field
    /// comes from one instant; most log methods store this under the key "Now".
    /// </summary>
    static string Now( )
    {
        DateTime now = System.DateTime.Now;
        // Zero padding keeps the output fixed width: hour 9, minute 5 and second 3 print as
        // "09:05:03", and the year is padded to four digits.
        return string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}",
            now.Year,
            now.Month,
            now.Day,
            now.Hour,
            now.Minute,
            now.Second
            );
    }

    /// <summary>
    /// Returns year * 1000 + week number for the date seven days before today, with weeks counted
    /// by the current culture's calendar under the first-four-day-week rule and Monday as first
    /// day. A shifted date in week 23 of year Y gives Y * 1000 + 23, so the last three digits
    /// always hold the week.
    /// </summary>
    static int GetYearWeek()
    {
        System.DateTime currentDate = System.DateTime.Today;
        currentDate = currentDate.AddDays(-7);

        int weekOfYear = System.Globalization.CultureInfo.CurrentCulture.Calendar
                        .GetWeekOfYear(currentDate, 
                                        System.Globalization.CalendarWeekRule.FirstFourDayWeek, 
                                        System.DayOfWeek.Monday);

        // The year comes from the shifted date itself, so an early-January date that the week rule
        // places in week 52 or 53 is combined with the new year's number.
        int year = currentDate.Year;
        return year * 1000 + weekOfYear;
    }

    /// <summary>
    /// Builds "isn-idx-enchant" with the serial passed through ConvertValue, e.g. isn -42, idx 1001
    /// and enchant 5 give "@-42-1001-5", while isn 42 gives "42-1001-5".
    /// </summary>
    static string GetSellDataString(long isn, int idx, int enchant_lv)
    {
        StringBuilder sb = new StringBuilder(128);        
        sb.AppendFormat("{0}-{1}-{2}", ConvertValue(isn), idx, enchant_lv);
        return sb.ToString();
    }

    /// <summary>
    /// Builds "item_id-prevCount-curCount" for one material, e.g. 400, 12 and 7 give "400-12-7";
    /// both counts are written as given and no difference is computed.
    /// </summary>
    static string GetModityMaterialDataString(ModifyMaterialData data )
    {
        StringBuilder sb = new StringBuilder(128);
        sb.AppendFormat("{0}-{1}-{2}", data.item_id, data.prevCount, data.curCount);
        return sb.ToString();
    }
    
    /// <summary>
    /// Builds an "id-qty" pair; Login uses it for each material stack in MyMaterialList.
    /// </summary>
    static string GetKeyValuePairDataString(int id, int qty)
    {
        StringBuilder sb = new StringBuilder(32);
        sb.AppendFormat("{0}-{1}", id, qty);
        return sb.ToString();
    }

    /// <summary>
    /// Builds "type-value-cnt" with the enum written as its integer; this tuple is the element
    /// format of the RewardList field in many records below.
    /// </summary>
    static string GetItemRewardString(REWARD_TYPE type, int value, int cnt)
    {
        StringBuilder sb = new StringBuilder(128);
        sb.AppendFormat("{0}-{1}-{2}", (int)type, value, cnt);
        return sb.ToString();
    }

    /// <summary>
    /// Builds "sn-ctype-grade" with a negative serial prefixed by @; GetSimpleItemListString also
    /// routes item and soulstone entries through this same shape.
    /// </summary>
    static string GetCharacterListString(long csn, int ctype, int grade)
    {
        StringBuilder sb = new StringBuilder(128);        
        sb.AppendFormat("{0}-{1}-{2}", ConvertValue(csn), ctype, grade);
        return sb.ToString();
    }

    /// <summary>
    /// Four-part pet tuple "sn-petID-grade-rarity", with the serial marked by ConvertValue.
    /// </summary>
    static string GetPetListString(long SN, int petID, int grade, int rarity)
    {
        StringBuilder sb = new StringBuilder(128);
        sb.AppendFormat("{0}-{1}-{2}-{3}", ConvertValue(SN), petID, grade, rarity);
        return sb.ToString();
    }

    /// <summary>
    /// Same shape as GetCharacterListString, taking an item serial, item id and grade.
    /// </summary>
    static string GetItemListString(long isn, int id, int grade)
    {
        StringBuilder sb = new StringBuilder(128);        
        sb.AppendFormat("{0}-{1}-{2}", ConvertValue(isn), id, grade);
        return sb.ToString();
    }

    /// <summary>
    /// Soulstone tuple "ssn-id-grade"; GetSoulStoneSellDataString below produces the identical text
    /// with a smaller initial buffer.
    /// </summary>
    static string GetSoulStoneListString(long ssn, int id, int grade)
    {
        StringBuilder sb = new StringBuilder(128);
        sb.AppendFormat("{0}-{1}-{2}", ConvertValue(ssn), id, grade);
        return sb.ToString();
    }


    static string GetSoulStoneSellDataString(long ssn, int idx, int grade)
    {
        StringBuilder sb = new StringBuilder(64);
        sb.AppendFormat("{0}-{1}-{2}", ConvertValue(ssn), idx, grade);
        return sb.ToString();
    }

    /// <summary>
    /// Writes one comma-separated entry per element of reward.sn, each starting with
    /// "send_type-type-id". A zero serial adds "-qty", a nonzero serial adds "-1-sn" with the
    /// serial marked; an empty sn list yields a single entry with "-qty". For sn [0, 77] and qty 5
    /// the result is "s-t-i-5,s-t-i-1-77", where s, t and i are the send type, reward type and id.
    /// </summary>
    static string GetMessageRewardString(MessageRewardData reward )
    {
        int i = 0;
        int length = reward.sn.Count;
        StringBuilder sb = new StringBuilder(512);
        // The body always runs at least once, which is what produces the single entry for an empty
        // sn list: after it, i is 1, already at or above length 0, so the loop ends.
        while(true)
        {
            sb.AppendFormat("{0}-{1}-{2}",reward.send_type,(int)reward.data.type,reward.data.id);
            if(length == 0)
            {
                sb.AppendFormat("-{0}",reward.data.qty);
            }
            else
            {
                if(reward.sn[i] == 0L)
                {
                    sb.AppendFormat("-{0}",reward.data.qty);
                }
                else
                {
                    
                    // A serialized entry writes the constant 1 where other entries write qty,
                    // followed by the marked serial.
                    sb.AppendFormat("-{0}-{1}",1,ConvertValue(reward.sn[i]));
                }
            }

            // The comma is appended only when another entry follows, so the result never ends with
            // a separator.
            ++i;
            if(i >= length)
            {
                break;
            }
            else
            {
                sb.Append(",");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns an empty string for coin, cash, key and friend point rewards and the
    /// "type-value-cnt" tuple for every other reward type.
    /// </summary>
    static string GetRewardListString(REWARD_TYPE type, int value, int cnt)
    {
        switch (type)
        {
            case REWARD_TYPE.COIN:
            case REWARD_TYPE.CASH:
            case REWARD_TYPE.KEY:
            case REWARD_TYPE.FRIENDPOINT:
                return string.Empty;
            default:
                return GetItemRewardString(type, value, cnt);
        }
    }

    /// <summary>
    /// Builds "type-befCnt-curCnt" for one currency entry; GetSimpleMoneyListString uses it for the
    /// monster feed list.
    /// </summary>
    static string GetMoneyListString(int type, int befCnt, int curCnt)
    {
        StringBuilder sb = new StringBuilder(128);
        sb.AppendFormat("{0}-{1}-{2}", type, befCnt, curCnt);
        return sb.ToString();
    }


    /// <summary>
    /// Joins items with commas using each item's ToString, so ints and longs print in plain decimal
    /// without the @ marker that ConvertValue adds. A null list and an empty list both give an
    /// empty string; [3, 9, 12] gives "3,9,12".
    /// </summary>
    static string GetListString<T>(List<T> list)
    {
        if (list == null) return string.Empty;
        StringBuilder sb = new StringBuilder();
        bool first = true;
        for( int i = 0 ; i < list.Count; ++i)
        {
            if (first == false) { sb.Append(","); }
            else                { first = false; }          
            sb.Append(list[i].ToString());
        }
        return sb.ToString();
    }


    /// <summary>
    /// Produces the same text as GetListString for a list of longs, with a preset buffer capacity.
    /// </summary>
    static string GetlongListString(List<long> list)
    {
        if (list == null) return string.Empty;
        StringBuilder sb = new StringBuilder(128);
        bool first = true;
        for (int i = 0; i < list.Count; ++i)
        {
            if (first == false) { sb.Append(","); }
            else { first = false; }
            sb.Append(list[i].ToString());
        }
        return sb.ToString();
    }

    /// <summary>
    /// CyraVan.SimpleItemData를 로그에 맞는 형식으로 반환해줌.
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    static string GetSimpleItemListString(List<SimpleItemData> list)
    {
        // Every element goes through GetCharacterListString, so equipment and soulstone lists
        // passed here are also written as marked-serial-id-grade tuples joined by commas.
        if (list == null) return string.Empty;
        StringBuilder sb = new StringBuilder();
        bool first = true;
        for (int i = 0; i < list.Count; ++i)
        {
            if (first == false) { sb.Append(","); }
            else { first = false; }
            sb.Append(GetCharacterListString(list[i]._sn, list[i]._id, list[i]._grade));
        }
        return sb.ToString();
    }
    /// <summary>
    /// Pet counterpart of GetSimpleItemListString, writing "sn-id-grade-rare" tuples joined by
    /// commas; a null list gives an empty string.
    /// </summary>
    static string GetSimpleItemListString2(List<SimpleItemData2> list)
    {
        if (list == null) return string.Empty;
        StringBuilder sb = new StringBuilder();
        bool first = true;
        for (int i = 0; i < list.Count; ++i)
        {
            if (first == false) { sb.Append(","); }
            else { first = false; }
            sb.Append(GetPetListString(list[i]._sn, list[i]._id, list[i]._grade,list[i]._rare));
        }
        return sb.ToString();
    }

    /// <summary>
    /// CyraVan.SimpleMoneyData를 로그에 맞는 형식으로 반환해줌.
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    static string GetSimpleMoneyListString(List<SimpleMoneyData> list)
    {
        // Each record becomes "type-bef-cur" and the records are joined by commas; a null list
        // gives an empty string.
        if (list == null) return string.Empty;
        StringBuilder sb = new StringBuilder();
        bool first = true;
        for (int i = 0; i < list.Count; ++i)
        {
            if (first == false) { sb.Append(","); }
            else { first = false; }
            sb.Append(GetMoneyListString(list[i]._type, list[i]._befCnt, list[i]._curCnt));
        }
        return sb.ToString();
    }

    /// <summary>
    /// One "skill-level" pair; Guild_Laboratory calls it once with the new level and once with the
    /// previous one.
    /// </summary>
    static string GetGuildLabSkillLevelString(int skill, int level)
    {
        StringBuilder sb = new StringBuilder(32);
        sb.AppendFormat("{0}-{1}", skill, level);
        return sb.ToString();
    }

    /// <summary>
    /// Writes every dictionary entry as "skill-level", joined by commas in the dictionary's
    /// enumeration order. A null dictionary gives an empty string instead of an error, and an empty
    /// one gives the same.
    /// </summary>
    static string GetGuildLabSkillLevelListString(System.Collections.Generic.Dictionary<int, int> list)
    {
        StringBuilder sb = new StringBuilder(128);
        if (list != null)
        {
            bool first = true;

            var enumerator = list.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (first == false)
                {
                    sb.Append(",");
                }
                sb.AppendFormat("{0}-{1}", enumerator.Current.Key, enumerator.Current.Value);
                first = false;
            }            
        }
        return sb.ToString();

    }

    /// <summary>
    /// Prefixes values that compare below default(T) with @ and otherwise returns plain ToString,
    /// e.g. -42L gives "@-42" and 42L gives "42"; the minus sign is kept after the marker. Only
    /// serial-number fields pass through here.
    /// </summary>
    static string ConvertValue<T>(T item) where T : IComparable<T>
    {
        T zero = default(T);
        string s = string.Empty;
        if ( item.CompareTo(zero) < 0 )
            s = "@";
        s += item.ToString();
        return s;
    }

    /// <summary>
    /// Keeps a before-snapshot of nine currencies and reports the change since then. Setup must run
    /// before the action being logged; Calculation and CalculationGuild subtract the snapshot from
    /// the current values, and the Print methods write Get or Use amounts plus the before and
    /// current balances. Printing never moves the snapshot, so every print until the next Setup
    /// reports the full change since that Setup.
    /// </summary>
    public class LogFlowMoney
    {

        /// <summary>
        /// Each _use field holds current minus before, so a positive value is a gain and a negative
        /// value a spend; the matching _before field is the Setup-time balance.
        /// </summary>
        static int _useCoin;
        static int _beforeCoin;

        static int _useCash;
        static int _beforeCash;

        static int _useLife;
        static int _beforeLife;

        static int _useFPoint;
        static int _beforeFPoint;

        static int _useMileagePoint;
        static int _beforeMileagePoint;

        static int _useRuby;
        static int _beforeRuby;

        static int _useGuildRuby;
        static int _beforeGuildRuby;

        static int _useGuildPoint;
        static int _beforeGuildPoint;

        static int _useMemberPoint;
        static int _beforeMemberPoint;

        /// <summary>
        /// Read-only view of the Setup-time cash; GameStart compares it with current cash to tell
        /// whether any cash was spent.
        /// </summary>
        public static int beforeCash                        { get { return _beforeCash; } }
        /// <summary>
        /// Captures the baseline from FriendManager's player data and zeroes every difference.
        /// Guild ruby and guild points are recorded as 0 when the player is not in a guild, and
        /// member points are also 0 when no member record exists, so later differences start from 0
        /// in those cases.
        /// </summary>
        public static void Setup()
        {
            MyData data = FriendManager.instance.myData;

            _beforeCoin = data.GetCoin();
            _useCoin = 0;

            _beforeCash = data.cash;
            _useCash = 0;

            _beforeLife = data.life;
            _useLife = 0;

            _beforeFPoint = data.friendship;
            _useFPoint = 0;

            _beforeMileagePoint = data.mileage_pnt;
            _useMileagePoint = 0;

            _beforeRuby = data.ruby;
            _useRuby = 0;

            _beforeGuildRuby = data.guildData.hasJoined() ? data.guildData.guild_ruby : 0;
            _useGuildRuby = 0;

            _beforeGuildPoint = data.guildData.hasJoined() ? data.guildData.point : 0;
            _useGuildPoint = 0;

            _beforeMemberPoint = (data.guildData.hasJoined() && data.guildData.GetMyGuildMemberData() != null) ? data.guildData.GetMyGuildMemberData().member_point : 0;
            _useMemberPoint = 0;
        }

        /// <summary>
        /// 사용한 금액들 계산...
        /// </summary>
        public static void Calculation()
        {
            // Recomputes the five personal-currency differences; ruby and guild currencies are
            // handled by CalculationGuild. Coin 1000 at Setup and 700 now gives _useCoin = -300.
            _useCoin = FriendManager.instance.myData.GetCoin() - _beforeCoin;
            _useCash = FriendManager.instance.myData.cash - _beforeCash;
            _useLife = FriendManager.instance.myData.life - _beforeLife;
            _useFPoint = FriendManager.instance.myData.friendship - _beforeFPoint;
            _useMileagePoint = FriendManager.instance.myData.mileage_pnt - _beforeMileagePoint;
        }

        /// <summary>
        /// Parameter order is cash, coin, friend point, life, mileage, which is also the order the
        /// keys are written; every mask defaults to HIDE. Calculation runs first, so this may be
        /// called at any point after Setup and reflects balances at the moment of the call.
        /// </summary>
        public static void Print(MONEY_MASK cashMask = MONEY_MASK.HIDE, MONEY_MASK coinMask = MONEY_MASK.HIDE, MONEY_MASK fpointMask = MONEY_MASK.HIDE, MONEY_MASK lifeMask = MONEY_MASK.HIDE, MONEY_MASK mileageMask = MONEY_MASK.HIDE)
        {
            Calculation();

            PrintCash(cashMask);
            PrintCoin(coinMask);
            PrintFPoint(fpointMask);
            PrintLife(lifeMask);
            PrintMileagePoint(mileageMask);
        }

        /// <summary>
        /// HIDE overrides every other bit and leaves the difference untouched. Otherwise, when coin
        /// changed, a GET bit writes GetCoin for a gain and a USE bit writes UseCoin for a spend,
        /// both as absolute values; MyCoin_Bef and MyCoin are written whenever the change is
        /// nonzero, even if the mask lacks the matching bit. Before 1000 and now 700 with mask USE
        /// gives UseCoin 300, MyCoin_Bef 1000 and MyCoin 700; with mask GET only the last two keys
        /// appear.
        /// </summary>
        public static void PrintCoin(MONEY_MASK mask)
        {
            if (( mask & MONEY_MASK.HIDE) != 0) { return; }

            if (_useCoin != 0)
            {
                if (_useCoin > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    Append("GetCoin", Mathf.Abs(_useCoin));
                }
                else if (_useCoin < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseCoin", Mathf.Abs(_useCoin));
                }
                Append("MyCoin_Bef", _beforeCoin);
                Append("MyCoin", FriendManager.instance.myData.GetCoin());
            }
            // Clearing here only lasts until the next Calculation, which recomputes the difference
            // from the unchanged snapshot.
            _useCoin = 0;
        }

        /// <summary>
        /// Same rules as PrintCoin, reading the cash balance and writing the Cash key names.
        /// </summary>
        public static void PrintCash(MONEY_MASK mask)
        {
            if ((mask & MONEY_MASK.HIDE) != 0) { return; }

            if (_useCash != 0)
            {
                if (_useCash > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    Append("GetCash", Mathf.Abs(_useCash));
                }
                else if (_useCash < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseCash", Mathf.Abs(_useCash));
                }
                Append("MyCash_Bef", _beforeCash);
                Append("MyCash", FriendManager.instance.myData.cash);
            }
            _useCash = 0;
        }

        /// <summary>
        /// Same rules as PrintCoin for life, using the Life key names.
        /// </summary>
        public static void PrintLife(MONEY_MASK mask)
        {
            if ((mask & MONEY_MASK.HIDE) != 0) { return; }

            if (_useLife != 0)
            {
                if (_useLife > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    Append("GetLife", Mathf.Abs(_useLife));
                }
                else if (_useLife < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseLife", Mathf.Abs(_useLife));
                }
                Append("MyLife_Bef", _beforeLife);
                Append("MyLife", FriendManager.instance.myData.life);
            }
            _useLife = 0;
        }

        /// <summary>
        /// Same rules as PrintCoin for friend points, using the FPoint key names.
        /// </summary>
        public static void PrintFPoint(MONEY_MASK mask)
        {
            if ((mask & MONEY_MASK.HIDE) != 0) { return; }

            if (_useFPoint != 0)
            {
                if (_useFPoint > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    Append("GetFPoint", Mathf.Abs(_useFPoint));
                }
                else if (_useFPoint < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseFPoint", Mathf.Abs(_useFPoint));
                }
                Append("MyFPoint_Bef", _beforeFPoint);
                Append("MyFPoint", FriendManager.instance.myData.friendship);
            }
            _useFPoint = 0;
        }

        /// <summary>
        /// Same rules as PrintCoin for mileage points, using the MileagePoint key names.
        /// </summary>
        public static void PrintMileagePoint(MONEY_MASK mask)
        {
            if ((mask & MONEY_MASK.HIDE) != 0) { return; }

            if (_useMileagePoint != 0)
            {
                if (_useMileagePoint > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    Append("GetMileagePoint", Mathf.Abs(_useMileagePoint));
                }
                else if (_useMileagePoint < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseMileagePoint", Mathf.Abs(_useMileagePoint));
                }
                Append("MyMileagePoint_Bef", _beforeMileagePoint);
                Append("MyMileagePoint", FriendManager.instance.myData.mileage_pnt);
            }
            _useMileagePoint = 0;
        }

        /// <summary>
        /// Ruby is always recomputed; guild ruby, guild points and member points are recomputed
        /// only while the player is in a guild, and otherwise keep the value they last held.
        /// </summary>
        public static void CalculationGuild()
        {
            _useRuby = FriendManager.instance.myData.ruby - _beforeRuby;

            GuildData guildData = FriendManager.instance.myData.guildData;
            if (guildData.hasJoined())
            {
                _useGuildRuby = guildData.guild_ruby - _beforeGuildRuby;
                _useGuildPoint = guildData.point - _beforeGuildPoint;

                GuildMemberData myGuildMemberData = guildData.GetMyGuildMemberData();
                // A missing member record sets the member point difference to 0 instead of reading
                // a field from null.
                _useMemberPoint = (myGuildMemberData != null) ? myGuildMemberData.member_point - _beforeMemberPoint : 0;
            }
        }

        /// <summary>
        /// Parameter order is ruby, guild ruby, guild point, member point, matching the order the
        /// keys are written; CalculationGuild runs first.
        /// </summary>
        public static void PrintGuild(MONEY_MASK rubyhMask = MONEY_MASK.HIDE, MONEY_MASK guildRubyMask = MONEY_MASK.HIDE, 
                                      MONEY_MASK guildPointMask = MONEY_MASK.HIDE, MONEY_MASK memberPointMask = MONEY_MASK.HIDE)
        {
            CalculationGuild();

            PrintRuby(rubyhMask);
            PrintGuildRuby(guildRubyMask);
            PrintGuildPoint(guildPointMask);
            PrintMemberPoint(memberPointMask);
        }

        /// <summary>
        /// Same rules as PrintCoin for ruby, which is tracked whether or not the player is in a
        /// guild.
        /// </summary>
        public static void PrintRuby(MONEY_MASK mask)
        {
            if ((mask & MONEY_MASK.HIDE) != 0) { return; }

            if (_useRuby != 0)
            {
                if (_useRuby > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    Append("GetRuby", Mathf.Abs(_useRuby));
                }
                else if (_useRuby < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseRuby", Mathf.Abs(_useRuby));
                }
                Append("MyRuby_Bef", _beforeRuby);
                Append("MyRuby", FriendManager.instance.myData.ruby);
            }
            _useRuby = 0;
        }

        /// <summary>
        /// Besides HIDE, this returns when the player is not in a guild; both early returns skip
        /// the reset at the end, so the stored difference stays in place.
        /// </summary>
        public static void PrintGuildRuby(MONEY_MASK mask)
        {
            if ((mask & MONEY_MASK.HIDE) != 0) { return; }

            if (FriendManager.instance.myData.guildData.hasJoined() == false) { return; }

            if (_useGuildRuby != 0)
            {
                if (_useGuildRuby > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    // Guild ruby is written under the ShiningRuby key names.
                    Append("GetShiningRuby", Mathf.Abs(_useGuildRuby));
                }
                else if (_useGuildRuby < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseShiningRuby", Mathf.Abs(_useGuildRuby));
                }
                Append("MyShiningRuby_Bef", _beforeGuildRuby);
                Append("MyShiningRuby", FriendManager.instance.myData.guildData.guild_ruby);
            }
            _useGuildRuby = 0;
        }

        /// <summary>
        /// Same rules as PrintGuildRuby for guild points, using the GuildPoint key names.
        /// </summary>
        public static void PrintGuildPoint(MONEY_MASK mask)
        {
            if ((mask & MONEY_MASK.HIDE) != 0) { return; }

            if (FriendManager.instance.myData.guildData.hasJoined() == false) { return; }

            if (_useGuildPoint != 0)
            {
                if (_useGuildPoint > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    Append("GetGuildPoint", Mathf.Abs(_useGuildPoint));
                }
                else if (_useGuildPoint < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseGuildPoint", Mathf.Abs(_useGuildPoint));
                }

                Append("MyGuildPoint_Bef", _beforeGuildPoint);
                Append("MyGuildPoint", FriendManager.instance.myData.guildData.point);
            }
            _useGuildPoint = 0;
        }

        /// <summary>
        /// Reads the member record first and returns when the player has not joined or the record
        /// is missing, so both the member point keys and the reset are skipped in those cases.
        /// </summary>
        public static void PrintMemberPoint(MONEY_MASK mask)
        {
            if ((mask & MONEY_MASK.HIDE) != 0) { return; }

            GuildMemberData guildMemberData = FriendManager.instance.myData.guildData.GetMyGuildMemberData();
            if (FriendManager.instance.myData.guildData.hasJoined() == false || guildMemberData == null) { return; }

            if (_useMemberPoint != 0)
            {
                if (_useMemberPoint > 0 && ((mask & MONEY_MASK.GET) != 0))
                {
                    // Member points are written under the ContributionPoint key names.
                    Append("GetContributionPoint", Mathf.Abs(_useMemberPoint));
                }
                else if (_useMemberPoint < 0 && ((mask & MONEY_MASK.USE) != 0))
                {
                    Append("UseContributionPoint", Mathf.Abs(_useMemberPoint));
                }
                Append("MyContributionPoint_Bef", _beforeMemberPoint);
                Append("MyContributionPoint", guildMemberData.member_point);
            }
            _useMemberPoint = 0;
        }
    }

    /// <summary>
    /// One material's count before and after an action; GetModityMaterialDataString writes it as
    /// "id-prev-cur".
    /// </summary>
    public class ModifyMaterialData
    {
        public int item_id;
        public int prevCount;
        public int curCount;

        public ModifyMaterialData(int id, int prevCnt, int curCnt )
        {
            item_id = id;
            prevCount = prevCnt;
            curCount = curCnt;
        }
    }

    /// <summary>
    /// Serial, item id and enchant level of one decomposed entry; the decompose methods write it
    /// through GetSellDataString as "marked serial-id-enchant".
    /// </summary>
    public class DecomposeLogData
    {
        public long isn;
        public int item_id;
        public int enchant_lv;

        public DecomposeLogData(long isn, int item_id, int enchatn_lv)
        {
            this.isn = isn;
            this.item_id = item_id;
            this.enchant_lv = enchatn_lv;
        }
    }

    /// <summary>
    /// Bit flags for the LogFlowMoney prints: HIDE suppresses a currency entirely, GET allows the
    /// gain key, USE allows the spend key. Each is a distinct power of two, so they combine with |,
    /// e.g. USE | GET is 12. NONE writes only the before and current balances when the amount
    /// changed.
    /// </summary>
    public enum MONEY_MASK
    {
        NONE = 0,
        HIDE = 1 << 1,
        GET = 1 << 2,
        USE = 1 << 3,
    }

    /// <summary>
    /// Id, serial and grade of one item; GetSimpleItemListString writes it as "sn-id-grade" with
    /// the serial marked when negative.
    /// </summary>
    public struct SimpleItemData
    {
        public int _id;
        public long _sn;
        public int _grade;
        public SimpleItemData(int id, long sn, int grade)
        {
            _id = id;
            _sn = sn;
            _grade = grade;
        }
        /// <summary>
        /// Zeroes the three fields of this struct value.
        /// </summary>
        public void Reset()
        {
            _id = 0;
            _sn = 0;
            _grade = 0;
        }
    }

    /// <summary>
    /// Pet counterpart of SimpleItemData with an extra rarity field; GetSimpleItemListString2
    /// writes it as "sn-id-grade-rare".
    /// </summary>
    public struct SimpleItemData2
    {
        public int _id;
        public long _sn;
        public int _grade;
        public int _rare;

        public SimpleItemData2(int id, long sn, int grade, int rare)
        {
            _id = id;
            _sn = sn;
            _grade = grade;
            _rare = rare;
        }
        public void Reset()
        {
            _id = 0;
            _sn = 0;
            _grade = 0;
            _rare = 0;
        }
    }
    /// <summary>
    /// One currency's type with its counts before and after, filled field by field since there is
    /// no constructor; written as "type-bef-cur".
    /// </summary>
    public struct SimpleMoneyData
    {
        public int _type;
        public int _befCnt;
        public int _curCnt;
        public void Reset()
        {
            _type = 0;
            _befCnt = 0;
            _curCnt = 0;
        }
    }
    /// <summary>
    /// Converts one list element into its log text for ParseJsonArray.
    /// </summary>
    public delegate string parserArrayDelegate<T>(T arg);
    /// <summary>
    /// Appends each element's text to sb with commas between elements, after whatever sb already
    /// holds; no brackets or quotes are added. Callers that reuse one StringBuilder clear it
    /// between lists, and an empty list appends nothing.
    /// </summary>
    static void ParseJsonArray<T>(ref System.Collections.Generic.List<T> list, ref StringBuilder sb, CyraVan.parserArrayDelegate<T> func)
    {
        bool v0 = false;
        foreach(T v in list)
        {
            if(v0)
            {
                sb.Append(",");
            }
            else
            {
                v0 = true;
            }

            sb.Append(func(v));
        }
    }

    /// <summary>
    /// /////////////////////////////////////////////////////////////////////////////////////
    /// : 1_1 새로운 유저 가입
    /// </summary>
    public static void NewUser()
    {
        // The new-user record carries only the time and the login channel type.
        Ready(1, 1);

        Append("Now", Now());
        Append("ChannelType", Monster.TManager<GameConfig>.Instance.loginedChannelType);

        Send();
    }
  
    /// <summary>
    /// Writes stack counts for eight fixed material ids under their own keys once the material list
    /// has loaded; the quantities come from GetMaterialQty, not from iterating the list.
    /// </summary>
    public static void AppendMaterialLog()
    {
        List<EnchantMaterialData> materialList = FriendManager.instance.myData.MaterialList;

        if (materialList != null)
        {
            // 신비한 보옥
            AppendMaterialStackCnt("MyMysteriousGem", 400);
            // 새털
            AppendMaterialStackCnt("MyFeather", 10001);
            // 환생약
            AppendMaterialStackCnt("MyImmortalPotion", 10100);
            // 균열 오브
            AppendMaterialStackCnt("MyCrackStone", 20000);
            // 오리엔트 타일
            AppendMaterialStackCnt("MyOrientTile", 40000);
            // 차원의 눈
            AppendMaterialStackCnt("MyEyeofDimension", 70000);
            // goldPowder
            AppendMaterialStackCnt("MyGoldPowder", 60000);
            // 환생깃털
            AppendMaterialStackCnt("MyImmortalFeather", 10002);
        }
    }

    /// <summary>
    /// Writes the player's current quantity of one material id under the given key.
    /// </summary>
    public static void AppendMaterialStackCnt(string key, int id)
    {
        Append(key, FriendManager.instance.myData.GetMaterialQty(id));
    }

    /// <summary>
    /// Builds the 1-2 record as an account snapshot at login: absolute currency balances, all
    /// materials, character counts by grade, immortal and training tallies, raid lives and login
    /// metadata. No LogFlowMoney print is made, so only balances appear, never Get or Use amounts.
    /// </summary>
    public static void Login(LoginLogType type)
    {
        Ready(1, 2);

        Append("Now", Now());
        Append("MyCoin", FriendManager.instance.myData.GetCoin());
        Append("MyCash", FriendManager.instance.myData.cash);
        Append("MyFPoint", FriendManager.instance.myData.friendship);
        Append("MyLife", FriendManager.instance.myData.life);
        Append("MyMileagePoint", FriendManager.instance.myData.mileage_pnt);
        Append("MyPVPLife", FriendManager.instance.myData.pvp_life);
        Append("MyTempleLife", FriendManager.instance.myData.basement_life);
        // Remaining premium time in seconds is logged as whole hours, with anything under one hour
        // written as 0: 9000 s gives 2 and 3599 s gives 0. The cast applies before the division,
        // so the hours are truncated.
        Append("UsePremiumPackage", TimerManager.instance.MonthlyPremium700Timer.remainTime < 3600f ? 0 : (int)TimerManager.instance.MonthlyPremium700Timer.remainTime / 3600);
        
        List<EnchantMaterialData> list = FriendManager.instance.myData.MaterialList;
        if (list != null)
        {
            StringBuilder sb = new StringBuilder(512);
            // Each material becomes "ItemID-StackCnt" and the pairs are joined by commas.
            ParseJsonArray<EnchantMaterialData>(ref list, ref sb, (arg) => { return GetKeyValuePairDataString(arg.ItemID, arg.StackCnt); });
            Append("MyMaterialList", sb.ToString());
        }
                
        AppendMaterialLog();
        
        // Three tallies are filled in one pass over the character list: by grade over all
        // characters, by grade over immortal characters only, and by "ctype-dan" over training
        // characters only.
        Dictionary<int,int> charCntDic = new Dictionary<int, int>();
        Dictionary<int,int> immortalCntDic = new Dictionary<int, int>();
        Dictionary<string,int> orientCntDic = new Dictionary<string, int>();
        for (int i = 0; i < FriendManager.instance.myData.character_list.Count; i++)
        {
            CharacterData cd = FriendManager.instance.myData.character_list[i];

            int grade = cd.grade;
            if (charCntDic.ContainsKey(grade))
            {
                charCntDic[grade]++;
            }
            else
            {
                charCntDic.Add(grade, 1);
            }

            // 초월 캐릭터
            if (cd.isImmortalCharacter)
            {
                if (immortalCntDic.ContainsKey(grade))
                {
                    immortalCntDic[grade]++;
                }
                else
                {
                    immortalCntDic.Add(grade, 1);
                }
            }

            // 오리엔트 캐릭터
            if (cd.isTrainingCharacter)
            {
                int ctype = cd.character;
                int dan = CharTrainingDataManager.GetDan(cd.character, cd.enchant_lv);
                // Training characters are tallied by type and dan together, e.g. type 120 at dan 3
                // counts under the key "120-3".
                string key = string.Format("{0}-{1}", ctype, dan);
                if (orientCntDic.ContainsKey(key))
                {
                    orientCntDic[key]++;
                }
                else
                {
                    orientCntDic.Add(key, 1);
                }
            }            
        }

        // This local named builder hides the static record builder only inside Login; the Append
        // calls below still go through the static one.
        StringBuilder builder = new StringBuilder();
        {
            var enumerator = charCntDic.GetEnumerator();
            bool first = true;
            while(enumerator.MoveNext())
            {
                if (first == false) { builder.Append(","); }
                else                { first = false; }
                // Each grade becomes "grade-count", so characters of grades 5, 5 and 6 give
                // "5-2,6-1", written in dictionary enumeration order.
                builder.AppendFormat("{0}-{1}", enumerator.Current.Key, enumerator.Current.Value);
            }
        }
        Append("MyCharCnt", builder.ToString());
        // The same StringBuilder is emptied and reused for the next tally, so each tally string
        // starts clean.
        builder.Remove(0, builder.Length);
        {
            var enumerator = immortalCntDic.GetEnumerator();
            bool first = true;
            while (enumerator.MoveNext())
            {
                if (first == false) { builder.Append(","); }
                else { first = false; }
                builder.AppendFormat("{0}-{1}", enumerator.Current.Key, enumerator.Current.Value);
            }
        }
        Append("MyImmortalCharCnt", builder.ToString());
        builder.Remove(0, builder.Length);
        {
            var enumerator = orientCntDic.GetEnumerator();
            bool first = true;
            while (enumerator.MoveNext())
            {
                if (first == false) { builder.Append(","); }
                else { first = false; }
                builder.AppendFormat("{0}-{1}", enumerator.Current.Key, enumerator.Current.Value);
            }
        }
        Append("MyOrientCharCnt", builder.ToString());

        MyData.RaidPlayInfo raidPlayInfo = null;
        // Boss raid lives are the play limit minus plays used, e.g. limit 5 with 2 plays gives 3.
        // When no boss raid entry exists, both raid keys are left out and an error is logged
        // instead.
        if (FriendManager.instance.myData.raidPlayInfo.TryGetValue((int)RAID_MODE.RAID_MODE_BOSS, out raidPlayInfo))
        {
            int raidLifeCount = FriendManager.instance.myData.bossraid_play_limit - raidPlayInfo.raid_play_count;
            Append("MyRaidLife", raidLifeCount);
            Append("MyRaidLifeResetTime", raidPlayInfo.raid_play_count_reset_dt);
        }
        else
        {
            Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
        }

        // User type and its duration are joined as "user_type-user_type_duration".
        Append("UserType", string.Format("{0}-{1}", FriendManager.instance.myData.user_type, FriendManager.instance.myData.user_type_duration));
        Append("LoginLogType", ((int)type));

        Append("CumulativeDate", FriendManager.instance.myData.acc_login_count);
        Append("ChannelType", Monster.TManager<GameConfig>.Instance.loginedChannelType);

        Append("FQ7", FriendManager.instance.myData.weekLoginDay);

        // The same out variable is reused for the awakened raid lookup, giving limit minus plays
        // used under MyAwakeRaidLife.
        if (FriendManager.instance.myData.raidPlayInfo.TryGetValue((int)RAID_MODE.RAID_MODE_AW, out raidPlayInfo))
        {
            int raidLifeCount2 = FriendManager.instance.myData.awraid_play_limit - raidPlayInfo.raid_play_count;
            Append("MyAwakeRaidLife", raidLifeCount2);
        }
        else
        {
            Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
        }
        Send();
    }

    public static void Withdraw()
    {
        // The withdrawal record carries only the time.
        Ready(1, 3);

        Append("Now", Now());

        Send();
    }

    public static void WithdrawCancel()
    {
        // The withdrawal-cancel record carries only the time.
        Ready(1, 4);

        Append("Now", Now());

        Send();
    }

    public static void CostumeTime(string log)
    {
        // The costume time text is written exactly as the caller formatted it.
        Ready(1, 5);

        Append("Now", Now());
        Append("MyCostumeTime", log);

        Send();
    }

    
    /// <summary>
    /// Builds the 2-1 record when a game starts. The mode switch adds mode-specific fields and
    /// picks the friend or enemy serial; modes not listed return before Send, so no record is sent
    /// for them. The common tail adds active one-shot items, stage, game key, PvP life use and the
    /// currency changes since LogFlowMoney.Setup.
    /// </summary>
    public static void GameStart()
    {
        Ready(2, 1);

        Append("Now", Now());

        int round = 0;
        // FUSN stays -1 for modes with no picked friend and no enemy.
        long fusn = -1;
        switch (SharedData.GetGameMode())
        {
            case GameMode.Stage:
            case GameMode.Hell:
            case GameMode.Frontier:
            case GameMode.DespairWorld:
            case GameMode.Heaven:
            case GameMode.Orient:
            case GameMode.EventDungeon:
            case GameMode.Borderline:
            case GameMode.LiPin:
            case GameMode.Chaos:
                {
                    // Daily stages share these mode cases and are told apart only by the PlayMode
                    // value written here.
                    if (SharedData.IsDailyStage())
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.DAILY);
                    }
                    else
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.NORMAL);
                    }
                    Append("Difficulty", SharedData.GetStageDifficulty());
                    fusn = FriendManager.pickupFriendUSN;
                    // Charge-key use is written only for world dungeon stages.
                    if (SharedData.IsWorldDungeonStage(GameMode.None))
                    {
                        Append("UseChargeKey", GuildRaidDataManager.instance.GetUseChargeKeyCount());
                    }
                }
                break;
            case GameMode.EventDescent:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.NORMAL);
                    // EventDescent difficulty is the last decimal digit of the stage index, so
                    // stage 2037 gives 7.
                    Append("Difficulty", SharedData.stageIndex % 10);
                }
                break;
            case GameMode.PvP:
                {
                    if (SharedData.pvpMode == PVP_Mode.None)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.PVP);
                        // Round becomes 1 when cash is unchanged since Setup and is written below
                        // as UsePVPLife; any cash change since Setup leaves it 0.
                        if (LogFlowMoney.beforeCash == FriendManager.instance.myData.cash)
                        {
                            round = 1;
                        }

                        // Banned character types are joined with dashes, e.g. types 12, 40 and 7
                        // give "12-40-7"; the dash is skipped after the last entry.
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < FriendManager.instance.pvpBanCharacterList.Count; ++i)
                        {
                            sb.Append(FriendManager.instance.pvpBanCharacterList[i].ctype);
                            if (i != FriendManager.instance.pvpBanCharacterList.Count - 1)
                            {
                                sb.Append("-");
                            }
                        }
                        Append("BanCharacterID", sb.ToString());
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Friend)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.FRIEND);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.GrandArena)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GRAND_ARENA);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Guild)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD_3VS1);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD_OCCUPATION);
                        Append("Capture_Tile", SharedData.attackArea);
                        // _behavior[0] holds the value before and [1] the value after, so the used
                        // amount is their difference, e.g. 10 and 7 give 3.
                        Append("UseBehaviorPnt", SharedData._behavior[0] - SharedData._behavior[1]);
                        Append("MyBehaviorPnt", SharedData._behavior[1]);
                        Append("MyBehaviorPnt_Bef", SharedData._behavior[0]);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Guild_Friend)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD_FRIEND);
                    }

                    // The league grade is written for every PvP sub-mode, including friend and
                    // guild battles.
                    Append("League", CommonUtil.SyncPvPLeagueGradeToServer());
                    fusn = FriendManager.instance.enemyData.usn;

                    if(SharedData.pvpMode == PVP_Mode.Guild || SharedData.pvpMode == PVP_Mode.Guild_3vs1)
                    {
                        // Guild battle life used is the maximum attack count minus attacks
                        // remaining; both keys are skipped when the player's entry is not found.
                        GuildBattle.GuildBattleMemberInfo myInfo = GuildBattle.GuildBattleData.instance.FindMyInfo();
                        if(myInfo != null)
                        {
                            Append("UseGuildLife", GuildBattle.Common.MaxAttackCount - myInfo.remainAttackCount);
                            Append("MyGuildLife", myInfo.remainAttackCount);
                        }
                    }
                }
                break;
            case GameMode.UnderTemple:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.BASEMENT);
                    // Entering the temple is always logged as using one life, next to the current
                    // temple life count.
                    Append("UseTempleLife", 1);
                    Append("MyTempleLife", FriendManager.instance.myData.basement_life);
                }
                break;
            case GameMode.AWRaid:
                {
                    MyData.RaidPlayInfo rinfo;
                    // Awakened raid life use is always written as 1, with remaining lives computed
                    // as limit minus plays; a missing entry logs an error and adds no fields, not
                    // even PlayMode.
                    if (FriendManager.instance.myData.raidPlayInfo.TryGetValue((int)RAID_MODE.RAID_MODE_AW, out rinfo))
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.AWRAID);
                        Append("UseAwakeRaidLife", 1);
                        Append("MyAwakeRaidLife", FriendManager.instance.myData.awraid_play_limit - rinfo.raid_play_count);
                    }
                    else
                    {
                        Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
                    }
                }
                break;
            case GameMode.BossRaid:
                {
                    MyData.RaidPlayInfo rinfo;
                    // Boss raid follows the same pattern against the boss raid limit and entry.
                    if (FriendManager.instance.myData.raidPlayInfo.TryGetValue((int)RAID_MODE.RAID_MODE_BOSS, out rinfo))
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.AWRAID);
                        Append("UseRaidLife", 1);
                        Append("MyRaidLife", FriendManager.instance.myData.bossraid_play_limit - rinfo.raid_play_count);
                    }
                    else
                    {
                        Debug.LogError("FriendManager.instance.myData.raidPlayInfo is null");
                    }
                }
                break;
            case GameMode.Defence:
                // Defence difficulty is the last decimal digit plus one, so stage 123 gives 4;
                // EventDescent above uses the digit without the +1.
                int defenceDiff = (SharedData.stageIndex % 10) + 1;
                Append("PlayMode", (int)SCENE_LOGIC_MODE.EVENT_DEFENCE);
                Append("Difficulty", defenceDiff);
                break;
            case GameMode.Crack:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.CRACK);
                    Append("Difficulty", SharedData.GetStageDifficulty());
                    // The current stone count is clamped at 0, and the before value is rebuilt by
                    // adding back the entry cost, which depends on whether the stage lies in the
                    // second crack region; with 8 stones and a cost of 2, MyCrackStone_Bef is 10.
                    int crackStoneQty = Mathf.Max(FriendManager.instance.myData.GetMaterialQty(EnchantMaterialMainType.eMMT_CRACK_STONE, EnchantMaterialSubType.eMST_CRACK_STONE), 0);
                    int costCrackStone = 0;
                    if (CommonUtil.GetRegion(SharedData.stageIndex) == StageRegion.CRACK_SECOND)
                    {
                        costCrackStone = CommonData.CrackNormalDungeonDefaultCost;
                    }
                    else
                    {
                        costCrackStone = CommonData.CrackDungeonDefaultCost;
                    }
                    Append("UseCrackStone", costCrackStone);
                    Append("MyCrackStone", crackStoneQty);
                    Append("MyCrackStone_Bef", crackStoneQty + costCrackStone);

                    StringBuilder builder = new StringBuilder(32);
                    // Written as "flag-blessCount", where the flag is 1 when the crack bless buff
                    // is active and 0 otherwise.
                    builder.AppendFormat("{0}-{1}", SharedData.crackBlessBuff ? 1:0, FriendManager.instance.myData.crackBlessCount);
                    Append("UseCrackBless", builder.ToString());
                }
                break;
            case GameMode.Ordeal:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.ORDEAL);
                }
                break;
            case GameMode.CHANCELAND:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.CHANCE_LAND);
                }
                break;
            case GameMode.GUILD_RAID:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD_RAID);
                }
                break;
            default:
                return;
        }


        string items = string.Empty;
        // Checks one-shot item types 1 through 3 and lists the active ones with commas, so types 1
        // and 3 give "1,3"; when none are active the value written is "0".
        for (int i = 1; i < 4; ++i)
        {
            if (SharedData.CheckItemInfo((ONESHOT_ITEM_TYPE)i))
            {
                if (items.Length != 0) { items += ","; }
                items += i.ToString();
            }
        }

        if (string.IsNullOrEmpty(items))
        {
            items = "0";
        }
        Append("DungeonId", SharedData.stageIndex);
        Append("UseItems", items);
        Append("GameKey", SharedData.gameKey);
        Append("UsePVPLife", round);
        Append("MyPVPLife", FriendManager.instance.myData.pvp_life);

        Append("FUSN", fusn);

        // Cash, coin and life report spends only, friend points report both gains and spends, and
        // mileage reports gains only.
        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE | MONEY_MASK.GET, MONEY_MASK.USE, MONEY_MASK.GET);
        
        Send();
    }

    /// <summary>
    /// Builds the 2-2 record when a game ends. The first switch adds mode and result fields and
    /// returns without Send for unlisted modes; the second part logs each party slot's stats and
    /// equipment, the pets and a Refine list for training characters; the tail adds play time,
    /// drops and currency changes. win, rating, winSt and usn are read only in PvP, and a_gameClear
    /// only in temple and raid modes.
    /// </summary>
    public static void GameEnd(int getCharId, int getEquipId, string dropItemText = "", int win = 1, int rating = 0, int winSt = 0, long usn = 0, int a_gameClear = 0)
    {
        Ready(2, 2);

        Append("Now", Now());

        int round = 0;
        // Stays 0 unless the 3-vs-1 guild battle branch sets it; written below as GetPoint.
        long pickupPoint = 0;
        string items = string.Empty;
        switch (SharedData.GetGameMode())
        {
            case GameMode.Stage:
            case GameMode.Hell:
            case GameMode.Frontier:
            case GameMode.DespairWorld:
            case GameMode.Heaven:
            case GameMode.Orient:
            case GameMode.EventDungeon:
            case GameMode.Borderline:
            case GameMode.LiPin:
            case GameMode.Chaos:
                {
                    if (SharedData.IsDailyStage())
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.DAILY);
                    }
                    else
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.NORMAL);
                    }
                    // The char literals take the long Append overload, so Result holds the
                    // character code: 83 for 'S' or 70 for 'F'.
                    Append("Result", LevelScoreData.instance.isCleared ? 'S' : 'F');
                    Append("Difficulty", SharedData.GetStageDifficulty());
                    Append("UseBonus", SharedData.AdvBoostCnt);
                    // Remaining bonus is the maximum minus the count used, e.g. 3 of 5 used gives
                    // MyBonus 2.
                    Append("MyBonus", SharedData.AdvBoostMaxCnt - SharedData.AdvBoostCnt);
                }
                break; 
                
            case GameMode.EventDescent:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.NORMAL);
                    Append("Result", LevelScoreData.instance.isCleared ? 'S' : 'F');
                    Append("Difficulty", SharedData.stageIndex % 10);
                }
                break;           
            case GameMode.Crack:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.CRACK);
                    Append("Result", LevelScoreData.instance.isCleared ? 'S' : 'F');
                    Append("Difficulty", SharedData.GetStageDifficulty());
                }
                break;
            case GameMode.PvP:
                {
                    if (SharedData.pvpMode == PVP_Mode.None)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.PVP);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Friend)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.FRIEND);
                    }
                     else if (SharedData.pvpMode == PVP_Mode.Guild)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.GrandArena)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GRAND_ARENA);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD_3VS1);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD_OCCUPATION);
                        Append("MyOccContributePnt", SharedData._contribution);
                    }
                    else if (SharedData.pvpMode == PVP_Mode.Guild_Friend)
                    {
                        Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD_FRIEND);
                    }
                    // win 1 is written as 'W', 2 as 'L' and any other value as 'D', each as its
                    // character code through the long overload.
                    if (win == 1)
                    {
                        Append("Result", 'W');
                    }
                    else if (win == 2)
                    {
                        Append("Result", 'L');
                    }
                    else
                    {
                        Append("Result", 'D');
                    }

                    Append("League", CommonUtil.SyncPvPLeagueGradeToServer());
                    Append("Rating", rating);
                    Append("WinSt", winSt);

                    // The friend's user serial is written only for friend and guild-friend
                    // battles.
                    if (SharedData.pvpMode == PVP_Mode.Friend
                        || SharedData.pvpMode == PVP_Mode.Guild_Friend)
                    {
                        Append("Friend", usn);
                  }
                    else if (SharedData.pvpMode == PVP_Mode.Guild_3vs1)
                    {
                        // GetPoint becomes nonzero only in 3-vs-1 guild battles, where it carries
                        // the level's base score.
                        pickupPoint = LevelScoreData.instance.baseScore;
                    }
                }
                break;
            case GameMode.UnderTemple:
                Append("PlayMode", (int)SCENE_LOGIC_MODE.BASEMENT);
                // FirstSucc carries the caller's a_gameClear value unchanged.
                Append("FirstSucc", a_gameClear);
                Append("Result", LevelScoreData.instance.isCleared ? 'S' : 'F');
                break;
            case GameMode.AWRaid:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.AWRAID);
                    Append("RaidGameClear", a_gameClear);
                }
                break;
            case GameMode.BossRaid:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.AWRAID);
                    Append("RaidGameClear", a_gameClear);
                }
                break;
            case GameMode.Defence:
                int defenceDiff = (SharedData.stageIndex % 10) + 1;
                Append("PlayMode", (int)SCENE_LOGIC_MODE.EVENT_DEFENCE);
                Append("Difficulty", defenceDiff);
                if (SharedData.IsEventDefence())
                {
                    // Remaining event plays are the limit minus plays made, written only when the
                    // defence stage is an event one.
                    Append("MyEventLife", FriendManager.instance.myData.event_play_limit - FriendManager.instance.myData.event_play_cnt);
                }
                break;
            case GameMode.Ordeal:
                {
                    Append("Result", LevelScoreData.instance.isCleared ? 'S' : 'F');
                    StringBuilder sb = new StringBuilder();
                    // Ordeal sets the round written in the tail, and each ordeal value is appended
                    // with a leading dash, so values 4 and 9 give "-4-9".
                    round = SharedData.ordeal_NowRound;
                    for (int i = 0; i < SharedData.ordealData.Count; i++)
                    {
                        sb.AppendFormat("-{0}", SharedData.ordealData[i].get());
                    }
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.ORDEAL);
                    Append("Ordeal", sb.ToString());
                    Append("DungeonId", SharedData.stageIndex);
                }
                break;
            case GameMode.CHANCELAND:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.CHANCE_LAND);
                    Append("Result", LevelScoreData.instance.isCleared ? 'S' : 'F');
                }
                break;
            case GameMode.GUILD_RAID:
                {
                    Append("PlayMode", (int)SCENE_LOGIC_MODE.GUILD_RAID);
                    Append("RaidGameClear", a_gameClear);
                    Append("GetGuildRaidPnt", GuildRaidDataManager.instance.getScore);
                }
                break;
            default:
                return;
        }

        var _gameMode = SharedData.GetGameMode();
        if (_gameMode == GameMode.PvP)
        {
            // Ranked PvP resolves characters and pets from the player's own data by serial; the
            // other PvP branches below resolve them from arena, occupation or in-game data
            // instead.
            if (SharedData.pvpMode == PVP_Mode.None)
            {
                CharacterData cd = null;
                var slotlist = SharedData.GetMyPvPSlotList();
                var ailogList = SharedData.GetAILogDataList();
                StringBuilder sb = new StringBuilder();
                // Slots are numbered from 1 by position, so an empty slot (serial 0 or below)
                // leaves a gap in the indexed keys rather than shifting later slots down.
                for (int i = 0; i < slotlist.Count; i++)
                {
                    long csn = slotlist[i].get();
                    if (csn > 0)
                    {
                        cd = FriendManager.instance.GetMyCharacterData(csn);
                        // Stats come from the AI log entry whose serial matches; without such an
                        // entry, hp, atk and def are written as 0.
                        var logData = ailogList.Find(x => x._csn.get() == csn);                        
                        if (cd != null)
                        {
                            long hp = 0;
                            int atk = 0;
                            int def = 0;

                            if(logData != null)
                            {
                                hp = logData._maxHP.get();
                                atk = logData._atk.get();
                                def = logData._def.get();
                            }

                            int index = i + 1;
                            AppendCharacterData(index, cd, hp, atk, def);
                            if (cd.isTrainingCharacter)
                            {
                                if (sb.Length > 0) { sb.Append(","); }
                                // One Refine entry "slot-weapon-armor-necklace-ring-orb" with item
                                // ids, added only for training characters.
                                sb.AppendFormat("{0}-{1}-{2}-{3}-{4}-{5}", index, cd.weapon_item_id, cd.armor_item_id, cd.necklace_item_id, cd.ring_item_id, cd.orb_item_id);
                            }
                        }
                    }
                }

                // Any written entry is longer than two characters, so Refine appears whenever at
                // least one training character was found.
                if (sb.Length > 2)
                {
                    Append("Refine", sb.ToString());
                }
                
                var petslotlist = SharedData.GetMyPetPvPSlotList();
                PetData pd = null;
                for (int i = 0; i < petslotlist.Count; i++)
                {
                    long psn = petslotlist[i].get();
                    if (psn > 0)
                    {
                        pd = FriendManager.instance.GetMyPetData(psn);
                        // Empty pet slots still write a zeroed key set through AppendPetData,
                        // keeping pet indexes aligned with slot positions.
                        AppendPetData(i + 1, pd);
                    }
                    else
                    {
                        AppendPetData(i + 1, null);
                    }
                }                
            }
            else if (SharedData.pvpMode == PVP_Mode.GrandArena)
            {
                CharacterData cd = null;
                StringBuilder sb = new StringBuilder();
                // Arena slots come from fixed-length arrays, and characters are resolved from
                // in-game data rather than the player's own list.
                for (int i = 0; i < SharedData.myArenaSlot.Length; i++)
                {
                    long csn = SharedData.myArenaSlot[i].get();
                    if (csn > 0)
                    {
                        cd = SharedData.GetInGameCharacter(csn);
                        if (cd != null)
                        {
                            long hp = 0;
                            int atk = 0;
                            int def = 0;

                            // The AI log list is fetched again for each occupied slot in this
                            // branch.
                            List<PVPAILogData> ailogList = SharedData.GetAILogDataList();
                            var logData = ailogList.Find(x => x._csn.get() == csn);
                            if (logData != null)
                            {
                                hp = logData._maxHP.get();
                                atk = logData._atk.get();
                                def = logData._def.get();
                            }

                            int index = i + 1;
                            AppendCharacterData(index, cd, hp, atk, def);
                            if (cd.isTrainingCharacter)
                            {
                                if (sb.Length > 0) { sb.Append(","); }
                                sb.AppendFormat("{0}-{1}-{2}-{3}-{4}-{5}", index, cd.weapon_item_id, cd.armor_item_id, cd.necklace_item_id, cd.ring_item_id, cd.orb_item_id);
                            }
                        }
                    }
                }

                if (sb.Length > 2)
                {
                    Append("Refine", sb.ToString());
                }

                for (int i = 0; i < SharedData.myArenaPetSlot.Length; i++)
                {
                    long psn = SharedData.myArenaPetSlot[i].get();
                    // Every arena pet slot is passed straight through without a serial check.
                    AppendPetData(i + 1, SharedData.GetInGamePet(psn));
                }
            }
            else if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
            {
                CharacterData cd = null;
                var slotlist = SharedData.GetMyPvPSlotList();
                var ailogList = SharedData.GetAILogDataList();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < slotlist.Count; i++)
                {
                    long csn = slotlist[i].get();
                    if (csn > 0)
                    {
                        // Occupation battles resolve characters from the guild occupation member
                        // data.
                        cd = SharedData.GetMyGuildOccupyMember(csn);
                        var logData = ailogList.Find(x => x._csn.get() == csn);
                        if (cd != null)
                        {
                            long hp = 0;
                            int atk = 0;
                            int def = 0;

                            if (logData != null)
                            {
                                hp = logData._maxHP.get();
                                atk = logData._atk.get();
                                def = logData._def.get();
                            }

                            int index = i + 1;
                            AppendCharacterData(index, cd, hp, atk, def);
                            if (cd.isTrainingCharacter)
                            {
                                if (sb.Length > 0) { sb.Append(","); }
                                sb.AppendFormat("{0}-{1}-{2}-{3}-{4}-{5}", index, cd.weapon_item_id, cd.armor_item_id, cd.necklace_item_id, cd.ring_item_id, cd.orb_item_id);
                            }
                        }
                    }
                }

                if (sb.Length > 2)
                {
                    Append("Refine", sb.ToString());
                }

                // Occupation battles log a single pet under index 1.
                AppendPetData(1, SharedData.m_BattleFieldMyPet);
            }
            else
            {
                CharacterData cd = null;
                var slotlist = SharedData.GetMyPvPSlotList();
                var ailogList = SharedData.GetAILogDataList();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < slotlist.Count; i++)
                {
                    long csn = slotlist[i].get();
                    if (csn > 0)
                    {
                        // Remaining PvP sub-modes resolve characters and pets from in-game data.
                        cd = SharedData.GetInGameCharacter(csn);
                        var logData = ailogList.Find(x => x._csn.get() == csn);
                        if (cd != null)
                        {
                            long hp = 0;
                            int atk = 0;
                            int def = 0;

                            if (logData != null)
                            {
                                hp = logData._maxHP.get();
                                atk = logData._atk.get();
                                def = logData._def.get();
                            }

                            int index = i + 1;
                            AppendCharacterData(index, cd, hp, atk, def);
                            if (cd.isTrainingCharacter)
                            {
                                if (sb.Length > 0) { sb.Append(","); }
                                sb.AppendFormat("{0}-{1}-{2}-{3}-{4}-{5}", index, cd.weapon_item_id, cd.armor_item_id, cd.necklace_item_id, cd.ring_item_id, cd.orb_item_id);
                            }
                        }
                    }
                }

                if (sb.Length > 2)
                {
                    Append("Refine", sb.ToString());
                }

                var petslotlist = SharedData.GetMyPetPvPSlotList();
                PetData pd = null;
                for (int i = 0; i < petslotlist.Count; i++)
                {
                    long psn = petslotlist[i].get();
                    if (psn > 0)
                    {
                        pd = SharedData.GetInGamePet(psn);
                        AppendPetData(i + 1, pd);
                    }
                    else
                    {
                        AppendPetData(i + 1, null);
                    }
                }
            }
        }
        else if (_gameMode == GameMode.BossRaid || _gameMode == GameMode.AWRaid)
        {
            // For raids, the awakened raid reads the PvP AI list and the boss raid the player AI
            // list. Buffs are cleared on each AI before its status is read, and the logged hp, atk
            // and def come from that status.
            StringBuilder sb = new StringBuilder();
            List<AI> pList = null;
            if(_gameMode == GameMode.AWRaid)
            {
                pList = LevelManager.instance.GetPvPAIList();
            }
            else
            {
                pList = LevelManager.instance.GetPlayerAIList();
            }

            for (int i = 0; i < pList.Count; i++)
            {
                AI pAI = null;
                CharacterStatus pStatus = null;
                CharacterData cd = null;
                if (null != pList[i])
                {
                    pAI = pList[i];
                    if (null != pAI)
                    {
                        pAI._buffManager.ClearAllBuff(false);

                        pStatus = pAI.status;
                        cd = FriendManager.instance.GetMyCharacterData(pAI.csn);
                    }
                }

                if (cd != null)
                {
                    long hp = 0;
                    int atk = 0;
                    int def = 0;

                    if (pStatus != null)
                    {
                        hp = pStatus.maxhp;
                        atk = pStatus.atk;
                        def = pStatus.def;
                    }

                    int index = i + 1;
                    AppendCharacterData(index, cd, hp, atk, def);
                    if (cd.isTrainingCharacter)
                    {
                        if (sb.Length > 0) { sb.Append(","); }
                        sb.AppendFormat("{0}-{1}-{2}-{3}-{4}-{5}", index, cd.weapon_item_id, cd.armor_item_id, cd.necklace_item_id, cd.ring_item_id, cd.orb_item_id);
                    }
                }
            }
            if (sb.Length > 2)
            {
                Append("Refine", sb.ToString());
            }
            
            // Raids log one pet, looked up by SharedData.myPetCsn.
            AppendPetData(1, FriendManager.instance.GetMyPetData(SharedData.myPetCsn));
        }
        else
        {
            // All other modes log up to three party slots numbered 1 to 3; which AI fills each
            // slot depends on the mode, and the slot number doubles as the key index.
            StringBuilder sb = new StringBuilder();
            int loopCount = 3;

            for (int i = 1; i <= loopCount; i++)
            {
                long csn;
                if (i == 1) { csn = FriendManager.instance.myData.csn; }
                else if (i == 2) { csn = FriendManager.instance.myData.slot2csn; }
                else { csn = FriendManager.instance.myData.slot3csn; }

                AI ai = null;
                CharacterStatus status = null;
                CharacterData cd = null;
                switch (_gameMode)
                {
                    case GameMode.CHANCELAND:
                        {
                            // In dungeon mode slot 1 is the player's own AI and slots 2 and 3 come
                            // from the deck list at index i - 2; otherwise slot i comes from the
                            // player AI list at i - 1, guarded by its count.
                            if (SharedData.IsDungeonMode())
                            {
                                if (i == 1)
                                {
                                    ai = LevelManager.instance.GetMyPlayerAI();
                                }
                                else
                                {
                                    ai = LevelManager.instance.GetDeckPlayerAIList()[i - 2];
                                }

                                if (null != ai)
                                {
                                    ai._buffManager.ClearAllBuff(false);
                                    status = ai.status;
                                    cd = FriendManager.instance.GetMyCharacterData(ai.csn);
                                }
                            }
                            else
                            {
                                List<AI> pList = LevelManager.instance.GetPlayerAIList();
                                if (pList.Count > i - 1 && null != pList[i - 1])
                                {
                                    ai = pList[i - 1];
                                    if (null != ai)
                                    {
                                        ai._buffManager.ClearAllBuff(false);
                                        status = ai.status;
                                        cd = FriendManager.instance.GetMyCharacterData(ai.csn);
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    case GameMode.UnderTemple:
                    case GameMode.EventDescent:
                        // Temple and descent take slot i from the player AI list at i - 1, so a
                        // short list leaves later slots unlogged.
                        List<AI> pList2 = LevelManager.instance.GetPlayerAIList();
                        if (pList2.Count > i - 1 && null != pList2[i - 1])
                        {
                            ai = pList2[i - 1];
                            if (null != ai)
                            {
                                ai._buffManager.ClearAllBuff(false);
                                status = ai.status;
                                cd = FriendManager.instance.GetMyCharacterData(ai.csn);
                            }
                        }
                        break;
                    default:
                        // Default slot mapping: the player's own AI first, then the deck list at
                        // index i - 2.
                        if (i == 1)
                        {
                            ai = LevelManager.instance.GetMyPlayerAI();
                        }
                        else
                        {
                            ai = LevelManager.instance.GetDeckPlayerAIList()[i - 2];
                        }

                        if (null != ai)
                        {
                            ai._buffManager.ClearAllBuff(false);
                            status = ai.status;
                            cd = FriendManager.instance.GetMyCharacterData(ai.csn);
                        }
                        break;
                }                

                if (cd != null)
                {
                    long hp = 0;
                    int atk = 0;
                    int def = 0;

                    // Without a status the three stats are written as 0, matching the other
                    // branches.
                    if (status != null)
                    {
                        hp = status.maxhp;
                        atk = status.atk;
                        def = status.def;
                    }

                    AppendCharacterData(i, cd, hp, atk, def);

                    if (cd.isTrainingCharacter)
                    {
                        if (sb.Length > 0) { sb.Append(","); }
                        sb.AppendFormat("{0}-{1}-{2}-{3}-{4}-{5}", i, cd.weapon_item_id, cd.armor_item_id, cd.necklace_item_id, cd.ring_item_id, cd.orb_item_id);
                    }
                }
            }

            if (sb.Length > 2)
            {
                Append("Refine", sb.ToString());
            }

            // ChanceLand logs its battle deck pet; every other mode here logs the player's current
            // pet.
            if (_gameMode == GameMode.CHANCELAND)
            {
                AppendPetData(1, ChanceLandDataManager.instance.GetBattleDeckPetData());
            }
            else
            {
                AppendPetData(1, FriendManager.instance.GetMyPetData());
            }            
        }
        
        // Same one-shot item scan as GameStart, with "0" when none is active.
        for (int i = 1; i < 4; ++i)
        {
            if (SharedData.CheckItemInfo((ONESHOT_ITEM_TYPE)i))
            {
                if (items.Length != 0) { items += ","; }
                items += i.ToString();
            }
       }

        if (string.IsNullOrEmpty(items))
        {
            items = "0";
        }
        Append("UseItems", items);
        // Elapsed time is rounded to the nearest whole number by Mathf.RoundToInt.
        Append("PlayTime", Mathf.RoundToInt(LevelScoreData.instance.elapsedTime));
        Append("Round", round);
        Append("GetPoint", pickupPoint);
        Append("GameKey", SharedData.gameKey);
        Append("GetCharId", getCharId);
        Append("GetEquipId", getEquipId);
        Append("ContinueCash", SharedData.continue_cash);
        Append("DungeonId", SharedData.stageIndex);
        Append("DropListText", dropItemText);

        // Cash reports gains and spends, coin and mileage gains only, friend points and life are
        // hidden; PrintGuild then adds ruby gains only.
        LogFlowMoney.Print(MONEY_MASK.USE | MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        LogFlowMoney.PrintGuild(MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    /// <summary>
    /// Builds the 2-3 record per survival round: the three slot serials with their characters and
    /// levels, the round, play time and projected score and coin. A missing slot character writes 0
    /// for both id and level.
    /// </summary>
    public static void SurvivalRoundEnd()
    {
        Ready(2, 3);

        // The projected point total is base plus bonus score, e.g. 1200 and 300 give 1500.
        long baseScore = LevelScoreData.instance.baseScore + LevelScoreData.instance.bonusScore;

        int round = LevelRoundData.instance.GetCurrentRound();
        CharacterData cd1 = FriendManager.instance.GetMyCharacterDataBySlotIndex(1);
        CharacterData cd2 = FriendManager.instance.GetMyCharacterDataBySlotIndex(2);
        CharacterData cd3 = FriendManager.instance.GetMyCharacterDataBySlotIndex(3);
        Append("Now", Now());
        Append("CSN", FriendManager.instance.myData.csn);
        Append("CSN2", FriendManager.instance.myData.slot2csn);
        Append("CSN3", FriendManager.instance.myData.slot3csn);
        Append("CharacterIdx1", cd1 != null ? cd1.character : 0);
        Append("CharacterIdx2", cd2 != null ? cd2.character : 0);
        Append("CharacterIdx3", cd3 != null ? cd3.character : 0);
        Append("Lv1", cd1 != null ? cd1.level : 0);
        Append("Lv2", cd2 != null ? cd2.level : 0);
        Append("Lv3", cd3 != null ? cd3.level : 0);
        Append("Round", round);
        Append("PlayTime", Mathf.RoundToInt(LevelScoreData.instance.elapsedTime));
        Append("TotalPresumePoint", baseScore);
        Append("TotalPresumeCoin", LevelScoreData.instance.coin);

        Send();
    }

    /// <summary>
    /// Character purchase. csn and character are parallel lists read by the same index, so
    /// character needs at least as many entries as csn; each pair becomes "sn-ctype-grade" with the
    /// grade looked up by character id. Cash, coin and friend point spends and mileage gains are
    /// printed.
    /// </summary>
    public static void BuyChar(List<long> csn, List<int> character, int buyType)
    {
        Ready(3, 1);

        Append("Now", Now());
        Append("BuyType", buyType);

        StringBuilder sb = new StringBuilder();
        bool first = true;
        for (int i = 0; i < csn.Count; ++i)
        {
            if (first == false) { sb.Append(","); }
            else { first = false; }
            sb.Append(GetCharacterListString(csn[i], character[i], CharacterDataManager.GetCharacterGrade(character[i])));
        }
        Append("CharacterList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Pet purchase. petSN and petID are parallel lists, and each pet becomes "sn-id-grade-rarity"
    /// with grade and rarity looked up by id. The money print matches BuyChar.
    /// </summary>
    public static void BuyPet(List<long> petSN, List<int> petID, int buyType)
    {
        Ready(3, 20);

        Append("Now", Now());
        Append("BuyType", buyType);

        StringBuilder sb = new StringBuilder();
        bool first = true;
        for (int i = 0; i < petSN.Count; ++i)
        {
            if (first == false) { sb.Append(","); }
            else { first = false; }
            int grade = CharacterDataManager.GetCharacterGrade(petID[i]);
            int rarity = CharacterDataManager.GetPetData(petID[i]).rare_grade;
            sb.Append(GetPetListString(petSN[i], petID[i], grade, rarity));
        }
        Append("PetList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Item purchase. isn and item_id are parallel lists, and each item becomes "sn-id-grade" with
    /// the grade taken from the equipment table.
    /// </summary>
    public static void BuyItem(List<long> isn, List<int> item_id)
    {
        Ready(3, 2);

        Append("Now", Now());

        StringBuilder sb = new StringBuilder();
        bool first = true;
        for (int i = 0; i < isn.Count; ++i)
        {
            if (first == false) { sb.Append(","); }
            else { first = false; }
            sb.Append(GetItemListString(isn[i], item_id[i], (int)EquipDataManager.GetEquipData(item_id[i]).grade));
        }
        Append("ItemList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Booster purchase with the added time; cash, coin and friend point spends and mileage gains.
    /// </summary>
    public static void BuyBooster(int addTime)
    {
        Ready(3, 3);

        Append("Now", Now());
        Append("AddTime", addTime);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Coin purchase; coin reports a gain while cash and friend points report spends, plus mileage
    /// gains.
    /// </summary>
    public static void BuyCoin(int id)
    {
        Ready(3, 4);

        Append("Now", Now());

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.GET, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Life purchase; cash, coin and friend point spends, life and mileage gains.
    /// </summary>
    public static void BuyLife(int id, int lifeAmount)
    {
        Ready(3, 5);

        Append("Now", Now());

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.GET, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Store purchase record with item serials, billing code, prices and transaction ids; StoreId
    /// is written as 1 and every currency reports gains only.
    /// </summary>
    public static void PurchaseBillingItem(int price, ITEM_PRICE_TYPE priceType, string transactionId, string marketTID, int sn, int extraSn, string billing_code, int tablePrice)
    {
        Ready(3, 6);

        Append("Now", Now());
        Append("ItemSn", sn);
        Append("ExtraSn", extraSn);
        Append("BillingCode", billing_code);
        Append("Price", price);
        Append("PriceType", (int)priceType);
        Append("StoreId", 1);
        Append("TID", transactionId);
        Append("MarketTID", marketTID);
        Append("TablePrice", tablePrice);

        LogFlowMoney.Print(MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Cash gift with the receiving friend's serial and transaction ids; StoreId is written as 1
    /// and every currency reports gains only.
    /// </summary>
    public static void GiftCash(long fusn, int getcash, int price, string transactionId, string marketTID)
    {
        Ready(3, 7);

        Append("Now", Now());
        Append("FUSN", fusn);
        Append("GiftCash", getcash);
        Append("Price", price);
        Append("StoreId", 1);
        Append("TID", transactionId);
        Append("MarketTID", marketTID);

        LogFlowMoney.Print(MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Cancelled purchase: error code, transaction id and log type, with no currency print.
    /// </summary>
    public static void BuyCancel(int error, string transactionId, PURCHASE_LOG_TYPE logType)
    {
        Ready(3, 8);

        Append("Now", Now());
        Append("StoreId", 1);
        Append("ErrorCode", error);
        Append("TID", transactionId);
        Append("LogType", (int)logType);

        Send();
    }

    /// <summary>
    /// VIP item purchase; cash spend and mileage gain.
    /// </summary>
    public static void BuyVipItem(int item_id)
    {
        Ready(3, 9);

        Append("Now", Now());
        Append("GetItemIdx", item_id);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Cheer gift purchase with one reward tuple and no currency print.
    /// </summary>
    public static void BuyGiftForCheer(int giftID, REWARD_TYPE rewardItemType, int rewardItemID, int rewardItemAmount)
    {
        Ready(3, 10);

        Append("Now", Now());
        Append("ShopItemType", giftID);
        Append("RewardList", GetItemRewardString(rewardItemType, rewardItemID, rewardItemAmount));

        Send();
    }

    /// <summary>
    /// Nickname ticket purchase; cash spend and mileage gain.
    /// </summary>
    public static void BuyChangeNickNameTicket()
    {
        Ready(3, 11);

        Append("Now", Now());

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    /// <summary>
    /// Max life extension; cash spend and mileage gain.
    /// </summary>
    public static void BuyExtendMaxLife()
    {
        Ready(3, 12);

        Append("Now", Now());

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    /// <summary>
    /// Shop purchase. Raid points used equal the price only when the price type is RAID and 0
    /// otherwise. Cash, coin, friend point and life spends and mileage gains are printed, then ruby
    /// and guild ruby spends.
    /// </summary>
    public static void BuyCommonItem(int itemSn, int price, ITEM_PRICE_TYPE priceType, int itemType)
    {
        int raidpoint = 0;
        if (priceType == ITEM_PRICE_TYPE.RAID)
        {
            raidpoint = price;
        }
        Ready(3, 17);
        Append("Now", Now());
        Append("ItemSn", itemSn);
        Append("ShopItemType", itemType);
        Append("UseRaidPoint", raidpoint);
        Append("MyRaidPoint", FriendManager.instance.myData.raid_point);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.GET);
        LogFlowMoney.PrintGuild(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Gacha purchase with one reward tuple; cash spend and mileage gain.
    /// </summary>
    public static void BuyBeyondGacha(int itemSn, REWARD_TYPE type, int value, int cnt)
    {
        Ready(3, 18);
        Append("Now", Now());
        Append("ItemSn", itemSn);
        Append("RewardList", GetItemRewardString(type, value, cnt));

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }
        
    /// <summary>
    /// Mileage shop purchase. Exactly one list is logged, chosen by the first non-null pair in the
    /// order characters, items, pets; when all pairs are null no list key appears. Each pair is
    /// parallel and read by index, and only mileage spending is printed.
    /// </summary>
    public static void BuyMileageItem(int itemSn, List<long> characterSN, List<int> characterID, List<long> itemSN, List<int> itemID, List<long> petSN, List<int> petID)
    {
        Ready(3, 19);

        Append("Now", Now());
        Append("ItemSn", itemSn);

        StringBuilder sb = new StringBuilder();
        if (characterSN != null && characterID != null)
        {
            bool first = true;
            for (int i = 0; i < characterSN.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }
                sb.Append(GetCharacterListString(characterSN[i], characterID[i], CharacterDataManager.GetCharacterGrade(characterID[i])));
            }

            Append("CharacterList", sb.ToString());
        }
        else if (itemSN != null && itemID != null)
        {
            bool first = true;
            for (int i = 0; i < itemSN.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }
                sb.Append(GetItemListString(itemSN[i], itemID[i], (int)EquipDataManager.GetEquipData(itemID[i]).grade));
            }

            Append("ItemList", sb.ToString());
        }
        else if (petSN != null&&petID!=null)
        {
            bool first = true;
            for (int i = 0; i < petSN.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }
                int grade = CharacterDataManager.GetCharacterGrade(petID[i]);
                int rarity = CharacterDataManager.GetPetData(petID[i]).rare_grade;
                sb.Append(GetPetListString(petSN[i], petID[i], grade, rarity));
            }
            Append("PetList", sb.ToString());
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.USE);

        Send();
    }

    /// <summary>
    /// Soulstone variant of the mileage purchase. Null entries are skipped and the comma depends on
    /// how many entries were written, so skipped entries leave no empty positions.
    /// </summary>
    public static void BuyMileageItem(int itemSn, List<SoulStoneItem> list)
    {
        Ready(3, 19);
        Append("Now", Now());
        Append("ItemSn", itemSn);
        
        int index = 0;
        StringBuilder sb = new StringBuilder(128);
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null)
            {
                if (0 < index) { sb.Append(","); }
                sb.Append(GetSoulStoneListString(list[i].ssn, list[i].item_id, list[i].data.grade));
                ++index;
            }
        }

        Append("SoulstoneList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.USE);

        Send();
    }

    /// <summary>
    /// Mission reward. Coin, cash and friend point rewards add no RewardList, since the money print
    /// reports them; every other type adds one reward tuple.
    /// </summary>
    public static void MissionReward(int mission_id, REWARD_TYPE type, int value, int count)
    {
        Ready(4, 1);

        Append("Now", Now());
        Append("MissionIdx", mission_id);
        switch (type)
        {
            case REWARD_TYPE.COIN:
            case REWARD_TYPE.CASH:
            case REWARD_TYPE.FRIENDPOINT:
                break;
            default:
                Append("RewardList", GetItemRewardString(type, value, count));
                break;
        }

        LogFlowMoney.Print(MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// The character id and grade are looked up from the serial and stay 0 when csn is 0 or below
    /// or no character matches; cash gains are printed.
    /// </summary>
    public static void CharHistReward(int theme, long csn)
    {
        int character = 0;
        int grade = 0;

        if (0 < csn)
        {
            CharacterData cd = FriendManager.instance.GetMyCharacterData(csn);
            if (cd != null)
            {
                character = cd.character;
                grade = cd.grade;
            }
        }

        Ready(4, 4);

        Append("Now", Now());
        Append("Theme", theme);
        Append("GetCharacterIdx", character);
        Append("GetCSN", csn);
        Append("GetCharacterGrade", grade);

        LogFlowMoney.Print(MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Weekly league result. At most one reward is written, always as GetRewardType1 and
    /// GetRewardCount1: the first entry whose reward1, or reward2 when reward1 is null, has a type
    /// other than 4 or 2. A null list returns before Send, so no record goes out.
    /// </summary>
    public static void PVPNormalModeReward(SCENE_GAMES_MODE mode, int prevGrade, int nowGrade, int ranking, string percent, List<WWWPacket.BattleReward.uRewards> list)
    {
        Ready(4, 6);

        Append("Now", Now());
        Append("YearWeek", GetYearWeek());
        Append("PrevLeagueGrade", prevGrade);
        Append("NowLeagueGrade", nowGrade);
        Append("Ranking", ranking);
        Append("Percentage", percent);

        if(list == null)
        {
            Debug.Log("Get reward count = 0");
            return ;
        }

        // count is never changed, so the reward keys always end in 1.
        int count = 1;

        for(int i = 0 ; i < list.Count ; ++i)
        {
            // When reward1 is present but excluded, reward2 of that same entry is not examined.
            if ( list[i].reward1 != null)
            {
                if (list[i].reward1.reward_type != 4 && list[i].reward1.reward_type != 2)
                {
                    Append("GetRewardType" + count, list[i].reward1.reward_type);
                    Append("GetRewardCount" + count, list[i].reward1.amount);
                    break;
                }
            }
            else if(list[i].reward2 != null)
            {
                if (list[i].reward2.reward_type != 4 && list[i].reward2.reward_type != 2)
                {
                    Append("GetRewardType" + count, list[i].reward2.reward_type);
                    Append("GetRewardCount" + count, list[i].reward2.amount);
                    break;
                }
            }
        }

        LogFlowMoney.Print(MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Tutorial reward; each list key appears only for a non-empty list, and all three lists use
    /// the marked-serial-id-grade tuple; coin gains are printed.
    /// </summary>
    public static void TutorialReward(TUTORIAL_STEP id, List<SimpleItemData> character = null, List<SimpleItemData> equipment = null, List<SimpleItemData> soulstone = null)
    {
        Ready(4, 11);

        Append("Now", Now());
        Append("TutorialID", (int)id);

        if (character != null && character.Count > 0)
        {
            Append("CharacterList", GetSimpleItemListString(character));
        }
        if (equipment != null && equipment.Count > 0)
        {
            Append("ItemList", GetSimpleItemListString(equipment));
        }
        if (soulstone != null && soulstone.Count > 0)
        {
            Append("SoulstoneList", GetSimpleItemListString(soulstone));
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Equipment history reward; cash figures come from the arguments rather than from
    /// LogFlowMoney.
    /// </summary>
    public static void EquipmentHistoryReward(int a_getcash, int a_mycash, int a_befCash)
    {
        Ready(4, 12);

        Append("Now", Now());
        Append("GetCash", a_getcash);
        Append("MyCash", a_mycash);
        Append("MyCash_Bef", a_befCash);

        Send();
    }

    /// <summary>
    /// Occupation reward; each reward becomes "msg_type-msg_value-qty", joined by commas, and a
    /// null list leaves RewardList out.
    /// </summary>
    public static void OccupationReward(BATTLEFIELD_REWARD_TYPE type, List<BattleFieldRewardData> RewardList, int Ranking, int Percentage, int MyOccVictoryPnt)
    {
        Ready(4, 13);

        Append("Now", Now());
        Append("OccRewardType", (int)type);
        Append("Ranking", Ranking);
        Append("Percentage", Percentage);
        Append("MyOccVictoryPnt", MyOccVictoryPnt);
        if(RewardList != null)
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            for (int i = 0; i < RewardList.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }

                sb.AppendFormat("{0}-{1}-{2}", RewardList[i].msg_type, RewardList[i].msg_value, RewardList[i].qty);
            }
            Append("RewardList", sb.ToString());
        }

        Send();
    }

    /// <summary>
    /// VVIP attendance reward written as one "type-id-qty" tuple.
    /// </summary>
    public static void VvipReward(int attendanceDay, int rewardStep, REWARD_TYPE type, int id, int qty)
    {
        Ready(4, 14);
        Append("Now", Now());
        Append("AttendanceDay", attendanceDay);
        Append("RewardStep", rewardStep);

        var sb = new StringBuilder(32);
        sb.AppendFormat("{0}-{1}-{2}", (int)type, id, qty);
        Append("RewardList", sb.ToString());
        Send();
    }

    /// <summary>
    /// Writes one slot per mission id, with commas even when a reward is missing, so positions stay
    /// aligned with MissionList. For ids [1, 2, 3] where only id 2 has a reward, the result is
    /// ",k-i-v," with k, i and v taken from that reward's Key, Id and Value.
    /// </summary>
    public static void MissionRewardAll(List<int> idList, Dictionary<int, RewardItemData> rewardList)
    {
        Ready(4, 15);

        Append("Now", Now());
        Append("MissionList", GetListString(idList));
        LogFlowMoney.Print(MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        StringBuilder sb = new StringBuilder();

        bool first = true;
        if (idList != null)
        {
            for (int i = 0; i < idList.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }
                if (rewardList != null && rewardList.ContainsKey(idList[i]))
                {
                    RewardItemData data = rewardList[idList[i]];
                    if (data != null)
                    {
                        sb.AppendFormat("{0}-{1}-{2}", data.Key, data.Id, data.Value);
                    }
                }
            }
        }
        Append("RewardList", sb.ToString());

        Send();
    }

    /// <summary>
    /// Daily point fields are written when dailyPnt is not -1, otherwise Ranking when ranking is
    /// not -1, otherwise neither. RewardList is always written, empty for a null list.
    /// </summary>
    public static void GuildRaidReward(int dailyPnt, int isClear, int ranking, int gr_RewardType, List<RewardData> rewardList)
    {
        Ready(4, 16);
        Append("Now", Now());

        if (dailyPnt != -1)
        {
            Append("DailyPnt", dailyPnt);
            Append("IsClear", isClear);
        }
        else if (ranking != -1)
        {
            Append("Ranking", ranking);
        }

        Append("GR_RewardType", gr_RewardType);

        StringBuilder builder = new StringBuilder(64);
        if (rewardList != null)
        {
            for (int i = 0; i < rewardList.Count; ++i)
            {
                if (i != 0) { builder.Append(","); }
                builder.Append(GetItemRewardString(rewardList[i].type, rewardList[i].id, rewardList[i].qty));
            }
        }
        Append("RewardList", builder.ToString());
        Send();
    }

    public static void MissionComplete(int mission_id)
    {
        // Mission completion record with only the mission id.
        Ready(5, 1);
        Append("Now", Now());
        Append("MissionIdx", mission_id);
        Send();
    }

    /// <summary>
    /// Character enchant. Material serials and types are written as plain comma lists, and the
    /// material list, when given, as "id-prev-cur" tuples. Only coin spending is printed.
    /// </summary>
    public static void EnchantChar(long csn, int grade, int level, int ctype, int enchantLv, int enchantPoint, ref List<long> csnList, ref List<int> mctypeList, List<ModifyMaterialData> materialList)
    {
        Ready(6, 1);

        Append("Now", Now());
        Append("CSN", csn);
        Append("Grade", grade);
        Append("Level", level);
        Append("CType", ctype);
        Append("EnchantLv", enchantLv);
        Append("EnchantPt", enchantPoint);
        Append("MaterialCsnList", GetListString(csnList));
        Append("UsedCharList", GetListString(mctypeList));

        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Composition. Used serials and types are written under numbered keys starting at 1, e.g.
    /// UsedCSN1 and UsedCSN2. Retry goes through the long overload as 84 for 'T' or 70 for 'F'.
    /// </summary>
    public static void ComposeChar(int character, long csn, long[] usedCSN, int[] usedChar, bool isRetry)    
    {
        Ready(6, 2);
        Append("Now", Now());

        if (usedCSN != null)
        {
            for (int i = 0; i < usedCSN.Length; i++)
            {
                Append("UsedCSN" + (i + 1), usedCSN[i]);
            }
        }
        
        if (usedChar != null)
        {
            for (int i = 0; i < usedChar.Length; i++)
            {
                Append("UsedCharIdx" + (i + 1), usedChar[i]);
            }
        }

        Append("GetCharacterIdx", character);
        Append("GetCSN", csn);
        Append("GetCharacterGrade", CharacterDataManager.GetCharacterGrade(character));

        Append("Retry", isRetry ? 'T' : 'F');        

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    /// <summary>
    /// Equip change. Item ids for the five slots are looked up from inventory only for nonzero
    /// serials, otherwise 0, and a missing character writes 0 for id and grade.
    /// </summary>
    public static void EquipItem(long csn, long weapon_isn, long armor_isn, long necklace_isn, long ring_isn, long orb_isn, long isn, int item_id)
    {
        CharacterData cd = FriendManager.instance.GetMyCharacterData(csn);

        Ready(6, 4);

        Append("Now", Now());
        Append("CSN", csn);
        Append("CharacterID", cd != null ? cd.character : 0);
        Append("Grade", cd != null ? cd.grade : 0);

        Append("WeaponISN", weapon_isn);
        Append("ArmorISN", armor_isn);
        Append("NecklaceISN", necklace_isn);
        Append("RingISN", ring_isn);
        Append("OrbISN", orb_isn);

        Append("WeaponId", weapon_isn != 0 ? FriendManager.instance.FindInventoryItemId(weapon_isn) : 0);
        Append("ArmorId", armor_isn != 0 ? FriendManager.instance.FindInventoryItemId(armor_isn) : 0);
        Append("NecklaceId", necklace_isn != 0 ? FriendManager.instance.FindInventoryItemId(necklace_isn) : 0);
        Append("RingId", ring_isn != 0 ? FriendManager.instance.FindInventoryItemId(ring_isn) : 0);
        Append("OrbId", orb_isn != 0 ? FriendManager.instance.FindInventoryItemId(orb_isn) : 0);

        Append("ISN", isn);
        Append("ItemIdx", item_id);

        Send();
    }

    /// <summary>
    /// Character sale with coin gain.
    /// </summary>
    public static void SellChar(long csn, int grade, int id)
    {
        Ready(6, 5);

        Append("Now", Now());
        Append("CSN", csn);
        Append("Grade", grade);
        Append("SellCharacterIdx", id);

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void GetChar(long csn, int character)
    {
        Ready(6, 6);

        Append("Now", Now());
        Append("DungeonId", SharedData.stageIndex);
        Append("GetCSN", csn);
        Append("GetCharacterIdx", character);

        // The grade is read from the player's data for this serial.
        Append("GetCharacterGrade", FriendManager.instance.GetMyCharacterData(csn).grade);

        Send();
    }

    /// <summary>
    /// Item drop; the grade comes from the equipment table.
    /// </summary>
    public static void GetItem(long isn, int id)
    {
        Ready(6, 7);

        Append("Now", Now());
        Append("DungeonId", SharedData.stageIndex);
        Append("GetISN", isn);
        Append("GetItemIdx", id);

        Append("GetItemGrade", (int)EquipDataManager.GetEquipData(id).grade);

        Send();
    }

    /// <summary>
    /// Item sale. Each entry becomes "marked serial-id-enchant" in dictionary enumeration order.
    /// The flag starts false and turns true after the first entry, so a comma precedes every later
    /// entry.
    /// </summary>
    public static void SellItem(Dictionary<long, SellInvenData> dictionary)
    {
        StringBuilder sb = new StringBuilder();

        Ready(6, 8);

        Append("Now", Now());

        bool first = false;

        var enumerator = dictionary.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (first) { sb.Append(","); }
            else { first = true; }

            var value = enumerator.Current.Value;
            sb.Append(GetSellDataString(value.isn, value.item_id, value.enchant_lv));
        }

        Append("SellList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Limit break with an optional material list; coin spending is printed.
    /// </summary>
    public static void BreakLimitCharacter(long csn, int ctype, long mcsn, int mctype, int prevLevel, int maxLevel, List<ModifyMaterialData> materialList)
    {
        Ready(6, 11);

        Append("Now", Now());
        Append("CSN", csn);
        Append("GetCharacterIdx", ctype);
        Append("MCSN", mcsn);
        Append("PrevLevel", prevLevel);
        Append("MaxLevel", maxLevel);
        Append("UsedCharIdx", mctype);
                
        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Fusion, using the same numbered keys as ComposeChar but without the resulting grade; cash
    /// spend and mileage gain.
    /// </summary>
    public static void FusionCharacter(long csn, int character, long[] usedCSN, int[] usedChar, bool isRetry)
    {
        Ready(6, 12);
        Append("Now", Now());

        if (usedCSN != null)
        {
            for (int i = 0; i < usedCSN.Length; i++)
            {
                Append("UsedCSN" + (i + 1), usedCSN[i]);
            }
        }

        if (usedChar != null)
        {
            for (int i = 0; i < usedChar.Length; i++)
            {
                Append("UsedCharIdx" + (i + 1), usedChar[i]);
            }
        }

        Append("GetCharacterIdx", character);
        Append("GetCSN", csn);

        Append("Retry", isRetry ? 'T' : 'F');

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    /// <summary>
    /// Character exchange with source and result serials and types; cash spend.
    /// </summary>
    public static void ExchangeCharacter(long src_csn, int src_ctype, long exc_csn, int exc_ctype, EXCHANGE_TYPE type)
    {
        Ready(6, 13);

        Append("Now", Now());
        Append("SrcCSN", src_csn);
        Append("SrcCharacter", src_ctype);
        Append("ExcCSN", exc_csn);
        Append("ExcCharacter", exc_ctype);
        Append("Type", (int)type);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Growth record with levels before and after and no currency print.
    /// </summary>
    public static void GrowthCharacter(long csn, int prevLv, int curLv)
    {
        Ready(6, 14);

        Append("Now", Now());
        Append("CSN", csn);        
        Append("PrevLevel", prevLv);        
        Append("CurLevel", curLv);
        
        Send();
    }    

    /// <summary>
    /// Item chosen from a select ticket; the message serial is written as MSN and the grade comes
    /// from the equipment table.
    /// </summary>
    public static void GetItemBySelectTicket(long isn, int id, long msgId)
    {
        Ready(6, 15);

        Append("Now", Now());
        Append("MSN", msgId);
        Append("GetISN", isn);
        Append("GetItemIdx", id);
        Append("GetItemGrade", (int)EquipDataManager.GetEquipData(id).grade);

        Send();
    }

    /// <summary>
    /// Equipment removal. Powder counts come from the arguments, while the character's five
    /// equipped serials and item ids come from its current data, 0 when the character is not found.
    /// </summary>
    public static void UseEquipOff(long csn, long isn, int item_id, int nowEquipOffCnt, int usePowder, int prevPowder, int curPowder)
    {
        CharacterData cd = FriendManager.instance.GetMyCharacterData(csn);

        Ready(6, 18);

        Append("Now", Now());
        Append("ISN", isn);
        Append("ItemIdx", item_id);
        Append("NowEquipOffCnt", nowEquipOffCnt);        
        Append("UseMysteriousPowder", usePowder);
        Append("MyMysteriousPowder", curPowder);
        Append("MyMysteriousPowder_Bef", prevPowder);

        Append("CSN", csn);
        Append("CharacterID", cd != null ? cd.character : 0);
        Append("WeaponISN", cd != null ? cd.weapon_isn : 0);
        Append("ArmorISN", cd != null ? cd.armor_isn : 0);
        Append("NecklaceISN", cd != null ? cd.necklace_isn : 0);
        Append("RingISN", cd != null ? cd.ring_isn : 0);
        Append("OrbISN", cd != null ? cd.orb_isn : 0);
        Append("WeaponId", cd != null ? cd.weapon_item_id : 0);
        Append("ArmorId", cd != null ? cd.armor_item_id : 0);
        Append("NecklaceId", cd != null ? cd.necklace_item_id : 0);
        Append("RingId", cd != null ? cd.ring_item_id : 0);
        Append("OrbId", cd != null ? cd.orb_item_id : 0);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Experience item use. Returns before Ready when the character is not found, so no record is
    /// started; the counts written afterwards are the player's remaining stock.
    /// </summary>
    public static void UseExperienceUpItem(long csn, int useLowCnt, int useMiddleCnt, int useHighCnt)
    {
        CharacterData cd = FriendManager.instance.GetMyCharacterData(csn);
        if (cd == null )
        {
            Debug.LogError("character data has null.");
            return;
        }

        Ready(6, 19);

        Append("Now", Now());
        Append("CSN", csn);
        Append("Level", cd.level);
        Append("Exp", cd.exp);
        Append("UseLowPortionCnt", useLowCnt);
        Append("UseMiddlePortionCnt", useMiddleCnt);
        Append("UseHighPortionCnt", useHighCnt);
        
        Append("NowLowPortionCnt", FriendManager.instance.myData.expUpLow);
        Append("NowMiddlePortionCnt", FriendManager.instance.myData.expUpMiddle);
        Append("NowHighPortionCnt", FriendManager.instance.myData.expUpHigh);
        
        Send();
    }

    public static void GetEnchantMaterial(int item_idx, int prevCnt, int curCnt)
    {
        // Material gain with counts before and after.
        Ready(6, 20);        

        Append("Now", Now());
        Append("ItemIdx", item_idx);
        Append("PrevCount", prevCnt);
        Append("CurCount", curCnt);

        Send();
    }

    /// <summary>
    /// Material sale; the time is written under the key "New", and coin gains are printed.
    /// </summary>
    public static void SellMaterialItem( int itemID, int itemQty )
    {
        Ready(6, 21);

        Append("New", Now());
        Append("ScrollItemID", itemID);
        Append("ScrollItemQty", itemQty);

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        
        Send();
    }

    /// <summary>
    /// Beyond promotion. The second material triple is written only when mtrlItemID2 is positive,
    /// so the default arguments leave it out.
    /// </summary>
    public static void BeyondCharacter(long csn, int level, int characterID, int prevCharacterID,
                                        int mtrlItemID, int mtrlQty, int prevMtrlQty, 
                                        int mtrlItemID2 = 0, int mtrlQty2 = 0, int prevMtrlQty2 = 0)
    {
        Ready(6, 22);
        Append("Now", Now());
        Append("CSN", csn);
        Append("Level", level);
        Append("GetCharacterIdx", characterID);
        Append("PrevCharacterID", prevCharacterID);

        Append("MaterialId", mtrlItemID);
        Append("MaterialQty", mtrlQty);
        Append("PrevMaterialQty", prevMtrlQty);

        if (mtrlItemID2 > 0)
        {
            Append("MaterialId2", mtrlItemID2);
            Append("MaterialQty2", mtrlQty2);
            Append("PrevMaterialQty2", prevMtrlQty2);
        }
        Send();
    }

    /// <summary>
    /// The material list is iterated without a null check here, so a non-null list is required;
    /// coin spending is printed.
    /// </summary>
    public static void BeyondEquipment(long isn, long del_isn, int item_id, long owner_csn, ref List<ModifyMaterialData> materialList)
    {
        Ready(6, 23);
        Append("Now", Now());
        Append("ISN", isn);
        Append("del_ISN", del_isn);
        Append("ItemIdx", item_id);
        Append("owner_CSN", owner_csn);

        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseMaterialList", sb.ToString());
        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Decomposed items and resulting materials are built in one StringBuilder that is cleared
    /// between the two lists; both lists must be non-null.
    /// </summary>
    public static void EquipmentDecompose(ref List<DecomposeLogData> list, ref List<ModifyMaterialData> modfiyMaterialDataList)
    {
        Ready(6, 24);
        Append("Now", Now());

        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<DecomposeLogData>(ref list, ref sb, (arg) => { return GetSellDataString(arg.isn, arg.item_id, arg.enchant_lv); });
        Append("DecomposedList", sb.ToString());
                
        sb.Remove(0, sb.Length);
        ParseJsonArray<ModifyMaterialData>(ref modfiyMaterialDataList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("MaterialList", sb.ToString());

        Send();
    }

    /// <summary>
    /// Orb slot unlock with coin spending.
    /// </summary>
    public static void UnlockOrbSlot(long csn, int characterID)
    {
        Ready(6, 25);
        Append("Now", Now());
        Append("CSN", csn);
        Append("CharacterID", characterID);

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Equipment evolution with the old and new item ids; coin spending.
    /// </summary>
    public static void EvolveEquipment(long isn, long del_isn, int item_id, int getItemIdx, long owner_csn, ref List<ModifyMaterialData> materialList)
    {
        Ready(6, 27);
        Append("Now", Now());
        Append("ISN", isn);
        Append("del_ISN", del_isn);
        Append("Itemidx", item_id);
        Append("Getitemidx", getItemIdx);
        Append("owner_CSN", owner_csn);

        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseMaterialList", sb.ToString());
        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Joins each enchant step's status with commas, e.g. statuses 1, 0 and 1 give "1,0,1", and
    /// forwards to the full overload with both experience values set to 0.
    /// </summary>
    public static void NewEnchantEquipment(long isn, int item_id, int pre_enchant_lv, int enchant_lv, int enchant_type, List<WWWPacket.EnchantEquipContinuous.EnchantLogs> success, ref List<ModifyMaterialData> materialList)
    {
        string sucLog = string.Empty;
        for (int i = 0; i < success.Count; ++i)
        {
            sucLog += success[i].status;
            if (i < success.Count-1)
                sucLog += ",";
        }
        NewEnchantEquipment(isn, item_id, pre_enchant_lv, enchant_lv, enchant_type, sucLog, 0, 0, ref materialList);
    }

    /// <summary>
    /// Equipment enchant; the history text is written exactly as given.
    /// </summary>
    public static void NewEnchantEquipment(long isn, int item_id, int pre_enchant_lv, int enchant_lv, int enchant_type, string success, int prevExp, int curExp, ref List<ModifyMaterialData> materialList)
    {
        Ready(6, 28);

        Append("Now", Now());
        Append("ISN", isn);
        Append("EquipIdx", item_id);
        Append("PrevEnchant_lv", pre_enchant_lv);
        Append("Enchant_lv", enchant_lv);
        Append("Enchant_Type", enchant_type);
        Append("Enchant_History", success);
        Append("Equip_Exp", curExp);
        Append("PrevEquip_Exp", prevExp);

        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseMaterialList", sb.ToString());
        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// IsSuccess is written via bool.ToString as "True" or "False".
    /// </summary>
    public static void EnchantBeyondChar(long csn, int ctype, ref List<long> mcsnList, ref List<int> mctypeList, bool isSuccess, int prevEnchantLv, int curEnchantLv, ModifyMaterialData enchantMaterialData)
    {
        Ready(6, 29);

        Append("Now", Now());
        Append("CSN", csn);
        Append("CharIdx", ctype);
        Append("MaterialCsnList", GetListString(mcsnList));
        Append("UsedCharList", GetListString(mctypeList));
        Append("IsSuccess", isSuccess.ToString());
        Append("PrevEnchantLevel", prevEnchantLv);
        Append("EnchantLevel", curEnchantLv);
        if (enchantMaterialData != null)
        {
            Append("UseMaterialList", GetModityMaterialDataString(enchantMaterialData));
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void FinalSelectCharacter(long csn, int character, EXCHANGE_TYPE type)
    {
        // Final character selection with the exchange type as an integer.
        Ready(6, 30);

        Append("Now", Now());
        Append("GetCSN", csn);
        Append("FinalCharIdx", character);
        Append("Type", (int)type);
        
        Send();
    }

    /// <summary>
    /// Character evolution with material serials, types and optional material tuples; no currency
    /// print.
    /// </summary>
    public static void EvolveCharacter(long csn, int grade, int nowCharacter, int preCharacter, ref List<long> csns, ref List<int> mctypeList, List<ModifyMaterialData> materialList)
    {
        Ready(6, 31);

        Append("Now", Now());
        Append("CSN", csn);
        Append("Grade", grade);
        Append("GetCharacterIdx", nowCharacter);
        Append("PrevCharacterID", preCharacter);
        Append("MaterialCsnList", GetListString(csns));
        Append("UsedCharList", GetListString(mctypeList));
        
        if( materialList != null )
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }

        Send();
    }

    /// <summary>
    /// Beyond limit break; material tuples are added only for a non-null list, and coin spending is
    /// printed.
    /// </summary>
    public static void BreakLimitBeyondCharacter(long csn, int ctype, ref List<long> mcsnList, ref List<int> mctypeList, int prevLevel, int maxLevel, List<ModifyMaterialData> materialList)
    {
        Ready(6, 32);

        Append("Now", Now());
        Append("CSN", csn);
        Append("MaterialCsnList", GetListString(mcsnList));
        Append("PrevLevel", prevLevel);
        Append("MaxLevel", maxLevel);
        Append("GetCharacterIdx", ctype);

        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }

        Append("UsedCharList", GetListString(mctypeList));

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Current character values are read from a_curChar, previous ones from the arguments, and cash
    /// figures come from the caller.
    /// </summary>
    public static void BeyondDecompose(int a_prevCharID, int a_prevLv, int a_prevEnchantLv, ref CharacterData a_curChar, int a_useCash, int a_myCash, int a_prevMyCash, List<ModifyMaterialData> materialList)
    {
        Ready(6, 33);
            
        Append("Now", Now());
        Append("CSN", a_curChar.csn);
        Append("GetCharacterIdx", a_curChar.character);
        Append("PrevCharacterID", a_prevCharID);
        Append("Grade", a_curChar.grade);
        Append("PrevLevel", a_prevLv);
        Append("NowLevel", a_curChar.level);
        Append("PrevEnchantLevel", a_prevEnchantLv);
        Append("EnchantLevel", a_curChar.enchant_lv);
        Append("WeaponISN", a_curChar.weapon_isn);
        Append("ArmorISN", a_curChar.armor_isn);
        Append("NecklaceISN", a_curChar.necklace_isn);
        Append("RingISN", a_curChar.ring_isn);
        Append("OrbISN", a_curChar.orb_isn);
        Append("UseCash", a_useCash);
        Append("MyCash", a_myCash);
        Append("MyCash_Bef", a_prevMyCash);
                
        if (materialList != null)
        {
            StringBuilder builder = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref builder, (arg) => { return GetModityMaterialDataString(arg); });
            Append("MaterialList", builder.ToString());
        }
                    
        Send();
    }

    public static void SelectCharacterTicket(long msn, long csn, int charIdx, int grade)
    {
        // Character chosen from a select ticket, with the message serial as MSN.
        Ready(6, 34);
        
        Append("Now", Now());
        Append("MSN", msn);
        Append("GetCSN", csn);
        Append("GetCharacterIdx", charIdx);
        Append("GetCharacterGrade", grade);
        
        Send();
    }

    /// <summary>
    /// Auto enchant. Target flags are 1 or 0 from the auto-enchant masks, and ItemBuyType is 1 when
    /// the free auto-enchant timer has run out, otherwise 2.
    /// </summary>
    public static void AutoEnchant( long csn, int grade, int ctype, int enchantLv, ref List<long> csnList, ref List<int> mctypeList )
    {
        Ready(6, 35);

        Append("Now", Now());
        Append("CSN", csn);
        Append("GetCharacterIdx", ctype);
        Append("Grade", grade);
        Append("EnchantLv", enchantLv);
        Append("MaterialCsnList", GetListString(csnList));
        Append("UsedCharList", GetListString(mctypeList));

        Append("EnchantTargetGrade5", FriendManager.instance.CheckAutoEnchantTargetMask(AUTO_ENCHANT_TARGET_OPTION.GRADE_5) ? 1 : 0);
        Append("EnchantTargetGrade6", FriendManager.instance.CheckAutoEnchantTargetMask(AUTO_ENCHANT_TARGET_OPTION.GRADE_6) ? 1 : 0);
        Append("EnchantPercent", FriendManager.instance.myData.autoEnchantData.enchantPercent);
        Append("UsedCharGrade5", FriendManager.instance.GetAutoEnchantMaterialMask(AUTO_ENCHANT_MAT_OPTION.GRADE_5_MAX));
        Append("UsedCharGrade6", FriendManager.instance.GetAutoEnchantMaterialMask(AUTO_ENCHANT_MAT_OPTION.GRADE_6_MAX));
        Append("ItemBuyType", TimerManager.instance.FreeAutoEnchantTimer.IsTimeOver() ? 1 : 2);
        
        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Training progress; MentalLv is derived from character and enchant level.
    /// </summary>
    public static void TrainingProgress(long csn, int character, int enchant_lv, List<long> csnList, List<int> mctypeList )
    {
        Ready(6, 36);

        Append("Now", Now());
        Append("CSN", csn);
        Append("CType", character);
        Append("EnchantLv", enchant_lv);
        Append("MentalLv", CharTrainingDataManager.GetDan(character, enchant_lv));
        Append("UsedCharList", GetListString(mctypeList));
        Append("UsedCsnList", GetListString(csnList));

        Send();
    }

    /// <summary>
    /// Training completion; both current and previous dan values are derived from the respective
    /// enchant levels.
    /// </summary>
    public static void TrainingComplete(long csn, int character, int enchant_lv, int preEnchantLv, List<ModifyMaterialData> materialList)
    {
        Ready(6, 37);

        Append("Now", Now());
        Append("CSN", csn);
        Append("CType", character);
        Append("EnchantLv", enchant_lv);
        Append("MentalLv", CharTrainingDataManager.GetDan(character, enchant_lv));
        Append("PrevEnchantLv", preEnchantLv);
        Append("PrevMentalLv", CharTrainingDataManager.GetDan(character, preEnchantLv));

        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);


        Send();
    }

    /// <summary>
    /// Character storage. isStore selects the Store or Get key names, and each writes the character
    /// ids and the serials as two comma lists in the same order; a null list writes neither key.
    /// </summary>
    public static void UseCharStorage(List<CharacterData> character, bool isStore = true)
    {
        StringBuilder builder = new StringBuilder();
        Ready(6, 42);
        Append("Now", Now());

        if (isStore)
        {
            if (character != null)
            {
                // Clearing at the start of each list lets one StringBuilder serve all four lists.
                builder.Remove(0, builder.Length);
                for (int i = 0; i < character.Count; ++i)
                {
                    builder.Append(character[i].character);
                    if (character.Count - 1 != i) { builder.Append(","); }
                }
                Append("StoreCharList", builder.ToString());
            }

            if (character != null)
            {
                builder.Remove(0, builder.Length);
                for (int i = 0; i < character.Count; ++i)
                {
                    builder.Append(character[i].csn);
                    if (character.Count - 1 != i) { builder.Append(","); }
                }
                Append("StoreCsnList", builder.ToString());
            }
        }
        else if (!isStore)
        {
            if (character != null)
            {
                builder.Remove(0, builder.Length);
                for (int i = 0; i < character.Count; ++i)
                {
                    builder.Append(character[i].character);
                    if (character.Count - 1 != i) { builder.Append(","); }
                }
                Append("GetCharList", builder.ToString());
            }

            if (character != null)
            {
                builder.Remove(0, builder.Length);
                for (int i = 0; i < character.Count; ++i)
                {
                    builder.Append(character[i].csn);
                    if (character.Count - 1 != i) { builder.Append(","); }
                }
                Append("GetCsnList", builder.ToString());
            }
        }
        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    /// <summary>
    /// Equipment storage, laid out like UseCharStorage with item ids and item serials.
    /// </summary>
    public static void UseEquipmentStorage(List<InventoryData> equipment, bool isStore = true)
    {
        StringBuilder builder = new StringBuilder();
        Ready(6, 43);
        Append("Now", Now());

        if (isStore)
        {
            if (equipment != null)
            {
                builder.Remove(0, builder.Length);
                for (int i = 0; i < equipment.Count; ++i)
                {
                    builder.Append(equipment[i].item_id);
                    if (equipment.Count - 1 != i) { builder.Append(","); }
                }
                Append("StoreItemList", builder.ToString());
            }

            if (equipment != null)
            {
                builder.Remove(0, builder.Length);
                for (int i = 0; i < equipment.Count; ++i)
                {
                    builder.Append(equipment[i].isn);
                    if (equipment.Count - 1 != i) { builder.Append(","); }
                }
                Append("StoreIsnList", builder.ToString());
            }
        }
        else if (!isStore)
        {
            if (equipment != null)
            {
                builder.Remove(0, builder.Length);
                for (int i = 0; i < equipment.Count; ++i)
                {
                    builder.Append(equipment[i].item_id);
                    if (equipment.Count - 1 != i) { builder.Append(","); }
                }
                Append("GetItemList", builder.ToString());
            }

            if (equipment != null)
            {
                builder.Remove(0, builder.Length);
                for (int i = 0; i < equipment.Count; ++i)
                {
                    builder.Append(equipment[i].isn);
                    if (equipment.Count - 1 != i) { builder.Append(","); }
                }
                Append("GetIsnList", builder.ToString());
            }
        }
        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    public static void GiftFPoint(long fusn)
    {
        // Friend point gift with the friend's serial.
        Ready(7, 1);
        Append("Now", Now());
        Append("FUSN", fusn);
        Append("GiftFPoint", 10);    // 고정값으로 임시 기재

        Send();
    }

    public static void GetPickupFPoint()
    {
        // Picked-up friend points, reported as a friend point gain only.
        Ready(7, 3);
        Append("Now", Now());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// FUserID drops the first character of fUserId, so the argument must be at least one character
    /// long or Substring throws.
    /// </summary>
    public static void InviteFriend(string fUserId)
    {
        Ready(7, 4);
        Append("Now", Now());
        Append("UserID", FriendManager.instance.myData.kakaoUserData.userid);
        Append("FUserID", fUserId.Substring(1));
        Append("Cnt", FriendManager.instance.myData.invite_cnt);

        Send();
    }

    public static void AwakeDormantFriend(string friendKakaoId)
    {
        // Dormant friend record with both user ids.
        Ready(7, 5);
        Append("Now", Now());
        Append("UserID", FriendManager.instance.myData.kakaoUserData.userid);
        Append("FUserID", friendKakaoId);

        Send();
    }

    public static void CreateGuild(int gid)
    {
        // Guild creation with coin spending.
        Ready(8, 1);
        Append("Now", Now());
        Append("Gid", gid);

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void JoinGuild(GuildData data)
    {
        // Guild join; level and id come from the argument, not from the player's current guild
        // data.
        Ready(8, 2);
        Append("Now", Now());
        Append("Level", data.level);
        Append("Gid", data.gid);

        Send();
    }

    public static void LeaveGuild()
    {
        // Guild leave with the guild's current level and id.
        Ready(8, 3);
        Append("Now", Now());
        Append("Level", FriendManager.instance.myData.guildData.level);
        Append("Gid", FriendManager.instance.myData.guildData.gid);

        Send();
    }

    public static void BreakGuild()
    {
        // Guild disband with the guild's current level and id.
        Ready(8, 4);
        Append("Now", Now());
        Append("Level", FriendManager.instance.myData.guildData.level);
        Append("Gid", FriendManager.instance.myData.guildData.gid);

        Send();
    }

    /// <summary>
    /// Building upgrade. Every building writes a level and a before level, but only the building
    /// named by type takes them from level and level_bef; the others repeat their current value in
    /// both. A LAB upgrade from 2 to 3 writes Laboratory_Level 3 and Laboratory_Level_Bef 2 while
    /// the shop pair shows its current level twice.
    /// </summary>
    public static void Guild_ManagementByLevelUp(GUILD_BUILDING_TYPE type, int level_bef, int level)
    {
        Ready(8, 5);
        Append("Now", Now());
        Append("Gid", FriendManager.instance.myData.guildData.gid);
        Append("Management_Level", type == GUILD_BUILDING_TYPE.MANAGEMENT ? level : FriendManager.instance.myData.guildData.level);
        Append("Management_Level_Bef", type == GUILD_BUILDING_TYPE.MANAGEMENT ? level_bef : FriendManager.instance.myData.guildData.level);
        Append("Laboratory_Level", type == GUILD_BUILDING_TYPE.LAB ? level : FriendManager.instance.myData.guildData.laboratory_level);
        Append("Laboratory_Level_Bef", type == GUILD_BUILDING_TYPE.LAB ? level_bef : FriendManager.instance.myData.guildData.laboratory_level);
        Append("Shop_Level", type == GUILD_BUILDING_TYPE.SHOP ? level : FriendManager.instance.myData.guildData.shop_level);
        Append("Shop_Level_Bef", type == GUILD_BUILDING_TYPE.SHOP ? level_bef : FriendManager.instance.myData.guildData.shop_level);
        Append("Monster_Grade", type == GUILD_BUILDING_TYPE.MONSTER ? level : FriendManager.instance.myData.guildData.monster.grade);
        Append("Monster_Grade_Bef", type == GUILD_BUILDING_TYPE.MONSTER ? level_bef : FriendManager.instance.myData.guildData.monster.grade);

        Append("ExchangeType", 4);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        LogFlowMoney.PrintGuild(MONEY_MASK.GET, MONEY_MASK.USE | MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Exchange variant of the same record: all building pairs repeat current values, and
    /// ExchangeType maps input 2 to 1, 4 to 2 and 90 to 3; any other input writes no ExchangeType.
    /// </summary>
    public static void Guild_ManagementByExchange(int input_type)
    {
        Ready(8, 5);
        Append("Now", Now());
        Append("Gid", FriendManager.instance.myData.guildData.gid);
        Append("Management_Level", FriendManager.instance.myData.guildData.level);
        Append("Management_Level_Bef", FriendManager.instance.myData.guildData.level);
        Append("Laboratory_Level", FriendManager.instance.myData.guildData.laboratory_level);
        Append("Laboratory_Level_Bef", FriendManager.instance.myData.guildData.laboratory_level);
        Append("Shop_Level", FriendManager.instance.myData.guildData.shop_level);
        Append("Shop_Level_Bef", FriendManager.instance.myData.guildData.shop_level);
        Append("Monster_Grade", FriendManager.instance.myData.guildData.monster.grade);
        Append("Monster_Grade_Bef", FriendManager.instance.myData.guildData.monster.grade);
        if (input_type == 2) Append("ExchangeType", 1);
        else if (input_type == 4) Append("ExchangeType", 2);
        else if (input_type == 90) Append("ExchangeType", 3);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        LogFlowMoney.PrintGuild(MONEY_MASK.GET, MONEY_MASK.USE | MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET);

        Send();
    }

    /// <summary>
    /// Laboratory skill change, with the full skill list written as "skill-level" pairs in
    /// dictionary order; coin and ruby spends are printed.
    /// </summary>
    public static void Guild_Laboratory(int skill, int level, int level_bef)
    {
        Ready(8, 6);
        Append("Now", Now());
        Append("Gid", FriendManager.instance.myData.guildData.gid);
        Append("Laboratory_Level", FriendManager.instance.myData.guildData.laboratory_level);
        Append("GetLaboratory_Skill_Level", GetGuildLabSkillLevelString(skill, level));
        Append("MyLaboratory_Skill_Level_Bef", GetGuildLabSkillLevelString(skill, level_bef));
        Append("Laboratory_Skill_Level_All", GetGuildLabSkillLevelListString(FriendManager.instance.myData.guildData.laboratory_skills));

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        LogFlowMoney.PrintGuild(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    /// <summary>
    /// Monster fields are written only for guild members, each optional one by its own sentinel:
    /// levelBef above 0, useFoodType above 0, non-null eatList, boxType above -1 and non-null
    /// rewardData.
    /// </summary>
    public static void Guild_Monster(int useFoodType, List<SimpleMoneyData> eatList = null, int levelBef = 0, int boxType = -1, RewardData rewardData = null)
    {
        Ready(8, 7);
        Append("Now", Now());

        GuildData guildData = FriendManager.instance.myData.guildData;
        Append("Gid", guildData.gid);

        if (guildData.hasJoined())
        {
            Append("Monster_Grade", guildData.monster.grade);
            Append("Monster_Level", guildData.monster.level);
            
            if (levelBef > 0)
            {
                Append("Monster_Level_Bef", levelBef);
            }

            if (useFoodType > 0)
            {
                Append("Use_Feed_Buy_Type", useFoodType);
            }

            if (eatList != null)
            {
                Append("FeedTypeList", GetSimpleMoneyListString(eatList));
            }

            if (boxType > -1)
            {
                Append("MonsterRewardType", boxType);
            }

            if (rewardData != null)
            {
                Append("RewardList", GetItemRewardString(rewardData.type, rewardData.id, rewardData.qty));
            }
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        LogFlowMoney.PrintGuild(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Serial and character-id lists are built separately, each adding a comma only once it has
    /// content, so a serial without character data is skipped in the id list. Serials 10, 20 and 30
    /// with 20 unknown give three serials but only two ids.
    /// </summary>
    public static void OccuptionDefenseOrb(List<long> useList, List<long> remainList, int Defense_Orb_Level, int Defense_Orb_Level_Bef)
    {
        Ready(8, 8);
        Append("Now", Now());
        Append("Defense_Orb_Level", Defense_Orb_Level);
        Append("Defense_Orb_Level_Bef", Defense_Orb_Level_Bef);
        StringBuilder sbCSN = new StringBuilder();
        StringBuilder sbID = new StringBuilder();
        for (int i = 0; i < useList.Count; ++i)
        {
            if (0 < sbCSN.Length) { sbCSN.Append(","); }
            if (0 < sbID.Length) { sbID.Append(","); }
            long csn = useList[i];
            sbCSN.Append(csn);
            CharacterData cd = FriendManager.instance.GetMyCharacterData(csn);
            if (cd != null)
            {
                sbID.Append(cd.character);
            }
        }

        Append("UsedCsn", sbCSN.ToString());
        Append("UsedId", sbID.ToString());
        sbCSN.Remove(0, sbCSN.Length);
        sbID.Remove(0, sbID.Length);

        for (int i = 0; i < remainList.Count; ++i)
        {
            if (0 < sbCSN.Length) { sbCSN.Append(","); }
            if (0 < sbID.Length) { sbID.Append(","); }
            long csn = remainList[i];
            sbCSN.Append(csn);
            CharacterData cd = FriendManager.instance.GetMyCharacterData(csn);
            if (cd != null)
            {
                sbID.Append(cd.character);
            }
        }

        Append("RemainCsn", sbCSN.ToString());
        Append("RemainId", sbID.ToString());

        Send();
    }

    public static void ChangeNickName(string prevNickname, string newNickname)
    {
        // Nickname change with old and new names.
        Ready(10, 1);
        Append("Now", Now());
        Append("PreviousNickname", prevNickname);
        Append("NewNickname", newNickname);

        Send();
    }

    /// <summary>
    /// Soulstone enchant; the material list is iterated without a null check and IsSuccess is
    /// written as "True" or "False".
    /// </summary>
    public static void EnchantSoulStone(long csn, int charIdx, long ssn, int itemIdx, bool success, int beforeLv, int afterLv, ref List<ModifyMaterialData> materialList)
    {
        Ready(11, 1);
        Append("Now", Now());
        Append("CSN", csn);
        Append("CharacterIdx", charIdx);
        Append("TargetSSN", ssn);
        Append("ItemIdx", itemIdx);
        Append("IsSuccess", success.ToString());
        Append("BeforeEnchantLv", beforeLv);
        Append("AfterEnchantLv", afterLv);
        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseMaterialList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void SellSoulStone(long ssn, int itemIdx, int enchantLv)
    {
        // Soulstone sale with coin gain.
        Ready(11, 2);
        Append("Now", Now());
        Append("SSN", ssn);
        Append("ItemIdx", itemIdx);
        Append("EnchantLv", enchantLv);

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Soulstone list sale; entries are written in dictionary enumeration order with the same comma
    /// pattern as SellItem.
    /// </summary>
    public static void SellSoulStoneList(ref Dictionary<long, SellSoulStoneData> sellList)
    {
        Ready(11, 3);

        Append("Now", Now());

        StringBuilder sb = new StringBuilder(256);
        bool first = false;
        
        var enumerator = sellList.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if ( first ) { sb.Append(","); }
            else { first = true; }

            var value = enumerator.Current.Value;
            sb.Append(GetSoulStoneSellDataString(value.ssn, value.item_id, value.enchant_lv));
        }

        Append("SellList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Soulstone decomposition, laid out like EquipmentDecompose.
    /// </summary>
    public static void SoulStoneDecompose(ref List<DecomposeLogData> list, ref List<ModifyMaterialData> modfiyMaterialDataList)
    {
        Ready(11, 4);
        Append("Now", Now());

        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<DecomposeLogData>(ref list, ref sb, (arg) => { return GetSellDataString(arg.isn, arg.item_id, arg.enchant_lv); });
        Append("DecomposedList", sb.ToString());

        sb.Remove(0, sb.Length);
        ParseJsonArray<ModifyMaterialData>(ref modfiyMaterialDataList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("MaterialList", sb.ToString());
        Send();
    }

    public static void EquipSoulStone(long csn, int charIdx, int char_grade, int soul_slot, long ssn, int itemIdx, int enchantLv)
    {
        // Soulstone equip with slot and enchant level.
        Ready(11, 8);
        Append("Now", Now());
        Append("CSN", csn);
        Append("CharacterIdx", charIdx);
        Append("Grade", char_grade);
        Append("SoulSlot", soul_slot);
        Append("SSN", ssn);
        Append("ItemIdx", itemIdx);
        Append("EnChantLv", enchantLv);

        Send();
    }

    public static void UseSoulstoneOff(long csn, int charIdx, long ssn, int itemIdx, ref List<ModifyMaterialData> modfiyMaterialDataList)
    {
        // Soulstone removal with the materials used, as "id-prev-cur" tuples.
        Ready(11, 5);
        Append("Now", Now());
        Append("CSN", csn);
        Append("CharacterIdx", charIdx);
        Append("SSN", ssn);
        Append("ItemIdx", itemIdx);

        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<ModifyMaterialData>(ref modfiyMaterialDataList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseMaterialList", sb.ToString());

        Send();
    }

    public static void SoulStoneOptionChange(long ssn, int itemIdx, int beforeType, int beforeValue, int afterType, int afterValue, List<ModifyMaterialData> modfiyMaterialDataList)
    {
        // Soulstone option change with coin gains printed.
        Ready(11, 6);
        Append("Now", Now());
        StringBuilder sb = new StringBuilder(256);
        Append("TargetSSN", ssn);
        Append("ItemIdx", itemIdx);
        Append("BeforeType", beforeType);
        Append("BeforeValue", beforeValue);
        Append("AfterType", afterType);
        Append("AfterValue", afterValue);

        ParseJsonArray<ModifyMaterialData>(ref modfiyMaterialDataList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseMaterialList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();

    }

    public static void SoulStoneOptionChoice(long ssn, int itemIdx, int beforeType, int beforeValue, int afterType, int afterValue, bool isChange)
    {
        // IsReturn is 0 when isChange is true and 1 otherwise.
        Ready(11, 7);
        Append("Now", Now());
        StringBuilder sb = new StringBuilder(256);
        Append("TargetSSN", ssn);
        Append("ItemIdx", itemIdx);
        Append("BeforeType", beforeType);
        Append("BeforeValue", beforeValue);
        Append("AfterType", afterType);
        Append("AfterValue", afterValue);

        Append("IsReturn", isChange ? 0 : 1);

        Send();

    }

    public static void GetCharSummons(int summon_idx, int summon_cnt)
    {
        // Character summon with index and count.
        Ready(13, 1);
        Append("Now", Now());
        Append("GetSummonCharIdx", summon_idx);
        Append("GetSummonCharCnt", summon_cnt);

        Send();
    }

    public static void GetItemSummons(int summon_idx, int summon_cnt)
    {
        // Item summon with index and count.
        Ready(13, 2);
        Append("Now", Now());
        Append("GetSummonItemIdx", summon_idx);
        Append("GetSummonItemCnt", summon_cnt);

        Send();
    }

    public static void GetExclusiveItemSummons(int summon_category, int summon_cnt)
    {
        // Exclusive item summon with category and count.
        Ready(13, 7);
        Append("Now", Now());
        Append("GetSummonsExclusiveItemIdx", summon_category);
        Append("GetSummonsExclusiveItemCnt", summon_cnt);

        Send();
    }

    public static void GetCharSummonsByMsg(MESSAGE_SEND_TYPE msg_send_type, REWARD_TYPE reward_type, int summon_idx, int summon_cnt)
    {
        // Character summon from a message; send type and reward type are written as integers.
        Ready(13, 3);      
        
        Append("Now", Now());
        Append("GetSendType", (int)msg_send_type);
        Append("GetRewardtype", (int)reward_type);

        Append("GetSummonCharIdx", summon_idx);
        Append("GetSummonCharCnt", summon_cnt);

        Send();
    }

    public static void GetItemSummonsByMsg(MESSAGE_SEND_TYPE msg_send_type, REWARD_TYPE reward_type, int summon_idx, int summon_cnt)
    {
        // Item summon from a message, laid out like GetCharSummonsByMsg.
        Ready(13, 4);
        Append("Now", Now());
        Append("GetSendType", (int)msg_send_type);
        Append("GetRewardtype", (int)reward_type);

        Append("GetSummonItemIdx", summon_idx);
        Append("GetSummonItemCnt", summon_cnt);

        Send();
    }

    public static void GetExclusiveItemSummonsByMsg(MESSAGE_SEND_TYPE msg_send_type, REWARD_TYPE reward_type, int summon_category, int summon_cnt)
    {
        // Exclusive item summon from a message.
        Ready(13, 8);
        Append("Now", Now());
        Append("GetSendType", (int)msg_send_type);
        Append("GetRewardtype", (int)reward_type);
        Append("GetSummonsExclusiveItemIdx", summon_category);
        Append("GetSummonsExclusiveItemCnt", summon_cnt);

        Send();
    }

    public static void SummonsChar(int char_idx, long csn, int use_cnt, int have_cnt)
    {
        // Summoned character with used and owned counts.
        Ready(13, 5);
        Append("Now", Now());
        Append("CharIdx", char_idx);
        Append("CSN", csn);
        Append("UseCnt", use_cnt);
        Append("Cnt", have_cnt);
        Send();
    }

    public static void SummonsItem(int item_idx, long isn, int use_cnt, int have_cnt)
    {
        // Summoned item with used and owned counts.
        Ready(13, 6);
        Append("Now", Now());
        Append("ItemIdx", item_idx);
        Append("ISN", isn);
        Append("UseCnt", use_cnt);
        Append("Cnt", have_cnt);
        Send();
    }

    /// <summary>
    /// Selected characters are joined with dashes, so 3 and 8 give "3-8"; a null list leaves the
    /// key out.
    /// </summary>
    public static void SummonsExclusiveItem(int item_idx, long isn, int summon_category, int use_cnt, int have_cnt, List<int> charList)
    {
        Ready(13, 9);
        Append("Now", Now());
        Append("ItemCategory", summon_category);
        Append("ItemIdx", item_idx);
        Append("ISN", isn);
        Append("UseCnt", use_cnt);
        Append("Cnt", have_cnt);
        if (charList != null)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < charList.Count; ++i)
            {
                if (i == 0)
                {
                    builder.AppendFormat("{0}", charList[i]);
                }
                else
                {
                    builder.AppendFormat("-{0}", charList[i]);
                }
            }
            Append("SelectedCharList", builder.ToString());
        }
        Send();
    }

    public static void UseRandomItem(int itemID)
    {
        // Random item use with coin spending.
        Ready(14, 2);
        Append("Now", Now());
        Append("GetItem", itemID);

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }
    
    /// <summary>
    /// Each message reward expands through GetMessageRewardString and the entries are joined with
    /// commas; the costume timer "id-addTime-remainEndTime" is added only for a positive costume
    /// id.
    /// </summary>
    public static void GetMessageRewardItem(List<MessageRewardData> list, int getEquipOff, int getExpUpLow, int getExpUpMiddle, int getExpUpHigh, int costumeID = 0, long addTime = 0, long remainEndTime = 0)
    {
        Ready(15, 1);
        Append("Now", Now());
        Append("GetEquipOff", getEquipOff);
        Append("GetExpUpLow", getExpUpLow);
        Append("GetExpUpMiddle", getExpUpMiddle);
        Append("GetExpUpHigh", getExpUpHigh);
            
        StringBuilder sb = new StringBuilder();
        ParseJsonArray<MessageRewardData>(ref list, ref sb, (arg) => { return GetMessageRewardString(arg); });
        Append("GetList", sb.ToString());

        if (costumeID > 0)
        {
            Append("Costume_Timer", string.Format("{0}-{1}-{2}", costumeID, addTime, remainEndTime));
        }

        LogFlowMoney.Print(MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.GET, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Target characters are flattened into one dash-separated id list: a character target adds its
    /// own id and a group target adds every id of its group. A dash is written before each target
    /// once anything has been written, and again before each group member; i counts the ids
    /// written. The bless count pair appears only when the count changed.
    /// </summary>
    public static void UseCrackBless(List<CrackBlessTarget> list_, int crackblessCount_, int crackblessCountPrev_)
    {
        Ready(15, 2);
        Append("Now", Now());
            
        if (list_ != null)
        {
            int i = 0;
            StringBuilder builder = new StringBuilder(32);
                
            for (int j = 0; j < list_.Count; ++j)
            {
                if (i != 0) { builder.Append("-"); }
                if (list_[j] != null)
                {
                    if (list_[j].type == CrackBlessTarget.TYPE.CHARACTER)
                    {                        
                        builder.Append(list_[j].id);
                        ++i;
                    }
                    else if (list_[j].type == CrackBlessTarget.TYPE.GROUP)
                    {
                        List<int> characterList = CrackBlessDataManager.instance.GetGroupCharacterIDs(list_[j].id);
                            
                        if (characterList != null)
                        {
                            for (int k = 0; k < characterList.Count; ++k)
                            {
                                if (i != 0) { builder.Append("-"); }
                                builder.Append(characterList[k]);
                                ++i;
                            }
                        }
                    }
                }
            }

            Append("SelectedCharList", builder.ToString());
        }

        if (crackblessCount_ != crackblessCountPrev_)
        {
            Append("BlessCount", crackblessCount_);
            Append("BlessCount_Bef", crackblessCountPrev_);
        }

        Send();
    }

    /// <summary>
    /// A comma is written for every position after the first, while mileage point rewards write no
    /// tuple for their position.
    /// </summary>
    public static void GetPackage(List<PackageItemData> list, long sn, int read_cnt)
    {
        Ready(15, 3);
        Append("Now", Now());
        Append("ItemSn", sn);
        Append("GetItemSnCnt", read_cnt);
        if (list != null && list.Count > 0)
        {
            StringBuilder builder = new StringBuilder(64);
            for (int i = 0; i < list.Count; ++i)
            {
                if (i != 0) { builder.Append(","); }
                if (list[i].RewardType != REWARD_TYPE.MILEAGE_POINT )
                {
                    builder.Append(GetItemRewardString(list[i].RewardType, list[i].itemValue, list[i].itemQty));
                }
            }
            Append("GetList", builder.ToString());
        }

        LogFlowMoney.Print(MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);

        Send();
    }

    public static void ExtendCharacterSlot(int prevCnt, int curCnt)
    {
        // Character slot extension; cash spend and mileage gain.
        Ready(16, 1);
        Append("Now", Now());
        Append("PrevCount", prevCnt);
        Append("CurCount", curCnt);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    public static void ExtendEquipSlot(int prevCnt, int curCnt)
    {
        // Equipment slot extension; cash spend and mileage gain.
        Ready(16, 2);
        Append("Now", Now());
        Append("PrevCount", prevCnt);
        Append("CurCount", curCnt);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    public static void AddTeam(int prevCnt, int curCnt)
    {
        // Team addition; cash spend and mileage gain.
        Ready(16, 3);
        Append("Now", Now());
        Append("PrevCount", prevCnt);
        Append("CurCount", curCnt);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }
    public static void ExtendPetSlot(int prevCnt, int curCnt)
    {
        // Pet slot extension; cash spend and mileage gain.
        Ready(16, 4);
        Append("Now", Now());
        Append("PrevCount", prevCnt);
        Append("CurCount", curCnt);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    /// <summary>
    /// Forwards with costume set serial 0.
    /// </summary>
    public static void BuyCostume(List<CyraVanCostumeData> items)
    {
        BuyCostume(items, 0);
    }

    /// <summary>
    /// Costumes are written as "id-preGrade-grade" joined by commas; cash and ruby spends and
    /// mileage gains are printed.
    /// </summary>
    public static void BuyCostume(List<CyraVanCostumeData> items, int snCostumeCatalogue)
    {
        Ready(17, 1);
        Append("Now", Now());
        Append("CostumeSetSN", snCostumeCatalogue);

        StringBuilder sb = new StringBuilder();
        if (items != null)
        {
            bool first = true;
            for (int i = 0; i < items.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }
                sb.AppendFormat("{0}-{1}-{2}", items[i]._id, items[i]._preGrade, items[i]._grade);
            }
            Append("CostumeList", sb.ToString());
        }

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        LogFlowMoney.PrintGuild(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    public static void UseCostume(long costumeIdx)
    {
        // Costume use with its index.
        Ready(17, 2);
        Append("Now", Now());
        Append("CostumeIdx", costumeIdx);

        Send();
    }

    public static void SelectCostumeTicket(long csn, List<CyraVanCostumeData> items)
    {
        // Costume ticket with the receiving serial and the costume list.
        Ready(17, 3);
        Append("Now", Now());
        Append("GetCSN", csn);

        StringBuilder sb = new StringBuilder();
        if (items != null)
        {
            bool first = true;
            for (int i = 0; i < items.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }
                sb.AppendFormat("{0}-{1}-{2}", items[i]._id, items[i]._preGrade, items[i]._grade);
            }
            Append("CostumeList", sb.ToString());
        }

        Send();
    }

    /// <summary>
    /// Free costume record; the cash balance is written directly rather than as a money print.
    /// </summary>
    public static void BuyCostumeFree(List<CyraVanCostumeData> items)
    {
        Ready(17, 4);
        Append("Now", Now());

        StringBuilder sb = new StringBuilder();
        if (items != null)
        {
            bool first = true;
            for (int i = 0; i < items.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }
                sb.AppendFormat("{0}-{1}-{2}", items[i]._id, items[i]._preGrade, items[i]._grade);
            }
            Append("CostumeList", sb.ToString());
        }
        Append("MyCash", FriendManager.instance.myData.cash);

        Send();
    }

    public static void CostumeEvolve( List<CyraVanCostumeData> items )
    {
        // Costume evolution with cash spending.
        Ready(17, 5);
        Append("Now", Now());

        StringBuilder sb = new StringBuilder(64);
        if (items != null)
        {
            bool first = true;
            for (int i = 0; i < items.Count; ++i)
            {
                if (first == false) { sb.Append(","); }
                else { first = false; }
                sb.AppendFormat("{0}-{1}-{2}", items[i]._id, items[i]._preGrade, items[i]._grade);
            }
            Append("CostumeList", sb.ToString());
        }

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    public static void RaidCreateRoom(PktCharacterInfo charInfo)
    {
        // Raid room creation with the stage and prototype id.
        Ready(19, 2);
        Append("Now", Now());
        Append("DungeonId", SharedData.stageIndex);
        Append("ProtoID", charInfo.proto_id);
        Send();
    }

    public static void RaidEnd(int rank, int raidDamage, string dropItemText="")
    {
        // Raid end; the reward text is written exactly as given.
        Ready(19, 4);
        Append("Now", Now());
        Append("RaidRank", rank);
        Append("RaidDamage", raidDamage);
        Append("RewardList", dropItemText);
        Send();
    }

    public static void StartGameArena(long enemyUsn, int atkCnt)
    {
        // Arena start with the enemy serial, cash balance and attack count.
        Ready(20, 1);
        Append("Now", Now());
        Append("EnemyUSN", enemyUsn);
        Append("MyCash", FriendManager.instance.myData.cash);
        Append("AtkCount", atkCnt);
        
        Send();
    }

    /// <summary>
    /// Result is written through the long overload as the code of 'W', 'L' or 'D' (87, 76 or 68).
    /// </summary>
    public static void ResultGameArena(long enemyUsn, int prevRank, int afterRank, ResultPvP result)
    {
        Ready(20, 2);
        Append("Now", Now());
        Append("EnemyUSN", enemyUsn);
        Append("PrevRank", prevRank);
        Append("AfterRank", afterRank);

        if(result == ResultPvP.Win)
        {
            Append("Result", 'W');
        }
        else if(result == ResultPvP.Lose)
        {
            Append("Result", 'L');
        }
        else
        {
            Append("Result", 'D');
        }
        
        Send();
    }

    public static void ChargeCountGameArena(int prevCount)
    {
        // Arena charge with cash spending and mileage gain.
        Ready(20, 3);
        Append("Now", Now());
        Append("PrevCount", prevCount);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    public static void ChargeMixEventCharacter(int changeCount)
    {
        // Mix event charge with cash spending and mileage gain.
        Ready(21, 1);
        Append("Now", Now());
        Append("ChangeCount", changeCount);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    public static void BossScoreChange(int lastScore, int newScore)
    {
    }

    public static void ChargeTempleKey(int prevCount)
    {
        // Temple key charge with cash spending and mileage gain.
        Ready(24, 1);
        Append("Now", Now());
        Append("PrevCount", prevCount);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    public static void EventRPSPlay(int result, REWARD_TYPE rewardType, int rewardValue, int rewardQty)
    {
        // The coin used is the configured event price, not a computed difference, and the balance
        // is read after the play.
        Ready(25, 1);
        Append("Now", Now());
        Append("Result", result);
        Append("UseAnniversaryCoin", CommonData.eventRPSPrice);
        Append("NowAnniversaryCoin", FriendManager.instance.myData.anniversary_coin);
        Append("RewardList", GetItemRewardString(rewardType, rewardValue, rewardQty));

        Send();
    }

    public static void EventNewYear(int pocket_type, REWARD_TYPE rewardType, int rewardValue, int rewardQty)
    {
        // New-year pocket with one reward tuple; cash spend and mileage gain.
        Ready(25, 2);
        Append("Now", Now());
        Append("GetPocket", pocket_type);
        Append("RewardList", GetItemRewardString(rewardType, rewardValue, rewardQty));

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    public static void MysteryShop(long sn, int useBuyCnt, int myBuyCnt, int myBuyCnt_Bef, REWARD_TYPE type, int value, int cnt)
    {
        // MysteryBuyType 1 with buy counts; the second overload writes type 2 without counts.
        Ready(25, 3);

        Append("Now", Now());
        Append("ItemSn", sn);
        Append("MysteryBuyType", 1);
        Append("UseBuyCnt", useBuyCnt);
        Append("MyBuyCnt", myBuyCnt);
        Append("MyBuyCnt_Bef", myBuyCnt_Bef);
        Append("RewardList", GetItemRewardString(type, value, cnt));

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE);

        Send();
    }

    public static void MysteryShop(long sn, REWARD_TYPE type, int value, int cnt)
    {
        // MysteryBuyType 2 variant, sharing the id pair and money print of the first overload.
        Ready(25, 3);

        Append("Now", Now());
        Append("ItemSn", sn);
        Append("MysteryBuyType", 2);
        Append("RewardList", GetItemRewardString(type, value, cnt));

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE);

        Send();
    }

    public static void Eventvalentine(int GetPointType, int GetPoint, int MyPoint_Bef, int MyPoint, REWARD_TYPE type, int value, int cnt)
    {
        // Valentine event points with before and after values from the caller.
        Ready(25, 4);
        Append("Now", Now());
        Append("GetPointType", GetPointType);
        Append("GetPoint", GetPoint);
        Append("MyPoint_Bef", MyPoint_Bef);
        Append("MyPoint", MyPoint);
        Append("RewardList", GetItemRewardString(type, value, cnt));
        Send();
    }

    public static void TurnBoard(bool on)
    {
        // EntryYn is written as the string "1" or "0"; cash, coin and friend point spends are
        // printed.
        Ready(25, 5);
        Append("Now", Now());
        Append("EntryYn", on ? "1" : "0");

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void EventWantedUse(ref List<long> csnList, ref List<int> charids)
    {
        // Wanted event use with serials and ids as comma lists.
        Ready(25, 6);
        Append("Now", Now());
        Append("UsedCsnList", GetListString(csnList));
        Append("UsedCharList", GetListString(charids));

        Send();
    }

    public static void EventDealItem(ref List<SimpleItemData> items)
    {
        // Items are written as "marked serial-id-grade" through ParseJsonArray.
        Ready(25, 7);
        Append("Now", Now());

        StringBuilder sb = new StringBuilder(128);
        ParseJsonArray<SimpleItemData>(ref items,ref sb, (arg) => { return GetItemListString(arg._sn, arg._id, arg._grade); });
        Append("ItemList", sb.ToString());

        Send();
    }

    public static void EventWantedDealReward(REWARD_TYPE type, int value, int count)
    {
        // Wanted deal reward as one tuple.
        Ready(25, 8);
        Append("Now", Now());
        Append("RewardList", GetItemRewardString(type, value, count));

        Send();
    }

    public static void EventLuckybagMissionComplete( int getLuckybag, int completeCount )
    {
        // This id pair is shared by the three lucky bag methods, which are told apart only by
        // their keys.
        Ready(25, 10);
        Append("Now", Now());
        Append("GetLuckybag", getLuckybag);
        Append("CompleteCount", completeCount);
        Send();
    }

    public static void EventLuckybagRefreshMission( int newMissionId, int prevMissionId, int refreshCount )
    {
        // Mission refresh with counts and mission ids; cash spending is printed.
        Ready(25, 10);
        Append("Now", Now());
        Append("RenewalMissionCount", refreshCount);
        Append("PrevMissionIdx", prevMissionId);
        Append("NewMissionIdx", newMissionId);

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    /// <summary>
    /// Rewards are joined with commas and RewardList is written even when empty.
    /// </summary>
    public static void EventLuckybagReward( int openLuckybag, RewardData[] rewards, int nowPnt, int befPnt )
    {
        Ready(25, 10);
        Append("Now", Now());
        Append("OpenLuckybag", openLuckybag);
        StringBuilder sb = new StringBuilder(64);
        if (rewards != null)
        {            
            for (int i = 0; i < rewards.Length; ++i)
            {
                if (i != 0) { sb.Append(","); }
                sb.Append(GetItemRewardString(rewards[i].type, rewards[i].id, rewards[i].qty));
            }
        }
        Append("RewardList", sb.ToString());
        Append("MyPoint", nowPnt);
        Append("MyPoint_Bef", befPnt);
        Send();
    }

    public static void EventPuzzleReward( int open_puzzle_count_, int missionId_, REWARD_TYPE reward_type_, int reward_value_, int reward_qty_ )
    {
        // Puzzle reward with mission id, one tuple and the opened count.
        Ready(25, 11);
        Append("Now", Now());
        Append("MissionIdx", missionId_);
        Append("RewardList", GetItemRewardString(reward_type_, reward_value_, reward_qty_));
        Append("CompleteCount", open_puzzle_count_);
        Send();
    }

    public static void EventOXquiz( EventOXQuizData data, int getPoint )
    {
        // Quiz result with points and one reward tuple.
        Ready(25, 14);
        Append("Now", Now());
        Append("QuizNo", data.quizID);
        Append("Result", data.quizResult);
        Append("GetPoint", getPoint);
        Append("TotalPoint", data.totalPoint);
        Append("TodayCount", data.todayCount);
        Append("RewardList", GetItemRewardString(data.rewardType, data.rewardValue, data.rewardQTY));
        Send();
    }

    public static void BingoEventMissionTab(int missionIdx, int myBingoKey, int myBingoKey_Before,
                                            REWARD_TYPE reward_type_, int reward_value_, int reward_qty_)
    {
        // Bingo mission tab; shares its id pair with BingoEventBingoTab.
        Ready(25, 15);
        Append("Now", Now());
        Append("MissionIdx", missionIdx);
        Append("MyBingoKey", myBingoKey);
        Append("MyBingoKey_Before", myBingoKey_Before);
        Append("RewardList", GetItemRewardString(reward_type_, reward_value_, reward_qty_));
        Send();
    }

    /// <summary>
    /// A comma follows every reward except the last, and RewardList is omitted for a null list.
    /// </summary>
    public static void BingoEventBingoTab(int myBingoKey, int myBingoKey_Before, int bingoOpenCnt, int openBingoNumber, int bingoCompleteCnt, List<BingoRewardData> itemlist)
    {
        StringBuilder sb = new StringBuilder();
        Ready(25, 15);
        Append("Now", Now());
        Append("MyBingoKey", myBingoKey);
        Append("MyBingoKey_Before", myBingoKey_Before);
        Append("BingoOpenCnt", bingoOpenCnt);
        Append("OpenBingoNumber", openBingoNumber);

        Append("BingoCompleteCnt", bingoCompleteCnt);
        if (itemlist != null)
        {
            for (int i = 0; i < itemlist.Count; ++i)
            {
                BingoRewardData data = itemlist[i];
                sb.Append(GetItemRewardString(data.m_reward_type, data.m_reward_id, data.m_reward_qty));
                if (itemlist.Count - 1 != i) { sb.Append(","); }
            }
            Append("RewardList", sb.ToString());
        }        
        Send();
    }

    public static void PVPSilverStarReward(int a_getcash, int a_mycash, int a_befCash, int ranking)
    {
        // Silver star reward; cash figures come from the caller.
        Ready(25, 16);
        Append("Now", Now());

        Append("YearWeek", GetYearWeek());
        Append("GetCash", a_getcash);
        Append("MyCash", a_mycash);
        Append("MyCash_Bef", a_befCash);
        Append("Ranking", ranking);

        Send();
    }

    public static void OccupationStart(BATTLEFIELD_MODE mode, int MyOccVictoryPnt, int MyGid, int Opponent_Gid, int Defense_Orb_Level)
    {
        // Occupation start with mode, guild ids and defense orb level.
        Ready(26, 1);
        Append("Now", Now());
        Append("OccType", (int)mode);
        Append("Gid", MyGid);
        Append("MyOccVictoryPnt", MyOccVictoryPnt);
        Append("Opponent_Gid", Opponent_Gid);
        Append("Defense_Orb_Level", Defense_Orb_Level);

        Send();
    }

    /// <summary>
    /// Previous victory points are derived as current minus gained, so 120 and 15 give 105.
    /// </summary>
    public static void OccupationEnd(BATTLEFIELD_MODE mode, int MyOccContributePnt, int MyGid, int GetOccVictoryPnt, int MyOccVictoryPnt, int Result, int MyOccPnt, int OpponentOccPnt)
    {
        Ready(26, 2);
        Append("Now", Now());
        Append("OccType", (int)mode);
        Append("Gid", MyGid);
        Append("MyOccContributePnt", MyOccContributePnt);
        Append("GetOccVictoryPnt", GetOccVictoryPnt);
        Append("MyOccVictoryPnt", MyOccVictoryPnt);
        Append("MyOccVictoryPnt_Bef", MyOccVictoryPnt - GetOccVictoryPnt);
        Append("Result", Result);
        Append("MyOccPnt", MyOccPnt);
        Append("OpponentOccPnt", OpponentOccPnt);

        Send();
    }

    public static void MagicBook(int a_useMagicBook, int a_getMagicBook, string a_myMagicBook, string a_myMagicBookBef, int a_getMagicBookType, string a_capture_Tile)
    {
        // Magic book record; book counts and the captured tile are written as given.
        Ready(26, 3);
        Append("Now", Now());
        Append("UseMagicBook", a_useMagicBook);
        Append("GetMagicBook", a_getMagicBook);
        Append("MyMagicBook", a_myMagicBook);
        Append("MyMagicBook_Bef", a_myMagicBookBef);
        Append("GetMagicBookType", a_getMagicBookType);
        Append("Capture_Tile", a_capture_Tile);

        Send();
    }

    public static void OverDamage( long a_csn, long a_damage, int a_stageIndex )
    {
        // Overdamage record with stage, serial and damage.
        Ready(27, 1);
        Append("Now", Now());
        Append("DungeonId", a_stageIndex);
        Append("CSN", a_csn);
        Append("Damage", a_damage);
        Send();
    }

    /// <summary>
    /// Each vote becomes "rank-ctype-count" with rank its 1-based position in _voteList; the reward
    /// is written as type and quantity only.
    /// </summary>
    public static void PVPBanVote(int voteCharacter, List<BanCharacterPvPVotePopup.BanCharacterVoteItem> _voteList, RewardData reward)
    {        
        Ready(28, 1);
        Append("Now", Now());
        Append("YearWeek", GetYearWeek());
        Append("League", FriendManager.instance.myData.pvp_league_grade);

        Append("CharacterID", voteCharacter);
        
        StringBuilder CharacterVoteCntSB = new StringBuilder();
        for (int i = 0; i < _voteList.Count; ++i)
        {
            CharacterVoteCntSB.AppendFormat("{0}-{1}-{2}", i + 1, _voteList[i].ctype, _voteList[i].vote_count);
            if (i != _voteList.Count - 1) { CharacterVoteCntSB.Append(","); }
        }
        Append("CharacterVoteCnt", CharacterVoteCntSB.ToString());

        Append("GetRewardType1", (int)reward.type);
        Append("GetRewardCount1", reward.qty);

        Send();
    }

    /// <summary>
    /// Pet enchant; material serials and used pet types are comma lists, and both lists are
    /// iterated without null checks.
    /// </summary>
    public static void EnchantPet( long psn, int grade, int rare, int ptype, int enchantlv, int prevenchantlv,int enchantexp,int prevenchantexp,List<long> matrialpsn, List<int> userpetlist )
    {
        Ready(29, 1);
        Append("Now", Now());
        Append("PSN", psn);
        Append("PetGrade", grade);
        Append("Rarity", rare);
        Append("PType", ptype);
        Append("EnchantLv", enchantlv);
        Append("PrevEnchantLv", prevenchantlv);
        Append("Enchant_Exp", enchantexp);
        Append("PrevEnchant_Exp", prevenchantexp);
        StringBuilder MaterialPsnListSB = new StringBuilder();
        for (int i = 0; i < matrialpsn.Count; ++i)
        {
            MaterialPsnListSB.AppendFormat("{0}", matrialpsn[i]);
            if (i != matrialpsn.Count - 1) { MaterialPsnListSB.Append(","); }
        }
        Append("MaterialPsnList", MaterialPsnListSB.ToString());

        StringBuilder UsedPetListSB = new StringBuilder();
        for (int i = 0; i < userpetlist.Count; ++i)
        {
            UsedPetListSB.AppendFormat("{0}", userpetlist[i]);
            if (i != userpetlist.Count - 1) { UsedPetListSB.Append(","); }
        }
        Append("UsedPetList", UsedPetListSB.ToString());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Pet evolution; the material lists are added only when non-null, and coin spending is
    /// printed.
    /// </summary>
    public static void EvolvePet( PetData target, int prePtype, int preRare, List<long> psn, List<int> ptypes )
    {
        Ready(29, 2);
        Append("Now", Now());
        Append("PSN", target.csn);
        Append("PetGrade", target.grade);
        Append("GetPetIdx", target.character);
        Append("GetPetRarity",(int)target.rare_grade);
        Append("PrevPetIdx", prePtype);
        Append("PrevPetRarity", preRare);
        if (psn != null )
        {
            string MaterialPsnList = GetListString(psn);
            Append("MaterialPsnList", MaterialPsnList);
        }
        if (ptypes != null)
        {
            Append("UsedPetList", GetListString(ptypes));
        }

        LogFlowMoney.Print( MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void SelectPetTicket( long sn, long psn, int character, int grade, int rare )
    {
        // Pet chosen from a ticket, with the message serial as MSN.
        Ready(29, 3);
        Append("Now", Now());
        Append("MSN", sn);
        Append("GetPSN", psn );
        Append("GetPetIdx", character );
        Append("PetGrade", grade );
        Append("GetPetRarity", rare );
        Send();
    }

    public static void StepUpEvent( int buyCount, REWARD_TYPE type, int value, int count )
    {
        // Step-up event purchase with one reward tuple.
        Ready(25, 9);
        Append("Now", Now());
        Append("BuyCount", buyCount);
        Append("RewardList", GetItemRewardString(type, value, count ));
        Send();
    }

    public static void AllSell(List<SimpleItemData> sellList)
    {
        // Bulk sale; SellList appears only for a non-empty list, and coin gains are printed.
        Ready(6, 38);
        Append("Now", Now());
        if (sellList != null && sellList.Count > 0)
        {
            Append("SellList", GetSimpleItemListString(sellList));
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void PetSell( long sn, int character, int grade, int rarity )
    {
        // The coin print runs before SellPetIdx is added, which only affects key order.
        Ready(29, 4);
        Append("Now", Now());
        Append("PSN", sn );
        Append("PetGrade", grade );
        Append("Rarity", rarity );
        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Append("SellPetIdx", character);
        Send();
    }
    public static void AllPetSell( List<SimpleItemData2> sellList )
    {
        // Bulk pet sale; pets are written as "sn-id-grade-rare".
        Ready(29, 5);
        Append("Now", Now());
        
        if (sellList != null && sellList.Count > 0)
        {
            Append("PetSellList", GetSimpleItemListString2(sellList));
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.GET, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }
    public static void SpecialEvolvePet(PetData target , int prePtype, int preRare, List<long> psn, List<int> ptypes)
    {
        // Special pet evolution, laid out like EvolvePet without the grade.
        Ready(29, 6);
        Append("Now", Now());
        Append("PSN", target.csn);
        Append("GetPetIdx", target.character);
        Append("PrevPetIdx", prePtype);
        Append("GetPetRarity", (int)target.rare_grade);
        Append("PrevPetRarity", preRare);
        if (psn != null )
        {
            string MaterialPsnList = GetListString(psn);
            Append("MaterialPsnList", MaterialPsnList);
        }
        if (ptypes != null)
        {
            Append("UsedPetList", GetListString(ptypes));
        }

        LogFlowMoney.Print( MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void SpiritEnchantPet( long psn, int ptype, int enchantlv, int prevenchantlv, List<long>matrialpsn, List<int> userpetlist )
    {
        // Spirit enchant; each list key is added only for a non-null list.
        Ready(29, 7);
        Append("Now", Now());
        Append("PSN", psn);
        Append("PType", ptype);
        Append("EnchantLv", enchantlv);
        Append("PrevEnchantLv", prevenchantlv);
        if(matrialpsn!=null)
        {
            string MaterialPsnList = GetListString(matrialpsn);
            Append("MaterialPsnList", MaterialPsnList);
        }
        if(userpetlist!=null)
        {
            string UsedPetList = GetListString(userpetlist);
            Append("UsedPetList", UsedPetList);
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }
    public static void AwakePet( long psn, int getPetID, int prevPetID, int getPetRare, int prevPetRare, List<long> materialPetPSNList, List<int> materialPetIDList, List<ModifyMaterialData> materialList )
    {
        // Pet awakening; material tuples follow the coin print.
        Ready(29, 9);
        Append("Now", Now());
        Append("PSN", psn);
        Append("GetPetIdx", getPetID);
        Append("PrevPetIdx", prevPetID);
        Append("GetPetRarity", getPetRare);
        Append("PrevPetRarity", prevPetRare);
        if (materialPetPSNList != null)
        {
            string MaterialPsnList = GetListString(materialPetPSNList);
            Append("MaterialPsnList", MaterialPsnList);
        }
        if (materialPetIDList != null)
        {
            string UsedPetList = GetListString(materialPetIDList);
            Append("UsedPetList", UsedPetList);
        }
        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }
        Send();

    }
    
    /// <summary>
    /// 예전 교환소 오리엔트로그
    /// </summary>
    /// <param name="dictionary"></param>
    /// <param name="type"></param>
    /// <param name="value"></param>
    /// <param name="count"></param>
    public static void EventExchangeOrient(Dictionary<int, long> dictionary, REWARD_TYPE type, int value, int count)
    {
        // Dictionary keys go to UsedCharList and values to UsedCsnList in the same enumeration
        // order, so positions match; the reward is one "type-value-count" tuple built in the
        // reused StringBuilder.
        Ready(30, 1);
        Append("Now", Now());

        StringBuilder sbChar = new StringBuilder();
        StringBuilder sbCsn = new StringBuilder();

        bool first = false;

        var enumerator = dictionary.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if ( first ) { sbChar.Append(","); sbCsn.Append(","); }
            else { first = true; }
                       
            sbChar.AppendFormat("{0}", enumerator.Current.Key);
            sbCsn.AppendFormat("{0}", enumerator.Current.Value);
        }
        Append("UsedCharList", sbChar.ToString());
        Append("UsedCsnList", sbCsn.ToString());

        sbChar.Remove(0, sbChar.Length);
        sbChar.AppendFormat("{0}-{1}-{2}", (int)type, value, count);
        Append("RewardList", sbChar.ToString());

        Send();
    }

    /// <summary>
    /// 교환소 일반/사브작/대회/오리엔트.
    /// </summary>
    /// <param name="slotData"></param>
    public static void ExchangeShop(bool isExtend, ExchangeShopSlotData slotData)
    {
        // With isExtend this writes "slot-openPrice-useCoin-myCoin", where useCoin is current coin
        // minus the open price, e.g. 5000 and 1200 give 3800. Otherwise, when exchange data is
        // found, it writes "buy_type-buy_id-qty-cur-bef", where bef is the current balance and cur
        // adds buy_qty, so balance 40 and qty 10 give cur 50 and bef 40. A null slotData writes
        // only the time and MaxSlotCnt is skipped.
        Ready(30, 2);
        Append("Now", Now());

        StringBuilder stringBuilder = new StringBuilder();
        if (slotData != null)
        {
            int slotNumber = slotData.slot;            
            Append("MaxSlotCnt", slotData.GetOpenSlot());

            if (isExtend)
            {
                // 오픈 전용.
                int myCoin = FriendManager.instance.myData.coin;
                int useCoin = myCoin - slotData.openPrice;
                stringBuilder.AppendFormat("{0}-{1}-{2}-{3}", slotData.slot, slotData.openPrice, useCoin, myCoin);
                Append("ExpandSlot", stringBuilder.ToString());
                stringBuilder.Remove(0, stringBuilder.Length);
            }
            else
            {
                // 구매 전용.
                ExchangeItemData exchangeItemData = ExchangeManager.instance.GetData(slotData.goods_id);
                if (exchangeItemData != null)
                {
                    int bef = CommonUtil.GetMoneys(exchangeItemData.buy_type, exchangeItemData.buy_id);
                    int cur = bef + exchangeItemData.buy_qty;
                    stringBuilder.AppendFormat("{0}-{1}-{2}-{3}-{4}", (int)exchangeItemData.buy_type, exchangeItemData.buy_id, exchangeItemData.buy_qty, cur, bef);
                    Append("UsedList", stringBuilder.ToString());
                    stringBuilder.Remove(0, stringBuilder.Length);

                    Append("RewardList", GetItemRewardString(exchangeItemData.reward_type, exchangeItemData.reward_id, exchangeItemData.reward_qty));
                    
                    Append("SlotNumber", slotData.slot);
                }
            }
        }

        Send();
    }

    /// <summary>
    /// Here the current balance is taken as the after value and buy_qty is added back for the
    /// before value, so balance 30 and qty 10 give PrevCount 40 and CurCount 30; slotData must be
    /// non-null.
    /// </summary>
    public static void ExchangeRaid(ExchangeShopSlotData slotData)
    {
        Ready(30, 3);
        Append("Now", Now());

        ExchangeItemData exchangeItemData = ExchangeManager.instance.GetData(slotData.goods_id);
        if (exchangeItemData != null)
        {
            Append("MaterialId", exchangeItemData.buy_id);
            int cur = CommonUtil.GetMoneys(exchangeItemData.buy_type, exchangeItemData.buy_id);
            int bef = cur + exchangeItemData.buy_qty;
            Append("PrevCount", bef);
            Append("CurCount", cur);
            Append("RewardList", GetItemRewardString(exchangeItemData.reward_type, exchangeItemData.reward_id, exchangeItemData.reward_qty));
        }

        Send();
    }

    /// <summary>
    /// 신교환소 오리엔트로그
    /// </summary>
    /// <param name="dictionary"></param>
    /// <param name="type"></param>
    /// <param name="value"></param>
    /// <param name="count"></param>
    public static void EventExchangeImmortal(Dictionary<int, long> dictionary, REWARD_TYPE type, int value, int count)
    {
        // Same layout as EventExchangeOrient under its own id pair.
        Ready(30, 4);
        Append("Now", Now());

        StringBuilder sbChar = new StringBuilder();
        StringBuilder sbCsn = new StringBuilder();

        bool first = false;

        var enumerator = dictionary.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (first) { sbChar.Append(","); sbCsn.Append(","); }
            else { first = true; }

            sbChar.AppendFormat("{0}", enumerator.Current.Key);
            sbCsn.AppendFormat("{0}", enumerator.Current.Value);
        }
        Append("UsedCharList", sbChar.ToString());
        Append("UsedCsnList", sbCsn.ToString());

        sbChar.Remove(0, sbChar.Length);
        sbChar.AppendFormat("{0}-{1}-{2}", (int)type, value, count);
        Append("RewardList", sbChar.ToString());

        Send();
    }

    /// <summary>
    /// Returns before Ready on null data. Slots never traded are listed 1-based, so slot index 0 is
    /// written as 1.
    /// </summary>
    public static void ExchangeShopRefresh(ExchangeShopData data)
    {
        if (data == null)
        {
            Debug.LogError("data has null.");
            return;
        }

        Ready(30, 6);
        Append("Now", Now());
        Append("RefreshCount", data.use_cnt);
        
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < data.slot_data.Count; i++)
        {
            if (data.slot_data[i].trade_count == 0)
            {
                sb.AppendFormat("{0}", data.slot_data[i].index + 1);
                // The dash depends on position in the whole slot list, not among listed slots.
                if (i < data.slot_data.Count - 1) { sb.Append("-"); }
            }
        }
        Append("RefreshSlotNumber", sb.ToString());
        sb.Remove(0, sb.Length);
        Send();
    }

    /// <summary>
    /// Ordeal lists before and after are each joined with dashes; cash spending is printed.
    /// </summary>
    public static void ChangeOrdeal( int weekChangeCount, List<int> ordeal_bef, List<int> ordeal_cur )
    {
        Ready(31, 1);

        StringBuilder builder = new StringBuilder();
        
        Append("Now", CyraVan.Now());
        Append("DungeonId", SharedData.stageIndex);
        Append("StageNumber", SharedData.ordeal_NowRound);
        Append("ChangeCount", weekChangeCount);
            
        for (int i = 0; i < ordeal_bef.Count; ++i)
        {
            if (i == 0) { builder.Append(ordeal_bef[i]); }
            else { builder.AppendFormat("-{0}", ordeal_bef[i]); }
        }
        Append("Ordeal_Bef", builder.ToString());
        builder.Remove(0, builder.Length);

        for (int i = 0; i < ordeal_cur.Count; i++)
        {
            if (i == 0) { builder.Append(ordeal_cur[i]); }
            else { builder.AppendFormat("-{0}", ordeal_cur[i]); }
        }
        Append("Ordeal_Cur", builder.ToString());
        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    /// <summary>
    /// Board positions arrive 0-based and are written 1-based; optional fields default to -1 and
    /// are skipped at that value.
    /// </summary>
    public static void ChanceLandDice(int charPointBef, int dice, int charPointCur, int percent, int gauge,
        int movePoint = -1, int bonusDice = -1, int bonusDiceResult = -1)
    {
        Ready(32, 1);
        Append("Now", CyraVan.Now());

        Append("CharPoint_Bef", charPointBef + 1);
        Append("Dice", dice);
        Append("CharPoint", charPointCur + 1);
        Append("DiceRate", percent);
        Append("UserDice", gauge);
        if (movePoint != -1) Append("MovePoint", movePoint + 1);
        if (bonusDice != -1) Append("BonusDice", bonusDice);
        if (bonusDiceResult != -1) Append("BonusDiceResult", bonusDiceResult);
        Send();
    }

    /// <summary>
    /// The board position is written 1-based, and rewards are comma-joined tuples, empty for a null
    /// list.
    /// </summary>
    public static void ChanceLandReward(int charPoint, List<RewardData> rewardList)
    {
        Ready(32, 3);
        Append("Now", CyraVan.Now());

        Append("CharPoint", charPoint + 1);

        StringBuilder builder = new StringBuilder(64);
        if (rewardList != null)
        {
            for (int i = 0; i < rewardList.Count; ++i)
            {
                if (i != 0) { builder.Append(","); }
                builder.Append(GetItemRewardString(rewardList[i].type, rewardList[i].id, rewardList[i].qty));
            }
        }
        Append("RewardList", builder.ToString());
        Send();
    }

    /// <summary>
    /// csn and getBlessType appear only when not -1, GetBless is written 1-based, and NowBless
    /// "atk-def-hp" only when all three counts are given.
    /// </summary>
    public static void UseMarble(int myMarble_bef, int useMarble, int myMarble, int useMarbleType, 
        long csn = -1, int getBlessType = -1, int atkBlessCount = -1, int defBlessCount = -1, int hpBlessCount = -1)
    {
        Ready(32, 2);
        Append("Now", CyraVan.Now());

        Append("MyMarble_Bef", myMarble_bef);
        Append("UseMarble", useMarble);
        Append("MyMarble", myMarble);
        Append("UseMarbleType", useMarbleType);
        if (csn != -1) Append("CSN", csn);
        if (getBlessType != -1) Append("GetBless", getBlessType + 1);

        if (atkBlessCount != -1 && defBlessCount != -1 && hpBlessCount != -1)
        {
            Append("NowBless", string.Format("{0}-{1}-{2}", atkBlessCount, defBlessCount, hpBlessCount));
        }
        Send();
    }

    /// <summary>
    /// Equipment training progress; RefineLv is derived from character, enchant level and slot, and
    /// the items are written as "marked serial-id-grade".
    /// </summary>
    public static void TrainingEquipProgress(long csn, int character, int enchant_lv, E_SUB_CATE slot, int dan, int slotIdx, List<SimpleItemData> itemList)
    {
        Ready(6, 39);

        Append("Now", Now());
        Append("CSN", csn);
        Append("CType", character);
        Append("SubCategory", (int)slot);
        Append("SlotIndex", slotIdx);
        Append("EnchantLv", enchant_lv);
        Append("RefineLv", EquipTrainingDataManager.GetDan(character, enchant_lv, slot));
        Append("ItemList", GetSimpleItemListString(itemList));

        Send();

    }

    /// <summary>
    /// Equipment training completion; both refine levels are derived from the current and previous
    /// enchant levels.
    /// </summary>
    public static void TrainingEquipComplete(long csn, int character, int enchant_lv, int preEnchantLv, E_SUB_CATE slot, List<ModifyMaterialData> materialList)
    {
        Ready(6, 40);

        Append("Now", Now());
        Append("CSN", csn);
        Append("CType", character);
        Append("SubCategory", (int)slot);
        Append("EnchantLv", enchant_lv);
        Append("PrevEnchantLv", preEnchantLv);
        Append("RefineLv", EquipTrainingDataManager.GetDan(character, enchant_lv, slot));
        Append("PrevRefineLv", EquipTrainingDataManager.GetDan(character, preEnchantLv, slot));

        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    /// <summary>
    /// Materials and summons are written as two "id-prev-cur" lists from one StringBuilder cleared
    /// in between; coin spending is printed.
    /// </summary>
    public static void GrowthEquipment(long isn, int item_id, int new_item_id, long owner_csn, ref List<ModifyMaterialData> materialList, ref List<ModifyMaterialData> summonsList)
    {
        Ready(6, 41);

        Append("Now", Now());
        Append("ISN", isn);
        Append("ItemIdx", item_id);
        Append("GetItemIdx", new_item_id);
        Append("owner_CSN", owner_csn);

        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseMaterialList", sb.ToString());

        sb.Remove(0, sb.Length);
        ParseJsonArray<ModifyMaterialData>(ref summonsList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseSummonList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Send();
    }

    /// <summary>
    /// ResetBoard is written only when resetboard is 1.
    /// </summary>
    public static void ExchangeEventToken(int usetoken, int mytoken, int mytoken_bef, int rewardcnt, REWARD_TYPE rewardType, int rewardValue, int rewardQty, int resetcnt,int resetboard=0)
    {
        Ready(25, 13);
        Append("Now", Now());
        Append("UseHeroToken", usetoken);
        Append("MyHeroToken", mytoken);
        Append("MyHeroToken_Bef", mytoken_bef);
        Append("GetRewardCount", rewardcnt);
        Append("RewardList", GetItemRewardString(rewardType, rewardValue, rewardQty));
        Append("ResetBoardCount", resetcnt);
        if (resetboard == 1)
        {
            Append("ResetBoard",resetboard);
        }
        Send();
    }

    /// <summary>
    /// Every reward of every dictionary entry is flattened into one comma list: a comma separates
    /// entries, and one separates rewards within an entry.
    /// </summary>
    public static void ExchangeGachaBuy( long Sn, long Type, Dictionary<int, List<RewardData>> dictionary )
    {
        Ready(3, 21);
        Append("Now", Now());
        Append("ItemSn", Sn );
        Append("ShopItemType", Type );

        StringBuilder sb = new StringBuilder();
        bool first = false;

        var enumerator = dictionary.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (first) { sb.Append(","); }
            else { first = true; }

            var list = enumerator.Current.Value;
            for (int i = 0; i < list.Count; ++i)
            {
                var reward = list[i];
                sb.Append(GetItemRewardString(reward.type, reward.id, reward.qty));
                if (list.Count - 1 != i) { sb.Append(","); }
            }
        }
        Append("RewardList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.GET);
        Send();
    }

    /// <summary>
    /// The used currency is written as one five-part tuple, and rewards are comma-joined tuples;
    /// itemlist must be non-null.
    /// </summary>
    public static void ExchangeGacha(int type, int id, int qyt, int prevcnt, int curcnt, List<RewardData> itemlist, int itemcnt)
    {
        Ready(30, 5);
        Append("Now", Now());

        StringBuilder sb = new StringBuilder();
        
        sb.AppendFormat("{0}-{1}-{2}-{3}-{4}", type, id, qyt, prevcnt, curcnt);
        Append("UsedList", sb.ToString());
        sb.Remove(0, sb.Length);

        for (int i = 0; i < itemlist.Count; ++i)
        {
            var reward = itemlist[i];
            sb.Append(GetItemRewardString(reward.type, reward.id, reward.qty));
            if (itemlist.Count - 1 != i) { sb.Append(","); }
        }
        Append("RewardList", sb.ToString());
        Append("RemainExchangeCnt", itemcnt);
        Send();
    }

    /// <summary>
    /// Values are converted with ToString, so they take the string Append overload.
    /// </summary>
    public static void PetOptionChange(int pType, long Psn, int skilltype, int befortype, int beforvalue, int aftertype, int aftervalue, int changeitem,int beforchangeitem)
    {
        Ready(29, 8);
        Append("Now", Now());
        Append("PSN", Psn);
        Append("PType", pType);
        Append("SkillType", skilltype.ToString());
        Append("BeforeType", befortype.ToString());
        Append("BeforeValue", beforvalue.ToString());
        Append("AfterType", aftertype.ToString());
        Append("AfterValue", aftervalue.ToString());

        Append("MyChangeItem",changeitem.ToString());
        Append("MyChangeItem_Before",beforchangeitem.ToString());


        Send();
    }

    public static void AbliltyUse(int characterID, int lv, int type, int value)
    {
        // Ability use; the values are written as strings.
        Ready(6, 44);
        Append("Now", Now());
        Append("CharacterID", characterID.ToString());
        Append("pEffectLv", lv.ToString());
        Append("pEffectType", type.ToString());
        Append("pEffectValue", value.ToString());

        Send();
    }

    /// <summary>
    /// For each character key, its ability types and values for the stored level are looked up and
    /// written as "key-type-value" tuples; TypeList and ValueList are read by the same index.
    /// </summary>
    public static void AbliltyUseList(Dictionary<int, int> characteror_Lv_list)
    {
        Ready(6, 45);
        Append("Now", Now());

        StringBuilder sb = new StringBuilder();
        bool first = false;

        var enumerator = characteror_Lv_list.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (first) { sb.Append(","); }
            else { first = true; }

            List<int> TypeList, ValueList;
            CharacterAbliltyDataManager.Instance.GetCharacterTypeValue(enumerator.Current.Key, enumerator.Current.Value, out TypeList, out ValueList);
            for (int i = 0; i < TypeList.Count; ++i)
            {
                sb.AppendFormat("{0}-{1}-{2}", enumerator.Current.Key, TypeList[i], ValueList[i]);
                if (i != TypeList.Count - 1)
                    sb.Append(",");

            }
        }
        Append("MyPossessionEffect", sb.ToString());

        Send();
    }
    public static void BeyondEquipmentImmortal(long isn,int del_id, int item_id, ref List<ModifyMaterialData> materialList)
    {
        // Beyond immortal equipment; the material list is iterated without a null check, and coin
        // spending is printed.
        Ready(6, 46);
        Append("Now", Now());
        Append("ISN", isn);
        Append("ItemIdx", del_id);
        Append("GetItemIdx", item_id);
        StringBuilder sb = new StringBuilder(64);
        ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
        Append("UseMaterialList", sb.ToString());

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);

        Send();
    }

    public static void ArousalCharacter(long csn, int charID, int level, ref List<ModifyMaterialData> materialList)
    {
        // Arousal with an optional material list and no currency print.
        Ready(6, 47);
        Append("Now", Now());
        Append("CSN", csn);
        Append("CharacterIdx", charID);
        Append("Level", level);
        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }

        Send();
    }

    public static void ArousalLimitBreakCharacter(long csn, ref List<long> mcsnList, int prevLevel, int maxLevel, int charID, ref List<ModifyMaterialData> materialList, ref List<int> usedCharacterList)
    {
        // Arousal limit break; the coin print runs before the character id and material keys,
        // which only affects key order.
        Ready(6, 48);
        Append("Now", Now());
        Append("CSN", csn);
        Append("MaterialCsnList", GetListString(mcsnList));
        Append("PrevLevel", prevLevel);
        Append("MaxLevel", maxLevel);

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        Append("GetCharacterIdx", charID);
        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }
        Append("UsedCharList", GetListString(usedCharacterList));

        Send();
    }

    public static void EquipmentOptionChange(long isn, int itemIdx, int getItemIdx, ref List<ModifyMaterialData> materialList)
    {
        // Equipment option change; ISN is written before the time, which only affects key order.
        Ready(6, 49);
        Append("ISN", isn);
        Append("Now", Now());
        Append("ItemIdx", itemIdx);
        Append("GetItemIdx", getItemIdx);

        LogFlowMoney.Print(MONEY_MASK.HIDE, MONEY_MASK.USE, MONEY_MASK.HIDE, MONEY_MASK.HIDE, MONEY_MASK.HIDE);
        if (materialList != null)
        {
            StringBuilder sb = new StringBuilder(64);
            ParseJsonArray<ModifyMaterialData>(ref materialList, ref sb, (arg) => { return GetModityMaterialDataString(arg); });
            Append("UseMaterialList", sb.ToString());
        }
        
        Send();
    }

    /// <summary>
    /// Stamp record normally sent from Send right after a listed record. It prints coin and cash
    /// gains and spends against the same Setup baseline that record used, then names it through
    /// LogId and LogDetailId; those ids are 0 when no listed record is pending.
    /// </summary>
    public static void GoodsStamp()
    {
        Ready(500, 1);

        Append("Now", Now());

        LogFlowMoney.Print(MONEY_MASK.USE | MONEY_MASK.GET, 
                           MONEY_MASK.USE | MONEY_MASK.GET, 
                           MONEY_MASK.HIDE, 
                           MONEY_MASK.HIDE, 
                           MONEY_MASK.HIDE);

        Append("LogId", tempLogID);
        Append("LogDetailId", tempLogDetailID);

        // Sent without the stamp check, so this record cannot queue another stamp.
        SendLog_GoodsStamp();
    }

    /// <summary>
    /// Writes the text to the Unity error log and also sends it as a 100-1 record under DescLog.
    /// </summary>
    public static void DebugLog(string desc)
    {
        Debug.LogError(desc);
        Ready(100, 1);
        Append("Now", Now());
        Append("DescLog", desc);
        Send();
    }
}
