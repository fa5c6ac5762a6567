/*
 * Builds a horizontal row of up to four skill-change icons for one character and runs a two-click
 * assignment: pick a skill, then pick the slot it moves to. UpdateUI resets all state and
 * instantiates one icon per active skill. Those icons report clicks by SendMessage to
 * ClickSkillSelect and ClickIndexSelect here. For each index, the arrays track the skill number
 * assigned to a slot, whether a skill is still unplaced and whether a slot is still empty. Once
 * every slot is filled, the OK button is enabled and GetSkillChange returns the assignments as a
 * digit string.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/ready/MyCharacterSkillChangeIcons")]
public class MyCharacterSkillChangeIcons : MonoBehaviour
{
	public GameObject		prefab;
	public UIButton			OkButton;
	public UILabel			OkLabel;
	public GameObject		OkGoldIcon;
	/// <summary>
	/// Horizontal spacing between icons. Icon i sits at x = -i * offset, so with 85 the third icon
	/// is at -170 and the row grows leftward.
	/// </summary>
	public int				offset = 85;
	public TextAnchor		 alignment = TextAnchor.UpperRight;

	private int				count_ = 0;
	private string			param = string.Empty;
	/// <summary>
	/// 1-based number of the skill picked by the last ClickSkillSelect; 0 means no skill is
	/// pending.
	/// </summary>
	private int				selectedSkillNumber = 0;
	/// <summary>
	/// Indexed by slot, holding the 1-based skill number moved there; 0 marks an empty slot.
	/// </summary>
	private int[]			changSkillIndex = new int[4];
    /// <summary>
    /// True while skill i has not yet been placed in a slot; once false, that skill's button stays
    /// disabled.
    /// </summary>
    private bool[]          selectSkillPlug = new bool[4];
    /// <summary>
    /// True while slot i has no skill; the OK button waits until this is false for every icon.
    /// </summary>
    private bool[]          selectIndexPlug = new bool[4];

    private List<MyCharacterSkillChangeIcon>    skillIcons = new List<MyCharacterSkillChangeIcon>();
    private List<MyCharacterSkillData>          skillDatas = new List<MyCharacterSkillData>();
    
    /// <summary>
    /// Set by the first UpdateUI and never cleared; it gates GetSkillLength.
    /// </summary>
    private bool                                update_ = false;
    private CharacterData                       _data = null;

	void OnDisable ()
	{
		// Resets the label to the plain localized text, dropping any cost prefix added when all
		// slots were filled.
		OkLabel.text = Localization.Localize("SKILLCHANGE6");
	}

	void Clear ()
	{
        // Object.Destroy is deferred to the end of the frame, so childCount stays fixed while this
        // loop runs.
        for(int i = 0; i < transform.childCount; ++i)
        {
            GameObject.Destroy(transform.GetChild(i).gameObject);
        }
        count_ = 0;
        
        // All four entries are reset even when fewer icons exist.
        for (int i = 0; i < 4; ++i)
        {
            changSkillIndex[i] = 0;
            selectSkillPlug[i] = true;
            selectIndexPlug[i] = true;
        }

        skillIcons.Clear();
        skillDatas.Clear();
	}

    public void UpdateUI(CharacterData character)
    {
        Clear();

        _data = character;

        MyCharacterSkillDatas my_skill_datas = MyCharacterSkillDatas.Create(_data);
        skillDatas.AddRange(my_skill_datas.m_activeSkills.ToArray());

        for(int i = 0; i < skillDatas.Count; ++i)
        {
            // Only the first four skills that are non-null and have a BASE entry get an icon, and
            // each keeps the x position of its list index.
            if((null != skillDatas[i]) && (i < 4) && skillDatas[i].datas.ContainsKey(CHAR_SKILL_DATA_TYPE.BASE))
            {
                AddIcon(skillDatas[i].datas[CHAR_SKILL_DATA_TYPE.BASE].icon, i, selectSkillPlug[i], selectIndexPlug[i]);
            }
        }

        // OK stays disabled until ClickIndexSelect sees every slot filled.
        OkButton.isEnabled = false;

        update_ = true;
    }

	public string GetSkillChange ()
	{
		return param;
	}
    
    private void AddIcon(Texture tex, int index, bool skillPlug, bool indexPlug)
    {
        // 계산
        float X = -index * offset;
        float Y = 0.0f;

        // 프리팹을 생성하고 좌표를 계산
        GameObject obj = Instantiate(prefab) as GameObject;
		CommonUtil.ChangeLayer (obj, gameObject.layer);
        obj.transform.parent = this.transform;
        CommonUtil.SetLocalPositionX(obj.gameObject, X);
        obj.transform.localPosition = new Vector3(X, Y, -1.0f);
        obj.transform.localScale = Vector3.one;

        MyCharacterSkillChangeIcon icon = obj.GetComponent<MyCharacterSkillChangeIcon>();
		// Icons are numbered from 1, so icon i reports i + 1 in its clicks.
		icon.SetIcon(index + 1, tex, skillPlug, indexPlug);

		skillIcons.Add(obj.GetComponent<MyCharacterSkillChangeIcon>());

        ++count_;
	}

    public int GetSkillLength()
    {
        // Returns 0 before any UpdateUI call, and otherwise the number of icons created.
        return update_ ? count_ : 0;
    }

	void ClickSkillSelect(KeyValuePair<Vector3, int> pair)
	{
		// pair.Value is the 1-based icon number; only the upper bound is checked.
		int idx = pair.Value - 1;

		if (skillIcons.Count > idx)
		{
			selectedSkillNumber = pair.Value;
            SetSelectSkillIcons(idx);
			
			Vector3 pos = pair.Key;
			// This local 37 hides the spacing field and serves only as the tooltip offset.
			float offset = (37.0f);
			
			TooltipUI.ShowSkill(selectedSkillNumber, skillDatas[idx], pos.x, pos.y, offset, alignment, 0f);
		}
	}

	void ClickIndexSelect(int index)
	{
        // A slot click with no pending skill does nothing.
        if (0 == selectedSkillNumber)
        {
            return;
        }

        // A skill already moved into some slot cannot be placed again.
        for(int i = 0; i < changSkillIndex.Length; ++i)
        {
            if(selectedSkillNumber == changSkillIndex[i])
            {
                // 이미 선택된 스킬
                return;
            }
        }

        int skillIdx = selectedSkillNumber - 1;
        selectSkillPlug[skillIdx] = false;

        // If this skill's own slot already received another skill, the redraw keeps that skill's
        // icon as overlay. For example, skill 2 placed after slot 2 took skill 3 shows skill 3
        // over its off icon.
        if(0 < changSkillIndex[skillIdx])
        {
            skillIcons[skillIdx].SetIcon(selectedSkillNumber, skillDatas[skillIdx], selectSkillPlug[skillIdx], selectIndexPlug[skillIdx], skillDatas[(changSkillIndex[skillIdx] - 1)]);
        }
        else
        {
            skillIcons[skillIdx].SetIcon(selectedSkillNumber, skillDatas[skillIdx], selectSkillPlug[skillIdx], selectIndexPlug[skillIdx], null);
        }

        // The clicked slot records the pending skill and is drawn with that skill's icon as
        // overlay.
        int selectIndex = index - 1;
        
        changSkillIndex[selectIndex] = selectedSkillNumber;
        selectIndexPlug[selectIndex] = false;

        skillIcons[selectIndex].SetIcon(index, skillDatas[selectIndex], selectSkillPlug[selectIndex], selectIndexPlug[selectIndex], skillDatas[skillIdx]);

        // Clears the pending skill, so the next slot click needs a new skill pick.
        selectedSkillNumber = 0;

        bool ableStartButton = true;

        for(int i = 0; i < skillIcons.Count; ++i)
        {
            // The length check covers icons beyond the four tracked entries.
            if((selectIndexPlug.Length > i) && selectIndexPlug[i])
            {
                ableStartButton = false;
                break;
            }
        }

        if(ableStartButton)
        {
            OkButton.isEnabled = true;
            
            param = string.Empty;
            
            // Concatenates the skill number of each slot in order; for example, slots holding
            // skills 3, 1 and 2 give "312".
            for(int i = 0; i < skillIcons.Count; ++i)
            {
                if(changSkillIndex.Length > i)
                {
                    param += changSkillIndex[i].ToString();
                }
            }

            int grade = _data.grade;
            // During the skill-change tutorial, the cost is looked up for grade 0 instead of the
            // character's grade, and the tutorial's next step is shown.
            if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.SKILLCHANGE))
            {
                grade = 0;

                TutorialUI.Show(ConstTutorialStep.SKILLCHANGE_SET_OK, CharacterInfoManage.instance.gameObject);
            }

			CharacterChangeData data = CharacterInfoManage.instance.GetCharacterSkillChangeData(grade);
			// The format #,###0 adds group separators, so a charge of 12000 shows as 12,000 before
			// the localized text.
			OkLabel.text = string.Format("{0:#,###0} {1}", data.charge, Localization.Localize("SKILLCHANGE6"));
			OkGoldIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Enables only the skill buttons that can still be picked: every icon except idx and except
    /// skills already placed.
    /// </summary>
    void SetSelectSkillIcons(int idx)
    {
        if(idx >= skillIcons.Count)
        {
            // An idx beyond the icon count logs an error and leaves all buttons unchanged.
            Debug.LogError("idx has big than skillIcons count.");

            return;
        }

        for(int i = 0; i < skillIcons.Count; ++i)
        {
            bool isOn = (i == idx);

            if (selectSkillPlug[i] == false)
                 isOn = true;

            skillIcons[i].skillButton.isEnabled = !isOn;
        }
    }
}
