/*
 * Shows the accumulated-login reward slots and claims rewards that have become due. Each time the
 * tab is enabled, the player's claimed count and login count are compared with each slot's
 * threshold to set the slot's state; once every slot is claimed, the slots are hidden and the VIP
 * attendance panel is shown instead. When any slot is claimable, a request is sent, and the
 * response is parsed into reward_list. Rewards are then shown one popup at a time, each popup's
 * close calling back into onCloseRewardPopup. After the last popup closes, the slots are marked
 * rewarded, status updates go out and the UI is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using LitJson;

[AddComponentMenu("Script/UI/newLobby/mission/accLoginMissionTab")]
public class accLoginMissionTab : MonoBehaviour
{
    public GameObject objectAccSlot = null;
    public accLoginMissionSlot[] slots;
    public UILabel login_countLab = null;
    public GameObject centerLabel = null;

    //VIPディ
    public GameObject objectVVIPAccRoot = null;
    public VVIPAttendancePanel vvipAccPanel = null;

    //獲得した報酬(累積報酬用)
    private List<MissionLoginData> reward_list = new List<MissionLoginData>();
    /// <summary>
    /// Index of the next reward_list entry to show; ShowRewardPopup advances it and
    /// onCloseRewardPopup compares it with the list size.
    /// </summary>
    private int rewardCnt = 0;

    void Awake()
    {
        // Slots are matched to the settings entries by position; slots past the end of the list
        // receive null.
        List<AccLoginRewardData> data = GameSettings.instance.AccLoginRewardDataList;
        for (int i = 0; i < slots.Length; ++i)
        {
            if (slots.Length <= i)
            {
                continue;
            }
            if (data.Count > i)
            {
                slots[i].SetData(data[i]);
            }
            else
            {
                slots[i].SetData(null);
            }
        }
    }

    void OnEnable()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        // reward_count is the highest threshold already claimed and login_count is the number of
        // days logged in; each slot is judged against its own login_count threshold.
        int reward_count = FriendManager.instance.myData.acc_login_reward_count;
        int login_count = FriendManager.instance.myData.acc_login_count;

        bool isReward = false;//獲得可能?
        accLoginMissionSlot nowSlot = null;//獲得可能、獲得済み以外の最初の報酬

        bool _isBreak = false;
        // Example: reward_count 5, login_count 7, thresholds 3, 5, 7 and 10: slots 3 and 5 become
        // REWARD, slot 7 becomes READYREWARD, and slot 10 becomes NONE and is taken as nowSlot.
        for (int i = 0; i < slots.Length; i++)
        {
            if (reward_count >= slots[i].login_count)
            {
                //報酬済み
                //獲得済みパネルにする
                slots[i].SetState(accLoginMissionSlot.SLOT_STATE.REWARD);
            }
            else if (login_count >= slots[i].login_count)
            {
                //獲得可能
                //獲得前パネルにして、獲得ボタン押下したらパネルを表示してもらうように
                if (!isReward)
                {
                    isReward = true;
                }
                slots[i].SetState(accLoginMissionSlot.SLOT_STATE.READYREWARD);
            }
            else
            {
                //未獲得
                if (nowSlot == null)
                {
                    nowSlot = slots[i];
                }
                //ボタンはでないようにする
                slots[i].SetState(accLoginMissionSlot.SLOT_STATE.NONE);
                //ログインするとMissionパネル上で一番右の、まだ獲得していない報酬パネルのアイテムがどれなのかわかりやすいように中央表示する
                if (!_isBreak)
                {
                    // Only the first unreached slot gets its icon's scale tween turned on; nothing
                    // here turns it off again.
                    _isBreak = true;
                    slots[i].icon.GetComponent<TweenScale>().enabled = true;
                }
            }
            slots[i].gameObject.SetActive(true);
        }

        if (null != login_countLab)
        {
            // Hidden first, and shown again below only when there is an unreached slot to count
            // toward.
            login_countLab.gameObject.SetActive(false);
        }

        //ログインミッション終わっていたらVIPになれますのパネルを表示
        if ((null == nowSlot) && !isReward)
        {
            // Reached only when nothing is claimable and no slot is still unreached, that is, when
            // every slot is already claimed.
            objectAccSlot.SetActive(false);
            centerLabel.SetActive(false);
            //すべてのスロットを非アクティブにします
            Array.ForEach(slots, arg => arg.gameObject.SetActive(false));

            if (null != objectVVIPAccRoot)
            {
                objectVVIPAccRoot.SetActive(true);
            }

            if (null != vvipAccPanel)
            {
                this.vvipAccPanel.SetData(false);
            }
        }
        else
        {
            objectAccSlot.SetActive(true);
            centerLabel.SetActive(true);
            //すべてのスロットを表示します
            Array.ForEach(slots, arg => arg.gameObject.SetActive(true));

            if (null != login_countLab && null != nowSlot)
            {
                login_countLab.gameObject.SetActive(true);
                // Shows the days left until the first unreached slot; for example, a threshold of
                // 10 with 7 logins gives 3.
                login_countLab.text = string.Format(Localization.Localize("MISSION13"), nowSlot.login_count - login_count);
            }
            if (null != objectVVIPAccRoot)
            {
                objectVVIPAccRoot.SetActive(false);
            }
        }

        if (isReward)
        {
            // The claim is requested after the slots are laid out; the UpdateUI call at the end of
            // the popup chain requests again only if a slot is still claimable by then.
            SendGetReward();
        }
    }

    void SetSlotState(int index, accLoginMissionSlot.SLOT_STATE state)
    {
        if (slots.Length <= index)
        {
            return;
        }

        slots[index].SetState(state);
    }

    void SendGetReward()
    {
        // The reply arrives through onSuccessReward or onFailReward, looked up by name on this
        // object, so those method names must not change.
        string api = "getaccloginreward?sid=" + FriendManager.instance.myData.sid;
        WWWUtil.instance.Get(api, this.gameObject,
                            "onSuccessReward", "onFailReward", true, false, true);
    }

    void onSuccessReward(string text)
    {
        // Reset so that each response starts a new popup chain from its first entry.
        reward_list.Clear();
        rewardCnt = 0;

        MissionLoginData reward_data = null;//合致した報酬

        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "acc_login_count"))
                {
                    // The response's acc_login_count is stored as the claimed-reward count, which
                    // UpdateUI compares against the slot thresholds.
                    FriendManager.instance.myData.acc_login_reward_count = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "acc_login_reward_dt"))
                {
                    FriendManager.instance.myData.acc_login_mission_last_reward_dt = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "acc_login_reward"))
                {
                    // Reads the array of claimed entries until its closing token; each object
                    // holds a day_count and a reward_list of items.
                    while (reader.Read())
                    {
                        if (JsonUtil.IsArrayStartToken(reader))
                        {
                            reward_list.Clear();
                        }
                        else if (JsonUtil.IsArrayEndToken(reader))
                        {
                            break;
                        }
                        else if (JsonUtil.IsObjectStartToken(reader))
                        {
                            reward_data = new MissionLoginData();
                        }
                        else if (JsonUtil.IsObjectEndToken(reader))
                        {
                            reward_list.Add(reward_data);
                        }
                        else if (JsonUtil.IsPropertyToken(reader))
                        {
                            MissionLoginRewardData rewardInfo = null;

                            if (JsonUtil.IsPropertyName(reader, "reward_list"))
                            {
                                // The nested item array is read here up to its own end token, so
                                // an item's object-end token is never taken as the end of a
                                // claimed entry.
                                while (reader.Read())
                                {
                                    if (JsonUtil.IsArrayEndToken(reader))
                                    {
                                        break;
                                    }
                                    if (JsonUtil.IsObjectStartToken(reader))
                                    {
                                        rewardInfo = new MissionLoginRewardData();
                                    }
                                    else if (JsonUtil.IsObjectEndToken(reader))
                                    {
                                        reward_data.rewards.Add(rewardInfo);
                                    }
                                    else if (JsonUtil.IsPropertyToken(reader))
                                    {
                                        if (JsonUtil.IsPropertyName(reader, "item_id"))
                                        {
                                            rewardInfo.item_id = JsonUtil.GetValueInt(reader);
                                        }
                                        else if (JsonUtil.IsPropertyName(reader, "item_type"))
                                        {
                                            rewardInfo.item_type = JsonUtil.GetValueInt(reader);
                                        }
                                        else if (JsonUtil.IsPropertyName(reader, "item_count"))
                                        {
                                            rewardInfo.item_count = JsonUtil.GetValueInt(reader);
                                        }
                                    }
                                }
                            }
                            else if (JsonUtil.IsPropertyName(reader, "day_count"))
                            {
                                reward_data.day_count = JsonUtil.GetValueInt(reader);
                            }
                        }
                    }
                }
            }
        }
        reader.Close();

        // Claimed slots are not marked rewarded yet, so the claim animation can play. Only the
        // stamp is hidden and acc_login_count is set to the matched day_count, so with several
        // matches the last matching slot in slot order decides the value.
        if (reward_list.Count > 0)
        {
            foreach (accLoginMissionSlot slot in slots)
            {
                foreach (MissionLoginData data in reward_list)
                {
                    if (slot.login_count == data.day_count)
                    {
                        //獲得アニメーション表示のため、ここでは獲得済みにしない
                        //ミッションスロットアイコン獲得済み判定用フィールドを書き換える。
                        FriendManager.instance.myData.acc_login_count = data.day_count;

                        //ミッションを獲得できるので獲得マークUIを非表示にする
                        slot.stamp.alpha = 0;

                        break;
                    }
                }
            }
            // Starts the chain with the first entry; the remaining entries follow from
            // onCloseRewardPopup.
            ShowRewardPopup(reward_list[0]);
        }
    }

    //報酬獲得のポップを表示
    private void ShowRewardPopup(MissionLoginData rewardData)
    {
        // Only the first item of an entry is shown. An entry with no items shows nothing and
        // leaves rewardCnt unchanged, so no close callback follows for it.
        if (rewardData.rewards.Count > 0)
        {
            // Entries at or above the one-year day count use the separate one-year popup instead
            // of the item popup.
            if (rewardData.day_count < CommonConst.OneYearAccLoginMissionRewardDay)
            {
                FullPopupUI.instance.ShowRewardPopup(
                    (REWARD_TYPE)rewardData.rewards[0].item_type,
                    rewardData.rewards[0].item_count,
                    rewardData.rewards[0].item_id,
                    this.gameObject, "onCloseRewardPopup");
            }
            else//1年連続アカウントログインの時の処理
            {
                FullPopupUI.instance.ShowRewardPopupByOneYear(this.gameObject, "onCloseRewardPopup");
            }
            // Counts the popups opened, which onCloseRewardPopup uses as the index of the next
            // entry.
            rewardCnt++;
        }
    }
    void onFailReward(string text)
    {
        // The failure text is shown as it is in an OK popup, and the slots keep the states
        // UpdateUI gave them.
        PopupUI.instance.ShowOk(text);
    }

    void onCloseRewardPopup()
    {
        // With three entries: onSuccessReward shows entry 0 and rewardCnt becomes 1; the next two
        // closes show entries 1 and 2 and bring rewardCnt to 3; the close after that falls through
        // to the final step.
        if (rewardCnt < reward_list.Count)
        {
            ShowRewardPopup(reward_list[rewardCnt]);
        }
        else
        {
            //ミッションのスロットが獲得しないとグレーアウトしなくなる
            foreach (accLoginMissionSlot slot in slots)
            {
                // Only now, after every popup has been closed, is each matched slot marked
                // rewarded.
                foreach (MissionLoginData data in reward_list)
                {
                    if (slot.login_count == data.day_count)
                    {
                        //ミッションスロットアイコン獲得済み判定用フィールドを書き換える。
                        FriendManager.instance.myData.acc_login_count = data.day_count;
                        //獲得ボタンを非表示にして獲得済み
                        slot.SetReward();
                        break;
                    }
                }
            }

            AudioManager.PlaySFX("Attend", 1.0f, false);

            // Sends UpdateStatusUI to this object and to all of its children.
            base.BroadcastMessage("UpdateStatusUI", SendMessageOptions.DontRequireReceiver);

            //メンバーステータス画面のごほうびスロットを非アクティブにする
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MISSION_INFO_UPDATE));
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));

            // Rebuilds the slots from the updated counts; this can start another claim if a slot
            // is still claimable.
            UpdateUI();
        }
    }
}
