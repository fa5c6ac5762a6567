/*
 * Shows guild members split into two grids by voice role, anchors and audience, and lets the user
 * move checked members between them, then submits the anchor list to the server. Show asks the
 * controller for role data, and the success callback opens the popup and rebuilds every slot from
 * the controller's table. The move handlers recreate slots in the opposite grid and then refresh
 * sorting, counters and button states. Submit sends the anchor USNs as a GET query, and a
 * successful submit reloads the role data, which rebuilds the grids again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VoiceTalk;
namespace VoiceTalk.GuildOccupy.UI
{
    public class GuildOccupyVoiceTalkRoleSettingPopup : AbstractPopupUI<GuildOccupyVoiceTalkRoleSettingPopup>, IEscapeListener
    {
        #region UI
        public GameObject _prefabVoiceTalkMemberRoleSlot;

        public UILabel _labelAnchorCount;
        public UIGrid _gridRoleAnchor;

        public UILabel _labelAudienceCount;
        public UIGrid _gridRoleAudience;

        public UIButton _buttonMoveLeft;
        public UIButton _buttonMoveRight;

        public UIButton _buttonSubmit;

        public GameObject _gameObjGridBlockLeft;
        public GameObject _gameObjGridBlockRight;

        public GameObject _gameObjSuccessSubmitPopup;
        #endregion

        /// <summary>
        /// Each list mirrors the slot components currently in its grid, and every grid add or
        /// remove is paired with the matching list change. The anchor list's count is what the
        /// five-anchor limit and the submit query read.
        /// </summary>
        private List<GuildOccupyVoiceTalkMemberRoleSlot> _listRoleAnchor = new List<GuildOccupyVoiceTalkMemberRoleSlot>(5);
        private List<GuildOccupyVoiceTalkMemberRoleSlot> _listRoleAudience = new List<GuildOccupyVoiceTalkMemberRoleSlot>(50);

        #region Event
        /// <summary>
        /// Show only requests role data; the popup itself appears in OnSuccessGetVoiceTalkRoleInfo
        /// once that data arrives.
        /// </summary>
        public static void Show() { instance.OnShow(); }
        public static void Close() { instance.OnClose(); }
        #endregion

        #region  unity event methods
        /// <summary>
        /// Registered for escape handling only while enabled, and removed again in OnDisable.
        /// </summary>
        private void OnEnable()
        {
            LobbySceneBase.AddEscapeUI(this);
        }
        private void OnDisable()
        {
            LobbySceneBase.RemoveEscapeUI(this);
        }
        #endregion

        /// <summary>
        /// Starts with submit and both move buttons disabled, and with both grid blocks and the
        /// success banner hidden. Later states are set by the move, submit and checkbox handlers.
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();

            _buttonSubmit.isEnabled = false;
            _buttonMoveLeft.isEnabled = false;
            _buttonMoveRight.isEnabled = false;

            _gameObjGridBlockLeft.SetActive(false);
            _gameObjGridBlockRight.SetActive(false);

            _gameObjSuccessSubmitPopup.SetActive(false);
        }
        private void OnShow()
        {
            GuildOccupyVoiceTalkController.instance.LoadVoiceTalkRoleInfo(OnSuccessGetVoiceTalkRoleInfo, OnFailedGetVoiceTalkRoleInfo);
        }
        protected override void OnClose()
        {
            base.OnClose();
        }
        /// <summary>
        /// Escape closes the popup the same way the close button does, and returns true.
        /// </summary>
        public bool OnEscapeMessage()
        {
            OnClickClose();
            return true;
        }
        #region Event
        /// <summary>
        /// Moves every checked audience slot into the anchor grid unless that would exceed five
        /// anchors. Example: 3 anchors plus 3 checked audience members gives 6 &gt; 5, so the
        /// warning popup shows and nothing moves. Submit has already been enabled before this
        /// check.
        /// </summary>
        [NGUIEventHandler]
        private void OnClickMoveToLeft()
        {
            _buttonSubmit.isEnabled = true;

            int count = 0;
            for (int i = 0; i < _listRoleAudience.Count; i++)
            {
                GuildOccupyVoiceTalkMemberRoleSlot slot = _listRoleAudience[i];
                if (slot.IsChecked)
                    ++count;
            }
            if (count + _listRoleAnchor.Count > 5)
            {
                PopupUI.instance.ShowOk(Localization.instance.Get("GUILD_VOICETALK_POPUP11"), null, string.Empty);
                return;
            }

            // FindAll returns a separate list, so removing slots from _listRoleAudience inside the
            // loop does not disturb this iteration.
            var checkedSlots = _listRoleAudience.FindAll(slot => slot.IsChecked);
            for (int i = 0; i < checkedSlots.Count; i++)
            {
                GuildOccupyVoiceTalkMemberRoleSlot slot = checkedSlots[i];
                // A slot is not reparented. A new one is made from the prefab in the target grid
                // and filled from the old slot's data, then the old one is removed from its grid
                // and list and destroyed.
                GameObject anchorSlot = MakeNewSlotForGrid(_gridRoleAnchor);
                anchorSlot.GetComponent<GuildOccupyVoiceTalkMemberRoleSlot>().SetData(slot);
                _listRoleAnchor.Add(anchorSlot.GetComponent<GuildOccupyVoiceTalkMemberRoleSlot>());
                _listRoleAudience.Remove(slot);
                _gridRoleAudience.DeleteItem(slot.gameObject);
                GameObject.Destroy(slot.gameObject);
            }

            // Sorting and counters are refreshed first, then OnChangeCheckbox recomputes the
            // buttons against the lists as they now stand.
            UpdateUI();
            OnChangeCheckbox();
        }

        /// <summary>
        /// Same steps as OnClickMoveToLeft in the other direction, with no count limit on the
        /// audience side.
        /// </summary>
        [NGUIEventHandler]
        private void OnClickMoveToRight()
        {
            _buttonSubmit.isEnabled = true;

            var checkedSlots = _listRoleAnchor.FindAll(slot => slot.IsChecked);
            for (int i = 0; i < checkedSlots.Count; i++)
            {
                GuildOccupyVoiceTalkMemberRoleSlot slot = checkedSlots[i];
                GameObject audienceSlot = MakeNewSlotForGrid(_gridRoleAudience);
                audienceSlot.GetComponent<GuildOccupyVoiceTalkMemberRoleSlot>().SetData(slot);
                _listRoleAudience.Add(audienceSlot.GetComponent<GuildOccupyVoiceTalkMemberRoleSlot>());
                _listRoleAnchor.Remove(slot);
                _gridRoleAnchor.DeleteItem(slot.gameObject);
                GameObject.Destroy(slot.gameObject);
            }

            UpdateUI();
            OnChangeCheckbox();
        }

        /// <summary>
        /// Submission is refused while the battlefield is in the battle state, and dismissing that
        /// popup closes this one.
        /// </summary>
        [NGUIEventHandler]
        private void OnClickSubmit()
        {
            if (GuildBattleFieldDataManager.NowState == BATTLEFIELD_STATE_TYPE.TYPE_BATTLE)
            {
                PopupUI.instance.ShowOk(Localization.instance.Get("GUILD_VOICETALK_POPUP15"), gameObject, "OnClose");
                return;
            }

            // Builds a GET query with the player's sid, the selected mode as an integer, and one
            // src_usns parameter per current anchor. With no anchors, the query carries no
            // src_usns at all.
            StringBuilder postQuery = new StringBuilder();
            postQuery.Append("savecapturevoicetalkspeaker");
            postQuery.Append("?sid=").Append(FriendManager.instance.myData.sid);
            postQuery.Append("&mode=").Append((int)GuildBattleFieldDataManager.SelectMode);
            for (int i = 0; i < _listRoleAnchor.Count; i++)
            {
                GuildOccupyVoiceTalkMemberRoleSlot slot = _listRoleAnchor[i];
                postQuery.Append("&src_usns=").Append(slot.USN);
            }
            // The success and failure handlers are named by string, so onSuccessSubmit and
            // onFailedSubmit must keep these exact names.
            WWWUtil.instance.Get(postQuery.ToString(), gameObject, "onSuccessSubmit", "onFailedSubmit", true, false, true);
        }

        [NGUIEventHandler]
        private void OnClickClose()
        {
            OnClose();
        }

        #endregion //_Event

        #region Slots
        /// <summary>
        /// Rebuilds both grids from scratch out of the controller's role table. Members whose role
        /// is neither ANCHOR nor AUDIENCE get no slot, and each new slot is given OnChangeCheckbox
        /// as its checkbox callback.
        /// </summary>
        private void ResetSlots()
        {
            _gridRoleAnchor.Clear();
            _listRoleAnchor.Clear();
            _gridRoleAudience.Clear();
            _listRoleAudience.Clear();

            Dictionary<long, VoiceTalkMemberRole> VoiceTalkMemberRoleTable = GuildOccupyVoiceTalkController.instance.VoiceTalkMemberRoleTable;
            foreach (KeyValuePair<long, VoiceTalkMemberRole> item in VoiceTalkMemberRoleTable)
            {
                VoiceTalkMemberRole role = item.Value;

                GuildOccupyVoiceTalkMemberRoleSlot slot = null;
                if (role.role == gcloud_voice.GCloudVoiceRole.ANCHOR)
                {
                    GameObject anchorSlot = MakeNewSlotForGrid(_gridRoleAnchor);
                    slot = anchorSlot.GetComponent<GuildOccupyVoiceTalkMemberRoleSlot>();
                    _listRoleAnchor.Add(slot);
                }
                else if (role.role == gcloud_voice.GCloudVoiceRole.AUDIENCE)
                {
                    GameObject audienceSlot = MakeNewSlotForGrid(_gridRoleAudience);
                    slot = audienceSlot.GetComponent<GuildOccupyVoiceTalkMemberRoleSlot>();
                    _listRoleAudience.Add(slot);
                }

                if (slot != null)
                {
                    slot.SetData(role.usn, role.nickName, role.grade, OnChangeCheckbox);
                }
            }
        }

        private GameObject MakeNewSlotForGrid(UIGrid grid)
        {
            return grid.Add(_prefabVoiceTalkMemberRoleSlot);
        }

        /// <summary>
        /// Sorts both grids with SortSlots, asks them to reposition, and writes each counter as a
        /// count over a fixed maximum, for example 3/5 and 20/49.
        /// </summary>
        private void UpdateUI()
        {
            _gridRoleAnchor.Sort(SortSlots);
            _gridRoleAudience.Sort(SortSlots);

            _gridRoleAnchor.repositionNow = true;
            _gridRoleAudience.repositionNow = true;

            _labelAnchorCount.text = string.Format("{0}/5", _listRoleAnchor.Count);
            _labelAudienceCount.text = string.Format("{0}/49", _listRoleAudience.Count);
        }

        /// <summary>
        /// Orders Master first, then SubMaster, then Normal, with None always last. Within the same
        /// grade, or for grades not named here, it falls back to comparing names. Example: a Master
        /// named B against a SubMaster named A returns -1, so grade wins over name.
        /// </summary>
        private static int SortSlots(Transform l_value, Transform r_value)
        {
            var l_slot = l_value.GetComponent<GuildOccupyVoiceTalkMemberRoleSlot>();
            var r_slot = r_value.GetComponent<GuildOccupyVoiceTalkMemberRoleSlot>();

            if (l_slot.MemberGrade == GuildMemberGrade.None && r_slot.MemberGrade != GuildMemberGrade.None)
                return 1;
            if (l_slot.MemberGrade != GuildMemberGrade.None && r_slot.MemberGrade == GuildMemberGrade.None)
                return -1;

            if (l_slot.MemberGrade == GuildMemberGrade.Normal)
            {
                if (r_slot.MemberGrade == GuildMemberGrade.Master || r_slot.MemberGrade == GuildMemberGrade.SubMaster)
                    return 1;
            }

            if (l_slot.MemberGrade == GuildMemberGrade.SubMaster && r_slot.MemberGrade == GuildMemberGrade.Master)
                return 1;

            if (l_slot.MemberGrade == GuildMemberGrade.SubMaster && r_slot.MemberGrade == GuildMemberGrade.Normal)
                return -1;

            if (l_slot.MemberGrade == GuildMemberGrade.Master)
            {
                if (r_slot.MemberGrade == GuildMemberGrade.SubMaster || r_slot.MemberGrade == GuildMemberGrade.Normal)
                    return -1;
            }

            if (l_slot.MemberName.CompareTo(r_slot.MemberName) < 0)
                return -1;
            if (l_slot.MemberName.CompareTo(r_slot.MemberName) > 0)
                return 1;

            return 0;
        }
        #endregion //_Slots

        #region Server Response
        /// <summary>
        /// Opens the popup on the first successful load, then discards the existing slots and
        /// rebuilds them from the freshly loaded table. This is also the path taken after a
        /// successful submit.
        /// </summary>
        private void OnSuccessGetVoiceTalkRoleInfo(string data)
        {
            if (IsShow() == false)
            {
                OnShow(null, string.Empty);
            }

            ResetSlots();
            UpdateUI();
        }

        /// <summary>
        /// A failed load closes the popup.
        /// </summary>
        private void OnFailedGetVoiceTalkRoleInfo(string reason)
        {
            OnClose();
        }

        /// <summary>
        /// Shows the success banner for one second and reloads role data so the grids reflect the
        /// server's state. Submit stays disabled until the next move.
        /// </summary>
        private void onSuccessSubmit(string data)
        {
            StartCoroutine(ShowSuccessSubmitPopup());

            GuildOccupyVoiceTalkController.instance.LoadVoiceTalkRoleInfo(OnSuccessGetVoiceTalkRoleInfo, OnFailedGetVoiceTalkRoleInfo);

            _buttonSubmit.isEnabled = false;
        }

        private IEnumerator ShowSuccessSubmitPopup()
        {
            _gameObjSuccessSubmitPopup.SetActive(true);
            yield return new WaitForSeconds(1.0f);
            _gameObjSuccessSubmitPopup.SetActive(false);
        }

        /// <summary>
        /// Known reason codes map to localized messages whose OK button closes the popup, and
        /// rank-ongoing and friendship-ongoing share one message. Any other reason is shown as raw
        /// text and leaves the popup open.
        /// </summary>
        private void onFailedSubmit(string reason)
        {
            switch (reason)
            {
                case "not-exists-master":
                    PopupUI.instance.ShowOk(Localization.instance.Get("GUILD_VOICETALK_POPUP_ERROR01"), gameObject, "OnClose");
                    break;
                case "permission-denied":
                    PopupUI.instance.ShowOk(Localization.instance.Get("GUILD_VOICETALK_POPUP_ERROR02"), gameObject, "OnClose");
                    break;
                case "guild-member-not-exists":
                    PopupUI.instance.ShowOk(Localization.instance.Get("GUILD_VOICETALK_POPUP_ERROR03"), gameObject, "OnClose");
                    break;
                case "guild-not-exist":
                    PopupUI.instance.ShowOk(Localization.instance.Get("GUILD_VOICETALK_POPUP_ERROR04"), gameObject, "OnClose");
                    break;
                case "rank-ongoing":
                case "friendship-ongoing":
                    PopupUI.instance.ShowOk(Localization.instance.Get("GUILD_VOICETALK_POPUP_ERROR05"), gameObject, "OnClose");
                    break;
                default:
                    PopupUI.instance.ShowOk(reason, null, string.Empty);
                    break;
            }
        }
        #endregion //_Server Response

        /// <summary>
        /// Counts checked slots on each side, and checks on the anchor side take precedence. If any
        /// anchor is checked, only move-right is enabled and the right block is shown, even when
        /// audience slots are checked too. With nothing checked, both move buttons are disabled and
        /// both blocks are hidden.
        /// </summary>
        private void OnChangeCheckbox()
        {
            int a_count = 0, ad_count = 0;
            for (int i = 0; i < _listRoleAnchor.Count; i++)
            {
                GuildOccupyVoiceTalkMemberRoleSlot slot = _listRoleAnchor[i];
                if (slot.IsChecked)
                    ++a_count;
            }
            for (int i = 0; i < _listRoleAudience.Count; i++)
            {
                GuildOccupyVoiceTalkMemberRoleSlot slot = _listRoleAudience[i];
                if (slot.IsChecked)
                    ++ad_count;
            }

            if (a_count > 0)
            {
                _buttonMoveLeft.isEnabled = false;
                _buttonMoveRight.isEnabled = true;
                _gameObjGridBlockLeft.SetActive(false);
                _gameObjGridBlockRight.SetActive(true);
            }
            else if (ad_count > 0)
            {
                _buttonMoveLeft.isEnabled = true;
                _buttonMoveRight.isEnabled = false;
                _gameObjGridBlockLeft.SetActive(true);
                _gameObjGridBlockRight.SetActive(false);
            }
            else if (a_count == 0 && ad_count == 0)
            {
                _buttonMoveLeft.isEnabled = false;
                _buttonMoveRight.isEnabled = false;
                _gameObjGridBlockLeft.SetActive(false);
                _gameObjGridBlockRight.SetActive(false);
            }
        }
    }
}
