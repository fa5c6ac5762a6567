/*
 * Builds a row or grid of skill icons for one character from its leader, passive and active skill
 * data. UpdateUI drives it: it deactivates the pooled icons, loads the skill data, and places one
 * icon per skill group allowed by the view flag through AddSkillIcon, which takes objects from
 * GetIcon. UpdateIconAlignment then lays the icons out again. count_ and maxcount_ are shared
 * across these calls, and AddSkillIcon reads count_ before its caller increments it. Separate
 * arrays back the click tooltip and the skill-order swap that GetSkillChange reads back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Script/UI/newLobby/ready/MyCharacterSkillIcons")]
public class MyCharacterSkillIcons : MonoBehaviour
{
    /// <summary>
    /// Bit flags that choose which skill groups get icons. Base-list entries are recorded whatever
    /// the flag is. Values start at bit 1, so ALL is 30.
    /// </summary>
    public enum eSKILL_VIEW_FLAG
    {
        NONE = 0,
        ACTIVE = 1 << 1,
        PASSIVE = 1 << 2,
        LEADER = 1 << 3,
        NEWBUFF = 1 << 4,
        ALL = ACTIVE | PASSIVE | LEADER | NEWBUFF
    }

    public int maxLineCount = 0;
    public int textureSize = 0;
    public int depth = 0;
    public int offset = 39;
    public TextAlignment iconAlignment = TextAlignment.Left;
    public TextAnchor alignment = TextAnchor.UpperRight;
    public GameObject prefab = null;

    protected int character_ = 0;
    private int _curLevel = -1;
    private int _maxLevel = -1;
    /// <summary>
    /// Pool of instantiated icons. Clear deactivates them but never destroys them, and GetIcon
    /// reuses them.
    /// </summary>
    protected List<GameObject> icons = new List<GameObject>();

    protected MyCharacterSkillDatas m_skills = new MyCharacterSkillDatas();
    protected int m_activeSkillCount = 0;
    protected int m_passiveSkillCount = 0;

    public int activeSkillCount { get { return m_activeSkillCount; } }
    public int passiveSkillCount { get { return m_passiveSkillCount; } }

    /// <summary>
    /// count_ is both the number of icons placed so far and the slot AddSkillIcon fills next.
    /// maxcount_ totals all leader, passive and active skills, including ones the flag hides.
    /// </summary>
    protected int count_ = 0;
    protected int maxcount_ = 0;

    /// <summary>
    /// Holds one entry per skill that has BASE data, in leader, passive, active order, even when
    /// the flag hides that group's icons.
    /// </summary>
    private List<CharacterSkillIcon> m_baseList = new List<CharacterSkillIcon>();
    public List<CharacterSkillIcon> baseList { get { return m_baseList; } }

    // skillchange
    private int[] changeSkillIndex;
    private int[] exclusiveItemID;
    private float[] _cooltime;
    private float[] _transformCoolTime;
    private float[] _limitbreakCoolTime;

    public void Clear()
    {
        for (int i = 0, max = icons.Count; i < max; ++i)
        {
            if (null != icons[i])
                icons[i].SetActive(false);
        }
        count_ = 0;
        maxcount_ = 0;
    }

    public void UpdateUI(CharacterData data, int character, int enchant_lv, int a_level = -1, int maxLevel = -1, long csn = -1, string skill_change = "", eSKILL_VIEW_FLAG flag = eSKILL_VIEW_FLAG.ALL)
    {
        Clear();
        m_skills.Clear();
        m_baseList.Clear();

        // A supplied CharacterData takes precedence; the character id, max level and enchant level
        // are used only when it is null.
        if (data != null)
            m_skills.SetDatas(data);
        else
            m_skills.SetDatas(character, maxLevel, enchant_lv);

        _curLevel = a_level;
        _maxLevel = maxLevel;
        character_ = character;
        // maxcount_ counts hidden skills too, so the descending numbers given to leader and
        // passive icons depend on the full total.
        maxcount_ = m_activeSkillCount = m_skills.m_activeSkills.Count;
        m_passiveSkillCount = m_skills.m_passiveSkills.Count;
        maxcount_ += m_passiveSkillCount;

        int leaderskillCount = m_skills.m_leaderSkills.Count;
        maxcount_ += leaderskillCount;
        count_ = 0;
        // leaderSkill
        for (int i = 0, max = m_skills.m_leaderSkills.Count; i < max; ++i)
        {
            if ((flag & eSKILL_VIEW_FLAG.LEADER) != 0)
            {
                bool immortalLeaderskillLock = maxLevel < CommonConst.IMMORTAL_CHARACTER_LEADERSKILL_UNLOCK;
                var icon = AddSkillIcon();
                // Leader and passive icons are numbered downward from maxcount_. With every flag
                // set and 1 leader, 2 passive and 3 active skills, they get 6, 5 and 4.
                icon.GetComponent<MyCharacterSkillIcon>().SetPassiveIcon(maxcount_ - count_, m_skills.m_leaderSkills[i], textureSize, depth, alignment, immortalLeaderskillLock);
                count_++;
            }

            if (m_skills.m_leaderSkills[i].datas.ContainsKey(CHAR_SKILL_DATA_TYPE.BASE))
                m_baseList.Add(new CharacterSkillIcon(CommonConst.LEADER_SKILL_INDEX, m_skills.m_leaderSkills[i].datas[CHAR_SKILL_DATA_TYPE.BASE].iconNumber));
        }

        // passive
        for (int i = 0, max = m_skills.m_passiveSkills.Count; i < max; ++i)
        {
            if ((flag & eSKILL_VIEW_FLAG.PASSIVE) != 0)
            {
                var icon = AddSkillIcon();
                icon.GetComponent<MyCharacterSkillIcon>().SetPassiveIcon(maxcount_ - count_, m_skills.m_passiveSkills[i], textureSize, depth, alignment, false);
                count_++;
            }

            if (m_skills.m_passiveSkills[i].datas.ContainsKey(CHAR_SKILL_DATA_TYPE.BASE))
                m_baseList.Add(new CharacterSkillIcon(CommonConst.PASSIVE_SKILL_INDEX, m_skills.m_passiveSkills[i].datas[CHAR_SKILL_DATA_TYPE.BASE].iconNumber));
        }

        // Actives keep their natural order when there is no csn, when the string is shorter than
        // the active count, when it has at most one character, or when it is "0".
        if (csn == -1 || m_skills.m_activeSkills.Count > skill_change.Length || skill_change.Length <= 1 || skill_change == "0")
        {
            // active
            for (int i = 0, max = m_skills.m_activeSkills.Count; i < max; ++i)
            {
                if ((flag & eSKILL_VIEW_FLAG.ACTIVE) != 0)
                {
                    var icon = AddSkillIcon();
                    icon.GetComponent<MyCharacterSkillIcon>().SetIcon(i + 1, m_skills.m_activeSkills[i], textureSize, depth, alignment, false);
                    count_++;
                }

                if (m_skills.m_activeSkills[i].datas.ContainsKey(CHAR_SKILL_DATA_TYPE.BASE))
                    m_baseList.Add(new CharacterSkillIcon(m_skills.m_activeSkills[i].skillIndex, m_skills.m_activeSkills[i].datas[CHAR_SKILL_DATA_TYPE.BASE].iconNumber));
            }
        }
        else
        {
            // active
            for (int i = 0, max = skill_change.Length; i < max; ++i)
            {
                if ((flag & eSKILL_VIEW_FLAG.ACTIVE) != 0)
                {
                    // Each character is a 1-based active position, so with three actives "213"
                    // shows the second, first and third skill, labelled 2, 1, 3. A non-digit makes
                    // int.Parse throw, and out-of-range digits such as 0 add no icon.
                    int sindex = int.Parse(skill_change[i].ToString()) - 1;
                    if (-1 < sindex && sindex < m_skills.m_activeSkills.Count)
                    {
                        var icon = AddSkillIcon();
                        icon.GetComponent<MyCharacterSkillIcon>().SetIcon(sindex + 1, m_skills.m_activeSkills[sindex], textureSize, depth, alignment, false);
                        count_++;
                    }
                }

                // The base list follows position i, not sindex, and skips positions past the
                // number of active skills.
                if (i < m_skills.m_activeSkills.Count && m_skills.m_activeSkills[i].datas.ContainsKey(CHAR_SKILL_DATA_TYPE.BASE))
                    m_baseList.Add(new CharacterSkillIcon(m_skills.m_activeSkills[i].skillIndex, m_skills.m_activeSkills[i].datas[CHAR_SKILL_DATA_TYPE.BASE].iconNumber));
            }
        }

        m_skills.Clear();
        // This runs last because it repositions every active icon and replaces the slots
        // AddSkillIcon chose.
        UpdateIconAlignment();
    }

    /// <summary>
    /// Returns the first inactive pooled icon. If there is none, it instantiates prefab, moves it
    /// to this object's layer and adds it to the pool.
    /// </summary>
    protected GameObject GetIcon()
    {
        GameObject icon = null;
        for (int i = 0, max = icons.Count; i < max; ++i)
        {
            if (null != icons[i] && false == icons[i].activeSelf)
            {
                icon = icons[i];
                break;
            }
        }

        if (null == icon)
        {
            icon = GameObject.Instantiate(prefab) as GameObject;
            CommonUtil.ChangeLayer(icon, gameObject.layer);

            icons.Add(icon);
        }

        return icon;
    }

    /// <summary>
    /// After Clear and a rebuild, the active icons are the first pool entries, in the order they
    /// were added.
    /// </summary>
    protected int GetActiveIconCount()
    {
        var value = true;
        var activeIcons = icons.FindAll((icon) => value == icon.activeSelf);
        return null != activeIcons ? activeIcons.Count : 0;
    }

    /// <summary>
    /// With maxLineCount 4 and offset 39, count_ 5 lands at x 39, y -39. When maxLineCount is zero
    /// or less, all icons stay on one row.
    /// </summary>
    protected GameObject AddSkillIcon()
    {
        float x;
        float y;
        if (maxLineCount <= 0)
        {
            x = count_ * offset;
            y = 0.0f;
        }
        else
        {
            x = ((count_ % maxLineCount) * offset);
            y = -((count_ / maxLineCount) * offset);
        }

        var icon = GetIcon();
        icon.transform.parent = transform;
        icon.transform.localPosition = new Vector3(x, y, -1);
        icon.transform.localScale = Vector3.one;
        icon.SetActive(true);

        return icon;
    }

    public int GetSkillCount()
    {
        return maxcount_;
    }

    /// <summary>
    /// pair.Value is a 1-based slot, so every array is read at pair.Value - 1. Size falls back to
    /// 37 when textureSize is not positive.
    /// </summary>
    private void OnClick(KeyValuePair<Vector3, int> pair)
    {
        Vector3 pos = pair.Key;
        float size = 37f;
        if (textureSize > 0)
        {
            size = (float)textureSize;
        }

        // A non-zero exclusive item id shows the equipment tooltip instead, with isEqual telling
        // whether the base and transform cooltimes match.
        if (exclusiveItemID[pair.Value - 1] != 0)
        {
            TooltipUI.ShowEquipmentSkill(exclusiveItemID[pair.Value - 1].ToString(), pos.x, pos.y, (float)size,
                                            alignment: alignment, iconSpriteHeight: -1, iconSpriteWidth: -1, textOffsetY: 0f,
                                            cooltime: _cooltime[pair.Value - 1],
                                            isEqual: _cooltime[pair.Value - 1] == _transformCoolTime[pair.Value - 1]);
        }
        else
        {
            float upgradeOrCooltime = _cooltime[pair.Value - 1];
            // A missing transform or limit-break array contributes 0 to the cooldown list, whose
            // order is base, transform, limit break.
            float transformCoolTime = null == _transformCoolTime ? 0f : _transformCoolTime[pair.Value - 1];
            float limitbreakCoolTime = null == _limitbreakCoolTime ? 0f : _limitbreakCoolTime[pair.Value - 1];

            float[] cooldownData = new float[]
            {
                upgradeOrCooltime,
                transformCoolTime,
                limitbreakCoolTime,
            };

            TooltipUI.Show(character_, changeSkillIndex[pair.Value - 1], pos.x, pos.y, (float)size, alignment, _curLevel, _maxLevel, textOffsetY: 0f, cooldownList: cooldownData);
        }
    }

    /// <summary>
    /// Swaps two skill ids inside changeSkillIndex. When maxcount_ is above four, both ids are
    /// first lowered by one, which also changes the caller's array. Each id is found by value; an
    /// id that is not found is used directly as a position. With {1,2,3} and skills {3,1},
    /// positions 2 and 0 swap, giving {3,2,1}.
    /// </summary>
    private void OnChangeSkill(int[] skills)
    {
        if (4 < maxcount_)
        {
            skills[0]--;
            skills[1]--;
        }

        int skillIndex1 = skills[0];
        int skillIndex2 = skills[1];

        for (int i = 0, max = changeSkillIndex.Length; i < max; i++)
        {
            if (changeSkillIndex[i] == skills[0])
                skillIndex1 = i;
            if (changeSkillIndex[i] == skills[1])
                skillIndex2 = i;
        }

        changeSkillIndex[skillIndex1] = skills[1];
        changeSkillIndex[skillIndex2] = skills[0];
    }

    /// <summary>
    /// Joins the order as digit text and skips entries equal to 5.
    /// </summary>
    public string GetSkillChange()
    {
        string skill_change = string.Empty;
        for (int i = 0, max = changeSkillIndex.Length; i < max; i++)
            if (changeSkillIndex[i] != 5)
                skill_change += changeSkillIndex[i].ToString();

        return skill_change;
    }

    /// <summary>
    /// Walks the active icons from the last one backward, so the last-added icon takes the start
    /// position and earlier ones follow at +offset.
    /// </summary>
    protected virtual void UpdateIconAlignment()
    {
        int iconCount = GetActiveIconCount();

        /// 스킬아이콘 정렬방식에 따른 X값 처리
        Vector3 iconPos = Vector3.zero;
        // Center shifts the start left by half the width of the last partial row, and Right shifts
        // it by the full width. With no row limit, 3 icons and offset 39, Center places the icons
        // at -58.5, -19.5 and 19.5, in reverse order of adding.
        if (TextAlignment.Center == iconAlignment)
        {
            if (0 < maxLineCount)
            {
                iconPos.x = (iconCount % maxLineCount) * offset * -0.5f;
            }
            else
            {
                iconPos.x = (iconCount * offset) * -0.5f;
            }
        }
        else if (TextAlignment.Right == iconAlignment)
        {
            if (0 < maxLineCount)
            {
                iconPos.x = (iconCount % maxLineCount) * offset * -1;
            }
            else
            {
                iconPos.x = (iconCount * offset) * -1;
            }
        }

        Vector3 targetPos = iconPos;

        for (int i = iconCount - 1; i >= 0; i--)
        {
            if (icons[i].activeSelf)
            {
                icons[i].transform.localPosition = targetPos;

                // An index that begins a row resets x and moves up by offset. With four per row
                // and six icons, icons 5 and 4 sit at y 0 and icons 3 to 0 sit at y 39.
                if (0 < maxLineCount && 0 == i % maxLineCount)
                {
                    targetPos.x = iconPos.x;
                    targetPos.y = targetPos.y + offset;
                }
                else
                {
                    targetPos.x = targetPos.x + offset;
                }
            }
        }
    }
}
