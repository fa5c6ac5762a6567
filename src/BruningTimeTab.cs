/*
 * A day tab of the burning-time schedule, with m_dayOftheWeek set per tab on the DayOfWeek scale
 * (0 = Sunday). On enable it checks itself when that day is today on the server clock. When
 * activated it broadcasts BURNING_TIME_REFRESH with its day as CurrentTab, and BurningTimeSchedule
 * redraws that day.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/burningtime/BruningTimeTab")]
public class BruningTimeTab : MonoBehaviour
{
    public int m_dayOftheWeek = 0;
    
    private void Awake()
    {
        
    }

    void OnEnable()
    {
        System.DateTime serverDate = TimerManager.GetLocalDate(SharedData.ServerNow);
        int now = (int)serverDate.DayOfWeek;
        if (m_dayOftheWeek == now)
        {
            UICustomCheckbox _customCheckBox = gameObject.GetComponent<UICustomCheckbox>();
            if(_customCheckBox)
                _customCheckBox.isChecked = true;
        }
    }

    void OnActivate(bool a_active)
    {
        if (false == a_active)
            return;

        CustomEventObj __event = new CustomEventObj(CustomEventObj.BURNING_TIME_REFRESH);
        __event.arguments.Add("CurrentTab", m_dayOftheWeek);

        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(__event);
    }
}
