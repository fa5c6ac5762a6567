/*
 * Shows the equipment icons and thumbnail for one character, and cycles through several characters
 * every 1.5 seconds when given a list of group items or a group target. Three SetData overloads
 * reset the state and either start the RoutineRolling coroutine or draw a single character at
 * once. Opening an equipment tooltip pauses the cycling, and closing it resumes on the same
 * character. Rolling index and selection state are shared between the coroutine and the tooltip
 * callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/crack/CrackBlessEquipList")]
public class CrackBlessEquipList : MonoBehaviour
{
    public UITexture[] _equipmentList;
    public UITexture _thumbnail;

    /// <summary>
    /// A sorted copy of the current character's entries. Icon slot i and tooltip index i both refer
    /// to position i in this list.
    /// </summary>
    private List<CrackEquipData> m_equipList = new List<CrackEquipData>(5);

    /// <summary>
    /// The coroutine is started by name, so stopping it by name is what ends it here.
    /// </summary>
    private void OnDisable()
    {
        StopCoroutine("RoutineRolling");
    }

    private List<ExclusiveEquipGroupItem> m_datas = null;
    /// <summary>
    /// A single item is wrapped in a list so it goes through the same rolling path.
    /// </summary>
    private void SetData(ExclusiveEquipGroupItem data)
    {
        m_datas = new List<ExclusiveEquipGroupItem>();
        m_datas.Add(data);

        m_target = null;
        m_rollingIndex = 0;
        StopCoroutine("RoutineRolling");
        StartCoroutine("RoutineRolling");
    }
    private void SetData(List<ExclusiveEquipGroupItem> datas)
    {
        m_datas = datas;

        m_target = null;
        m_rollingIndex = 0;
        StopCoroutine("RoutineRolling");
        StartCoroutine("RoutineRolling");
    }
    private CrackBlessTarget m_target = null;
    private int m_characterId = 0;
    private int m_rollingIndex = 0;
    private bool m_isRolling = false;
    /// <summary>
    /// Clearing m_datas makes the coroutine take the group branch. A character target is drawn at
    /// once with no coroutine, and m_rollingIndex is left as it was.
    /// </summary>
    private void SetData(CrackBlessTarget target)
    {
        m_datas = null;

        m_target = target;
        StopCoroutine("RoutineRolling");
        if (m_target.type == CrackBlessTarget.TYPE.GROUP)
        {
            m_rollingIndex = 0;
            StartCoroutine("RoutineRolling");
        }
        else
        {
            m_characterId = m_target.id;
            UpdateUI();
        }
    }

    /// <summary>
    /// With one character, the loop draws it, moves the index to 1 and exits without waiting. With
    /// more than one, the index wraps to 0 and the loop never ends, redrawing every 1.5 seconds
    /// until stopped. An empty list draws nothing. With no list and no group target, the display is
    /// cleared using character 0.
    /// </summary>
    IEnumerator RoutineRolling()
    {
        WaitForSeconds delay = new WaitForSeconds(1.5f);
        if (m_datas != null)
        {
            while (m_rollingIndex < m_datas.Count)
            {
                m_characterId = m_datas[m_rollingIndex].charID;
                UpdateUI();

                m_rollingIndex++;
                if (1 < m_datas.Count)
                {
                    m_isRolling = true;
                    if (m_rollingIndex >= m_datas.Count)
                    {
                        m_rollingIndex = 0;
                    }
                    yield return delay;
                }
            }
        }
        else if (m_target != null && m_target.type == CrackBlessTarget.TYPE.GROUP)
        {
            List<int> characterIDs = CrackBlessDataManager.instance.GetGroupCharacterIDs(m_target.id);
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
        else
        {
            m_characterId = 0;
            m_rollingIndex = 0;
            m_equipList.Clear();

            UpdateUI();
        }
    }

    /// <summary>
    /// Clearing the flag lets RollingWithTooltipTurnOn restart the cycle. If rolling was never on,
    /// nothing is stopped.
    /// </summary>
    private void RollingWithTooltipTurnOff()
    {
        if (m_isRolling)
        {
            m_isRolling = false;
            StopCoroutine("RoutineRolling");
        }
    }
    /// <summary>
    /// The index has already moved past the character on screen, so it steps back one to redraw
    /// that same character. Example: three characters, showing index 2: the index has wrapped to 0,
    /// becomes -1, then 2.
    /// </summary>
    private void RollingWithTooltipTurnOn()
    {
        if (m_isRolling) return;

        // Item lists are checked before group targets, matching the branch order in
        // RoutineRolling.
        if (m_datas != null && 1 < m_datas.Count)
        {
            m_rollingIndex--;
            if (0 > m_rollingIndex)
            {
                m_rollingIndex = m_datas.Count - 1;
            }
            StartCoroutine("RoutineRolling");
        }
        else if (m_target != null && m_target.type == CrackBlessTarget.TYPE.GROUP)
        {
            List<int> characterIDs = CrackBlessDataManager.instance.GetGroupCharacterIDs(m_target.id);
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
    /// Rebuilds m_equipList from the manager's list, sorted by ascending equip ID, then fills the
    /// icon slots in that order.
    /// </summary>
    private void UpdateUI()
    {
        m_equipList.Clear();
        List<CrackEquipData> equips = CrackBlessDataManager.instance.GetEquipList(m_characterId);
        if (equips != null)
            m_equipList.AddRange(equips);
        m_equipList.Sort(delegate(CrackEquipData d1, CrackEquipData d2)
        {
            return d1._equipID.CompareTo(d2._equipID);
        });

        for (int i = 0; i < _equipmentList.Length; i++)
        {
            // A slot with no matching entry, or whose equip ID has no EquipData, has its texture
            // cleared.
            EquipData data = m_equipList.Count > i ? EquipDataManager.GetEquipData(m_equipList[i]._equipID) : null;
            if (data != null)
            {
                CommonUtil.SetExtendEquipTexture(_equipmentList[i], data.iconpath);
            }
            else
            {
                _equipmentList[i].mainTexture = null;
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
    /// An index past the end of m_equipList does nothing. The type key comes from the first
    /// matching category flag, and if none match, the second tooltip line is empty.
    /// </summary>
    private void processToolTip(int a_index)
    {
        if (a_index >= m_equipList.Count)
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
            
            // Rolling is paused before the tooltip appears. RollingWithTooltipTurnOn is passed as
            // the callback to resume it.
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
    /// Each handler passes a position in the sorted list, not an equipment category. Neck uses 2
    /// and Ring uses 3.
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
