/*
 * A selected-target cell showing a name, thumbnail and equipment icons for one character. For a
 * group, it cycles through the group's members every 1.5 seconds. Clicking it removes the target
 * from CrackBless's right grid and broadcasts UI_UNSELECTED_CHARACTER so that the matching
 * character cell can clear its highlight. Equipment tooltips pause the cycling and resume it on
 * close, using the same index step-back as the equipment list.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;

[AddComponentMenu("Script/UI/newLobby/crack/CrackBlessSlot")]
public class CrackBlessSlot : MonoBehaviour
{
    public UITexture _thumbnail;
    public UITexture[] _equipIcon;
    public UILabel _charName;

    /// <summary>
    /// The target this cell stands for. For a group, m_characterId tracks the member currently on
    /// screen.
    /// </summary>
    private CrackBlessTarget m_data;
    private int m_characterId;
    private List<CrackEquipData> m_equipList = new List<CrackEquipData>(5);

    private int m_rollingIndex = 0;
    private bool m_isRolling = false;

    private void OnDisable()
    {
        StopCoroutine("RoutineRolling");
    }

    [NGUIEventHandler]
    private void OnClick()
    {
        // The target is removed from the grid before the event is sent, so listeners see it
        // already unselected.
        CrackBless.instance.DeleteRightGrid(m_data);
        Monster.EventManager.SendEvent(GlobalEvents.UI_UNSELECTED_CHARACTER, true, m_data);
    }

    /// <summary>
    /// A null target stops any cycling but leaves the last drawn character on screen.
    /// </summary>
    private void SetData(CrackBlessTarget data)
    {
        m_data = data;
        StopCoroutine("RoutineRolling");

        if (m_data != null)
        {
            if (m_data.type == CrackBlessTarget.TYPE.GROUP)
            {
                m_rollingIndex = 0;
                StartCoroutine("RoutineRolling");
            }
            else
            {
                m_characterId = m_data.id;
                UpdateUI();
            }
        }
    }

    /// <summary>
    /// With one member, the loop draws it once and exits. With more than one, the index wraps and
    /// the loop runs until stopped. Without member IDs, nothing is drawn.
    /// </summary>
    IEnumerator RoutineRolling()
    {
        WaitForSeconds delay = new WaitForSeconds(1.5f);
        if (m_data != null && m_data.type == CrackBlessTarget.TYPE.GROUP)
        {
            List<int> characterIDs = CrackBlessDataManager.instance.GetGroupCharacterIDs(m_data.id);
            if (characterIDs != null)
            {
                while (m_rollingIndex < characterIDs.Count)
                {
                    m_characterId = characterIDs[m_rollingIndex];
                    UpdateUI();

                    m_rollingIndex++;
                    if (1 < characterIDs.Count)
                    {
                        m_isRolling = true;
                        if (m_rollingIndex >= characterIDs.Count)
                        {
                            m_rollingIndex = 0;
                        }
                        yield return delay;
                    }
                }
            }
        }
    }

    private void RollingWithTooltipTurnOff()
    {
        if (m_isRolling)
        {
            m_isRolling = false;
            StopCoroutine("RoutineRolling");
        }
    }
    /// <summary>
    /// The index is stepped back one because it already points past the member on screen. This way
    /// resuming redraws the same member, wrapping to the last index when it reaches -1.
    /// </summary>
    private void RollingWithTooltipTurnOn()
    {
        if (m_isRolling) return;

        if (m_data != null && m_data.type == CrackBlessTarget.TYPE.GROUP)
        {
            List<int> characterIDs = CrackBlessDataManager.instance.GetGroupCharacterIDs(m_data.id);
            if (characterIDs != null && 1 < characterIDs.Count)
            {
                m_rollingIndex--;
                if (0 > m_rollingIndex)
                {
                    m_rollingIndex = characterIDs.Count - 1;
                }
                StartCoroutine("RoutineRolling");
            }
        }
    }

    /// <summary>
    /// Every icon is hidden first and shown again only when its sorted entry has EquipData, so a
    /// character with fewer items leaves trailing icons hidden.
    /// </summary>
    private void UpdateUI()
    {
        if (_charName != null)
            _charName.text = CharacterDataManager.GetCharacterName(m_characterId, 0);

        m_equipList.Clear();
        List<CrackEquipData> equips = CrackBlessDataManager.instance.GetEquipList(m_characterId);
        if (equips != null)
            m_equipList.AddRange(equips);
        m_equipList.Sort(delegate(CrackEquipData d1, CrackEquipData d2)
        {
            return d1._equipID.CompareTo(d2._equipID);
        });

        for (int i = 0; i < _equipIcon.Length; i++)
        {
            if (null != _equipIcon[i])
            {
                _equipIcon[i].gameObject.SetActive(false);
                if (m_equipList.Count > i && m_equipList[i] != null)
                {
                    EquipData data = EquipDataManager.GetEquipData(m_equipList[i]._equipID);
                    if (data != null)
                    {
                        CommonUtil.SetExtendEquipTexture(_equipIcon[i], data.iconpath);
                        _equipIcon[i].gameObject.SetActive(true);
                    }
                }
            }
        }

        {
            if (_thumbnail != null)
            {
                CommonUtil.SetCharacterTexture(_thumbnail, m_characterId);
            }
        }
    }

    /// <summary>
    /// Same rules as in the equipment list: an out-of-range index does nothing, and the type line
    /// is empty when no category flag matches.
    /// </summary>
    private void processToolTip(int a_index)
    {
        if (m_equipList.Count <= a_index)
        {
            return;
        }

        CrackEquipData test = m_equipList[a_index];
        EquipData data = EquipDataManager.GetEquipData(test._equipID);
        if (data != null)
        {
            string equipTypeStr = string.Empty;
            if (data.isWeapon)
                equipTypeStr = "DROPITEM_TOOLTIP_01";
            else if (data.isArmor)
                equipTypeStr = "DROPITEM_TOOLTIP_02";
            else if (data.isNecklace)
                equipTypeStr = "DROPITEM_TOOLTIP_03";
            else if (data.isRing)
                equipTypeStr = "DROPITEM_TOOLTIP_04";
            else if (data.isOrb)
                equipTypeStr = "DROPITEM_TOOLTIP_05";

            StringBuilder equipName = new StringBuilder();
            equipName.AppendFormat(
                Localization.Localize("TOOLTIP6"),
                Localization.Localize("TOOLTIPGRADE" + CommonUtil.ConvertGradeToString((int)data.grade)),
                data.base_name);
            string tooltipMessage = equipName.ToString();
            string gradeStr = !string.IsNullOrEmpty(equipTypeStr) ? Localization.Localize(equipTypeStr) : string.Empty;


            // Rolling is paused before showing, and RollingWithTooltipTurnOn is passed so closing
            // the tooltip resumes it.
            RollingWithTooltipTurnOff();
            TooltipUI.Show(
                tooltipMessage,
                gradeStr.ToString(),
                transform.position.x,
                transform.position.y,
                0.0f,
                TextAnchor.UpperCenter,
                0,
                true, true,
                RollingWithTooltipTurnOn);
        }
    }
    /// <summary>
    /// Indices are positions in the sorted list, with Neck at 2 and Ring at 3.
    /// </summary>
    [NGUIEventHandler]
    private void OnClikcToolTip_Weapon()
    {
        processToolTip(0);
    }
    [NGUIEventHandler]
    private void OnClikcToolTip_Armor()
    {
        processToolTip(1);
    }
    [NGUIEventHandler]
    private void OnClikcToolTip_Ring()
    {
        processToolTip(3);
    }
    [NGUIEventHandler]
    private void OnClikcToolTip_Neck()
    {
        processToolTip(2);
    }
    [NGUIEventHandler]
    private void OnClikcToolTip_Orb()
    {
        processToolTip(4);
    }
}
