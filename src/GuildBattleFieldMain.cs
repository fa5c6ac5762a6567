/*
 * Drives the guild battlefield lobby screen. Awake registers for global events; each time the
 * screen is enabled it pulls team, field and player data from GuildBattleFieldManager to fill the
 * two team panels, build the tile field and start a once-per-second countdown coroutine. Event
 * handlers then refresh resource tweens, magic book counts, buff icons and alarms as updates
 * arrive. Picking a tile for a magic book or a command turns on a select mode that disables 2D
 * camera collision, and the highlighted candidates are kept in _saveTileIndex until
 * SelectModeCancel clears them. Zoom and graph toggles persist in SharedData across visits, and
 * OnClickBack tears down the manager and occupy client before returning to the previous scene.
 */
using Monster;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoiceTalk.GuildOccupy;

[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldMain")]
public class GuildBattleFieldMain : MonoBehaviour, IEventListener, IEscapeListener
{
    /// <summary>
    /// Radio IDs of the control checkboxes, compared in OnActivate against
    /// UICustomCheckbox.current.radioButtonID; the values 0 and 2 are also the checkboxControl_
    /// slots this class uses for zoom and graph.
    /// </summary>
    private enum CONTROL_RADIO_ID
    {
        NONE = -1,
        ZOOM,
        TILENAME,
        GRAPH
    }

    /// <summary>
    /// Indexes into info_: MY is 0 and ENEMY is 1, and MAX (2) equals the length info_ is created
    /// with.
    /// </summary>
    private enum INFO_INDEX
    {
        MY,
        ENEMY,
        MAX
    }

    /// <summary>
    /// One team's summary panel; Init fills it without animation, and later resource updates tween
    /// the counters.
    /// </summary>
    [Serializable]
    public class BaseInfo
    {
        public UILabel labelName;

        public UISprite sprGrade;

        public TweenLabelCount labelScore;

        public TweenLabelCount labelCash;

        public TweenLabelCount labelGold;

        public UILabel labelMagicBook;

        public TweenLabelCount _onlineUser;

        public GameObject buffPivot;

        /// <summary>
        /// The grade sprite name embeds the grade number, so grade 3 gives "grade_3s". Init is
        /// called here with isChanged false, so the counters are set directly instead of tweened.
        /// </summary>
        public void Init(GuildBattleFieldTeamInfo info, bool isChanged)
        {
            this.labelName.text = info.name;
            this.sprGrade.spriteName = string.Format("grade_{0}s", info.grade);
            this.sprGrade.MakePixelPerfect();
            this.UpdateResourceUI(ref info.resInfo, isChanged);
            this.UpdateMagicBookCount(info.team);
        }

        /// <summary>
        /// The count is formatted with thousands separators, so 1234 shows as "1,234". It shows "-"
        /// when the count is zero or when MagicBookManager has not been created.
        /// </summary>
        public void UpdateMagicBookCount(GUILD_BF_TEAM team)
        {
            if (TManager<MagicBookManager>.IsCreate())
            {
                int countMagicBook = TManager<MagicBookManager>.Instance.GetCountMagicBook(team);
                this.labelMagicBook.text = ((countMagicBook != 0) ? string.Format("{0:#,###0}", countMagicBook) : "-");
            }
            else
            {
                this.labelMagicBook.text = "-";
            }
        }

        /// <summary>
        /// With isChanged true, each counter tweens from its previous target to the new value, so a
        /// score whose last target was 100 and whose new value is 150 animates 100→150. With false,
        /// the label text and both tween ends are set to the value, which makes it the starting
        /// point of the next animated update.
        /// </summary>
        public void UpdateResourceUI(ref GwGuildResourceInfo res, bool isChanged)
        {
            if (isChanged)
            {
                this.labelScore.from = this.labelScore.to;
                this.labelScore.to = (float)res.score;
                this.labelScore.ResetToBeginning();
                this.labelScore.PlayForward();
                this.labelCash.from = this.labelCash.to;
                this.labelCash.to = (float)res.gain_cash;
                this.labelCash.ResetToBeginning();
                this.labelCash.PlayForward();
                this.labelGold.from = this.labelGold.to;
                this.labelGold.to = (float)res.gain_gold;
                this.labelGold.ResetToBeginning();
                this.labelGold.PlayForward();
                this._onlineUser.from = this._onlineUser.to;
                this._onlineUser.to = (float)res.online_user_count;
                this._onlineUser.ResetToBeginning();
                this._onlineUser.PlayForward();
            }
            else
            {
                this.labelScore.label.text = string.Format("{0:#,###0}", res.score);
                this.labelScore.to = (this.labelScore.from = (float)res.score);
                this.labelCash.label.text = string.Format("{0:#,###0}", res.gain_cash);
                this.labelCash.to = (this.labelCash.from = (float)res.gain_cash);
                this.labelGold.label.text = string.Format("{0:#,###0}", res.gain_gold);
                this.labelGold.to = (this.labelGold.from = (float)res.gain_gold);
                this._onlineUser.label.text = string.Format("{0:#,###0}", res.online_user_count);
                this._onlineUser.to = (this._onlineUser.from = (float)res.online_user_count);
            }
        }
    }

    /// <summary>
    /// Countdown visuals; Init restores the normal look (yellow text, no outline, "btn_2_on"
    /// background, both effects off) that RemainTimer replaces near the end.
    /// </summary>
    [Serializable]
    public class TimerGroup
    {
        public UILabel labelTimer_;

        public UISprite sprBg_;

        public GameObject objEff1_;

        public GameObject objEff2_;

        public void Init()
        {
            this.labelTimer_.color = new Color(1f, 0.89f, 0f);
            this.labelTimer_.effectStyle = UILabel.Effect.None;
            this.sprBg_.spriteName = "btn_2_on";
            this.objEff1_.SetActive(false);
            this.objEff2_.SetActive(false);
        }
    }

    /// <summary>
    /// Widgets for the orb magic book button, refreshed by ShowMarbleMagicBookSelectButton and
    /// RefreshOrbMagicBookState.
    /// </summary>
    [Serializable]
    public class OrgMagicBookGroup
    {
        public UIButton _magicbookButton;

        public GameObject _newMark;

        public UILabel _orbLevel;

        public UILabel _orbStatic;
    }

    public TweenCameraZoom fieldTweenZoom_;

    public TweenScale bgTweenZoom_;

    public UICamera _2dCamara;

    public GameObject fieldRoot_;

    public GameObject tilePrefab_;

    public GuildBattleFieldMain.TimerGroup timerGroup_;

    public UICustomCheckbox[] checkboxControl_;

    public GameObject goEventInputArea_;

    public UICustomDraggableCamera draggableCamera_;

    public GuildBattleFieldMain.BaseInfo[] info_ = new GuildBattleFieldMain.BaseInfo[2];

    public GuildBattleFieldMyInfo myInfo_;

    public GameObject _boardGameObject;

    public GameObject _selectTileUI;

    public GuildNotice _guildNotice;

    public GameObject _buffIconPrefab;

    public GuildBattleFieldMain.OrgMagicBookGroup _orbMagicBookGroup;

    public GuildMagicBookAlarm _myAlarm;

    public GuildMagicBookAlarm _enemyAlarm;

    public UISprite _magicBookNewMark;

    public GameObject btnCommand_;

    public GameObject objCommandNotice_;

    public TweenAlpha tweenCommandToolTip_;

    public UILabel _magicbookCount;

    public GameObject _gameObjVoiceTalkButton;

    /// <summary>
    /// Seconds left at which the countdown switches to its warning look and the second BGM.
    /// </summary>
    private int IMPEND_TIME = 300;

    /// <summary>
    /// Seconds left at which the second effect replaces the first.
    /// </summary>
    private int LAST_IMPEND_TIME = 10;

    /// <summary>
    /// Re-read from TManager on every enable and set to null by OnClickBack, so the handlers that
    /// use it expect the screen to be enabled.
    /// </summary>
    private GuildBattleFieldManager manager_;

    /// <summary>
    /// Tile indexes currently highlighted as magic book targets. It is created lazily, filled by
    /// processNearTile or processMyBattleTile, checked by MagicBookSelectTile and cleared by
    /// SelectModeCancel.
    /// </summary>
    private List<byte> _saveTileIndex;

    /// <summary>
    /// Hides the object at once and registers it with the lobby as the GuildBattleField UI.
    /// Handlers are bound by method-name strings, so the methods must keep these names; OnDestroy
    /// removes every listener in one call.
    /// </summary>
    private void Awake()
    {
        base.gameObject.SetActive(false);

        if (null != LobbySceneBase.instance)
        {
            LobbySceneBase.instance.AddUI(LobbyScene.GuildBattleField, base.gameObject);
        }

        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO, this, "UpdateMyInfo");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_TYPE, this, "UpdateMyInfoType");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_RESOURCE, this, "UpdateResource");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MAGICBOOK_COUNT, this, "UpdateMagicbookCount");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_MAGICBOOK_SELECTTILE_MODE, this, "MagicBookSelectTileMode");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_MAGICBOOK_SELECTTILE, this, "MagicBookSelectTile");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_NOTICE, this, "SetNotice");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_ABILITY_REFRESH, this, "RefreshAbility");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_MARBLE_MAGICBOOK, this, "ShowMarbleMagicBookSelectButton");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_DISCONNECT_SERVER, this, "OnClickBack");
        EventManager.AddEventListener(GlobalEvents.UI_MAGICBOOK_SELECTED_MODE_CANCEL, this, "SelectModeCancel");
        EventManager.AddEventListener(GlobalEvents.UI_MAGICBOOK_ALARM, this, "MagicBookAlarm");
        EventManager.AddEventListener(GlobalEvents.UI_MAGICBOOK_NEW_MARK, this, "MagicBookNewMark");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_COMMAND_ERROR, this, "ShowCommandError");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_ORB_MAGICBOOK_NEWMARK, this, "ShowMarbleMagicBookAlarm");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_ORB_MAGICBOOK_STATE, this, "RefreshOrbMagicBookState");
        EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_REFESH_ONLINEUSER, this, "RefreshOnlineUserCount");
    }

    private void OnDestroy()
    {
        EventManager.RemoveEventListener(this);
    }

    /// <summary>
    /// Builds the buff icons for both teams once; later rebuilds come through the ability refresh
    /// event.
    /// </summary>
    private void Start()
    {
        this.RefreshAbility(true);
        this.RefreshAbility(false);
    }

    /// <summary>
    /// Everything is rebuilt on each show because OnClickBack destroys the manager this screen
    /// reads from.
    /// </summary>
    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);

        this.manager_ = TManager<GuildBattleFieldManager>.Instance;
        this.Init();

        this._gameObjVoiceTalkButton.SetActive(GuildOccupyVoiceTalkController.EnableVoiceTalk);


        // The flag is consumed once, and the detail popup opens through a coroutine that waits one
        // frame.
        if (SharedData.isShowSelectedTilePopup)
        {
            SharedData.isShowSelectedTilePopup = false;

            StopCoroutine("ShowTilePopup");
            StartCoroutine("ShowTilePopup");
        }

        // Restores the graph and zoom toggles that OnActivate saved on an earlier visit.
        if ((SharedData.saveBFUIStatus & GUILD_BF_UI_STATUS.GRAPH) != GUILD_BF_UI_STATUS.NONE)
        {
            this.checkboxControl_[2].isChecked = true;
        }

        if (SharedData.saveBFZoom)
        {
            this.checkboxControl_[0].isChecked = true;
        }
    }

    /// <summary>
    /// Waits one frame, then shows the saved tile's detail popup, skipping it if manager_ was
    /// cleared in the meantime.
    /// </summary>
    private IEnumerator ShowTilePopup()
    {
        yield return null;

        if (this.manager_ != null)
        {
            this.manager_.ShowDetailTilePopup(SharedData.selectedTileIndex);
        }
    }

    /// <summary>
    /// Both coroutines were started by string name, so stopping them by the same string stops them
    /// here.
    /// </summary>
    private void OnDisable()
    {
        StopCoroutine("ShowTilePopup");
        StopCoroutine("RemainTimer");

        LobbySceneBase.RemoveEscapeUI(this);
    }

    /// <summary>
    /// Escape closes the innermost layer first: the board, then tile selection, then a pending
    /// magic book selection, each returning false. Only when none of these is open does it leave
    /// the screen through OnClickBack and return true.
    /// </summary>
    public bool OnEscapeMessage()
    {
        if (this._boardGameObject.activeInHierarchy)
        {
            this.OnCloseBoard();
            return false;
        }

        if (this._selectTileUI.activeSelf)
        {
            this.SelectModeCancel();
            return false;
        }

        if (SharedData.isShowSelectedTilePopup)
        {
            this.CloseMagicBookSelect();
            this.SelectModeCancel();
            return false;
        }

        this.OnClickBack();
        return true;
    }

    /// <summary>
    /// Team panels are filled before the field is generated, and MyInfo starts with no tile index.
    /// The command button appears only for manager-grade members. The countdown is restarted so
    /// that a previous run does not keep going.
    /// </summary>
    private void Init()
    {
        this.info_[0].Init(this.manager_.MyTeamInfo, false);
        this.info_[1].Init(this.manager_.EnemyTeamInfo, false);

        this.manager_.FieldGenerate(this.fieldRoot_, this.tilePrefab_, this.draggableCamera_);
        this.myInfo_.Init(this.manager_.MyInfo, CommonConst.InvalidTileIndex);

        this.btnCommand_.SetActive(FriendManager.instance.myData.guildData.isManagerGrade);

        StopCoroutine("RemainTimer");
        StartCoroutine("RemainTimer");

        this.ShowMarbleMagicBookSelectButton();
        this._magicBookNewMark.gameObject.SetActive(false);

        this.RefreshMyMagicbookCount();
    }

    /// <summary>
    /// Outside ranking mode the orb button is hidden. In ranking mode it is enabled, with its new
    /// mark shown, only when our marble select list is non-empty and the player is manager grade;
    /// otherwise the orb labels turn gray. Returns without changes when our magic book info is
    /// null.
    /// </summary>
    private void ShowMarbleMagicBookSelectButton()
    {
        if (TManager<MagicBookManager>.IsCreate())
        {
            GwMagicBookInfo magicBookInfo_Our = TManager<MagicBookManager>.Instance.GetMagicBookInfo_Our();
            if (null == magicBookInfo_Our)
                return;

            if (GuildBattleFieldDataManager.SelectMode != BATTLEFIELD_MODE.MODE_RANKING)
            {
                this._orbMagicBookGroup._magicbookButton.gameObject.SetActive(false);
            }
            else
            {
                bool isMyMagicAble = magicBookInfo_Our.marble_magic_book_select_list.Count > 0 && FriendManager.instance.myData.guildData.isManagerGrade;
                this._orbMagicBookGroup._magicbookButton.isEnabled = isMyMagicAble;
                this._orbMagicBookGroup._newMark.SetActive(isMyMagicAble);
                this._orbMagicBookGroup._orbLevel.text = string.Format(Localization.Localize("LOBBY90"), GuildBattleFieldDataManager.instance.OrbLevel);
                this._orbMagicBookGroup._orbLevel.color = isMyMagicAble ? Color.white : Color.gray;
                this._orbMagicBookGroup._orbStatic.color = isMyMagicAble ? Color.white : Color.gray;
            }
        }
        else
        {
            this._orbMagicBookGroup._magicbookButton.isEnabled = false;
        }
    }

    private void ShowMarbleMagicBookAlarm(bool a_show)
    {
        this._orbMagicBookGroup._newMark.SetActive(a_show);
    }

    /// <summary>
    /// Same state refresh as ShowMarbleMagicBookSelectButton except that the new mark is left
    /// alone; ShowMarbleMagicBookAlarm controls it instead.
    /// </summary>
    private void RefreshOrbMagicBookState()
    {
        if (TManager<MagicBookManager>.IsCreate())
        {
            GwMagicBookInfo magicBookInfo_Our = TManager<MagicBookManager>.Instance.GetMagicBookInfo_Our();
            if (null == magicBookInfo_Our)
                return;

            if (GuildBattleFieldDataManager.SelectMode != BATTLEFIELD_MODE.MODE_RANKING)
            {
                this._orbMagicBookGroup._magicbookButton.gameObject.SetActive(false);
            }
            else
            {
                bool isMyMagicAble = magicBookInfo_Our.marble_magic_book_select_list.Count > 0 && FriendManager.instance.myData.guildData.isManagerGrade;
                this._orbMagicBookGroup._magicbookButton.isEnabled = isMyMagicAble;
                this._orbMagicBookGroup._orbLevel.text = string.Format(Localization.Localize("LOBBY90"), GuildBattleFieldDataManager.instance.OrbLevel);
                this._orbMagicBookGroup._orbLevel.color = isMyMagicAble ? Color.white : Color.gray;
                this._orbMagicBookGroup._orbStatic.color = isMyMagicAble ? Color.white : Color.gray;
            }
        }
        else
        {
            this._orbMagicBookGroup._magicbookButton.isEnabled = false;
        }
    }

    private void UpdateMyInfo(GwMyInfo gwMyInfo)
    {
        this.myInfo_.UpdateData(gwMyInfo, CommonConst.InvalidTileIndex);
    }

    /// <summary>
    /// Dispatches on notify_type: behavior, HP, or the value 3, which shows the GUILD_FIELD57
    /// tooltip. Any other value is ignored.
    /// </summary>
    private void UpdateMyInfoType(GwMyInfo gwMyInfo, byte notify_type)
    {
        if ((int)GUILD_BF_MYINFO_TYPE.BEHIVER == notify_type)
        {
            this.myInfo_.UpdateBehavior(gwMyInfo);
        }
        else if ((int)GUILD_BF_MYINFO_TYPE.HP == notify_type)
        {
            this.myInfo_.UpdateHP(gwMyInfo);
        }
        else if (3 == notify_type)
        {
            TooltipUI.Show(Localization.Localize("GUILD_FIELD57"), string.Empty, 0f, 0f, 0f, TextAnchor.MiddleCenter, 3.0f, false, false, null);
        }
    }

    /// <summary>
    /// Passes the manager's resource structs by ref and tweens both panels toward them.
    /// </summary>
    private void UpdateResource()
    {
        this.info_[0].UpdateResourceUI(ref this.manager_.MyTeamInfo.resInfo, true);
        this.info_[1].UpdateResourceUI(ref this.manager_.EnemyTeamInfo.resInfo, true);
    }

    private void UpdateMagicbookCount()
    {
        this.info_[0].UpdateMagicBookCount(this.manager_.MyTeamInfo.team);
        this.info_[1].UpdateMagicBookCount(this.manager_.EnemyTeamInfo.team);

        this.RefreshMyMagicbookCount();
    }

    /// <summary>
    /// Clears the label when the count is zero or less; otherwise fills the LOBBY95 format with the
    /// count.
    /// </summary>
    private void RefreshMyMagicbookCount()
    {
        int countMagicBook = TManager<MagicBookManager>.Instance.GetCountMagicBook(this.manager_.MyTeam);
        if (countMagicBook <= 0)
        {
            this._magicbookCount.text = string.Empty;
        }
        else
        {
            this._magicbookCount.text = string.Format(Localization.Localize("LOBBY95"), countMagicBook);
        }
    }

    /// <summary>
    /// Polls UpdateRemainTimer once a second. At 300 seconds or fewer it switches to the warning
    /// look and BGM, and at 10 or fewer it swaps effect 1 for effect 2. At zero or less, or while
    /// manager_ is null, it shows "-" and ends. A first poll of 120 applies the warning look
    /// without the sound effect, because the effect plays only on an exact match.
    /// </summary>
    private IEnumerator RemainTimer()
    {
        this.timerGroup_.Init();

        AudioManager.PlayBGM("bgm_battlefield_Occupation_01", true);

        var wait = new WaitForSeconds(1f);

        while(true)
        {
            int remainTime = 0;

            if (null != this.manager_)
            {
                remainTime = this.manager_.UpdateRemainTimer();
            }

            string sRemainTime;
            if (remainTime > 0)
            {
                // The inactive effects act as a "not yet switched" flag, so the BGM change happens
                // once per run; timerGroup_.Init at the start of the coroutine resets them.
                if (IMPEND_TIME >= remainTime && (false == this.timerGroup_.objEff1_.activeSelf && false == this.timerGroup_.objEff2_.activeSelf))
                {
                    this.timerGroup_.labelTimer_.color = Color.white;
                    this.timerGroup_.labelTimer_.effectStyle = UILabel.Effect.Outline;
                    this.timerGroup_.sprBg_.spriteName = "bg_countdown";
                    this.timerGroup_.objEff1_.SetActive(true);
                    // 길드전 종료 300s 전에 BGM 교체.
                    AudioManager.PlayBGM("bgm_battlefield_Occupation_02", true);

                    if (IMPEND_TIME == remainTime)
                    {
                        AudioManager.PlaySFX("guild_timer01", 0f, false);
                    }
                }

                // When the first poll is already 10 or less, both blocks run in the same pass:
                // effect 1 turns on and is immediately replaced by effect 2.
                if (LAST_IMPEND_TIME >= remainTime && false == this.timerGroup_.objEff2_.activeSelf)
                {
                    this.timerGroup_.objEff1_.SetActive(false);
                    this.timerGroup_.objEff2_.SetActive(true);

                    if (LAST_IMPEND_TIME == remainTime)
                    {
                        AudioManager.PlaySFX("guild_timer01", 0f, false);
                    }
                }

                sRemainTime = TimerManager.GetTimeString(remainTime);
                this.timerGroup_.labelTimer_.text = sRemainTime;
            }
            else
            {
                this.timerGroup_.labelTimer_.text = "-";
                break;
            }

            yield return wait;
        }
    }

    private void OnClickUseSkillBook()
    {
        GuildMagicBookSelect.instance.OpenMagicBook(E_MAGICBOOK_MODE.eMA_USE, -1, false, -1);
    }

    /// <summary>
    /// Entering select mode also zooms out; the graph overlay is unchecked so the command markers
    /// are visible.
    /// </summary>
    private void OnClickCommand()
    {
        this.SelectTileMode(true, BF_SELECT_TILE_MODE.COMMAND);

        if (this.checkboxControl_[2].isChecked == true)
            this.checkboxControl_[2].isChecked = false;

        this.SetCommandMode(true);
    }

    /// <summary>
    /// Toggles the command notice and the command marker on every tile the manager lists. The error
    /// tooltip is hidden in both directions.
    /// </summary>
    private void SetCommandMode(bool active)
    {
        objCommandNotice_.SetActive(active);

        List<GuildBattleFieldTile> commandTileList = new List<GuildBattleFieldTile>();
        TManager<GuildBattleFieldManager>.Instance.GetCommandTileList(ref commandTileList);
        for (int i = 0; i < commandTileList.Count; i++)
        {
            GuildBattleFieldTile tile = commandTileList[i];
            tile.UpdateCommand(active);
        }

        this.tweenCommandToolTip_.gameObject.SetActive(false);
    }

    [NGUIEventHandler]
    private void OnClickGetSkillBook()
    {
        GuildMagicBookSelect.instance.OpenMagicBook(E_MAGICBOOK_MODE.eMA_SELECT, -1, true, -1);
    }

    private void OnClickLog()
    {
        GuildBattleFieldLogPopup.Show();
    }

    /// <summary>
    /// Collision is disabled on all cameras while the board is open, and OnCloseBoard restores it;
    /// OnEscapeMessage checks the board's activity.
    /// </summary>
    private void OnClickBoard()
    {
        CommonUtil.AllCameraEnableCollision(false, null);
        this._boardGameObject.SetActive(true);
    }

    [NGUIEventHandler]
    private void OnCloseBoard()
    {
        CommonUtil.AllCameraEnableCollision(true, null);
        this._boardGameObject.SetActive(false);
    }

    [NGUIEventHandler]
    private void OnClickPlacementTile()
    {
        // Does nothing when the player has no placement tile.
        if (CommonConst.InvalidTileIndex != this.manager_.MyInfo.placement_id)
        {
            this.manager_.ShowDetailTilePopup(this.manager_.MyInfo.placement_id);
        }
    }

    /// <summary>
    /// Zoom is saved in SharedData.saveBFZoom and graph as a bit in saveBFUIStatus. The tile name
    /// toggle is not saved, so OnEnable does not restore it.
    /// </summary>
    private void OnActivate(bool active)
    {
        int id = UICustomCheckbox.current.radioButtonID;

        if (id == (int)CONTROL_RADIO_ID.ZOOM)
        {
            this.ZoomInOut(active);
            SharedData.saveBFZoom = active;
        }
        else if (id == (int)CONTROL_RADIO_ID.TILENAME)
        {
            this.manager_.UpdateTileStatus(GUILD_BF_UI_STATUS.TILENAME, active);
        }
        else if (id == (int)CONTROL_RADIO_ID.GRAPH)
        {
            this.manager_.UpdateTileStatus(GUILD_BF_UI_STATUS.GRAPH, active);

            if (active)
            {
                SharedData.saveBFUIStatus |= GUILD_BF_UI_STATUS.GRAPH;
            }
            else
            {
                SharedData.saveBFUIStatus &= ~GUILD_BF_UI_STATUS.GRAPH;
            }
        }
    }

    /// <summary>
    /// The event input area is active only while zoomed in.
    /// </summary>
    private void ZoomInOut(bool zoom)
    {
        this.fieldTweenZoom_.Play(zoom);
        this.bgTweenZoom_.Play(zoom);
        this.goEventInputArea_.SetActive(zoom);
        this.manager_.ZoomInOut(zoom);
    }

    private void ZoomIn()
    {
        this.checkboxControl_[0].isChecked = true;
    }

    private void ZoomOut()
    {
        this.checkboxControl_[0].isChecked = false;
    }

    /// <summary>
    /// Also bound to the disconnect event. It clears the saved toggles, clears and destroys the
    /// manager, unchecks every control, disconnects and destroys the occupy client if it exists,
    /// and then switches to the previous scene. manager_ stays null until the next enable.
    /// </summary>
    [NGUIEventHandler]
    private void OnClickBack()
    {
        SharedData.saveBFZoom = false;
        SharedData.saveBFUIStatus = GUILD_BF_UI_STATUS.NONE;

        this.manager_.Clear();
        UnityEngine.GameObject.Destroy(this.manager_.gameObject);

        this.manager_ = null;

        Array.ForEach<UICustomCheckbox>(this.checkboxControl_, (arg) => { arg.isChecked = false; });

        if (TManager<GuildOccupyClient>.IsCreate())
        {
            TManager<GuildOccupyClient>.Instance.DisConnect();
            UnityEngine.GameObject.Destroy(TManager<GuildOccupyClient>.Instance.gameObject);
        }

        LobbySceneBase.instance.SwitchToPrevScene();
    }

    /// <summary>
    /// Entering a mode zooms out first; while selecting, 2D camera collision is off and the select
    /// UI is shown.
    /// </summary>
    private void SelectTileMode(bool active, BF_SELECT_TILE_MODE mode)
    {
        if (active)
        {
            this.TileZoomOut();
        }

        TManager<GuildBattleFieldManager>.Instance.SelectTileMode = mode;
        this._2dCamara.EnableCollision(!active);
        this._selectTileUI.SetActive(active);
    }

    /// <summary>
    /// Only the tile damage and invincible books have target rules here. Any other index, or an
    /// empty target set, shows GUILD_OCCUPY_36 (closing the book selection on OK) and cancels the
    /// mode at once.
    /// </summary>
    private void MagicBookSelectTileMode(int a_bookIndex)
    {
        bool isSelectedAbleTarget = false;
        this.SelectTileMode(true, BF_SELECT_TILE_MODE.MAGIC_BOOK);


        if (CommonConst.MAGICBOOK_TILE_DAMAGE == a_bookIndex)       // 진담격 (지진대결)
        {
            isSelectedAbleTarget = this.processNearTile();
        }
        else if (CommonConst.MAGICBOOK_INVINCIBLE == a_bookIndex)   // 불가침조약
        {
            isSelectedAbleTarget = this.processMyBattleTile();
        }

        if (false == isSelectedAbleTarget)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_36"), this.CloseMagicBookSelect);
            this.SelectModeCancel();
        }
    }

    private void CloseMagicBookSelect()
    {
        if (GuildMagicBookSelect.IsCreated())
        {
            GuildMagicBookSelect.instance.Close();
        }
    }

    /// <summary>
    /// Gathers, for each of our tiles, the attackable enemy tiles around it, then turns on the
    /// touch marker for each gathered index. Returns false when nothing was gathered.
    /// </summary>
    private bool processNearTile()
    {
        if (null == this._saveTileIndex)
        {
            this._saveTileIndex = new List<byte>();
        }
        this._saveTileIndex.Clear();

        List<GuildBattleFieldTile> myTileList = new List<GuildBattleFieldTile>();
        TManager<GuildBattleFieldManager>.Instance.GetMyTileList(ref myTileList);

        // attackable tile 리스트 전체 추가.
        for (int i = 0; i < myTileList.Count; i++)
        {
            GuildBattleFieldTile tile = myTileList[i];
            TManager<GuildBattleFieldManager>.Instance.GetAttackAbleTileOnlyEnemy(tile.Data.pos_x, tile.Data.pos_y, ref this._saveTileIndex);
        }

        if (this._saveTileIndex.Count <= 0)
        {
            return false;
        }

        for (int i = 0; i < this._saveTileIndex.Count; i++)
        {
            GuildBattleFieldTile tile = this.manager_.GetTileByIndex(this._saveTileIndex[i]);
            if (null != tile)
            {
                tile.ShowMagicBookTouch(true);
            }
        }

        return true;
    }

    /// <summary>
    /// Targets are our tiles that are neither in the INVINCIBLE state nor of the CAMPSITE type;
    /// each one gets the touch marker.
    /// </summary>
    private bool processMyBattleTile()
    {
        if (null == this._saveTileIndex)
        {
            this._saveTileIndex = new List<byte>();
        }
        this._saveTileIndex.Clear();

        List<GuildBattleFieldTile> myTileList = new List<GuildBattleFieldTile>();
        TManager<GuildBattleFieldManager>.Instance.GetMyTileList(ref myTileList);

        for (int i = 0; i < myTileList.Count; i++)
        {
            GuildBattleFieldTile tile = myTileList[i];

            // 침공 받아서 방어 중이 아니고.
            if (GUILD_BF_TILE_STATE.INVINCIBLE != tile.State)
            {
                // 성 타일이 아닐때.
                if (GUILD_BF_TILE_TYPE.CAMPSITE != tile.Data.type)
                {
                    // 추가.
                    this._saveTileIndex.Add(tile.MetaData.tile_index);
                }
            }
        }

        if (this._saveTileIndex.Count <= 0)
        {
            return false;
        }

        for (int i = 0; i < this._saveTileIndex.Count; i++)
        {
            GuildBattleFieldTile tile = this.manager_.GetTileByIndex(this._saveTileIndex[i]);
            if (null != tile)
            {
                tile.ShowMagicBookTouch(true);
            }
        }

        return true;
    }

    /// <summary>
    /// In magic book mode it removes the highlights and empties the list, returning early if the
    /// list was never created. Any other mode is treated as command mode. Afterwards the mode goes
    /// back to NONE, collision returns and the select UI hides.
    /// </summary>
    [NGUIEventHandler]
    private void SelectModeCancel()
    {
        if (TManager<GuildBattleFieldManager>.Instance.SelectTileMode == BF_SELECT_TILE_MODE.MAGIC_BOOK)
        {
            if (null == this._saveTileIndex)
            {
                return;
            }

            for (int i = 0; i < this._saveTileIndex.Count; i++)
            {
                GuildBattleFieldTile tile = this.manager_.GetTileByIndex(this._saveTileIndex[i]);
                if (null != tile)
                {
                    tile.ShowMagicBookTouch(false);
                }
            }

            this._saveTileIndex.Clear();
        }
        else // BF_SELECT_TILE_MODE.COMMAND
        {
            SetCommandMode(false);
        }

        this.SelectTileMode(false, BF_SELECT_TILE_MODE.NONE);
    }

    private void MagicBookSelectTile(short a_tileIndex)
    {
        // Only an index present in the highlighted list counts as a listed target.
        bool existValue = this._saveTileIndex.Exists((x) => { return x == a_tileIndex; });
        // A listed tile opens the use popup with the selected book and then leaves select mode; an
        // unlisted tile shows GUILD_OCCUPY_24 and keeps selection active.
        if (existValue)
        {
            GuildMagicBookPopup.instance.Show(E_MB_POPUP_TYPE.eMPT_USE, a_tileIndex, GuildMagicBookSelect.instance.selectedMagicBookIndex, false, null, string.Empty);
            this.SelectModeCancel();
        }
        else
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_24"));
        }
    }

    /// <summary>
    /// Unchecks zoom only if it is checked.
    /// </summary>
    private void TileZoomOut()
    {
        if (this.checkboxControl_[0].isChecked == true)
        {
            this.checkboxControl_[0].isChecked = false;
        }
    }

    private void SetNotice(string a_notice)
    {
        this._guildNotice.SetNotice(a_notice);
    }

    /// <summary>
    /// Rebuilds one team's buff icons. book.group must be 1 to 3 to index group, and book indexes
    /// are also collected per group. In ranking mode with a positive orb level, the orb icon comes
    /// first, and the icons are spaced 30 units apart. For example, orb level 2 with two group-1
    /// books and one group-2 book gives icons at x 0, 30 and 60.
    /// </summary>
    private void RefreshAbility(bool a_isMyTeam)
    {
        int infoIndex = a_isMyTeam ? (int)GuildBattleFieldMain.INFO_INDEX.MY : (int)GuildBattleFieldMain.INFO_INDEX.ENEMY;
        List<MagicBookData> abilityList = a_isMyTeam ? TManager<MagicBookManager>.Instance.GetOurAbliity() : TManager<MagicBookManager>.Instance.GetEnemyAbliity();
        if (null == abilityList)
            return;

        CommonUtil.DestroyAllChildren(this.info_[infoIndex].buffPivot);

        int[] group = new int[3];
        Dictionary<int, List<int>> bookList = new Dictionary<int, List<int>>();
        for (int i = 0; i < abilityList.Count; i++)
        {
            MagicBookData book = abilityList[i];
            if (null != book)
            {
                group[book.group - 1]++;

                if (bookList.ContainsKey(book.group))
                {
                    List<int> groupBookList = null;
                    bookList.TryGetValue(book.group, out groupBookList);
                    groupBookList.Add(book.bookIndex);
                }
                else
                {
                    List<int> groupBookList = new List<int>();
                    groupBookList.Add(book.bookIndex);
                    bookList.Add(book.group, groupBookList);
                }
            }
        }

        int count = 0;
        int orbLevel = a_isMyTeam ? GuildBattleFieldDataManager.instance.OrbLevel : SharedData.enemyOrbLevel;
        if (GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_RANKING && 0 < orbLevel)
        {
            GameObject obj = Instantiate(this._buffIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            MagicBookBuffIcon buffIcon = obj.GetComponent<MagicBookBuffIcon>();
            if (null != buffIcon)
            {
                buffIcon.transform.parent = this.info_[infoIndex].buffPivot.transform;
                buffIcon.SetData(a_isMyTeam ? GuildBattleFieldDataManager.instance.OrbLevel : SharedData.enemyOrbLevel, 30);
                buffIcon.transform.localPosition = new Vector3(count * 30, 0, 0);
                buffIcon.transform.localScale = Vector3.one;
                ++count;
            }
        }

        // The loop bound covers group[0] and group[1], that is, groups 1 and 2.
        for (int i = 0; i < group.Length - 1; i++)
        {
            if (group[i] > 0)
            {
                GameObject obj = Instantiate(this._buffIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                MagicBookBuffIcon buffIcon = obj.GetComponent<MagicBookBuffIcon>();
                if (null != buffIcon)
                {
                    List<int> groupBookList = null;
                    bookList.TryGetValue(i + 1, out groupBookList);

                    buffIcon.transform.parent = this.info_[infoIndex].buffPivot.transform;
                    buffIcon.SetData((E_MAGICBOOK_GROUP)(i + 1), group[i], 30, groupBookList, a_isMyTeam);
                    buffIcon.transform.localPosition = new Vector3(count * 30, 0, 0);
                    buffIcon.transform.localScale = Vector3.one;
                    ++count;
                }
            }
        }
    }

    /// <summary>
    /// Sends the alarm to our panel when the team matches MyTeam, and to the enemy panel otherwise.
    /// </summary>
    private void MagicBookAlarm(int a_magicbookIndex, GUILD_BF_TEAM a_team)
    {
        if (TManager<GuildBattleFieldManager>.Instance.MyTeam == a_team)
        {
            this._myAlarm.SetAlarm(a_magicbookIndex);
        }
        else
        {
            this._enemyAlarm.SetAlarm(a_magicbookIndex);
        }
    }

    private void MagicBookNewMark(bool a_visible)
    {
        this._magicBookNewMark.gameObject.SetActive(a_visible);
    }

    /// <summary>
    /// Restarts the tooltip's fade from the beginning on every error.
    /// </summary>
    public void ShowCommandError()
    {
        this.tweenCommandToolTip_.gameObject.SetActive(true);
        this.tweenCommandToolTip_.ResetToBeginning();
        this.tweenCommandToolTip_.PlayForward();
    }

    /// <summary>
    /// The counts arrive by color and are mapped to our side or the enemy's by MyTeam. If we are
    /// RED with blue 5 and red 8, ours becomes 8 and the enemy's 5. They are stored as UInt16 in
    /// the manager's resource info and then tweened.
    /// </summary>
    private void RefreshOnlineUserCount(int a_blueUserCnt, int a_redUserCnt)
    {
        int myOnlineUser = 0;
        int enemyOnlineUser = 0;

        if (TManager<GuildBattleFieldManager>.Instance.MyTeam == GUILD_BF_TEAM.BLUE)
        {
            myOnlineUser = a_blueUserCnt;
            enemyOnlineUser = a_redUserCnt;
        }
        else
        {
            myOnlineUser = a_redUserCnt;
            enemyOnlineUser = a_blueUserCnt;
        }

        this.manager_.MyTeamInfo.resInfo.online_user_count = (UInt16)myOnlineUser;
        this.manager_.EnemyTeamInfo.resInfo.online_user_count = (UInt16)enemyOnlineUser;
        this.info_[(int)INFO_INDEX.MY].UpdateResourceUI(ref this.manager_.MyTeamInfo.resInfo, true);
        this.info_[(int)INFO_INDEX.ENEMY].UpdateResourceUI(ref this.manager_.EnemyTeamInfo.resInfo, true);
    }
}
