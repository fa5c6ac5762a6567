/*
 * Draws one member row in the fortress list and starts a guild battle against that member. The
 * list builds a Data (member plus popup anchor) for each row and passes it to SetData, which
 * stores it, decides from FindAllyDeckInfo whether the member is an ally, and redraws. The detail
 * button opens the GuildBattleTeamView popup; for an enemy it sets CheckGameStart as the popup's
 * start callback. That callback checks the player's own readiness, then sends a start request
 * through WWWUtil. The response comes back through the named methods onSuccessGuildBattleGameStart
 * and onFailedGuildBattleGameStart.
 */
using UnityEngine;
using System.Text;
using GuildBattle;

namespace GuildBattle
{
    [AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleFortressListSlot")]
    public class GuildBattleFortressListSlot : MonoBehaviour
    {
        //이름, 아이콘, 생존유무, 자세히 버튼
        public UILabel nameLabel;
        public UISprite iconSprite;
        public GameObject deadObejct;
        public GameObject detailObj;

        /// <summary>
        /// Set per member in SetData from the ally deck lookup, not from the side the list is
        /// showing.
        /// </summary>
        bool bAlly = false;

        GuildBattleMemberInfo _data;
        Vector3 _viewlocalPosition = Vector3.zero;

        /// <summary>
        /// One row's input, pairing the member with the list's view position.
        /// </summary>
        public class Data
        {
            public GuildBattleMemberInfo data;
            public Vector3 viewPosition = Vector3.zero;

            public Data(GuildBattleMemberInfo data, Vector3 viewPosition)
            {
                this.data = data;
                this.viewPosition = viewPosition;
            }
        }

        public void SetData(Data data)
        {
            _data = data.data;
            _viewlocalPosition = data.viewPosition;

            // A member with ally deck info is an ally; any other member is treated as an enemy.
            if (GuildBattleData.instance.FindAllyDeckInfo(_data.usn) != null)
            {
                bAlly = true;
            }
            else
            {
                bAlly = false; ;
            }

            UpdateUI();
        }

        void UpdateUI()
        {
            if (_data == null)
                return;

            // A member in the GuildOut state shows a fixed localized name and the default icon (0,
            // 0) instead of its nick and its deck's first character.
            if (_data.state == GuildBattleMemberState.GuildOut)
                this.nameLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_27");
            else
                this.nameLabel.text = _data.nick;

            if (_data.state == GuildBattleMemberState.GuildOut)
            {
                CommonUtil.SetCharacterIcon(this.iconSprite, 0, 0);
            }
            else
            {                
                CommonUtil.SetCharacterIconWithSkin(this.iconSprite, _data.deckInfo.GetCharacterData(0, 0));
            }

            // Dead marker shows for Defeated or GuildOut; the detail button hides only for
            // GuildOut, so a defeated member can still be viewed.
            this.deadObejct.SetActive(_data.state == GuildBattleMemberState.Defeated || _data.state == GuildBattleMemberState.GuildOut ? true : false);
            this.detailObj.SetActive(_data.state == GuildBattleMemberState.GuildOut ? false: true);
        }

        void OnClickDetail()
        {
            // Closes the popup first so it reopens with this row's member, anchor and button
            // settings.
            AbstractPopupUI<GuildBattleTeamView>.instance.Close();

            GuildBattleTeamView.ButtonType type = GuildBattleTeamView.ButtonType.Nothing;
            bool isEnableButton = true;

            if (bAlly)
            {
                type = GuildBattleTeamView.ButtonType.Nothing;
            }
            else
            {
                type = GuildBattleTeamView.ButtonType.BattleStart;
                // Start button is enabled only for an Idle or UnderAttack target, the same states
                // the list counts as live.
                isEnableButton = (_data.state == GuildBattleMemberState.Idle || _data.state == GuildBattleMemberState.UnderAttack) ? true : false;
                AbstractPopupUI<GuildBattleTeamView>.instance.OnClickStartBattleEvent = CheckGameStart;
            }

            AbstractPopupUI<GuildBattleTeamView>.instance.anchorVec = _viewlocalPosition;
            // Allies pivot the popup to the left of the anchor, enemies to the right.
            AbstractPopupUI<GuildBattleTeamView>.instance.pivotSide = bAlly ? UIPivot.Side.Left : UIPivot.Side.Right;
            AbstractPopupUI<GuildBattleTeamView>.instance.isEnableButton = isEnableButton;
            AbstractPopupUI<GuildBattleTeamView>.instance.Show(_data, type);
        }

        void OnCloseParentWithRequest()
        {
            // Dispatched by name as a popup close callback to ask for fresh battle data.
            EventManager.Instance.dispatchEvent(new CustomEvent("UI_GUILDBATTLE_SEND_UPDATE_DATA"));
        }

        void CheckGameStart(GuildBattleMemberInfo data)
        {
            // Stops before any request is sent when the player's own entry is not ready, and shows
            // a message instead.
            if (GuildBattleData.instance.FindMyInfo().isReady == false)
            {
                PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_23"));
                return;
            }

            SendGuildBattleGameStart(data);
        }

        /// <summary>
        /// Static, so it is shared by every slot and blocks a second start request from any row
        /// until one of the two callbacks clears it.
        /// </summary>
        static bool _isPacketSent = false;

        void SendGuildBattleGameStart(GuildBattleMemberInfo data)
        {
            if (_isPacketSent)
                return;

            _isPacketSent = true;
            System.Text.StringBuilder builder = new System.Text.StringBuilder(100);
            // Query carries the session id, the enemy guild's GID, the target's fortress number
            // and the target's usn.
            builder.Append("guildbattlebattlestart?sid=").Append(FriendManager.instance.myData.sid);
            builder.Append("&fguildno=").Append(GuildBattleData.instance.enemyGuildInfo.GID);
            builder.Append("&ffortno=").Append(data.fortressNumber);
            builder.Append("&fusn=").Append(data.usn);
            // The result handlers are passed by method name and invoked on this gameObject, so
            // renaming either method breaks the reply.
            WWWUtil.instance.Get(builder.ToString(), gameObject, "onSuccessGuildBattleGameStart", "onFailedGuildBattleGameStart", true, false, true);
        }

        void onSuccessGuildBattleGameStart(string data)
        {
            // Cleared first so that a later attempt can send again, whatever this reply holds.
            _isPacketSent = false;
            GuildBattleMemberInfo allyInfo = null;
            GuildBattleMemberInfo enemyInfo = null;
            GuildBattleData.ParseGuildBattleBattleStart(data, out allyInfo, out enemyInfo);

            if (allyInfo != null)
            {
                GuildBattleData.instance.AllyPvPDeckInfo = allyInfo;
            }

            if (enemyInfo != null)
            {
                GuildBattleData.instance.EnemyPvPDeckInfo = enemyInfo;
            }

            // The battle starts only when both sides are ready; otherwise a message is shown and
            // closing it asks for fresh data.
            if (allyInfo.isReady == false || enemyInfo.isReady == false)
            {
                PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_60"), gameObject, "OnCloseParentWithRequest");
                return;
            }

            if (allyInfo != null && enemyInfo != null)
            {
                // Battle setup gets both deck entries before the game is started on the next line.
                GuildBattle.GuildBattleStarter.Start(allyInfo, enemyInfo);
            }


            CyraVan.GameStart();
        }

        void onFailedGuildBattleGameStart(string error)
        {
            // Cleared so that a failed request does not block later start attempts.
            _isPacketSent = false;

            // Maps each known server error code to a message; some close with a data refresh,
            // others call a named navigation method on close.
            if (error == "incomplete-deck")
            {
                PopupUI.instance.ShowOk(Localization.instance.Get("ERROR114"));
            }
            else if ("too-many-game-start-request" == error)
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR21"));
            }
            else if ("battle-time-to-close" == error)
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR63"));
            }
            else if (error == "wrong-opponent")
            {
                PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_51"));
            }
            else if (error == "already-in-battle")
            {
                PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_25"), this.gameObject, "OnCloseParentWithRequest");
            }
            else if (error == "already-been-defeated")
            {
                // Handled the same as already-in-battle: same message and a data refresh on close.
                PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_25"), this.gameObject, "OnCloseParentWithRequest");
            }
            else if (error == "attack-count-depleted")
            {
                PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_22"));
            }
            else if (error == "not-a-open-time")
            {
                PopupUI.instance.ShowOk(Localization.Localize("GUILDBATTLE37"), null, "MoveToPreScene");
            }
            else if (error == "not-on-service")
            {
                PopupUI.instance.ShowOk(Localization.instance.Get("LOBBYGUILD_ERROR_01"), null, "MoveToLobby");
            }
            else if (error == "not-in-battle")
            {
                PopupUI.instance.ShowOk(Localization.instance.Get("LOBBYGUILDBATTLECASTLE_54"), this.gameObject, "OnCloseParentWithRequest");
            }
            else if (error == "guild-no-not-exists")
            {
                PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
            }
            else
            {
                // Any unknown code is shown inside the generic message, and LoadTitle is called on
                // this gameObject when it closes.
                PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
            }
        }
    }
}
