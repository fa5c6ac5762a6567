/*
 * Lists owned characters or pets of one id that can be given up in an event exchange, lets the
 * user pick up to a required number, and sends the exchange request. Show passes its parameters
 * through the singleton to OnShow, which stores them, builds the list and resets the counter to
 * zero. Every row shares OnClickSlotListener, which maintains collectedList_ and refreshes the
 * title and button. The exchange button shows a confirmation, which names SendExchangeUpdate as
 * its OK callback. The reply handler removes the given-up entries locally, reports them to
 * CyraVan.EventWantedUse, broadcasts the new exchange state and closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 캐릭터 선택 팝업
/// </summary>
public class EventExchangeCharSelectPopup : AbstractPopupUI<EventExchangeCharSelectPopup>, IEscapeListener
{
    public UIScrollView     panel_ = null;
    public UICustomGrid     grid_ = null;
    public GameObject       slotPrefab_ = null;

    public UILabel          labelTitle_ = null;
    public UILabel          labelDesc_ = null;
    public GameObject       objEmpty_ = null;
    public UIButton         btnExchange_ = null;
    public UILabel          labelBtnDesc_ = null;

    // 캐릭터 아이디
    private int selectedCharId_ = CommonConst.InvalidCharacterId;
    // 변경가능한 리워드 타입(캐릭터/펫)
    private REWARD_TYPE selectedCharType_;

    // 선택한 리스트
    private List<long> collectedList_ = new List<long>();

    // 필요한 횟수
    private int needCount_ = 0;
    /// <summary>
    /// Sent to the server as event_source_loc to identify which source slot is being filled.
    /// </summary>
    private int slotNumber_ = 0;

    private EVENT_EXCHANGE_TYPE exchangeType_ = EVENT_EXCHANGE_TYPE.NONE;

    //===============================================================================
    #region AbstractPopupUI                                                         
	/// <summary>
	/// 팝업오픈.
	/// </summary>
    public static void Show(EVENT_EXCHANGE_TYPE exchangeType, int selCharId, REWARD_TYPE selType, int needCount, int slotNumber)
    {
        AbstractPopupUI<EventExchangeCharSelectPopup>.instance.OnShow(exchangeType, selCharId, selType, needCount, slotNumber);
    }

    protected void OnShow(EVENT_EXCHANGE_TYPE exchangeType, int selCharId, REWARD_TYPE selType, int needCount, int slotNumber)
    {
        // Base popup setup runs before any field or label here is filled.
        base.OnShow(null, string.Empty);

        // 선택한 캐릭터 아이디
        selectedCharId_ = selCharId;
        selectedCharType_ = selType;
        needCount_ = needCount;
        slotNumber_ = slotNumber;
        exchangeType_ = exchangeType;

        // The list is built before the counter is set to 0, so the button starts disabled.
        UpdateList(selCharId, selType);
        UpdateCount(0);

        labelDesc_.text = string.Format(
            Localization.Localize("EVENT_EXCHANGE_11"),
            CharacterDataManager.GetCharacterName(selectedCharId_));

        // 교환 텍스트
        labelBtnDesc_.text = Localization.Localize("EVENT_EXCHANGE_06_" + (int)exchangeType_);
    }

    /// <summary>
    /// 팝업닫기.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
    }

    #endregion

    //===============================================================================
    #region IEscapeListener                                                         
    /// <summary>
    /// 활성화 할 때. (AbstractPopupUI에서 처리하지 않는 부분 처리)
    /// </summary>
    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    /// <summary>
    /// 비활성화 할 때. (AbstractPopupUI에서 처리하지 않는 부분 처리)
    /// </summary>
    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    /// <summary>
    /// 메시지? (그냥 처리)
    /// </summary>
    /// <returns></returns>
    public bool OnEscapeMessage()
    {
        this.OnClickClose();
        return true;
    }
    #endregion

    #region UI
    /// <summary>
    /// Characters qualify when they have the same id, are not in use and pass no lock check; pets
    /// qualify when they have the same id, are unlocked and are not equipped. selType must be
    /// CHARACTER or PET; otherwise charList stays null.
    /// </summary>
    private void UpdateList(int selCharId, REWARD_TYPE selType)
    {
        grid_.Clear();

        List<CharacterData> charList = null;

        if (selType == REWARD_TYPE.CHARACTER)
        {
            charList = FriendManager.instance.myData.character_list.FindAll(delegate(CharacterData arg)
            {
                if (selCharId != arg.character)
                {
                    return false;
                }

                // 장착 캐릭터 체크
                if (CommonUtil.IsUsingCharacter(arg) || CommonUtil.CheckUsingCharacter(arg))
                {
                    return false;
                }

                // Lock 체크
                if (CommonUtil.CheckLockStateAll(arg))
                {
                    return false;
                }
                return true;
            });
        }
        else if (selType == REWARD_TYPE.PET)
        {
            List<PetData> petList = FriendManager.instance.myData.pet_list.FindAll(delegate(PetData data)
            {
                if (selCharId != data.character)
                {
                    return false;
                }
                
                // 잠금 체크
                if (data.locked)
                {
                    return false;
                }

                // 장착 펫 체크
                if (CommonUtil.CheckUsingPet(data))
                {
                    return false;
                }

                return true;
            });

            // Pets are stored in a CharacterData list; this compiles because PetData is assignable
            // to CharacterData, so the rest of the method handles both kinds alike.
            charList = new List<CharacterData>();

            for (int i = 0; i < petList.Count; i++)
            {
                charList.Add(petList[i]);
            }
        }

        // 정렬
        charList.Sort(CommonUtil.SortByLevelDown);

        // The empty placeholder appears when no entry qualifies; the grid is still given the empty
        // list.
        objEmpty_.SetActive(0 >= charList.Count);

        List<object> itemList = new List<object>();
        for (int i = 0; i < charList.Count; i++)
        {
            // Every row gets the same listener, so all picks go into this popup's collectedList_.
            itemList.Add(new EventExchangeCharSelectSlotData(charList[i], OnClickSlotListener));
        }

        grid_.SetDataList(slotPrefab_, itemList);
        // Forces the grid to lay out again and the scroll view to return to its start, because the
        // row count may have changed.
        grid_.repositionNow = true;
        panel_.ResetPosition();
    }

    /// <summary>
    /// 교환할 수 으ㅣ 수량 갱신
    /// </summary>
    void UpdateCount(int count)
    {
        // The title format receives the picked count and the required count, for example 2 and 3.
        labelTitle_.text = string.Format(Localization.Localize("EVENT_EXCHANGE_10_"+(int)exchangeType_), count, needCount_);
        // The button is enabled from the first pick, even below needCount_; for example, 1 of 3
        // enables it.
        btnExchange_.isEnabled = (count > 0) ? true : false;
    }

    /// <summary>
    /// 캐릭터 선택
    /// </summary>
    private bool OnClickSlotListener(long csn, EventExchangeCharSelectSlot slot)
    {
        // Find returns 0 when the csn is absent, so chk == 0 means "not yet picked"; this relies
        // on no real csn being 0.
        long chk = collectedList_.Find(delegate(long arg)
        {
            return arg == csn;
        });

        if (chk == 0)
        {
            // 필요 이상의 수량을 선택하려고 하는 경우
            if (collectedList_.Count >= needCount_)
            {
                PopupUI.instance.ShowOk(Localization.Localize("EVENT_EXCHANGE_12"));
                return false;
            }

            collectedList_.Add(csn);
        }
        else
        {
            // A second click on a picked row removes it; the listener returns true so the row
            // clears its mark.
            collectedList_.Remove(csn);
        }

        UpdateCount(collectedList_.Count);
        return true;
    }
    #endregion

    #region Click callback
    /// <summary>
    /// 팝업닫기.
    /// </summary>
    [NGUIEventHandler]
    private void OnClickClose()
    {
        this.OnClose();
    }

    /// <summary>
    /// 획특처 갈래
    /// </summary>
    [NGUIEventHandler]
    private void OnClickGotoGainStage()
    {
        // Passes OnClose so that moving to a gain place also closes this popup.
        CharacterGainPlacePopup.Show(selectedCharId_, OnClose);
    }

    [NGUIEventHandler]
    private void OnClickExchange()
    {
        // If any picked entry has enchant_lv above 0, the stronger warning EVENT_EXCHANGE_21 is
        // used; the lookup is by character or by pet, depending on selectedCharType_.
        bool enchant = false;
        for (int i = 0; i < collectedList_.Count; i++)
        {
            CharacterData data = null;

            if (selectedCharType_ == REWARD_TYPE.CHARACTER)
            {
                data = FriendManager.instance.GetMyCharacterData(collectedList_[i]);
            }
            else
            {
                data = FriendManager.instance.GetMyPetData(collectedList_[i]);
            }

            if (0 < data.enchant_lv)
            {
                enchant = true;
                break;
            }
        }

        if (true == enchant)
        {
            // Only an OK callback is named, so Cancel leaves the selection as it is.
            PopupUI.instance.ShowOkCancel(Localization.Localize("EVENT_EXCHANGE_21"), this.gameObject, "SendExchangeUpdate");
            return;
        }

        PopupUI.instance.ShowOkCancel(Localization.Localize("EVENT_EXCHANGE_13"), this.gameObject, "SendExchangeUpdate");
    }
    #endregion

    #region WebRequest
    private void SendExchangeUpdate()
    {
        StringBuilder url = new StringBuilder(128);
        url.Append("exchangeeventupdate?sid=").Append(FriendManager.instance.myData.sid);
        url.Append("&event_type=").Append((int)exchangeType_);
        url.Append("&event_id=").Append(FriendManager.instance.myData.event_exchange_current_id);
        url.Append("&event_source_loc=").Append(slotNumber_);

        // Adds one repeated sources parameter per pick, for example "&sources=11&sources=12".
        for (int i = 0; i < collectedList_.Count; i++)
        {
            url.Append("&sources=").Append(collectedList_[i]);
        }
        // The reply is parsed as EventExchangeGet, and onSuccessEventExchangeUpdate receives it on
        // both success and failure, with the failed flag telling them apart.
        WWWUtil.instance.Get(url.ToString(), this, typeof(WWWPacket.EventExchangeGet),
            "onSuccessEventExchangeUpdate", true, false);
    }

    private void onSuccessEventExchangeUpdate(IJsonPacket response, string text, bool failed)
    {
        // Known server codes map to specific messages; any other code is formatted into ERROR4 and
        // leads to LoadTitle.
        if (true == failed)
        {
            if (text == "not-open-event")
            {
                // A closed event leads back to the lobby through the MoveToLobby callback.
                PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), this.gameObject, "MoveToLobby");
            }
            else if (text == "character-in-capture-deck")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR212"));
            }
            else if (text == "character-in-raid-deck")
            {
                PopupUI.instance.ShowOk(Localization.Localize("LOBBY_BOSSRAID_ERROR1"));
            }
            else if (text == "pet-in-party")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR239"));
            }
            else if (text == "pet-in-arena-defense")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR233"));
            }
            else if (text == "pet-in-pvp-deck")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR234"));
            }
            else if (text == "pet-in-capture-deck")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR235"));
            }
            else if (text == "pet-in-gb-deck")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR240"));
            }
            else if (text == "locked-item")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR198"));
            }
            else if (text == "deleted-or-locked-or-stored-character")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR273"));
            }
            else if (text == "deleted-or-locked-or-stored-item")
            {
                PopupUI.instance.ShowOk(Localization.Localize("ERROR274"));
            }
            else
            {
                PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), this.gameObject, "LoadTitle");
            }
        }
        else
        {
            WWWPacket.EventExchangeGet packet = response as WWWPacket.EventExchangeGet;
            if (null != packet)
            {
                List<long> csnList = new List<long>();
                List<int> idList = new List<int>();

                // 캐릭터 리스트
                for (int i = 0; i < collectedList_.Count; i++)
                {
                    // 인벤에서 제거
                    long csn = collectedList_[i];
                    // Data is read before removal so that its character id can still be recorded;
                    // if no data is found, id 0 is recorded.
                    CharacterData data = null;

                    if (selectedCharType_ == REWARD_TYPE.CHARACTER)
                    {
                        data = FriendManager.instance.GetMyCharacterData(csn);
                        FriendManager.instance.RemoveMyCharacter(csn);
                    }
                    else
                    {
                        data = FriendManager.instance.GetMyPetData(csn);
                        FriendManager.instance.RemoveMyPet(csn);
                    }

                    csnList.Add(csn);
                    idList.Add((null != data) ? data.character : 0);
                }

                // csnList and idList are paired by index, one entry per given-up character or pet.
                CyraVan.EventWantedUse(ref csnList, ref idList);

                // Cleared here after a successful exchange; on failure the list is kept until the
                // popup closes.
                collectedList_.Clear();

                // Other exchange UI refreshes from the exchange state returned in the reply.
                Monster.EventManager.SendEvent(GlobalEvents.UI_EVENT_EXCHANGE_UPDATE_UI, true, packet.detail.exchange);
            }
        }

        // Runs on success and on failure alike, and also when the reply is not an
        // EventExchangeGet.
        OnClose();
    }
    #endregion
}
