/*
 * Plain data holders for guild static tables: event title images keyed by category, building and
 * lab entries that each own a list of per-level rows, and an equality comparer for building type
 * keys. GuildDataManager fills these objects and sorts every levels list by ascending level, and
 * GetAbleLevelData depends on that order. Per-level lookups go through List.Find and return null
 * when no row has the exact level. The lab rows turn their ability number into localization keys
 * to build display text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 길드의 이벤트 타이틀 데이터
/// </summary>
public class GuildEventTitleData
{
    /// <summary>
    /// GuildDataManager keys its event title table by this value and keeps only the first row
    /// loaded for each category.
    /// </summary>
    [Monster.PropertyEnum("cate")]
    public GUILD_EVENT_CATE cate;

    [Monster.PropertyString("img")]
    public string img = string.Empty;

    [Monster.PropertyString("img_alpha")]
    public string img_alpha = string.Empty;
}

/// <summary>
/// 길드 건물 데이터
/// </summary>
public class GuildBuildingData
{
    public GUILD_BUILDING_TYPE type = GUILD_BUILDING_TYPE.NONE;
    public string img = string.Empty;
    public string slot_img = string.Empty;
    public string slot_alpha = string.Empty;
    /// <summary>
    /// Filled by GuildDataManager.LoadBuildingData and sorted ascending by level. When a building
    /// has no rows, texture lookups fall back to img.
    /// </summary>
    public List<LevelData> levels = new List<LevelData>();

    /// <summary>
    /// 레벨에 대한 데이터
    /// </summary>
    public class LevelData
    {
        public int level = 0;               // 레벨
        /// <summary>
        /// Cost of going from this level to the next. The level-up popup shows it as the price and
        /// blocks the request when guild_ruby is below it.
        /// </summary>
        public int next_point = 0;          // 다음 레벨 포인트
        public string img = string.Empty;   // 이미지
    }

    /// <summary>
    /// 레벨 검색
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public LevelData GetLevelData(int level)
    {
        // Find scans the list and returns the first row whose level matches exactly, or null. A
        // level beyond the table, such as the one after the top level, therefore yields null.
        return levels.Find((LevelData arg) => {return arg.level == level;});
    }
}

/// <summary>
/// 길드연구실 데이터
/// </summary>
public class GuildLabData
{
    public int id = 0;     // PK
    public List<LevelData> levels = new List<LevelData>();

    public class LevelData
    {
        public int id = 0;      // PK
        public int level = 0;   // 레벨
        public int ability = 0; // 능력 Enum값
        /// <summary>
        /// Only 1 and 2 produce text in GetDescString and GetAbilityString. Any other value gives
        /// an empty string for a reached level.
        /// </summary>
        public int value_type = 0;  // 능력값 타입
        public int value = 0;   // 능력 값
        public int need_ruby = 0;   // 필요 루비
        public int need_gold = 0;   // 필요 골드
        public int need_level = 0;  // 필요 랩레벨
        public string icon = string.Empty;  // 아이콘
        
        public string GetNameString()
        {
            StringBuilder builder = new StringBuilder(64);
            // Ability 5, for example, becomes the key GUILD_LAB_ABILITY_5, and the localized text
            // is returned as is.
            builder.AppendFormat("GUILD_LAB_ABILITY_{0}", ability);
            return Localization.Localize(builder.ToString());
        }

        public string GetDescString()
        {
            StringBuilder builder = new StringBuilder(64);

            // A row at level 0 or below counts as not yet researched and shows the
            // GUILD_LAB_LEVEL_YET text in place of a description.
            if(0 < level)
            {
                builder.AppendFormat("GUILD_LAB_ABILITY_{0}_DESC", ability);
                string text = Localization.Localize(builder.ToString());
                // The builder is emptied and reused. The localized description serves as a
                // composite format string with value as {0}, so a text of "+{0}" and a value of 15
                // give "+15".
                builder.Remove(0, builder.Length);
                if (1 == value_type)
                {
                    builder.AppendFormat(text, value);
                }
                else if (2 == value_type)
                {
                    builder.AppendFormat(text, value);
                }
            }
            else
            {
                builder.Append(Localization.Localize("GUILD_LAB_LEVEL_YET"));
            }

            return builder.ToString();
        }

        public string GetAbilityString()
        {
            StringBuilder builder = new StringBuilder(64);

            // Unlike GetDescString, a level of 0 or below returns an empty string rather than a
            // placeholder text.
            if (0 < level)
            {
                builder.AppendFormat("GUILD_LAB_ABILITY_{0}_TIP", ability);
                string text = Localization.Localize(builder.ToString());
                builder.Remove(0, builder.Length);
                if (1 == value_type)
                {
                    builder.AppendFormat(text, value);
                }
                else if (2 == value_type)
                {
                    builder.AppendFormat(text, value);
                }
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// 레벨에 대한 데이터
    /// </summary>    
    public LevelData GetLevelData(int level)
    {
        return levels.Find((LevelData arg) => {return arg.level == level;});
    }

    /// <summary>
    /// Walks the rows from the highest level down and returns the first whose need_level is within
    /// lab_level. This is the highest unlocked row only because the loader sorted the rows
    /// ascending. With need_level 1, 3, 5 and lab_level 4 it returns the middle row, and with
    /// lab_level 0 it returns null.
    /// </summary>
    public LevelData GetAbleLevelData(int lab_level)
    {
        for (int i = levels.Count - 1; 0 <= i; i--)
        {
            if(levels[i].need_level <= lab_level)
            {
                return levels[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns 0 when GetAbleLevelData finds no unlocked row.
    /// </summary>
    public int GetAbleLevel(int lab_level)
    {
        LevelData data = GetAbleLevelData(lab_level);

        if (null != data)
        {
            return data.level;
        }

        return 0;
    }

    public string GetAbilityString(int level)
    {
        LevelData data = GetLevelData(level);

        if (null != data)
        {
            // Returns the ability tip text for that level, or an empty string when the level has no
            // entry.
            return data.GetAbilityString();
        }

        return string.Empty;
    }

    /// <summary>
    /// Looks up the exact level. A level with no row gives an empty string rather than the not-yet
    /// text.
    /// </summary>
    public string GetDescString(int level)
    {
        LevelData data = GetLevelData(level);

        if (null != data)
        {
            return data.GetDescString();
        }

        return string.Empty;
    }
}

/// <summary>
/// 길드 건물 타입 비교자
/// </summary>
public class GuildBuildingTypeComparer : IEqualityComparer<GUILD_BUILDING_TYPE>
{
    /// <summary>
    /// Compares building types by value and hashes each to its underlying integer. GuildDataManager
    /// passes this comparer to its building dictionary.
    /// </summary>
    bool IEqualityComparer<GUILD_BUILDING_TYPE>.Equals(GUILD_BUILDING_TYPE lhs, GUILD_BUILDING_TYPE rhs)
    {
        return (lhs == rhs);
    }

    int IEqualityComparer<GUILD_BUILDING_TYPE>.GetHashCode(GUILD_BUILDING_TYPE obj)
    {
        return (int)obj;
    }
}
