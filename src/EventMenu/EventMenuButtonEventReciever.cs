/*
 * Turns a chosen event entry into an action. ExecuteEvent ignores null data and shows an error
 * popup for events outside their time window; dismissing that popup reloads the event list. It can
 * route to a detail popup, and otherwise dispatches on eventKeyValue to a handler that opens a
 * popup or switches the lobby scene. OnClickEventButton is the entry point from a grid button.
 * Most handlers first record the event as seen for today and broadcast UI_MSG_NEW_UPDATE, while
 * dungeon launches fill SharedData fields before switching to the Ready scene.
 */
using UnityEngine;
using Monster;

namespace EventMenu
{
    [AddComponentMenu("Script/UI/newLobby/EventGridMenu/EventMenuButtonEventReciever")]
    public class EventMenuButtonEventReciever : MonoBehaviour
    {
        /// <summary>
        /// popupOpen only matters for entries with sub_popup_yn set. With its default of false, the
        /// event always runs directly.
        /// </summary>
        public void ExecuteEvent(EventMenuData data, bool popupOpen = false)
        {
            if (data == null)
            {
                return;
            }

            // An event outside its start/end window shows ERROR181 and runs nothing else.
            // OnErrorExecute is the popup's callback.
            if (data.IsAvailableEventTime() == false)
            {
                PopupUI.instance.ShowOk(Localization.instance.Get("ERROR181"), OnErrorExecute);
                return;
            }

            // With both flags set, the detail popup is shown instead and receives this receiver;
            // no handler runs from here.
            if (popupOpen && data.sub_popup_yn)
            {
                LimitEventDetailInfoPopup.Show(data, this);
                return;
            }

            // oxquiz_event and third_oxquiz_event share one handler, as do likabilty_event and
            // likabilty_rank. Every other key maps to its own branch.
            if (data.eventKeyValue == EventMenuKeyValues.growing_help)
            {
                ExecuteGrowHelpMission(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.web_event)
            {
                ExecuteWebEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.achievement_event)
            {
                ExecuteAchievementEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.rock_paper_scissors_event)
            {
                ExecuteEventRPS(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.dice_event)
            {
                ExecuteDiceBoard(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.event_shop)
            {
                ExecuteEventShop(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.oxquiz_event || data.eventKeyValue == EventMenuKeyValues.third_oxquiz_event)
            {
                ExecuteOXQuizEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.dungeon_event)
            {
                ExecuteEventDungeon(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.xmas_event)
            {
                ExecuteXmasEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.luckybag_event)
            {
                ExecuteEventLuckyBag(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.likabilty_event || data.eventKeyValue == EventMenuKeyValues.likabilty_rank)
            {
                ExecuteEventLikability(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.summer_event)
            {
                ExecuteSummerEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.attendance_event)
            {
                ExecuteEventAttendanceEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.char_puzzle)
            {
                ExecuteEventCharPuzzleEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.hero_event)
            {
                // The hero event writes no seen-marker. It reopens the dungeon region at the
                // player's last stored event-dungeon index.
                SharedData.stageIndex = FriendManager.instance.myData.last_even_dungeon_index;
                LobbySceneBase.instance.SwitchScene(LobbyScene.Dungeon_Region);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.exchange_token)
            {
                ExcuteEventToken(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.crack_event)
            {
                // Crack and guild-monster dungeons go through the mission shortcut popup with its
                // reward view. The SharedData setup and scene change live in the callback passed
                // to it, not here.
                MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.EVENT_CRACK, GoldCrekeEventDungeon);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.guildmonster_dungeon)
            {
                MissionControlShortcutPopupUI.instance.ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE.EVENT_LIPPIN, LipinAttackEventDungeon);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.bingo_event)
            {
                ExecuteBingoEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.descent_dungeon)
            {
                ExecuteDescentEvent(data);
            }
            else if (data.eventKeyValue == EventMenuKeyValues.silverstar)
            {
                ExecuteSilverStarEvent(data);
            }
            else
            {
                // Any other key falls back to its quick link, marking the day as seen first. With
                // QUICK_LINK_TYPE.NONE a click does nothing at all.
                if (data.quick_link != QUICK_LINK_TYPE.NONE)
                {
                    string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
                    if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
                    {
                        // When CommonUtil.IsDailyOpenableWithKey allows it, today's date in ticks
                        // is stored under NEWICON_NEWS_KEY plus the entry's hash, and
                        // UI_MSG_NEW_UPDATE is broadcast so new-markers refresh. The handlers
                        // below repeat this same step before acting.
                        PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
                    }

                    CommonUtil.QuickLink(data.quick_link, data.eventParam);
                }
            }
        }

        /// <summary>
        /// Passes the button's entry with popupOpen set to that entry's own sub_popup_yn. A button
        /// click therefore opens the detail popup whenever the entry has one.
        /// </summary>
        [NGUIEventHandler]
        private void OnClickEventButton(EventMenuButtonController buttonController)
        {
            EventMenuData data = buttonController.data;
            ExecuteEvent(data, data.sub_popup_yn);
        }

        /// <summary>
        /// Callback of the ERROR181 popup: asks EventMenuDataList to refresh its entries once the
        /// player confirms.
        /// </summary>
        private void OnErrorExecute()
        {
            EventMenuDataList.instance.RefreshData(null, true);
        }

        /// <summary>
        /// Opens the growing-help mission scene. The entry data is not used, and no seen-marker is
        /// written for this key.
        /// </summary>
        private void ExecuteGrowHelpMission(EventMenuData data)
        {
            CommonUtil.OpenGrowHelpMissionScene(false);
        }

        private void ExecuteWebEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            int webEventKeyID = 0;
            // eventParam must parse as an int, which becomes the giveaway view id. A null or
            // non-numeric value opens nothing, though the seen-marker above has already been
            // written.
            if (int.TryParse(data.eventParam, out webEventKeyID))
            {
                Debug.Log(">>>>> open event webview : " + webEventKeyID);
                PlatformPlugins.instance.OpenGiveawayView(webEventKeyID);
            }
        }

        private void ExecuteAchievementEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            int achievementKeyID = 0;
            // Same integer parse as the web event. The result is the id passed to the platform
            // achievement view; a failed parse opens nothing.
            if (int.TryParse(data.eventParam.ToString(), out achievementKeyID))
            {
                Debug.Log(">>>>> open achievement webview : " + achievementKeyID );
                PlatformPlugins.instance.OpenAchievement(achievementKeyID);
            }
        }

        private void ExecuteEventRPS(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            EventRPSPopup.instance.OnShow();
        }

        private void ExecuteDiceBoard(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            DiceBoardPopup.instance.OnShow();
        }

        private void ExecuteEventShop(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            // Unlike the other popups, the event shop instance is null-checked. If it is missing,
            // the click only leaves the seen-marker behind.
            if (null != EventShopMain.instance)
            {
                EventShopMain.instance.Show(SHOP_TAB.EVENT);
            }
        }

        private void ExecuteOXQuizEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            EventOXQuizPopup.instance.OnShow();
        }

        private void ExecuteEventDungeon(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            // SharedData is prepared before switching to Ready: auto friend selection off,
            // event-dungeon flag on, stage 90133 and event dungeon mode GameMode.None.
            SharedData.friendAutoSelect = false;
            SharedData.bEventDungeonExp = true;
            SharedData.stageIndex = 90133;
            SharedData.SetEventDungeonMode(GameMode.None);

            LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
        }

        private void ExecuteXmasEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            // The Xmas and summer events share EventDungeonPopup but open it through OnShow and
            // ShowPopup respectively.
            EventDungeonPopup.instance.OnShow();
        }

        private void ExecuteEventLuckyBag(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            LobbySceneBase.instance.SwitchScene(LobbyScene.EventLuckyBag);
        }

        private void ExecuteEventLikability(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            // The likability panel selector is reset to 0 before the scene opens.
            SharedData.open_event_likability_panel = 0;
            LobbySceneBase.instance.SwitchScene(LobbyScene.EventLikability);
        }

        private void ExecuteSummerEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            EventDungeonPopup.instance.ShowPopup();
        }

        private void ExecuteEventAttendanceEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            EventAttendancePopupUI.Show();
        }

        private void ExecuteEventCharPuzzleEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            LobbySceneBase.instance.SwitchScene(LobbyScene.EventPuzzle2);
        }

        private void ExecuteBingoEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }


            EventBingoPopup.Show();          
        }

        private void ExcuteEventToken(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            // Requests the hero token status from the server. The scene switch waits for that
            // reply in OpenEventToken, so nothing opens if no reply arrives.
            EventTokenClient.SendHeroTokenStatus(OpenEventToken);
        }

        void OpenEventToken(EventTokenDataStaus data)
        {
            // The received status is sent as UI_EVENTTOKEN_GET_STATUS from inside the SwitchScene
            // callback, not before the switch is requested.
            LobbySceneBase.instance.SwitchScene(LobbyScene.EventToken, false, -1, () =>
           {
               Monster.EventManager.SendEvent(GlobalEvents.UI_EVENTTOKEN_GET_STATUS, true , data);
           });
        }        

        /// <summary>
        /// Callback for the crack shortcut popup. It uses the same SharedData setup as
        /// ExecuteEventDungeon but with stage 90137.
        /// </summary>
        void GoldCrekeEventDungeon()
        {
            SharedData.friendAutoSelect = false;
            SharedData.bEventDungeonExp = true;
            SharedData.stageIndex = 90137;

            SharedData.SetEventDungeonMode(GameMode.None);
            LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
        }

        private void ExecuteDescentEvent(EventMenuData data)
        {
            string dailyKey = CommonConst.NEWICON_NEWS_KEY + data.GetHashCode();
            if (CommonUtil.IsDailyOpenableWithKey(dailyKey))
            {
                PlayerPrefs.SetString(dailyKey, System.DateTime.Today.Ticks.ToString());
                GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MSG_NEW_UPDATE));
            }

            int descentEventIndex = 0;
            // eventParam selects the descent type stored in SharedData. If it does not parse as an
            // int, the scene is not opened.
            if (int.TryParse(data.eventParam, out descentEventIndex))
            {
                SharedData.EventDescentType = descentEventIndex;
                LobbySceneBase.instance.SwitchScene(LobbyScene.EventDescent);
            }
        }

        /// <summary>
        /// Callback for the guild-monster shortcut. Unlike the other two dungeon launches, it
        /// clears bEventDungeonExp and leaves the event dungeon mode untouched, using stage 90146.
        /// </summary>
        void LipinAttackEventDungeon()
        {
            SharedData.friendAutoSelect = false;
            SharedData.bEventDungeonExp = false;
            SharedData.stageIndex = 90146;

            LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
        }

        private void ExecuteSilverStarEvent(EventMenuData data)
        {
            // No seen-marker is written here. The scene switch is requested first, and the
            // UI_GAME_MODE message carrying SILVERSTAR is dispatched right after it.
            LobbySceneBase.instance.SwitchScene(LobbyScene.SilverStar, false, 100);
            //sendGameMessage
            CustomEventObj obj = new CustomEventObj(CustomEventObj.UI_GAME_MODE);
            obj.arguments.Add("param", SCENE_GAMES_MODE.SILVERSTAR);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(obj);
        }


    }
}
