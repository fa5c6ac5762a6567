/*
 * Shows the members of one fortress, for either the ally or the enemy side, as a header plus a
 * grid of slots. OnClickFortress stores the fortress number in _index and calls UpdateUI. UpdateUI
 * fills the title, life and info labels from GuildBattleData and then calls UpdateGrid, which
 * rebuilds the grid from the same list. The _index and bAlly fields are the shared state that
 * picks which list both methods read. A member counts as live when its state is Idle or
 * UnderAttack.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GuildBattle
{
    [AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleFortressList")]
    public class GuildBattleFortressList : MonoBehaviour
    {
        public GameObject _prefabSlot;

        public UILabel titleLabel;
        public UILabel lifeLabel;
        public UILabel infoLabel;
        public GameObject viewPositionObj;
        public UICustomGrid _grid;

        /// <summary>
        /// Fortress number shown; 0 means none has been picked yet, and UpdateGrid does nothing
        /// while it is 0 or below.
        /// </summary>
        int _index = 0;
        /// <summary>
        /// Picks the ally or the enemy lookup in both UpdateUI and UpdateGrid, so the header and
        /// the grid always describe the same side.
        /// </summary>
        public bool bAlly = true;

        void Awake()
        {

        }

        void Destroy()
        {
            _grid.Clear();
        }        

        void UpdateUI()
        {          
            int live = 0;
            int total = 0;
            List<GuildBattleMemberInfo> list = null;

            if(bAlly)
            {
                list = GuildBattleData.instance.GetFortressAllyList(_index);
                this.titleLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLECASTLE_08"), this._index);
            }
            else
            {
                list = GuildBattleData.instance.GetFortressEnemyList(_index);
                this.titleLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLECASTLE_09"), this._index);
            }                      

            // Live counts are only computed while the battle is Open; in any other state the life
            // label shows zeros and a fixed notice.
            if (GuildBattleData.instance.GetCurrentGuildBattleTimeState() == GuildBattleTimeState.Open)
            {                
                if (list != null)
                {
                    List<GuildBattleMemberInfo> findList = list.FindAll(delegate(GuildBattleMemberInfo data)
                    {
                        return data.state == GuildBattleMemberState.Idle || data.state == GuildBattleMemberState.UnderAttack;
                    });

                    if (findList != null)
                    {
                        live = findList.Count;
                    }

                    total = list.Count;
                }

                // Percent uses integer division, so 3 live of 4 gives 300 / 4 = 75 and 1 of 3
                // gives 33; a total of 0 gives 0, which avoids dividing by zero.
                this.lifeLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLECASTLE_10"), live, total, total > 0 ? live * 100 / total : 0);

                // An empty fortress gets a notice, and any other count clears the notice left from
                // an earlier fortress.
                if (total <= 0)
                {
                    this.infoLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_18");
                }
                else
                {
                    this.infoLabel.text = string.Empty;
                }                
            }
            else
            {
                this.lifeLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLECASTLE_10"), 0, 0, 0);
                this.infoLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_17");
            }
            
            UpdateGrid();
        }

        void UpdateGrid()
        {
            if(this._index <= 0)
            {
                return;
            }

            // Clears before the empty check, so an empty fortress leaves the grid blank instead of
            // showing the previous fortress.
            this._grid.Clear();
            List<GuildBattleMemberInfo> list = null;

            if (!bAlly)
            {                
                list = GuildBattleData.instance.GetFortressEnemyList(this._index);
            }
            else
            {
                list = GuildBattleData.instance.GetFortressAllyList(this._index);                
            }

            if (list.Count <= 0)
                return; 

            // Sorts in place by state. Members with the same state are left in no set order.
            list.Sort(SortByLive);
            
            List<GuildBattleFortressListSlot.Data> dataList = new List<GuildBattleFortressListSlot.Data>();
            // Every slot gets this same position, and it anchors the team popup that a slot opens.
            Vector3 viewPosition = viewPositionObj.transform.localPosition;

            for (int i = 0; i < list.Count; i++)
            {
                dataList.Add(new GuildBattleFortressListSlot.Data(list[i], viewPosition));
            }

            this._grid.SetDataList<GuildBattleFortressListSlot.Data>(this._prefabSlot, dataList);
            // Asks the grid to lay out again now that its slots have been replaced.
            this._grid.repositionNow = true;

            // Scroll view is looked up on the grid's parent and is optional; resetting it shows
            // the new list from its start.
            UIScrollView scrollView = this._grid.transform.parent.GetComponent<UIScrollView>();

            if (scrollView != null)
            {
                scrollView.ResetPosition();
            }
        }

        public void OnClickFortress(int index)
        {
            this._index = index;
            this.UpdateUI();
        }

        /// <summary>
        /// Orders members by the numeric value of their state enum, lowest first, and treats a
        /// member compared with itself by usn as equal.
        /// </summary>
        public static int SortByLive(GuildBattleMemberInfo d1, GuildBattleMemberInfo d2)
        {
            if (d1.usn == d2.usn)
                return 0;

            if (d1.state < d2.state)
                return -1;
            else if (d1.state > d2.state)
                return 1;

            // Same state: equal, so each pair compares the same way every time the sort asks.
            return 0;
        }
    }
}
