/*
 * Shows a guild member's battle deck in a popup: nickname, first character icon, character slots,
 * pet slot and one button set. Show stores the member and button type and fills the UI. Which
 * buttons appear depends on ButtonType, and whether they are enabled depends on isEnableButton.
 * Button clicks only forward the member to callbacks set through the property setters. Closing
 * destroys the object and clears the stored member, position and callbacks.
 */
using System;
using UnityEngine;

namespace GuildBattle
{
    public class GuildBattleTeamView : AbstractPopupUI<GuildBattleTeamView>, IEscapeListener
    {
        /// <summary>
        /// Nothing hides all buttons, Reset_Edit shows the reset and edit buttons, and BattleStart
        /// shows only the start button.
        /// </summary>
        public enum ButtonType
        {
            Nothing,
            Reset_Edit,
            BattleStart
        }

        public delegate void DelegateOnClickResetDeckEvent(GuildBattleMemberInfo memberData);

        public delegate void DelegateOnClickEditDeckEvent();

        public delegate void DelegateOnClickStartBattleEvent(GuildBattleMemberInfo memberData);

        public UIPivot _pivot;

        public UISprite _spriteFirstCharacter;

        public UILabel _labelNickname;

        public GuildBattleCharacterSlot[] _arrTeamDeckCharacterSlot;

        public GuildBattlePetSlot _TeamDeckPetSlot;

        public UIButton _buttonResetDeck;

        public UIButton _buttonEditDeck;

        public UIButton _buttonStartBattle;

        /// <summary>
        /// Position used when no anchor transform is set.
        /// </summary>
        private Vector3 _anchorPosition = Vector3.zero;

        private GuildBattleMemberInfo _memberData;

        private GuildBattleTeamView.DelegateOnClickResetDeckEvent _onClickResetDeckEvent;

        private GuildBattleTeamView.DelegateOnClickEditDeckEvent _onClickEditDeckEvent;

        private GuildBattleTeamView.DelegateOnClickStartBattleEvent _onClickStartBattleEvent;

        private Transform _anchorTransform;

        /// <summary>
        /// Copied onto all three buttons in UpdateUI, so a change takes effect only on the next
        /// Show.
        /// </summary>
        private bool _isEnableButton = true;

        private GuildBattleTeamView.ButtonType _buttonType;

        public GuildBattleTeamView.DelegateOnClickResetDeckEvent OnClickResetDeckEvent
        {
            set
            {
                this._onClickResetDeckEvent = value;
            }
        }

        public GuildBattleTeamView.DelegateOnClickEditDeckEvent OnClickEditDeckEvent
        {
            set
            {
                this._onClickEditDeckEvent = value;
            }
        }

        public GuildBattleTeamView.DelegateOnClickStartBattleEvent OnClickStartBattleEvent
        {
            set
            {
                this._onClickStartBattleEvent = value;
            }
        }

        public Transform anchorTransform
        {
            set
            {
                this._anchorTransform = value;
            }
        }

        /// <summary>
        /// Consulted only when anchorTransform is null; see UpdatePosition.
        /// </summary>
        public Vector3 anchorVec
        {
            set
            {
                this._anchorPosition = value;
            }
        }

        public UIPivot.Side pivotSide
        {
            set
            {
                if (this._pivot != null)
                {
                    this._pivot.side = value;
                }
            }
        }

        public bool isEnableButton
        {
            get
            {
                return this._isEnableButton;
            }
            set
            {
                this._isEnableButton = value;
            }
        }

        public void Show(GuildBattleMemberInfo data, GuildBattleTeamView.ButtonType type)
        {
            this.OnShow(data, type);
        }

        public void Close()
        {
            // Closing only happens while the popup is shown.
            if (AbstractPopupUI<GuildBattleTeamView>.IsShow())
            {
                this.OnClose();
            }
        }

        private void OnEnable()
        {
            LobbySceneBase.AddEscapeUI(this);
        }

        private void OnDisable()
        {
            LobbySceneBase.RemoveEscapeUI(this);
        }

        /// <summary>
        /// Escape closes the view through the same path as the close button.
        /// </summary>
        public bool OnEscapeMessage()
        {
            this.OnClickClose();
            return false;
        }

        protected void OnShow(GuildBattleMemberInfo data, GuildBattleTeamView.ButtonType type)
        {
            base.OnShow(null, string.Empty);
            this._memberData = data;
            this._buttonType = type;
            // With null data the stored button type is kept, but the slots, labels, buttons and
            // position are not refreshed.
            if (this._memberData != null)
            {
                this.UpdateUI();
            }
        }

        protected override void OnClose()
        {
            // The game object is destroyed before DispatchEvent runs and before references and
            // callbacks are cleared.
            this.HidePopup();
            UnityEngine.Object.DestroyImmediate(base.gameObject);
            this.DispatchEvent();
            this._memberData = null;
            this._anchorTransform = null;
            this._anchorPosition = Vector3.zero;
            this._onClickResetDeckEvent = null;
            this._onClickEditDeckEvent = null;
            this._onClickStartBattleEvent = null;
        }

        private void OnClickClose()
        {
            this.OnClose();
        }

        private void OnClickResetDeck()
        {
            if (this._onClickResetDeckEvent != null)
            {
                this._onClickResetDeckEvent(this._memberData);
            }
        }

        private void OnClickEditDeck()
        {
            if (this._onClickEditDeckEvent != null)
            {
                this._onClickEditDeckEvent();
            }
        }

        private void OnClickStartBattle()
        {
            if (this._onClickStartBattleEvent != null)
            {
                this._onClickStartBattleEvent(this._memberData);
            }
        }

        /// <summary>
        /// The child panel is placed at the anchor transform's local position when one is set,
        /// otherwise at _anchorPosition.
        /// </summary>
        private void UpdatePosition()
        {
            UIPanel childPanel = base.GetComponentInChildren<UIPanel>();
            if (this._anchorTransform != null)
            {
                childPanel.cachedTransform.localPosition = this._anchorTransform.localPosition;
                return;
            }
            childPanel.cachedTransform.localPosition = this._anchorPosition;
        }

        private void UpdateUI()
        {
            // The large icon shows the character in deck slot 0.
            CommonUtil.SetCharacterIconWithSkin(this._spriteFirstCharacter, this._memberData.deckInfo.GetCharacterData(0, 0));
            this._labelNickname.text = this._memberData.nick;
            for (int i = 0; i < this._arrTeamDeckCharacterSlot.Length; i++)
            {
                this._arrTeamDeckCharacterSlot[i].SetData(this._memberData.deckInfo.GetCharacterData(0, i));
            }
            if (null != this._TeamDeckPetSlot)
            {
                this._TeamDeckPetSlot.SetData(this._memberData.deckInfo.GetPetDataByDeckIdx(0));
            }
            // Reset and edit buttons share visibility, and the start button appears only for
            // BattleStart.
            this._buttonResetDeck.gameObject.SetActive(this._buttonType == GuildBattleTeamView.ButtonType.Reset_Edit);
            this._buttonEditDeck.gameObject.SetActive(this._buttonType == GuildBattleTeamView.ButtonType.Reset_Edit);
            this._buttonStartBattle.gameObject.SetActive(this._buttonType == GuildBattleTeamView.ButtonType.BattleStart);
            this._buttonResetDeck.isEnabled = this._isEnableButton;
            this._buttonEditDeck.isEnabled = this._isEnableButton;
            this._buttonStartBattle.isEnabled = this._isEnableButton;
            this.UpdatePosition();
        }
    }
}
