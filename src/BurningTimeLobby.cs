/*
 * Shows burning-time events in the lobby. BurningTimeLobby is a lobby button that stays visible
 * only while an event flag is on, and its tooltip shows the current burning hours.
 * BurningTimeSchedule is a popup that loads the weekly schedule from the server and draws one day
 * of it. It first requests a hash code and fetches the full list only when that hash changed.
 * Parsed ScheduleData entries are grouped by day and open time in m_scheduleData, which both
 * drawing methods read, and day tabs send BURNING_TIME_REFRESH events to pick the day.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/burningtime/BurningTimeLobby")]
public class BurningTimeLobby : MonoBehaviour 
{
    /// <summary>
    /// True while any of four shared flags is set: burning time, a remaining adventure boost, the
    /// crack stone event or the pet event.
    /// </summary>
    bool IsActiveBurningTime
    {
        get
        {
            return SharedData.BurningTime || SharedData.isRemaindAdvBoost() || SharedData.crackstone_event_enabled || SharedData.pet_event_enabled;
        }
    }

    void OnEnable()
    {
        // Hides the button as soon as it is enabled with no event running; it stays hidden until
        // other code activates it again.
        this.gameObject.SetActive(IsActiveBurningTime);
    }

    void OnClick()
    {

        System.DateTime serverDate = TimerManager.GetLocalDate(SharedData.ServerNow);
        int now = (int)serverDate.DayOfWeek;
        if (now < 0 || now > 7)
            return;

        // A type of zero or less means no burning time is running now, so no tooltip is shown.
        int burningType = CommonUtil.IsBurningTime();
        if (burningType <= 0)
            return;


        string time = string.Empty;
        string text = string.Empty;
        int start = -1;
        int end = -1;

        // start and end are passed by ref and come back as whole hours for this type, formatted
        // below.
        CommonUtil.ComputeBurningTime(ref start, ref end, burningType);
        
        // With start 12 and end 14 this gives "12:00~14:00". The newline is appended and then cut
        // at its last index, so text ends up equal to time.
        time = start.ToString() + ":00~" + end.ToString() + ":00";
        text += time + "\n";
        text = text.Substring(0, text.LastIndexOf("\n"));

        Vector3 pos = gameObject.transform.position;

        // Empty title; the tooltip is anchored lower-left at the button's world position.
        TooltipUI.Show(string.Empty, text, pos.x, pos.y, 0, TextAnchor.LowerLeft);
    }
}

/// <summary>
/// Plain holder for one entry of the burning_master response. dayOfWeek is stored 0-based by the
/// parser, and startTime and endTime keep the server's "hours:minutes" text, which RefreshEffect
/// splits on ':'.
/// </summary>
public class ScheduleData
{
    private eBurningEventType m_eventType = eBurningEventType.eBET_NONE;
    public eBurningEventType eventType
    {
        get { return m_eventType; }
        set { m_eventType = value; }
    }

    private int m_dayOfWeek = 0;
    public int dayOfWeek
    {
        get { return m_dayOfWeek; }
        set { m_dayOfWeek = value; }
    }
    private string m_startTime = string.Empty;
    public string startTime
    {
        get { return m_startTime; }
        set { m_startTime = value; }
    }

    private string m_endtime = string.Empty;
    public string endTime
    {
        get { return m_endtime; }
        set { m_endtime = value; }
    }

    private int m_eventValue = 0;
    public int eventValue
    {
        get { return m_eventValue; }
        set { m_eventValue = value; }
    }
}

/// <summary>
/// Popup that draws one day of the weekly schedule. A slot is one distinct open time: per-slot
/// arrays are indexed by slot, and type sprites and labels hold two entries per slot.
/// </summary>
public class BurningTimeSchedule : AbstractPopupUI<BurningTimeSchedule>
{
    /// <summary>
    /// Indexed by DayOfWeek value. RefreshUI turns on today's mark, and ClearUI never hides these
    /// marks.
    /// </summary>
    public GameObject[] m_todayMark;
    
    public UISprite[] m_burningtype_sprite;
    public UILabel[] m_burningtype_label;
    /// <summary>
    /// Highlight effects for the first two slots. RefreshEffect indexes 0 and 1 directly whenever
    /// the array is not empty.
    /// </summary>
    public GameObject[] m_curBurningTimeEff;

    public UILabel[] m_burningTime_label;
    public UILabel[] m_burningTime_Empty;
    public GameObject[] m_burningTime;
    /// <summary>
    /// Maps day (0 = Sunday) to open-time text to the entries starting then. SortedDictionary
    /// orders slots by string comparison, so "09:00" comes before "13:00", but "9:00" would come
    /// after it.
    /// </summary>
    private Dictionary<int, System.Collections.Generic.SortedDictionary<string, System.Collections.Generic.List<ScheduleData>>> m_scheduleData  = new Dictionary<int, System.Collections.Generic.SortedDictionary<string, System.Collections.Generic.List<ScheduleData>>>();

    /// <summary>
    /// Last hash code received from getburninghashcode; a different value triggers a full schedule
    /// reload.
    /// </summary>
    private int m_burningHashCode = 0;

    /// <summary>
    /// Opens the popup. When a_refreshData is true, it reloads the schedule at once without the
    /// hash check; otherwise the loaded data and UI stay as they are.
    /// </summary>
    public static void Show(bool a_refreshData)
    {
        BurningTimeSchedule.instance.OnShow();

        if (a_refreshData == true)
            BurningTimeSchedule.instance.ScheduleRefresh();
    }

    /// <summary>
    /// Opens the popup and asks for the server hash code first, so the full schedule is downloaded
    /// only when it has changed since the last load.
    /// </summary>
    public static void Show()
    {
        BurningTimeSchedule.instance.OnShow();

        BurningTimeSchedule.instance.RequestHashCode();
    }

    void OnEnable()
    {
        // RefreshUI is named as the handler, so the overload taking CustomEventObj receives tab
        // events only while the popup is enabled. OnDisable drops every listener of this object.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.BURNING_TIME_REFRESH, this.gameObject, "RefreshUI");
    }

    void OnDisable()
    {
        GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(this.gameObject);
    }

    private void RequestHashCode()
    {
        System.Text.StringBuilder fullUrl = new System.Text.StringBuilder(100);
        // Relative request path whose only parameter is the session id. The response text goes to
        // OpenBurningSchedule, which is linked only by its name string.
        fullUrl.Append("getburninghashcode?")
            .Append("sid=").Append(FriendManager.instance.myData.sid);


        WWWUtil.instance.Get(fullUrl.ToString(), this.gameObject, "OpenBurningSchedule", string.Empty);
    }

    private void OpenBurningSchedule(string text)
    {
        LitJson.JsonReader reader = new LitJson.JsonReader(text);
        // Scans the response for a burning_hashcode property. When it differs from the cached
        // code, the new code is stored and the full schedule is requested.
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "burning_hashcode"))
                {
                    int hashcode = JsonUtil.GetValueInt(reader);
                    if (hashcode != m_burningHashCode)
                    {
                        m_burningHashCode = hashcode;
                        ScheduleRefresh();
                    }
                }
            }
        }
        reader.Close();
    }

    private void ScheduleRefresh() 
    {
        System.Text.StringBuilder fullUrl = new System.Text.StringBuilder(100);
        fullUrl.Append("getburningmaster?")
            .Append("sid=").Append(FriendManager.instance.myData.sid);


        WWWUtil.instance.Get(fullUrl.ToString(), this.gameObject, "ProcessBurningScheduleData", string.Empty);
    }

    /// <summary>
    /// True when the list already holds an entry of a_type. The parser uses it to drop a second
    /// entry of the same type at the same day and open time; the ref list is never reassigned.
    /// </summary>
    private bool IsSameType(eBurningEventType a_type, ref List<ScheduleData> a_listData)
    {
        ScheduleData data = a_listData.Find(x => x.eventType == a_type);

        if (data == null)
            return false;

        return true;
    }

    /// <summary>
    /// Streaming parse of burning_master. The array start clears all loaded days and an object
    /// start makes a fresh entry. Property names fill that entry, the object end files it, and the
    /// array end leaves the loop.
    /// </summary>
    private void ProcessBurningScheduleData(string text)
    {

        LitJson.JsonReader reader = new LitJson.JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "burning_master"))
                {
                    ScheduleData __scheduleData = null;
                    while (reader.Read())
                    {
                        if (JsonUtil.IsArrayStartToken(reader))
                        {
                            // Old data is kept until a new array actually arrives in the response.
                            m_scheduleData.Clear();
                        }
                        else if (JsonUtil.IsObjectStartToken(reader))
                        {
                            __scheduleData = new ScheduleData();
                        }
                        else if (JsonUtil.IsObjectEndToken(reader))
                        {

                            SortedDictionary<string, System.Collections.Generic.List<ScheduleData>> __scheduleList = null;

                            // Files the entry under its day and then its open-time text, creating
                            // the inner map or list when missing. Example: two entries for day 2
                            // at "12:00", gold then exp, share one list, and a second gold entry
                            // at that time is dropped.
                            if (m_scheduleData.TryGetValue(__scheduleData.dayOfWeek, out __scheduleList))
                            {
                                List<ScheduleData> __listData = null;
                                if (__scheduleList.TryGetValue(__scheduleData.startTime, out __listData))
                                {
                                    if (false == IsSameType(__scheduleData.eventType, ref __listData))
                                    {
                                        __listData.Add(__scheduleData);
                                    }
                                }
                                else
                                {
                                    // A new list is empty, so the type check always passes and the
                                    // entry is added.
                                    __listData = new List<ScheduleData>();
                                    if (false == IsSameType(__scheduleData.eventType, ref __listData))
                                    {
                                        __listData.Add(__scheduleData);
                                    }
                                    
                                    __scheduleList.Add(__scheduleData.startTime, __listData);
                                }
                            }
                            else
                            {
                                __scheduleList = new SortedDictionary<string, List<ScheduleData>>();

                                List<ScheduleData> __listData = new List<ScheduleData>();

                                if (false == IsSameType(__scheduleData.eventType, ref __listData))
                                {
                                    __listData.Add(__scheduleData);
                                }

                                __scheduleList.Add(__scheduleData.startTime, __listData);


                                m_scheduleData.Add(__scheduleData.dayOfWeek, __scheduleList); //day
                            }
                        }
                        else if (JsonUtil.IsArrayEndToken(reader))
                        {
                            break;
                        }
                        else
                        {
                            if (JsonUtil.IsPropertyName(reader, "event_type"))
                            {
                                __scheduleData.eventType = (eBurningEventType)JsonUtil.GetValueInt(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "dayofweek"))
                            {
                                // The server's day number is shifted down by one, so a server 1
                                // becomes 0, the value DayOfWeek uses for Sunday.
                                __scheduleData.dayOfWeek = JsonUtil.GetValueInt(reader)-1;
                            }
                            else if (JsonUtil.IsPropertyName(reader, "open_time"))
                            {
                                __scheduleData.startTime = JsonUtil.GetValue(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "close_time"))
                            {
                                __scheduleData.endTime = JsonUtil.GetValue(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "event_value"))
                            {
                                __scheduleData.eventValue = JsonUtil.GetValueInt(reader);
                            }
                        }

                    }
                }
            }
        }
        reader.Close();


        // After parsing, clears the UI, then draws and highlights the tab for today's server-local
        // day.
        System.DateTime serverDate = TimerManager.GetLocalDate(SharedData.ServerNow);
        int now = (int)serverDate.DayOfWeek;
        ClearUI();

        BurningTimeSchedule.instance.RefreshUI(now);
        BurningTimeSchedule.instance.RefreshEffect(now);
    }


    /// <summary>
    /// Handler for BURNING_TIME_REFRESH from a day tab. CurrentTab carries the tab's day number,
    /// and the UI is cleared before that day is drawn.
    /// </summary>
    private void RefreshUI(CustomEventObj a_event)
    {
        int currentTab = (int)a_event.arguments["CurrentTab"];
        ClearUI();

        RefreshUI(currentTab);
        RefreshEffect(currentTab);
    }

    /// <summary>
    /// Highlights the slot whose time window contains the current server time, but only when the
    /// shown tab is today.
    /// </summary>
    private void RefreshEffect(int a_currentTab)
    {

        if (m_curBurningTimeEff.Length == 0)
            return;

        m_curBurningTimeEff[0].SetActive(false);
        m_curBurningTimeEff[1].SetActive(false);

        System.DateTime serverDate = TimerManager.GetLocalDate(SharedData.ServerNow);
        int now = (int)serverDate.DayOfWeek; //요일
        int hour = serverDate.Hour;
        int min = serverDate.Minute;

        if (now != a_currentTab)
            return;

        int count = 0;
        int currentIdx = -1;
        SortedDictionary<string, System.Collections.Generic.List<ScheduleData>> scheduleList = null;
        if (m_scheduleData.TryGetValue(now, out scheduleList) == true)
        {
            
            SortedDictionary<string, System.Collections.Generic.List<ScheduleData>>.Enumerator __enumScheduleData = scheduleList.GetEnumerator();
            // count is the slot index in start-time order. Times become seconds since midnight and
            // both ends are inclusive: at 14:30 (52200), a 14:00~15:00 entry (50400 to 54000)
            // matches. The break leaves only the inner loop, so a later matching slot replaces
            // currentIdx.
            while (__enumScheduleData.MoveNext() == true)
            {
                List<ScheduleData> listData = __enumScheduleData.Current.Value;

                for (int i = 0; i < listData.Count; ++i)
                {
                    string[] open = listData[i].startTime.Split(':');
                    string[] close = listData[i].endTime.Split(':');

                    int open_hour = System.Convert.ToInt32(open[0]);
                    int open_min = System.Convert.ToInt32(open[1]);
                    int close_hour = System.Convert.ToInt32(close[0]);
                    int close_min = System.Convert.ToInt32(close[1]);
                    
                    //현재시간을 초단위로 바꾸자
                    int currentTime = hour * 60 * 60 + min * 60;
                    int openTime = open_hour * 60 * 60 + open_min * 60;
                    int closeTime = close_hour * 60 * 60 + close_min * 60;

                    if (currentTime >= openTime && currentTime <= closeTime)
                    {
                        currentIdx = count;
                        break;
                    }
                }
                
                ++count;
            }
        }

        // Only the first two slots have an effect object.
        if(currentIdx > -1 && currentIdx < 2)
            m_curBurningTimeEff[currentIdx].SetActive(true);
    }

    /// <summary>The loaded schedule of a day (0 = Sunday): open time text to the events then; null when it has none.</summary>
    public SortedDictionary<string, List<ScheduleData>> GetDaySchedule(int a_dayOfWeek)
    {
        SortedDictionary<string, List<ScheduleData>> scheduleList = null;
        // TryGetValue sets scheduleList to null for a missing day, and that null is returned.
        m_scheduleData.TryGetValue(a_dayOfWeek, out scheduleList);
        return scheduleList;
    }

    /// <summary>
    /// Resets to the empty state: shows the first two empty placeholders and hides every type icon,
    /// type label and time row. It expects at least two placeholders.
    /// </summary>
    private void ClearUI()
    {
        for (int i = 0; i < 2; ++i)
        {
            m_burningTime_Empty[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < m_burningtype_sprite.Length; ++i)
        {
            m_burningtype_sprite[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_burningtype_label.Length; ++i)
        {
            m_burningtype_label[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_burningTime.Length; ++i)
        {
            m_burningTime[i].SetActive(false);
        }

    }

    /// <summary>
    /// Draws one day. Each slot takes row count, and entry i in that slot takes icon and label
    /// index count * 2 + i, so slot 1's second entry uses index 3.
    /// </summary>
    private void RefreshUI(int a_currentTab)
    {
        //	Preview 최대값 2 (버닝이벤트가 한 시간대에 2개 이상 진행되는 일은 없으리라 가정)
        if (m_burningtype_sprite.Length == 0 || m_burningtype_label.Length == 0)
            return;

        System.DateTime serverDate = TimerManager.GetLocalDate(SharedData.ServerNow);
        int now = (int)serverDate.DayOfWeek;


        // Marks today no matter which tab is drawn.
        if (now >= 0 && now < 7)
        {
            m_todayMark[now].SetActive(true);
        }

        
        SortedDictionary<string, System.Collections.Generic.List<ScheduleData>> scheduleList = null;
        if (m_scheduleData.TryGetValue(a_currentTab, out scheduleList) == false)
            return;

        int count = 0;
        SortedDictionary<string, System.Collections.Generic.List<ScheduleData>>.Enumerator __enumScheduleData = scheduleList.GetEnumerator();

        while (__enumScheduleData.MoveNext() == true)
        {
            List<ScheduleData> listData = __enumScheduleData.Current.Value;

            for (int i = 0; i < listData.Count; ++i)
            {
                
                m_burningTime_Empty[count].gameObject.SetActive(false);

                int idx = count * 2 + i;

                ScheduleData kvp = listData[i];
                if(kvp != null)
                {
                    m_burningTime[count].SetActive(true);
                    // Every entry in the slot writes this label, so the last entry's end time is
                    // the one shown.
                    m_burningTime_label[count].text = kvp.startTime + "~" + kvp.endTime;

                    // Past the end of the icon or label arrays, the rest of this slot is skipped,
                    // but its time row is already shown.
                    if(idx >= m_burningtype_sprite.Length || idx >= m_burningtype_label.Length)
                        break;

                    string sprite = string.Empty;
                    string text = string.Empty;
                    // Types with a value show eventValue / 100 + 1 using integer division: 100
                    // gives 2, 150 also gives 2, and 200 gives 3. Monster and equip use fixed
                    // text. NONE or any unlisted type leaves both strings empty, so nothing is
                    // shown.
                    switch (kvp.eventType)
                    {
                        case eBurningEventType.eBET_EXPX2:
                            sprite = SpriteDefine._SPRITE_ID_BURNING_EXP;
                            text = string.Format(Localization.LocalizeStatic("BURNING_TIME04"), (kvp.eventValue / 100) + 1);
                            break;
                        case eBurningEventType.eBET_GOLDX2:
                            sprite = SpriteDefine._SPRITE_ID_BURNING_GOLD;
                            text = string.Format(Localization.LocalizeStatic("BURNING_TIME03"), (kvp.eventValue / 100) + 1);
                            break;
                        case eBurningEventType.eBET_MONSTERX2:
                            sprite = SpriteDefine._SPRITE_ID_BURNING_MONSTER;
                            text = Localization.LocalizeStatic("BURNING_TIME05");
                            break;
                        case eBurningEventType.eBET_EQUIPX2:
                            sprite = SpriteDefine._SPRITE_ID_BURNING_EQUIP;
                            text = Localization.LocalizeStatic("BURNING_TIME06");
                            break;
                        case eBurningEventType.eBET_MYSTERIOUSX2:
                            sprite = SpriteDefine._SPRITE_ID_BURNING_MYSTERIOUS;
                            text = string.Format(Localization.LocalizeStatic("BURNING_TIME07"), (kvp.eventValue / 100) + 1);
                            break;
                        case eBurningEventType.eBET_CRACKX2:
                            sprite = SpriteDefine._SPRITE_ID_BURNING_CRACK;
                            text = string.Format(Localization.LocalizeStatic("BURNING_TIME08"), (kvp.eventValue / 100) + 1);
                            break;
                        case eBurningEventType.eBET_NONE:
                            sprite = string.Empty;
                            text = string.Empty;
                            break;
                    }

                    if (string.IsNullOrEmpty(sprite) == false)
                    {
                        m_burningtype_sprite[idx].gameObject.SetActive(true);
                        m_burningtype_sprite[idx].spriteName = sprite;
                    }

                    if (string.IsNullOrEmpty(text) == false)
                    {
                        m_burningtype_label[idx].gameObject.SetActive(true);
                        m_burningtype_label[idx].text = text;
                    }
                }
            }
            ++count;
        }
    }

    private void OnWindowClose()
    {
        HidePopup();
    }

    private void Update()
    {
        // Escape closes the popup the same way the window's close handler does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnWindowClose();
        }
    }
}
