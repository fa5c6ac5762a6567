/*
 * Shows one owned character or pet in the event-exchange pick list and sends each click to a
 * listener on the data object, which decides whether the pick is accepted. The data object carries
 * the character, that listener and the selection flag, and the slot copies the flag into its
 * UICharSlot. After an accepted pick, the slot may ask for confirmation. If the character has
 * training records, an OK/Cancel prompt calls Success or Failed by name. Otherwise, if the
 * character is locked, a prompt leads either to a server lock-change request or to undoing the
 * pick. A lock reply is applied only when its csn matches this slot's character.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// One instance per list row; isSelected is kept here so that calling SetData again restores the
/// row's selected look.
/// </summary>
public class EventExchangeCharSelectSlotData
{
    public CharacterData charData = null;
    /// <summary>
    /// Called with the row's csn and slot; a true return means the click was accepted and the slot
    /// should toggle.
    /// </summary>
    public Func<long, EventExchangeCharSelectSlot, bool> func = null;
    public bool isSelected = false;

    public EventExchangeCharSelectSlotData(CharacterData charData, Func<long, EventExchangeCharSelectSlot, bool> func)
    {
        this.charData = charData;
        this.func = func;
        this.isSelected = false;
    }
}

/// <summary>
/// 이벤트 교환소 캐릭터 선택 슬롯
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Event/Exchange/EventExchangeCharSelectSlot")]
public class EventExchangeCharSelectSlot : MonoBehaviour
{
    public UICharSlot   charSlot_ = null;

    private EventExchangeCharSelectSlotData slotData_ = null;

    /// <summary>
    /// Reads through slotData_, so SetData must run before this is used.
    /// </summary>
    public long csn
    {
        get { return slotData_.charData.csn; }
    }

    public void SetData(EventExchangeCharSelectSlotData slotData)
    {
        slotData_ = slotData;
        charSlot_.SetData(slotData_.charData, slotData.isSelected);
    }

    /// <summary>
    /// 슬롯 클릭
    /// </summary>
    private void OnClickSlot()
    {
        if (null != slotData_.func)
        {
            // The listener updates the popup's pick list first; on false (for example, the pick
            // limit is reached) the slot is left unchanged.
            if (true == slotData_.func(this.csn, this))
            {
                Toggle();

                // The prompts below apply to a pick only; an unpick stops here.
                if (false == slotData_.isSelected)
                {
                    return;
                }

                // The training check uses the owned copy looked up by csn, and it takes precedence
                // over the lock prompt, which Success shows afterwards.
                CharacterData myCharData = FriendManager.instance.GetMyCharacterData(this.csn);
                if (null != myCharData && 0 < myCharData.training_info.Count)
                {
                    // The popup calls back by method name on this object: OK runs Success and
                    // Cancel runs Failed, so renaming those methods breaks the link.
                    PopupUI.instance.ShowOkCancel(Localization.Localize("TRAINIG_STEPUP14"), this.gameObject, "Success", "Failed");
                }
                else if(slotData_.charData.locked == true)
                {
                    PopupUI.instance.ShowOkCancel(Localization.Localize("TRAINIG_TITLE_5"), this.gameObject, "SendUpdateCharLock", "CancelUpdateCharLock");
                }
            }
        }
    }

    /// <summary>
    /// 토글
    /// </summary>
    public void Toggle()
    {
        // Flips the visual state first, then copies it back so the data flag and the UI stay in
        // step.
        charSlot_.SetSelected(!charSlot_.IsSelected());

        slotData_.isSelected = charSlot_.IsSelected();
    }

    #region WebRequest
    /// <summary>
    /// 캐릭터 잠금설정 업데이트 요청
    /// </summary>
    private void SendUpdateCharLock()
    {
        StringBuilder url = new StringBuilder(50);
        url.Append("updatecharacterlock?sid=").Append(FriendManager.instance.myData.sid);
        url.Append("&csn=").Append(slotData_.charData.csn);
        // Sends the opposite of the current state: a locked character sends lock_yn=0 and an
        // unlocked one sends 1.
        url.Append("&lock_yn=").Append(slotData_.charData.locked ? 0 : 1);

        WWWUtil.instance.Get(url.ToString(), this.gameObject, "onSuccessUpdateCharacterLock", "onFailedUpdateCharacterLock");
    }

    /// <summary>
    /// 캐릭터 잠금설정 업데이트 성공
    /// </summary>
    private void onSuccessUpdateCharacterLock(string data)
    {
        // If the reply lacks csn, it stays 0, does not match the slot's csn, and the reply is
        // ignored below.
        long csn = 0;
        bool locked = false;

        {
            LitJson.JsonReader reader = new LitJson.JsonReader(data);
            while (reader.Read())
            {
                if (true == JsonUtil.IsPropertyToken(reader))
                {
                    if (true == JsonUtil.IsPropertyName(reader, "csn"))
                    {
                        csn = JsonUtil.GetValueLong(reader);
                    }
                    else if (true == JsonUtil.IsPropertyName(reader, "lock_yn"))
                    {
                        locked = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (true == JsonUtil.IsPropertyName(reader, "mission_list"))
                    {
                        // Mission updates carried in the same reply are passed on to
                        // MissionManager with the reader.
                        MissionManager.UpdateMissionList(reader, true, true);
                    }
                }
            }
        }

        // Drops replies meant for another character, for example after the slot was bound to
        // different data.
        if (slotData_.charData.csn != csn)
        {
            return;
        }

        slotData_.charData.locked = locked;
        charSlot_.SetLock(locked);

        // Broadcasts the new lock state so that other UI showing this character can refresh.
        Monster.EventManager.SendEvent(GlobalEvents.UI_Update_CharacterLockState, true, csn, locked);

    }

    /// <summary>
    /// 캐릭터 잠금설정 업데이트 실패
    /// </summary>
    private void onFailedUpdateCharacterLock(string reason)
    {
        // "invalid-request" shows nothing; other reasons show a message whose OK names LoadTitle
        // as its callback.
        if ("invalid-request" == reason)
        {
        }
        else if ("stored-character" == reason)
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE")), this.gameObject, "LoadTitle");
        }
        else
        {
            PopupUI.instance.ShowOk(reason, this.gameObject, "LoadTitle");
        }
    }

    /// <summary>
    /// Undoes the pick by calling the listener again: since the csn is already collected, the popup
    /// removes it and returns true, and Toggle clears the mark.
    /// </summary>
    private void CancelUpdateCharLock()
    {
        if (null != slotData_.func)
        {
            if (true == slotData_.func(this.csn, this))
            {
                Toggle();
            }
        }
    }

    /// <summary>
    /// OK on the training prompt still has to pass the lock prompt when the character is locked.
    /// </summary>
    private void Success()
    {
        if(slotData_.charData.locked == true)
        {
            PopupUI.instance.ShowOkCancel(Localization.Localize("TRAINIG_TITLE_5"), this.gameObject, "SendUpdateCharLock", "CancelUpdateCharLock");
        }
    }

    /// <summary>
    /// Cancel on the training prompt rolls back the pick the same way a cancelled lock prompt does.
    /// </summary>
    private void Failed()
    {
        CancelUpdateCharLock();
    }
    #endregion
}
