/*
 * Two plain value structs for history data: one monster slot (id, enchant level, class, group,
 * category), and one book entry's class with its count and maximum count.
 */
using UnityEngine;


public struct HistoryMonsterSlotData
{
    public int              id;
    public int              enchant_lv;             //강화 레벨
    public CHARACTER_CLASS  characterClass;         //능력
    public CHARACTER_GROUP  characterGroup;         //종족
    public CHARACTER_CATEGORY characterCategory;    //역할
}

public struct HistoryBookData
{
    public CHARACTER_CLASS  characterClass;
    public int              count;
    public int              maxCount;
}
