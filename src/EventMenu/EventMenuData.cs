/*
 * Holds one event-menu entry's settings and timers. From these it derives a category from
 * recommend, whether the event is open now, and a hash that the button and receiver use as the
 * entry's identity for seen-markers.
 */
namespace EventMenu
{
    public class EventMenuData
    {
        public int id = 0;
        public int recommend = 0;
        public int sub_recommend = 0;
        public bool sub_popup_yn = false;
        public QUICK_LINK_TYPE quick_link = QUICK_LINK_TYPE.NONE;
        public string textureImageName = null;
        public EventMenuHashCode eventKeyValue;
        public string eventFlag = null;
        public string eventParam = null;
        public string eventTitle = null;
        public TimerData startTimer = new TimerData();
        public TimerData endTimer = new TimerData();

        /// <summary>
        /// recommend 0 gives LIMIT_EVENT and 100 through 1000 gives EXCHANGE. Anything else,
        /// including 1 to 99, negatives and values above 1000, gives NEWS; e.g. 150 is EXCHANGE and
        /// 99 is NEWS.
        /// </summary>
        public EVENT_RECOMMEND_TYPE eventType
        {
            get {
                if (this.recommend == 0)
                {
                    return EVENT_RECOMMEND_TYPE.EVENT_LIMIT_EVENT;
                }
                else if (99 < this.recommend && 1000 >= this.recommend)
                {
                    return EVENT_RECOMMEND_TYPE.EVENT_EXCHANGE;
                }

                return EVENT_RECOMMEND_TYPE.EVENT_NEWS;
            }
        }

        /// <summary>
        /// Builds an entry locally with id -1. recommend 0 puts it in LIMIT_EVENT, and an empty
        /// eventParam makes its hash the code's own hash. Only growing_help also gets a texture and
        /// title.
        /// </summary>
        public static EventMenuData CreateNewGrowingMissionEventData(EventMenuHashCode code)
        {
            EventMenuData eventMenuData = new EventMenuData();
            eventMenuData.id = -1;
            eventMenuData.startTimer.Setup(1, 1);
            eventMenuData.endTimer.Setup(1, long.MaxValue);
            eventMenuData.recommend = 0;
            eventMenuData.eventKeyValue = code;
            eventMenuData.eventParam = string.Empty;

            if (EventMenuKeyValues.growing_help == code)
            {
                eventMenuData.textureImageName = "Event_6th.png";
                eventMenuData.eventTitle = Localization.instance.Get("LOBBY_MENU28");
            }

            return eventMenuData;
        }

        /// <summary>
        /// Open once the start timer has ended and for as long as the end timer has not.
        /// </summary>
        public bool IsAvailableEventTime()
        {
            return startTimer.IsTimeEnd() && !endTimer.IsTimeEnd();
        }

        /// <summary>
        /// Entries with an eventParam hash on eventFlag + eventParam, so two entries with the same
        /// flag and param share one identity whatever their key. A null eventFlag adds nothing to
        /// the string.
        /// </summary>
        public override int GetHashCode()
        {
            if(string.IsNullOrEmpty(eventParam))
            {
                return eventKeyValue.GetHashCode();
            }

            string totalValue = eventFlag + eventParam;
            return totalValue.GetHashCode();
        }
    }
}
