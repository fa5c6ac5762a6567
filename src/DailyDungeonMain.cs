/*
 * Drives the daily dungeon popup: it hides and registers itself with the lobby on Awake, and each
 * time it is enabled it selects the first weekday in the player's daily dungeon list and fills
 * four difficulty slots for it. It also posts the play count to the top UI. Weekday buttons call
 * OnClickDailyType to rerun InitInfo. Difficulty buttons call Click, which builds the stage index
 * from the base stage, the difficulty offset and currentWeekDay_, then switches to the Ready
 * scene, so InitInfo must have run before a difficulty click.
 */
using UnityEngine;
using System;

[AddComponentMenu("Script/UI/newLobby/popup/DailyDungeonPopup")]
public class DailyDungeonMain : MonoBehaviour
{
    [Serializable]
    public class ModeSlot
    {
        public UILabel _labelTitle;
        public UITexture _tex;
        public GameObject _lock;
        public UILabel _lockDesc;
    }

    /// <summary>
    /// Each weekday adds 100 and each difficulty adds 0 to 3, so weekday 2 at the third difficulty
    /// is 80001 + 2 + 200 = 80203.
    /// </summary>
    const int BASE_EVENT_STAGE = 80001;

    /// <summary>
    /// Indexed 0 to 3 in the same order as the Click offsets and the entrance flags at the end of
    /// InitInfo; InitInfo touches all four, so every slot must be filled in.
    /// </summary>
    public ModeSlot[] modeType_ = new ModeSlot[4];

    /// <summary>
    /// UpdateCheckMark uses weekday minus 1 as the index, so weekdays start at 1 and the list needs
    /// an entry for the highest weekday used.
    /// </summary>
    public System.Collections.Generic.List<GameObject> checkMarkList_ = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Written by InitInfo and read by Click to build the stage index.
    /// </summary>
    int currentWeekDay_;

    string strTemp = string.Empty;

    void Awake()
    {
        // Hidden right away and registered with the lobby, when one exists, under
        // LobbyScene.DailyDungeon.
        gameObject.SetActive(false);

        if (null != LobbySceneBase.instance)
            LobbySceneBase.instance.AddUI(LobbyScene.DailyDungeon, gameObject);
    }

    void OnEnable()
    {
        // With an empty dungeon list nothing is filled in and the slots keep whatever they last
        // showed; otherwise the first listed weekday is the default selection.
        if (FriendManager.instance.myData.dailyData.dungeon_list.Count > 0)
        {
            InitInfo(FriendManager.instance.myData.dailyData.dungeon_list[0]);

            // The localized format takes playcnt and maxcnt; the text goes out with a title as a
            // TOPUI_ENTERCOUNT event.
            string szNextEnter = string.Format(Localization.Localize("COMMON147"), FriendManager.instance.myData.dailyData.playcnt, FriendManager.instance.myData.dailyData.maxcnt);
            CustomEventObj CEobj = new CustomEventObj(CustomEventObj.TOPUI_ENTERCOUNT);
            CEobj.arguments.Add("title", Localization.Localize("COMMON146"));
            CEobj.arguments.Add("message", szNextEnter);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(CEobj);
        }
    }

    void OnDisable()
    {

    }

    void InitInfo(int weekday)
    {
        currentWeekDay_ = weekday;

        // Example: weekday 3 gives 80001 + 300 = 80301, so the four slots load 80301.png to
        // 80304.png.
        int eventBaseOffset = BASE_EVENT_STAGE + (100 * currentWeekDay_);

        // Weekday 1 maps to check mark 0.
        UpdateCheckMark(currentWeekDay_ - 1);

        for (int i = 0; i < modeType_.Length; i++)
        {
            string desc = string.Empty;
            strTemp = (eventBaseOffset + i).ToString();
            Texture eventTexture = AssetBundleLoader.Load<Texture>("ui/dailyDungeon/" + strTemp + ".png");

            modeType_[i]._tex.mainTexture = eventTexture;
            // Every slot gets the same weekday title.
            modeType_[i]._labelTitle.text = string.Format(Localization.LocalizeStatic("DAILYNAME" + currentWeekDay_));

            strTemp = string.Format("DAILYDESC{0}{1}", weekday, i);
            // Lock text is DAILYLOCK1 to DAILYLOCK4 by slot; for slots after the first it goes
            // through string.Format with desc, which is empty here, so a {0} placeholder becomes
            // blank.
            strTemp = Localization.LocalizeStatic("DAILYLOCK" + (i + 1));
            if (0 < i)
                strTemp = string.Format(strTemp, desc);
            modeType_[i]._lockDesc.text = strTemp;
        }

        // A lock overlay shows when its entrance flag is false, in the order easy, normal, hard
        // and very hard for slots 0 to 3.
        modeType_[0]._lock.SetActive(!FriendManager.instance.myData.weekday_easy_entrance_enabled);
        modeType_[1]._lock.SetActive(!FriendManager.instance.myData.weekday_normal_entrance_enabled);
        modeType_[2]._lock.SetActive(!FriendManager.instance.myData.weekday_hard_entrance_enabled);
        modeType_[3]._lock.SetActive(!FriendManager.instance.myData.weekday_veryhard_entrance_enabled);
    }

    void UpdateCheckMark(int index)
    {
        // Turns every mark off first so only the chosen weekday stays marked; an index outside the
        // list throws.
        checkMarkList_.ForEach(arg => arg.SetActive(false));
        checkMarkList_[index].SetActive(true);
    }

    /// <summary>
    /// Receives the SendMessage from ToggleDailyDungeonType; value is that button's weekday.
    /// </summary>
    void OnClickDailyType(int value)
    {
        InitInfo(value);
    }

    void ClickEasy()
    {
        Click(BASE_EVENT_STAGE);
    }

    void ClickNormal()
    {
        Click(BASE_EVENT_STAGE + 1);
    }

    void ClickHard()
    {
        Click(BASE_EVENT_STAGE + 2);
    }

    void ClickVeryHard()
    {
        Click(BASE_EVENT_STAGE + 3);
    }

    /// <summary>
    /// Places the tooltip at the lock's world position, shifted 0.1 to the left.
    /// </summary>
    void LockNormal()
    {
        Vector2 pos = modeType_[1]._lock.transform.position;
        TooltipUI.Show(string.Empty, Localization.Localize("DAILY_LOCK_TOOLTIP_NORMAL"), pos.x-0.1f, pos.y, 0, TextAnchor.MiddleCenter, 0.0f, true, true, null);
    }

    void LockHard()
    {
        Vector2 pos = modeType_[2]._lock.transform.position;
        TooltipUI.Show(string.Empty, Localization.Localize("DAILY_LOCK_TOOLTIP_HARD"), pos.x-0.1f, pos.y, 0, TextAnchor.MiddleCenter, 0.0f, true, true, null);
    }

    void LockVeryHard()
    {
        Vector2 pos = modeType_[3]._lock.transform.position;
        TooltipUI.Show(string.Empty, Localization.Localize("DAILY_LOCK_TOOLTIP_VERYHARD"), pos.x-0.1f, pos.y, 0, TextAnchor.MiddleCenter, 0.0f, true, true, null);
    }

    /// <summary>
    /// Example: ClickHard on weekday 5 gives 80003 + 500 = 80503. The current scene and the stage
    /// index are both stored in SharedData before SwitchScene is called.
    /// </summary>
    void Click(int stageIndexOffset)
    {
        SharedData.enterSubScene = LobbySceneBase.GetCurrentScene();
        SharedData.stageIndex = stageIndexOffset + (100 * currentWeekDay_);
        LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
    }
}
