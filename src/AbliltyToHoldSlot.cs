/*
 * Builds one row of the ability holding list: SetData receives an ability record and creates a
 * child slot under _Sock for each character the current sub tab lets through. It then sums that
 * ability's bonus for the characters it placed and writes the title and total into the two labels.
 * The created slots are kept in slotList so UpdateSelect can push the main screen's current
 * ability and character selection to each of them. SelectCharacterPosX uses the same list to
 * return this row's local Y when one of its slots holds the given character.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/AbliltyToHold/AbliltyToHoldSlot")]
public class AbliltyToHoldSlot : MonoBehaviour 
{
    public UILabel _title = null;
    public UILabel _value = null;
    public GameObject _Sock = null;
    public BoxCollider2D _collider = null;
    public GameObject _childprefab = null;
    /// <summary>
    /// Cleared on every SetData call; UpdateSelect and SelectCharacterPosX only ever see the slots
    /// from the latest call.
    /// </summary>
    private List<AbliltyChildSlot> slotList = new List<AbliltyChildSlot>();

    /// <summary>
    /// The argument is cast to AbliltyData, and a null or wrong-type argument leaves the labels
    /// untouched. count increases for every character that has character data, whether filtered out
    /// or placed. It therefore works as the column index into the bonus table, while i counts only
    /// the placed slots.
    /// </summary>
    void SetData(object a_value)
    {
        AbliltyData data = a_value as AbliltyData;
        slotList.Clear();
        if (null != data)
        {
            List<int> list = data.characterList;
            List<int>.Enumerator iter = list.GetEnumerator();

            int i = 0;
            int count = 0;
            int valueMath = 0;

            while (iter.MoveNext())
            {
                sCharacterData cData = CharacterDataManager.GetCharacterData(iter.Current);
                if (null != cData)
                {
                    // On EST_GET, characters whose Abilty_Lv is zero or less are skipped. On
                    // EST_NOGET, characters above zero are skipped. Any other tab shows every
                    // character.
                    if (AbliltyToHoldMain.instance.subTab == AbliltyToHoldMain.E_SUB_TAB.EST_GET)
                    {
                        if (null != cData && cData.Abilty_Lv <= 0)
                        {
                            ++count;
                            continue;
                        }
                    }
                    else if (AbliltyToHoldMain.instance.subTab == AbliltyToHoldMain.E_SUB_TAB.EST_NOGET)
                    {
                        if (null != cData && cData.Abilty_Lv > 0)
                        {
                            ++count;
                            continue;
                        }
                    }

                    GameObject newSlot = Instantiate(_childprefab, Vector3.zero, Quaternion.identity) as GameObject;
                    AbliltyChildSlot slot = newSlot.GetComponent<AbliltyChildSlot>();
                    if (null != slot)
                    {
                        slot.transform.parent = _Sock.transform;
                        // Lays slots out five to a row, 62 units apart, and i++ advances the grid
                        // only after a slot is placed. For example, i = 7 gives x = (7 % 5) * 62 =
                        // 124 and y = -(7 / 5) * 62 = -62.
                        slot.transform.localPosition = new Vector3((float)((i % 5)) * 62, (float)(-(i++ / 5)) * 62, 0);
                        
                        slot.transform.localScale = Vector3.one;
                        slot.SetData(iter.Current, data, new AbliltyChildSlot.OnClickEvent(OnClickCharacterData));
                        slot.SelectCharacter(AbliltyToHoldMain.instance.selectAbliltyID, AbliltyToHoldMain.instance.selectCharacterID);

                        // The row is picked by the character's level and the column by count. A
                        // character at level 2 in fourth place adds data.value[1][3] to the total.
                        if (cData.Abilty_Lv > 0 && null != data.value[cData.Abilty_Lv - 1])
                        {
                            int bonus = data.value[cData.Abilty_Lv - 1][count];
                            valueMath += bonus;
                        }

                        slotList.Add(slot);
                        ++count;
                    }
                }
            }

            CommonUtil.RecomputeCollider(ref _collider, this.transform);

            _title.text = data.strtitle;
            _value.text = data.headChar + valueMath.ToString() + data.tailChar;
        }
    }

    void OnClickCharacterData(AbliltyData data, int characterID)
    {
        if (null != AbliltyToHoldMain.instance)
        {
            AbliltyToHoldMain.instance.OnCharacterData(data, characterID);
        }
    }

    public void UpdateSelect()
    {
        if (null != AbliltyToHoldMain.instance)
        {
            var iter = slotList.GetEnumerator();
            while (iter.MoveNext())
            {
                if (null != iter.Current)
                {
                    iter.Current.SelectCharacter(AbliltyToHoldMain.instance.selectAbliltyID, AbliltyToHoldMain.instance.selectCharacterID);
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 when no slot in this row matches.
    /// </summary>
    public float SelectCharacterPosX(int characterID)
    {
        float posY = 0.0f;
        var iter = slotList.GetEnumerator();
        while (iter.MoveNext())
        {
            if (null != iter.Current && iter.Current.SelectPosY(characterID))
            {
                posY = this.gameObject.transform.localPosition.y;
                break;
            }
        }

        return posY;
    }
}
