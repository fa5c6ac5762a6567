/*
 * Builds a row or grid of skill icons for one AI. setPlayerSkill clears the existing icons, finds
 * the AI by csn through LevelManager, and keeps the skills whose animation name contains "skill"
 * and that have an icon. It then creates one prefab per skill through AddIcon. count_ is a
 * countdown shared by both methods: it starts at the skill count minus one, drops after each icon,
 * and sets each icon's position. Cooldown and lock calls address icons by a 1-based index into
 * iconList.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/pvp/PVPSkillIcons")]
public class PVPSkillIcons : MonoBehaviour
{
    public int maxLineCount;
    public int textureSize;
    public int offset = 39;
    public GameObject prefab;
    public TextAnchor alignment = TextAnchor.UpperRight;
    public bool _isLeft = false;

    private List<PVPSkillIcon> iconList = new List<PVPSkillIcon>();
    private int count_;

    public void Clear()
    {
        iconList.Clear();
        CommonUtil.DestroyAllChildren(this.gameObject);
        count_ = 0;
    }

    public void setPlayerSkill(int character, long csn = -1, string skill_change = "")
    {
        int count = 0;
        // Clear list;
        Clear();
        // get skill
        List<SkillData> skillList = new List<SkillData>();
        {
            AI obj = LevelManager.instance.GetAI(csn);
            if (null != obj)
            {
                List<SkillData> skills = obj._skillManager.SkillList.FindAll(delegate(SkillData data)
                {
                    return data.aniName.Contains("skill") && null != data.skillIcon;
                });
                if (null != skills)
                {
                    // With 3 skills, count_ runs 2, 1, 0, so the first skill takes the highest
                    // position.
                    count_ = skills.Count - 1;
                    count = skills.Count;
                    foreach (SkillData skill in skills)
                    {
                        AddIcon(CommonUtil.GetNumberFromString(skill.skillIcon.name), (0 == skill.exclusiveItemID) ? false : true);
                    }
                }
            }
        }
        // 길드 점령전에서는 아이콘 위치 수정
        if (SharedData.isGuildOccupy) {
            // In guild occupation the container moves: the left side sits at x 98, otherwise x is
            // 13 minus count times offset, e.g. 3 skills with offset 39 give 13 - 117 = -104.
            var direction = _isLeft ? 1 : -1;
            var x = _isLeft ? 98 : 13 + count * offset * direction;
            transform.localPosition = new Vector3(x, -73, 0);
        }
    }

    private void AddIcon(int iconNumber, bool isExclusive)
    {
        float x;
        float y;
        if (SharedData.isGuildOccupy)
        {
            // Guild occupation puts icons in one row, toward positive x for LowerLeft alignment
            // and toward negative x otherwise.
            var direction = alignment == TextAnchor.LowerLeft ? 1 : -1;
            x = offset * count_ * direction;
            y = 0;
        }
        else if (maxLineCount <= 0)
        {
            // With no line limit, count_ values 2, 1, 0 and offset 39 give x values 39, 0 and -39.
            x = count_ * offset - offset;
            y = 0.0f;
        }
        else
        {
            // With a line limit, count_ wraps into rows that go downward: for maxLineCount 2, a
            // count_ of 3 gives column 1, row 1, which is (39, -39) with offset 39.
            x = (count_ % maxLineCount) * offset;
            y = -(count_ / maxLineCount) * offset;
        }

        GameObject obj = Instantiate(prefab) as GameObject;
        CommonUtil.ChangeLayer(obj, this.gameObject.layer);
        obj.transform.parent = this.transform;
        // z of -1 places the icon in front of the container, and unit scale keeps the prefab at
        // its own size under the new parent.
        obj.transform.localPosition = new Vector3(x, y, -1.0f);
        obj.transform.localScale = Vector3.one;

        PVPSkillIcon script = obj.GetComponent<PVPSkillIcon>();
        script.SetIcon(iconNumber, textureSize, isExclusive);
        iconList.Add(script);
        count_--;
    }
    
    public void UpdateCooltime(int skillindex, float delta)
    {
        // skillindex is 1-based; 0, negative values and values past the icon count are ignored.
        if (skillindex <= 0 || skillindex > iconList.Count)
            return;
        iconList[skillindex - 1].UpdateCooltime(delta);
    }

    public void LockSkill(int skillindex, bool bLock)
    {
        if (skillindex <= 0 || skillindex > iconList.Count)
            return;
        iconList[skillindex - 1].LockSkill(bLock);
    }

    public void ResetAllCooltime()
    {
        foreach(PVPSkillIcon icon in iconList)
        {
            icon.UpdateCooltime(0.0f);
        }
    }
}
