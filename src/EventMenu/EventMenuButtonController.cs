/*
 * Drives one button in the lobby's event grid from an EventMenuData. SetData stores the entry and
 * an optional click callback, then calls UpdateUI and UpdateNewIconInfo. UpdateUI fills in the
 * texture, title, play-count label, badge sprite and remaining-time label. UpdateNewIconInfo tags
 * a NewIcon on the same object with the entry's hash. The sort position lives in the GameObject's
 * name through sortOrder, with closed events pushed 100 places back, and open or closed state only
 * toggles two child objects. A click hands the stored entry back to the callback.
 */
using System;
using UnityEngine;
using Monster;

namespace EventMenu
{
    [AddComponentMenu("Script/UI/newLobby/EventGridMenu/EventMenuButtonController")]
    public class EventMenuButtonController : MonoBehaviour
    {

        /// <summary>
        /// Child objects shown only while the event is open (_toggleOn) or only while it is closed
        /// (_toggleOff). Either may be left unassigned, since eventOpen checks both for null.
        /// </summary>
        public GameObject _toggleOn;
        public GameObject _toggleOff;
        public UITexture _uiTexture;
        public UILabel _labelTitle;
        public UILabel _quantity;
        public UISprite _labelSprite;
        public UILabel _labelDay;

        /// <summary>
        /// Set by SetData and called from OnClick with the bound data. It stays null when SetData
        /// is given no listener, and clicks then do nothing.
        /// </summary>
        private Action<EventMenuData> _clickListener = null;
        private int _sortOrder;
        private bool _eventOpen = false;
        private EventMenuData _data = null;

        private readonly string EVENT_NEWS_SPRITE_NAME = "label_Event1";
        private readonly string SPECIAL_NEWS_SPRITE_NAME = "label_Event4";

        /// <summary>
        /// Writing the order also renames the GameObject with the value padded to at least three
        /// digits, so names compare in the same order as the numbers. For example, 7 becomes "007"
        /// and 103 stays "103".
        /// </summary>
        public int sortOrder
        {
            get {
                return _sortOrder;
            }
            set {
                _sortOrder = value;
                gameObject.name = string.Format("{0:0##}", _sortOrder);
            }
        }

        /// <summary>
        /// Setting this only toggles _toggleOn and _toggleOff. It does not recheck the event's time
        /// window; UpdateUI passes in the result of IsAvailableEventTime.
        /// </summary>
        public bool eventOpen
        {
            get
            {
                return _eventOpen;
            }
            set
            {
                _eventOpen = value;

                if (null != _toggleOn)
                {
                    _toggleOn.SetActive(_eventOpen);
                }

                if (null != _toggleOff)
                {
                    _toggleOff.SetActive(!_eventOpen);
                }
            }
        }

        /// <summary>
        /// True for the five event keys whose button shows a play-count label. It reads data, so it
        /// is only meaningful after SetData has supplied a non-null entry.
        /// </summary>
        private bool _showQuantityUI
        {
            get
            {
                return (data.eventKeyValue == EventMenuKeyValues.dungeon_event
                    || data.eventKeyValue == EventMenuKeyValues.xmas_event
                    || data.eventKeyValue == EventMenuKeyValues.summer_event
                    || data.eventKeyValue == EventMenuKeyValues.crack_event
                    || data.eventKeyValue == EventMenuKeyValues.guildmonster_dungeon);
            }
        }

        public EventMenuData data
        {
            get { return _data; }
        }

        /// <summary>
        /// UpdateUI runs first, so the name and toggles are set even when data is null.
        /// UpdateNewIconInfo then returns early in that case.
        /// </summary>
        public void SetData(EventMenuData data, Action<EventMenuData> clickListener = null)
        {
            _data = data;
            _clickListener = clickListener;
            UpdateUI();
            UpdateNewIconInfo();
        }

