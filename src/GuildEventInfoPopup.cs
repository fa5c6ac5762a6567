/*
 * Lists the shared guild events that still have time left, sorted, with one slot each, or shows a
 * placeholder when none remain. Show stores the flag and rebuilds the list; the escape key and
 * each slot's callback both close the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildEventInfoPopup : AbstractPopupUI<GuildEventInfoPopup>, IEscapeListener
{
    public UIGrid grid_;
    public UIScrollView panel_;
    public GameObject prefab_;
    public GameObject objNothing_;

    private GuildEventInfoSlot tempSlot_;

    private bool isVisit_;
    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    private void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    public bool OnEscapeMessage()
    {
        OnClickClose();
        return true;
    }

    public static void Show(bool isVisit)
    {
        instance.OnShow(isVisit);
    }

    protected void OnShow(bool isVisit)
    {
        base.OnShow(null, string.Empty);

        isVisit_ = isVisit;

        UpdateUI();
    }

    void UpdateUI()
    {
        MakeList();
    }

    void MakeList()
    {
        // Cleared first so that showing the popup again does not stack duplicate slots.
        grid_.ClearImmediate();

        List<GuildEventData> listData = new List<GuildEventData>();
        for (int i = 0; i < SharedData.guild_event_list.Count; i++)
        {
            GuildEventData temp = SharedData.guild_event_list[i];

            // Only events whose UpdateTimer result is above zero are kept; zero or below is left
            // out.
            if (0 < temp.timer.UpdateTimer())
            {
                listData.Add(temp);
            }
        }

        if (0 >= listData.Count)
        {
            objNothing_.SetActive(true);
            // Returning here skips the grid and scroll layout.
            return;
        }

        objNothing_.SetActive(false);

        // Ascending by recommend, then earlier end_dt, then name; for example, recommend 1 comes
        // before 2 whatever the end dates.
        listData.Sort((GuildEventData arg1, GuildEventData arg2) =>
        {
            if (arg1.recommend < arg2.recommend) return -1;
            else if (arg1.recommend > arg2.recommend) return 1;
            else
            {
                if (arg1.end_dt < arg2.end_dt) return -1;
                else if (arg1.end_dt > arg2.end_dt) return 1;
                else
                {
                    return string.Compare(arg1.name, arg2.name);
                }
            }
        });

        for (int i = 0; i < listData.Count; ++i)
        {
            tempSlot_ = grid_.Add(prefab_).GetComponent<GuildEventInfoSlot>();
            tempSlot_.SetData(listData[i], OnClickClose);
            tempSlot_ = null;
        }

        // Layout runs once after every slot is added.
        grid_.Reposition();
        panel_.ResetPosition();
    }

    [NGUIEventHandler]
    void OnClickClose()
    {
        base.OnClose();
    }
}