        private void UpdateUI()
        {
            // A null entry gets order 999 and the closed look, and no other widget on the button
            // is touched.
            if (_data == null)
            {
                sortOrder = 999;
                eventOpen = false;
                return;
            }

            // The texture is looked up under ui/lobby_main/ by textureImageName. If loading
            // returns null, the previously assigned texture stays.
            Texture eventTexture = AssetBundleLoader.Load<Texture>(string.Format("ui/lobby_main/{0}", _data.textureImageName));
            if(eventTexture != null )
            {
                _uiTexture.mainTexture = eventTexture;
            }

            _labelTitle.text = _data.eventTitle;

            // Closed events sort 100 places after open ones. For example, recommend 3 gives 3 when
            // open and 103 when closed.
            bool openState = _data.IsAvailableEventTime();
            int sortIndex = openState ? _data.recommend : _data.recommend + 100;
            // Falls back to sub_recommend when recommend yields no positive index, e.g. open with
            // recommend 0 and sub_recommend 5 gives 5. A closed event already carries +100, so
            // with recommend 0 or more this fallback is reached only while open.
            if (0 >= sortIndex && 0 < _data.sub_recommend)
            {
                sortIndex = openState ? _data.sub_recommend : _data.sub_recommend + 100;
            }

            sortOrder = sortIndex;
            eventOpen = openState;

            // Each branch fills the same EVENTDUNGEON8 text with two numbers from the player's
            // data. Crack events show total minus played, then total. The guild-monster dungeon
            // shows played and total as they are. The rest show limit minus played, then limit,
            // e.g. limit 5 with 2 plays gives 3 and 5.
            if (_showQuantityUI)
            {
                if (data.eventKeyValue == EventMenuKeyValues.crack_event)
                {
                    _quantity.text = string.Format(Localization.Localize("EVENTDUNGEON8"), (FriendManager.instance.myData.event_golden_crack_total_play_cnt - FriendManager.instance.myData.event_golden_crack_play_cnt), FriendManager.instance.myData.event_golden_crack_total_play_cnt);
                }
                else if (data.eventKeyValue == EventMenuKeyValues.guildmonster_dungeon)
                {
                    _quantity.text = string.Format(Localization.Localize("EVENTDUNGEON8"), FriendManager.instance.myData.event_lippin_play_cnt, FriendManager.instance.myData.event_lippin_total_play_cnt);

                }
                else
                {
                    _quantity.text = string.Format(Localization.Localize("EVENTDUNGEON8"), (FriendManager.instance.myData.event_play_limit - FriendManager.instance.myData.event_play_cnt), FriendManager.instance.myData.event_play_limit);
                }
                _quantity.gameObject.SetActive(true);
            }
            else
            {
                _quantity.gameObject.SetActive(false);
            }

            if (null != _labelSprite)
            {
                // Only the growing_help entry gets the EVENT_NEWS sprite; every other key gets the
                // SPECIAL_NEWS one.
                if(_data.eventKeyValue == EventMenuKeyValues.growing_help)
                {
                    _labelSprite.spriteName = EVENT_NEWS_SPRITE_NAME;
                }
                else
                {
                    _labelSprite.spriteName = SPECIAL_NEWS_SPRITE_NAME;
                }
            }

            // 남은 날짜 표기
            if (null != _labelDay)
            {
                float LimitTimerParentActive = _data.endTimer.remainTime;
                float LimitTime = 31536000;
                // Hides the day label's whole parent in two cases. One is the growing_help entry,
                // matched by hash, since EventMenuData.GetHashCode returns the key's hash when
                // eventParam is empty. The other is any event whose remaining time is above
                // 31536000. Otherwise the parent is shown with the remaining time as a short
                // string.
                if (_data.GetHashCode() == EventMenuKeyValues.growing_help.GetHashCode() || LimitTime < LimitTimerParentActive)
                {
                    _labelDay.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    _labelDay.transform.parent.gameObject.SetActive(true);
                    _labelDay.text = TimerManager.GetVeryShortKoreanTimeString(_data.endTimer.remainTime);
                }
            }
        }

        private void UpdateNewIconInfo()
        {
            if (_data == null)
            {
                return;
            }

            // Only buttons carrying a NewIcon component on the same GameObject get a marker; the
            // rest return here.
            NewIcon newsIcon = GetComponent<NewIcon>();
            if (newsIcon == null)
            {
                return;
            }

            newsIcon.status = LobbyNewMark.News;

            // growhelp를 제외한 이벤트는 표시 정보가 다름으로 체크하자
            if(_data.eventKeyValue == EventMenuKeyValues.growing_help)
            {
                // Other entries use the same data.GetHashCode() value that the receiver appends to
                // NEWICON_NEWS_KEY when it records a visit. growing_help is pinned to its key's
                // hash whatever its eventParam holds.
                newsIcon.stringParm = EventMenuKeyValues.growing_help.GetHashCode().ToString();
            }
            else
            {
                newsIcon.stringParm = _data.GetHashCode().ToString();
            }
        }

        private string ToNewsIconEventParam(EventMenuHashCode code)
        {
            NewsEventIndex index = NewsEventIndex.None;

            if(code == EventMenuKeyValues.oxquiz_event || code == EventMenuKeyValues.third_oxquiz_event)
            {
                index = NewsEventIndex.OXQuizEvent;
            }
            else if (code == EventMenuKeyValues.rock_paper_scissors_event)
            {
                index = NewsEventIndex.RPSGameEvent;
            }
            else if (code == EventMenuKeyValues.dice_event)
            {
                index = NewsEventIndex.DiceEvent;
            }
            else if (code == EventMenuKeyValues.event_shop)
            {
                index = NewsEventIndex.EventShop;
            }
            else if (code == EventMenuKeyValues.web_event)
            {
                index = NewsEventIndex.WebEvent;
            }
            else if (code == EventMenuKeyValues.achievement_event)
            {
                index = NewsEventIndex.AchievementEvent;
            }

            return ((int)index).ToString();
        }

        /// <summary>
        /// Called through Unity messaging on click. It forwards the entry bound by SetData, which
        /// may be null, to the stored listener.
        /// </summary>
        private void OnClick()
        {
            if (null != _clickListener)
            {
                _clickListener(_data);
            }
        }
    }
}
