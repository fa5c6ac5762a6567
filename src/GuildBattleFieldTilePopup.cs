/*
 * Drives the popup that opens when a guild battle-field tile is picked: it shows the tile's name,
 * state, score, reward and any magic book, and lets the player attack it, place a defence on it or
 * withdraw from it. Show attaches a copy of the tile under tileRoot_, and event-manager callbacks
 * registered by method name keep labels, HP, decks and join lists current while the popup is open.
 * An attack runs as a chain: JoinBattle requests the defenders' member list, onGuildOccSuccess
 * parses it into _defenderList and SharedData and sends a validation request, and
 * OnCheckBattleValidate fills the enemy data and loads the occupation battle scene. Defence and
 * withdraw go straight to GuildOccupyClient.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Monster;
using LitJson;

/// <summary>
/// Singleton popup that also takes global events through Monster.IEventListener and closes on the
/// back key through IEscapeListener.
/// </summary>
public class GuildBattleFieldTilePopup : AbstractPopupUI<GuildBattleFieldTilePopup>, Monster.IEventListener, IEscapeListener
{
    public UILabel labelName_;
    public UILabel labelType_;
    public UILabel labelState_;
    public UILabel labelJoinPoint_;
    /// <summary>
    /// Indexed by RADIO_ID, so the info panel must sit at 0 and the battle panel at 1.
    /// </summary>
    public GameObject[] panels_;
    public GameObject tileRoot_;
    /// <summary>
    /// One slot per defending deck, indexed the same way as the tile's deck_info list.
    /// </summary>
    public GuildBattleFieldDeckSlot[] defenceDeck_;
    public GuildBattleFieldDeckSlot battleDeck_;
    public UICustomGrid myTeamJoinGrid_;
    public UICustomGrid enemyTeamJoinGrid_;
    public UISlider myTeamDamage_;
    public UISlider enemyTeamDamage_;
    public GameObject joinUserPrefab_;
    /// <summary>
    /// Indexed by BTN_STATE, so the order must be join battle, join defence, withdraw.
    /// </summary>
    public GameObject[] buttons_;
    public UILabel labelNotice_;
    public GuildBattleFieldMyInfo myInfo_;
    public UITweener tweenRightInfo_;
    public UICustomCheckbox checkboxInfo_;

    public UILabel labelScorePoint_;
    public UILabel labelReward_;
    public UISprite sprReward_;

    public uMagicBookGroup   _magicbookGroup;

    public UILabel labelMyJoinUser_;
    public UILabel labelEnemyJoinUser_;

    public GameObject goCommand_;
    public UILabel labelCommandDesc_;

    /// <summary>
    /// The copy made by AttachTile under tileRoot_, not the map tile it came from; every handler
    /// reads and refreshes this copy.
    /// </summary>
    private GuildBattleFieldTile selectedTile_ = null;
    /// <summary>
    /// Remembered from the last UpdateButtonState so the Refresh event can rebuild the buttons
    /// without a distance flag of its own.
    /// </summary>
    private bool isNearTile_ = false;
    /// <summary>
    /// Created on first use and reused for every battle request; filled by the two parse methods
    /// and read again in OnCheckBattleValidate.
    /// </summary>
    private List<uDefenderdata> _defenderList = null;
    /// <summary>
    /// Values match the radio button IDs of the tab checkboxes and the indices of panels_.
    /// </summary>
    private enum RADIO_ID
    {
        INFO = 0,
        BATTLE = 1,
        MAX = 2
    }

    /// <summary>
    /// NONE means no action button is shown; the other values index buttons_.
    /// </summary>
    private enum BTN_STATE
    {
        NONE = -1,
        JOIN_BATTLE = 0,
        JOIN_DEFENSE = 1,
        WITHDRAW = 2,
    }

    // public static 함수
    public static void Show(ref GuildBattleFieldTile oriTile, bool isNearTile, GwMyInfo myInfo)
    {
        // Passes by ref so the caller's tile reaches AttachTile and Init as the same variable.
        instance.OnShow(ref oriTile, isNearTile, myInfo);
    }

    /// <summary>
    /// Returns false when the popup is hidden, so callers can ask about any tile without checking
    /// visibility first.
    /// </summary>
    public static bool IsTile(byte index)
    {
        if (!IsShow())
            return false;

        return instance.selectedTile_.Index == index;
    }

    /// <summary>
    /// Gives CommonConst.InvalidTileIndex while hidden rather than reading a tile that may be
    /// stale.
    /// </summary>
    public static byte SelectedTileIndex()
    {
        if (!IsShow())
            return CommonConst.InvalidTileIndex;

        return instance.selectedTile_.Index;
    }

    /// <summary>
    /// Every handler is bound by its method name as a string, so renaming one of these methods
    /// silently cuts it off from its event.
    /// </summary>
    protected override void OnAwake()
    {
        Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO, this, "UpdateMyInfo");
        Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_TYPE, this, "UpdateMyInfoType");
        Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_HP, this, "UpdateHp");
        Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_CHANGE_BATTLE_DECK, this, "UpdateChangeDeck");
        Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_CHANGE_TILE_OWNER, this, "ChangeTeam");
        Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_MAGICBOOK_REFRESH, this, "RefreshMagicBook");

        Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_TILE_POPUP_REFRESH, this, "Refresh");
        Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_COMMAND, this, "UpdateCommandByIndex");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Drops every subscription of this object at once, including the two battle-tab ones added
        // in OnActivate.
        Monster.EventManager.RemoveEventListener(this);
    }

    void OnEnable()
    {
        // Registering here and unregistering in OnDisable lets the back key close only a visible
        // popup.
        LobbySceneBase.AddEscapeUI(this);

        // The Contains check keeps the shared list free of duplicates when the object is enabled
        // again.
        if (!SharedData.nowShowBattleFiledMainPopupList.Contains(this))
        {
            SharedData.nowShowBattleFiledMainPopupList.Add(this);
        }
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);

        if (SharedData.nowShowBattleFiledMainPopupList.Contains(this))
        {
            SharedData.nowShowBattleFiledMainPopupList.Remove(this);
        }
    }

    #region interface
    /// <summary>
    /// Closes the popup and reports the key as handled by returning true.
    /// </summary>
    public bool OnEscapeMessage()
    {
        OnClickClose();
        return true;
    }
    #endregion

    /// <summary>
    /// onShow is false only from RefreshAll, which swaps the shown tile inside an already open
    /// popup without running the base show again.
    /// </summary>
    protected void OnShow(ref GuildBattleFieldTile oriTile, bool isNearTile, GwMyInfo myInfo, bool onShow = true)
    {
        if (onShow)
        {
            base.OnShow();
        }

        // Must run first: every label below reads selectedTile_, which AttachTile sets.
        AttachTile(ref oriTile);

        labelName_.text = selectedTile_.Data.name;
        labelType_.text = (selectedTile_.Data.type == GUILD_BF_TILE.NORMAL) ? Localization.Localize("GUILD_FIELD07") :  Localization.Localize("GUILD_FIELD08");
        // The localisation key is built from the state's numeric value, so each
        // GUILD_BF_TILE_STATE value needs a matching GUILD_FIELD_STATE key.
        labelState_.text = string.Format(Localization.Localize("GUILD_FIELD_STATE" + ((int)selectedTile_.State).ToString()));
        
        // The format adds group separators, so 12345 prints as 12,345, and the trailing 0 makes a
        // zero score print as 0 instead of an empty string.
        labelScorePoint_.text = string.Format("{0:#,###0}", oriTile.Data.score);
        labelReward_.text = string.Format("{0:#,###0}", oriTile.Data.reward);
        sprReward_.spriteName = oriTile.Data.reward_type == REWARD_TYPE.CASH ? "ico_Crystal" : "ico_gold";
        sprReward_.MakePixelPerfect();
        // Scaled after MakePixelPerfect so the resize to the sprite's native size is done before
        // the icon is shrunk.
        sprReward_.transform.SetLocalScaleXY(0.4f, 0.4f);

        // The damage-share bars only make sense while the tile is neutral and both teams are
        // competing for it.
        myTeamDamage_.gameObject.SetActive(oriTile.OwnerTeam == GUILD_BF_TEAM.NEUTRAL);
        enemyTeamDamage_.gameObject.SetActive(oriTile.OwnerTeam == GUILD_BF_TEAM.NEUTRAL);

        myInfo_.Init(myInfo, selectedTile_.Index);

        UpdateCommand(ref selectedTile_);
        UpdateButtonState(ref selectedTile_, isNearTile);

        // All defence slots start hidden; UpdateDefenceDeck fills them when the info tab is
        // activated or the tile data is updated.
        Array.ForEach(defenceDeck_, (arg) => { arg.gameObject.SetActive(false); });

        RefreshMagicBook();
    }

    /// <summary>
    /// Also bound to the magic book refresh event. Only magic tiles show the book; the panel then
    /// has three views: selectable, the non-manager view, and cooling down with a timer.
    /// </summary>
    private void RefreshMagicBook()
    {
        if (selectedTile_.Data.type == GUILD_BF_TILE.MAGIC)
        {
            _magicbookGroup._magicBook.SetActive(true);

            // A null result means no cooldown is recorded for this tile, so the book can be chosen
            // now.
            MagicBookSelect SelectTile = Monster.TManager<MagicBookManager>.Instance.GetMagicBookSelectCoolTime(selectedTile_.MetaData.tile_index);

            if (SelectTile == null)
            {
                // Choosing is offered only on a tile owned by my team and only to a member of
                // manager grade; everyone else gets the non-manager view.
                if (selectedTile_.IsMyTeamTile == true && FriendManager.instance.myData.guildData.isManagerGrade == true)
                {
                    _magicbookGroup._AvailableObject.SetActive(true);
                    _magicbookGroup._NotAvailableObject.SetActive(false);
                    _magicbookGroup._AvailableObject_NoneGuildMaster.SetActive(false);

                    _magicbookGroup._bg.spriteName = SpriteDefine._GUIL_OCC_ABAILABLE_BG;
                }
                else
                {
                    _magicbookGroup._AvailableObject.SetActive(false);
                    _magicbookGroup._NotAvailableObject.SetActive(false);
                    _magicbookGroup._AvailableObject_NoneGuildMaster.SetActive(true);

                    _magicbookGroup._bg.spriteName = SpriteDefine._GUIL_OCC_NOT_ABAILABLE_BG;
                }
            }
            else
            {
                _magicbookGroup._AvailableObject.SetActive(false);
                _magicbookGroup._NotAvailableObject.SetActive(true);
                _magicbookGroup._AvailableObject_NoneGuildMaster.SetActive(false);

                // Writes the remaining cooldown once here; Update keeps it ticking each frame
                // afterwards.
                ConvertSecond(SelectTile.coolTime);

                _magicbookGroup._bg.spriteName = SpriteDefine._GUIL_OCC_NOT_ABAILABLE_BG;
            }


            GuildBattleFieldTileData magicData = GuildBattleFieldTileDataMgr.Instance.GetDataByIndex(selectedTile_.MetaData.tile_index);

            if (magicData != null)
            {
                // The skillbook value picks icon and text; a value outside these three cases
                // leaves the previous icon and labels unchanged.
                switch ((E_MAGICBOOK_GROUP)magicData.skillbook)
                {
                    case E_MAGICBOOK_GROUP.eMG_ATTACK:
                        {
                            _magicbookGroup._magicBookIcon.spriteName = SpriteDefine._SPRITE_MAGICBOOK_ATTACK;
                            _magicbookGroup._magicBookGroup.text = Localization.Localize("GUILD_OCCUPY_42");
                            _magicbookGroup._NoneGuildMasterGroup.text = Localization.Localize("GUILD_OCCUPY_42") + "(00:00)";
                        } break;
                    case E_MAGICBOOK_GROUP.eMG_DEFENCE:
                        {
                            _magicbookGroup._magicBookIcon.spriteName = SpriteDefine._SPRITE_MAGICBOOK_DEFENCE;
                            _magicbookGroup._magicBookGroup.text = Localization.Localize("GUILD_OCCUPY_43");
                            _magicbookGroup._NoneGuildMasterGroup.text = Localization.Localize("GUILD_OCCUPY_43") + "(00:00)";
                        } break;

                    case E_MAGICBOOK_GROUP.eMG_SPECIAL:
                        {
                            _magicbookGroup._magicBookIcon.spriteName = SpriteDefine._SPRITE_MAGICBOOK_SPECIAL;
                            _magicbookGroup._magicBookGroup.text = Localization.Localize("GUILD_OCCUPY_44");
                            _magicbookGroup._NoneGuildMasterGroup.text = Localization.Localize("GUILD_OCCUPY_44") + "(00:00)";
                        } break;
                }
            }
        }
        else
        {
            _magicbookGroup._magicBook.SetActive(false);
        }
    }

    /// <summary>
    /// Runs every frame while a tile is attached and refreshes the cooldown text only when the
    /// manager holds a cooldown entry for this tile.
    /// </summary>
    void Update()
    {
        if (null != selectedTile_)
        {
            if (true == Monster.TManager<MagicBookManager>.Instance.ContainKeyMBSelectCoolTime(selectedTile_.MetaData.tile_index))
            {
                MagicBookSelect SelectTile = Monster.TManager<MagicBookManager>.Instance.GetMagicBookSelectCoolTime(selectedTile_.MetaData.tile_index);
                if (SelectTile != null)
                {
                    ConvertSecond(SelectTile.coolTime);
                }
            }
        }
    }

    /// <summary>
    /// Builds the (mm:ss) text from seconds. Whole hours are dropped by the modulo: for 3725
    /// seconds, 3725 % 3600 = 125, 125 / 60 gives 2 minutes, 125 % 60 gives 5 seconds, shown as
    /// (02:05).
    /// </summary>
    private void ConvertSecond(float a_time)
    {
        float minuite = (a_time % 3600) / 60;
        float second = (a_time % 3600) % 60;

        int minuiteInt = (int)minuite;
        int secondInt = CommonUtil.RoundToInt(second);

        _magicbookGroup._remaindTime.text = string.Format("({0:00}:{1:00})", minuiteInt, secondInt);
    }

    /// <summary>
    /// Called from outside with fresh server data for the shown tile; it stores the data on the
    /// copy first, because every step after it reads selectedTile_.
    /// </summary>
    public void UpdateTileInfo(GwFieldTile gwTile, bool isNearTile, bool isMyTeamTile)
    {
        // Rewrites the copy's meta data and team flag before the state label, buttons and decks
        // are rebuilt from it.
        selectedTile_.SetMetaData(ref gwTile, isMyTeamTile);

        labelState_.text = string.Format(Localization.Localize("GUILD_FIELD_STATE" + ((int)selectedTile_.State).ToString()));

        myTeamDamage_.gameObject.SetActive(selectedTile_.OwnerTeam == GUILD_BF_TEAM.NEUTRAL);
        enemyTeamDamage_.gameObject.SetActive(selectedTile_.OwnerTeam == GUILD_BF_TEAM.NEUTRAL);

        UpdateCommand(ref selectedTile_);
        UpdateButtonState(ref selectedTile_, isNearTile);

        UpdateDefenceDeck(selectedTile_);
        UpdateBattleBoard(selectedTile_);
    }

    /// <summary>
    /// Event handler; passes the tile index so the info panel can relate the player's data to the
    /// shown tile.
    /// </summary>
    private void UpdateMyInfo(GwMyInfo gwMyInfo)
    {
        myInfo_.UpdateData(gwMyInfo, selectedTile_.Index);
    }

    /// <summary>
    /// Only behaviour points and HP are handled; other notify types are ignored.
    /// </summary>
    private void UpdateMyInfoType(GwMyInfo gwMyInfo, byte notify_type)
    {
        if (notify_type == (int)GUILD_BF_MYINFO_TYPE.BEHIVER) // 행동력 갱신
        {
            myInfo_.UpdateBehavior(gwMyInfo);
        }
        else if (notify_type == (int)GUILD_BF_MYINFO_TYPE.HP) // 체력 갱신
        {
            myInfo_.UpdateHP(gwMyInfo);
        }
    }

    /// <summary>
    /// Event handler that re-evaluates the buttons with the nearness flag cached from the last
    /// UpdateButtonState.
    /// </summary>
    private void Refresh()
    {
        UpdateButtonState(ref selectedTile_, isNearTile_);
    }

    /// <summary>
    /// The command banner shows only when my team has a command on this tile; the text key is built
    /// from the command's numeric value.
    /// </summary>
    private void UpdateCommand(ref GuildBattleFieldTile tile)
    {
        goCommand_.SetActive(tile.myTeamCommand != GUILD_BF_COMMAND.NONE);
        labelCommandDesc_.text = string.Format(Localization.Localize("GUILD_FIELD_POPUP_COMMAND" + ((int)tile.myTeamCommand).ToString()));
    }

    /// <summary>
    /// Events carry a tile index, and any event for another tile is dropped; the command is read
    /// again from the tile before display.
    /// </summary>
    private void UpdateCommandByIndex(byte tileIndex)
    {
        if (selectedTile_.Index != tileIndex)
            return;

        selectedTile_.RefreshCommand();
        UpdateCommand(ref selectedTile_);
    }

    /// <summary>
    /// Chooses at most one of a notice text or a single action button. Observers get a notice; my
    /// team's tiles go to CheckMyTeamTileState; other tiles allow joining a battle only when
    /// adjacent and not invincible.
    /// </summary>
    private void UpdateButtonState(ref GuildBattleFieldTile tile, bool isNearTile)
    {
        isNearTile_ = isNearTile;

        // Everything is hidden first, so a state that yields neither notice nor button leaves the
        // area empty.
        Array.ForEach(buttons_, (GameObject arg) => { arg.SetActive(false); });
        labelNotice_.gameObject.SetActive(false);

        string strNotice = string.Empty;
        BTN_STATE activeBtn = BTN_STATE.NONE;

        if (Monster.TManager<GuildBattleFieldManager>.Instance.IsObserver)
        {
            strNotice = Localization.Localize("GUILD_FIELD24"); // 관전 모드에서는 이벤트 불가능
        }
        else if (tile.IsMyTeamTile)
        {
            CheckMyTeamTileState(tile, out strNotice, out activeBtn);
        }
        else if (isNearTile)
        {
            if(tile.IsInvincibleState)
            {
                strNotice = Localization.Localize("GUILD_FIELD18");
            }
            else
            {
                // The deck being fought is the first one with HP left; if none has HP, no button
                // and no notice are shown.
                GwFieldTileDeckInfo targetDeck = tile.MetaData.deck_info.Find((GwFieldTileDeckInfo arg) => { return arg.hp != 0; }); // 전투중인 덱정보 가져옴
                if (targetDeck != null)
                {
                    // Joining costs a different amount of behaviour points depending on whether
                    // the defender is a user or an AI deck.
                    int usnBehavr = (CommonUtil.IsUserUsn((long)targetDeck.usn)) ? CommonData.BattleFieldBehaviorUser : CommonData.BattleFieldBehaviorAI;
                    if (Monster.TManager<GuildBattleFieldManager>.Instance.MyInfo.behavior >= usnBehavr)
                    {
                        activeBtn = BTN_STATE.JOIN_BATTLE;
                        // The cost is shown divided by GUILD_BATTLE_BEHAVIOR_BY_PER_SLOT with
                        // integer division, so any remainder is dropped.
                        labelJoinPoint_.text = string.Format(Localization.Localize("GUILD_FIELD29"), usnBehavr / CommonConst.GUILD_BATTLE_BEHAVIOR_BY_PER_SLOT);
                    }
                    else
                    {
                        strNotice = Localization.Localize("GUILD_FIELD17");
                    }
                }
            }
        }
        else
        {
            strNotice = Localization.Localize("GUILD_FIELD15");
        }

        // A notice wins over a button; the button is only shown when the notice is empty.
        if (!string.IsNullOrEmpty(strNotice))
        {
            labelNotice_.gameObject.SetActive(true);
            labelNotice_.text = strNotice;
        }
        else if (activeBtn != BTN_STATE.NONE)
        {
            // The enum value indexes buttons_ directly, so buttons_ must hold one object for each
            // non-NONE value.
            buttons_[(int)activeBtn].SetActive(true);
        }
    }

    /// <summary>
    /// Decides what my team's tile allows. Only tiles in COIN_COLLECT or CHANGE_OWNER state can be
    /// defended; being listed among the defenders always offers WITHDRAW, and JOIN_DEFENSE can only
    /// appear while an AI deck is still on the tile.
    /// </summary>
    private void CheckMyTeamTileState(GuildBattleFieldTile tile, out string strNotice, out BTN_STATE activeBtn)
    {
        strNotice = string.Empty;
        activeBtn = BTN_STATE.NONE;

        if ((tile.State != GUILD_BF_TILE_STATE.COIN_COLLECT) && (tile.State != GUILD_BF_TILE_STATE.CHANGE_OWNER))
        {
            strNotice = Localization.Localize("GUILD_FIELD20"); // 수비중이 아님
            return;
        }

        // Looks for a deck whose usn is not a user usn, meaning an AI deck still holds a defence
        // place.
        GwFieldTileDeckInfo targetDeck = tile.MetaData.deck_info.Find((GwFieldTileDeckInfo arg) => { return !CommonUtil.IsUserUsn((long)arg.usn); });
        if (targetDeck == null) // 타유저 수비, 철수를 위해 true, false만 체크
        {
            targetDeck = tile.MetaData.deck_info.Find((GwFieldTileDeckInfo arg) => { return (long)arg.usn == FriendManager.instance.myData.usn; });
            if (targetDeck != null)
            {
                activeBtn = BTN_STATE.WITHDRAW;
            }
            else
            {
                strNotice = Localization.Localize("GUILD_FIELD19"); // 수비중인 유닛이 없음            
            }
        }
        else
        {
            // When an AI deck is still present, a player already defending here may withdraw, and
            // anyone else is checked for eligibility.
            targetDeck = tile.MetaData.deck_info.Find((GwFieldTileDeckInfo arg) => { return (long)arg.usn == FriendManager.instance.myData.usn; });
            if (targetDeck != null)
            {
                activeBtn = BTN_STATE.WITHDRAW;
            }
            else
            {
                // Placement needs full HP and no running placement cooldown; missing either gives
                // the GUILD_FIELD21 notice.
                if ((Monster.TManager<GuildBattleFieldManager>.Instance.MyInfo.hp < Monster.TManager<GuildBattleFieldManager>.Instance.MyInfo.max_hp) ||
                    (Monster.TManager<GuildBattleFieldManager>.Instance.UpdatePlacementCooltime() > 0))
                {
                    strNotice = Localization.Localize("GUILD_FIELD21");
                }
                else if (CommonConst.InvalidTileIndex == Monster.TManager<GuildBattleFieldManager>.Instance.MyInfo.placement_id)
                {
                    activeBtn = BTN_STATE.JOIN_DEFENSE;
                }
                else
                {
                    strNotice = Localization.Localize("GUILD_FIELD22");
                }
            }
        }
    }

    /// <summary>
    /// Fills the slots in deck order, then marks the deck under attack while the tile is in BATTLE
    /// state.
    /// </summary>
    private void UpdateDefenceDeck(GuildBattleFieldTile tile)
    {
        // Loops over deck_info, not over defenceDeck_, so the prefab needs at least as many slots
        // as a tile can have decks.
        for (int i = 0; i < tile.MetaData.deck_info.Count; ++i)
        {
            defenceDeck_[i].SetData(i, tile.MetaData.deck_info[i], tile.OwnerTeam, tile.IsMyTeamTile);
        }

        int currentIndex = GetCurrentBattleDeckIndex(tile);
        if ((tile.State == GUILD_BF_TILE_STATE.BATTLE) && (currentIndex != -1))
        {
            defenceDeck_[currentIndex].PlayBattleEffect();
        }
    }

    /// <summary>
    /// Fills the battle tab: current enemy deck, both join lists and the damage-share bars.
    /// </summary>
    private void UpdateBattleBoard(GuildBattleFieldTile tile)
    {
        UpdateBattleDeck(tile);
        UpdateJoinUser(myTeamJoinGrid_, selectedTile_.myTeamBattleUserList, true);
        UpdateJoinUser(enemyTeamJoinGrid_, selectedTile_.enemyTeamBattleUserList, false);
        UpdateRatio(tile);
    }

    /// <summary>
    /// Only neutral tiles show the share; for owned tiles the bars are hidden and left as they are.
    /// </summary>
    private void UpdateRatio(GuildBattleFieldTile tile)
    {
        if (tile.OwnerTeam != GUILD_BF_TEAM.NEUTRAL)
            return;

        tile.RefreshAccDamage();

        ulong totalDamage = tile.myTeamAccDamage + tile.enemyTeamAccDamage;
        // A zero total would divide by zero, so both bars go to empty instead.
        if (totalDamage <= 0UL)
        {
            myTeamDamage_.value = 0.0f;
            enemyTeamDamage_.value = 0.0f;
        }
        else
        {
            // Each bar is that team's share of the total, e.g. 300 and 100 damage give 0.75 and
            // 0.25.
            myTeamDamage_.value = (float)tile.myTeamAccDamage / (float)totalDamage;
            enemyTeamDamage_.value = (float)tile.enemyTeamAccDamage / (float)totalDamage;
        }
    }

    /// <summary>
    /// Event handler for a deck change on the shown tile; both the defence slots and the battle
    /// slot are rebuilt.
    /// </summary>
    private void UpdateChangeDeck(byte tileIndex)
    {
        if (selectedTile_.Index != tileIndex)
            return;

        UpdateDefenceDeck(selectedTile_);
        UpdateBattleDeck(selectedTile_);
    }

    /// <summary>
    /// When no deck has HP left the battle slot keeps whatever it showed before.
    /// </summary>
    private void UpdateBattleDeck(GuildBattleFieldTile tile)
    {
        int currentIndex = GetCurrentBattleDeckIndex(tile);
        if (currentIndex != -1)
        {
            battleDeck_.SetData(currentIndex, tile.MetaData.deck_info[currentIndex], tile.OwnerTeam, tile.IsMyTeamTile);
        }
    }

    /// <summary>
    /// Returns the index of the first deck with HP above zero, or -1 if all are down; HP values 0,
    /// 0, 500 give 2.
    /// </summary>
    private int GetCurrentBattleDeckIndex(GuildBattleFieldTile tile)
    {
        int currentIndex = -1;
        for (int i = 0; i < tile.MetaData.deck_info.Count; ++i)
        {
            if (0UL < tile.MetaData.deck_info[i].hp)
            {
                currentIndex = i;
                break;
            }
        }

        return currentIndex;
    }

    // joinUser
    private void UpdateJoinUser(UICustomGrid grid, List<GwBattleUserInfo> list, bool isMyTeam)
    {
        grid.Clear();

        List<object> objList = new List<object>(list.Count);
        for (int i = 0; i < list.Count; ++i)
        {
			GuildBattleFieldJoinUserData data = new GuildBattleFieldJoinUserData(list[i], isMyTeam);
            objList.Add(data);
        }

        if (isMyTeam)
        {
            labelMyJoinUser_.text = list.Count.ToString();
        }
        else
        {
            labelEnemyJoinUser_.text = list.Count.ToString();
        }

        grid.SetDataList(joinUserPrefab_, objList);
        grid.repositionNow = true;

        // Resets scrolling only when the grid sits inside a scroll view, so a shorter list doesn't
        // stay scrolled past its end.
        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(grid.gameObject);
        if (null != scrollView)
        {
            scrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Subscribed only while the battle tab is active; reloads the tile's battle user lists before
    /// redrawing both grids.
    /// </summary>
    private void UpdateBattleJoinUser(byte tileIndex)
    {
        if (selectedTile_.Index != tileIndex)
            return;

        selectedTile_.RefreshBattleUser();

        UpdateJoinUser(myTeamJoinGrid_, selectedTile_.myTeamBattleUserList, true);
        UpdateJoinUser(enemyTeamJoinGrid_, selectedTile_.enemyTeamBattleUserList, false);
    }

    /// <summary>
    /// Updates just the damage of the one entry whose usn matches the hitter, stopping at the first
    /// match instead of rebuilding the grid.
    /// </summary>
    private void UpdateBattleJoinUserDamage(byte tileIndex, ulong hitterUSN, bool isMyTeam)
    {
        if (selectedTile_.Index != tileIndex)
            return;

        UICustomGrid grid = (isMyTeam) ? myTeamJoinGrid_ : enemyTeamJoinGrid_;
        foreach (GameObject go in grid.GetActiveList())
        {
            GuildBattleFieldJoinUser joinUser = go.GetComponent<GuildBattleFieldJoinUser>();
            if ((null != joinUser) && (joinUser.Data.usn == hitterUSN))
            {
                joinUser.UpdateDamage();
                break;
            }
        }
    }

    /// <summary>
    /// Makes a new tile object under tileRoot_ for the tile's type; if none is made, selectedTile_
    /// stays null and the handlers that check for null skip their work.
    /// </summary>
    private void AttachTile(ref GuildBattleFieldTile oriTile)
    {
        selectedTile_ = CommonUtil.AttachTile(tileRoot_, oriTile.Data.type);
        if (null != selectedTile_)
        {
			selectedTile_.CreateTileProb(oriTile.Data.type,oriTile.Data.skillbook);
            selectedTile_.Init(ref oriTile);
        }
    }

    /// <summary>
    /// Switches the open popup to another tile: the old copy goes to Destroy, OnShow runs without
    /// the base show and with isNearTile false, and the view is returned to the info tab.
    /// </summary>
    private void RefreshAll(GuildBattleFieldTile oriTile)
    {
        if (null != selectedTile_)
        {
            Destroy(selectedTile_);
        }

        OnShow(ref oriTile, false, Monster.TManager<GuildBattleFieldManager>.Instance.MyInfo, false);
        // If the info tab is already checked its panels are set by hand and the defence slots are
        // filled here; otherwise the checkbox is switched to the info tab.
        if (checkboxInfo_.isChecked == true)
        {
            panels_[(int)RADIO_ID.INFO].SetActive(true);
            panels_[(int)RADIO_ID.BATTLE].SetActive(false);
            UpdateDefenceDeck(selectedTile_);
        }
        else
        {
            checkboxInfo_.isChecked = true;
        }

        // Restarts the right-side info tween from its start so it plays again for the new tile.
        tweenRightInfo_.ResetToBeginning();
        tweenRightInfo_.PlayForward();
    }

    // EventListener
    public void UpdateHp(int unit_index, byte tileIndex)
    {
        if (selectedTile_.Index != tileIndex)
            return;

        if (checkboxInfo_.isChecked == true)
        {
            // unit_index is checked against deck_info so an index beyond the tile's decks is
            // ignored.
            if (unit_index < selectedTile_.MetaData.deck_info.Count)
            {
                defenceDeck_[unit_index].UpdateHp(selectedTile_.MetaData.deck_info[unit_index].hp, selectedTile_.MetaData.deck_info[unit_index].max_hp);
            }
        }
        else
        {
            if (unit_index < selectedTile_.MetaData.deck_info.Count)
            {
                battleDeck_.UpdateHp(selectedTile_.MetaData.deck_info[unit_index].hp, selectedTile_.MetaData.deck_info[unit_index].max_hp);
            }
        }

        // The tile copy then refreshes its own HP data, after which the damage-share bars are
        // recomputed.
        selectedTile_.UpdateHp();

        // update damageRatio
        UpdateRatio(selectedTile_);
    }

    /// <summary>
    /// Only tells the player the owner changed; the popup content is not rebuilt here.
    /// </summary>
    private void ChangeTeam(byte tileIndex)
    {
        if (selectedTile_.Index != tileIndex)
            return;

        PopupUI.instance.ShowOk(Localization.Localize("GUILD_FIELD43"), null);
    }


    // 버튼 이벤트 처리
    [NGUIEventHandler]
    public void OnClickClose()
    {
        OnClose();
    }

    [NGUIEventHandler]
    private void OnClickJoinBattle()
    {
        // The confirm dialog calls JoinBattle on this object by name when accepted; the other two
        // buttons work the same way.
        PopupUI.instance.ShowOkCancel(Localization.Localize("GUILD_FIELD27"), gameObject, "JoinBattle");
    }

    [NGUIEventHandler]
    private void OnClickJoinDefense()
    {
        PopupUI.instance.ShowOkCancel(Localization.Localize("GUILD_FIELD25"), gameObject, "JoinDefense");
    }

    [NGUIEventHandler]
    private void OnClickWithdraw()
    {
        PopupUI.instance.ShowOkCancel(Localization.Localize("GUILD_FIELD26"), gameObject, "ActWithdraw");
    }

    /// <summary>
    /// Starts an attack: requests the member list for every defender usn on the tile, one repeated
    /// usn parameter per deck, from the enemy guild.
    /// </summary>
    private void JoinBattle()
    {
        if (null == selectedTile_)
            return;

        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < selectedTile_.MetaData.deck_info.Count; ++i)
        {
            GwFieldTileDeckInfo deckInfo = selectedTile_.MetaData.deck_info[i];
            if (null != deckInfo)
            {
                sb.Append("&usn=").Append(deckInfo.usn);
            }
        }

        // Set before the request goes out; GuildOccFailed sets it back to false when the request
        // fails.
        SharedData.battleStart = true;

        StringBuilder url = new StringBuilder(100);
        int gid = Monster.TManager<GuildBattleFieldManager>.Instance.EnemyTeamInfo.gid;
        url.Append("getcapturememberlist?sid=").Append(FriendManager.instance.myData.sid).Append("&gid=").Append(gid).Append(sb);

        WWWUtil.instance.Get(url.ToString(), gameObject, "onGuildOccSuccess", "GuildOccFailed", true, false, true);
    }

    /// <summary>
    /// Requests a placement on this tile with the summed HP of the player's field deck.
    /// </summary>
    private void JoinDefense()
    {
        if (null == selectedTile_)
            return;

        ulong hp = 0;
        
        // Strike slots and empty slots add no HP; every other character adds the HP of its player
        // status with skin and guild bonuses applied.
        foreach (KeyValuePair<int, CharacterData> pair in SharedData.m_BattleFieldTeamDeck)
        {
            if (CommonUtil.IsStrikeCharBySlot(pair.Key) == true)
                continue;

            if (pair.Value != null)
            {
                sStatusData status = CharacterDataManager.GetPlayerStatusData(pair.Value, pair.Value.skinIdx, FriendManager.instance.myData.guildData.GetApplyData());
                hp += (ulong)status.hp;
            }
        }

        Monster.TManager<GuildOccupyClient>.Instance.RequestPlaceUnitOnTile(selectedTile_.Index, hp);
    }

    /// <summary>
    /// Asks the server to take the player's unit off the shown tile.
    /// </summary>
    private void ActWithdraw()
    {
        if (null == selectedTile_)
            return;

        Monster.TManager<GuildOccupyClient>.Instance.RequestWithdrawUnitOnTile(selectedTile_.Index);
    }

    /// <summary>
    /// Checkbox callback for both tabs. UICustomCheckbox.current is the checkbox that raised it,
    /// and its radio ID picks the panel to show or hide.
    /// </summary>
    public void OnActivate(bool active)
    {
        int currRadioID = UICustomCheckbox.current.radioButtonID;

        panels_[currRadioID].SetActive(active);

        if (active)
        {
            // The panel is still shown even when no tile is attached; only the data refresh is
            // skipped.
            if (null == selectedTile_)
                return;

            if (currRadioID == (int)RADIO_ID.INFO)
            {
                UpdateDefenceDeck(selectedTile_);

                // The join-user events are only wanted while the battle tab is visible, so they
                // are removed when the info tab opens.
                Monster.EventManager.RemoveEventListener(GlobalEvents.UI_GUILD_BF_UPDATE_BATTLE_JOIN_USER, this);
                Monster.EventManager.RemoveEventListener(GlobalEvents.UI_GUILD_BF_UPDATE_BATTLE_JOIN_USER_DAMAGE, this);
            }
            else if (currRadioID == (int)RADIO_ID.BATTLE)
            {
                // Subscribed before UpdateBattleBoard so changes arriving during the redraw are
                // not missed.
                Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BF_UPDATE_BATTLE_JOIN_USER, this, "UpdateBattleJoinUser");
                Monster.EventManager.AddEventListener(GlobalEvents.UI_GUILD_BF_UPDATE_BATTLE_JOIN_USER_DAMAGE, this, "UpdateBattleJoinUserDamage");

                UpdateBattleBoard(selectedTile_);
            }
        }
    }

    [NGUIEventHandler]
    private void OnClickPlacementTile()
    {
        if (CommonConst.InvalidTileIndex != myInfo_.placementId)
        {
            GuildBattleFieldTile oriTile = Monster.TManager<GuildBattleFieldManager>.Instance.GetTileByIndex(myInfo_.placementId);
            if (null != oriTile)
            {
                RefreshAll(oriTile);
            }
        }
    }

    // Response Receiver
    private void onGuildOccSuccess(string a_result)
    {
        int declation_csn = 0;

        if (_defenderList == null)
            _defenderList = new List<uDefenderdata>();

        // AI members are cleared before parsing because ParseAIDeckList registers each AI deck csn
        // again.
        SharedData.ClearAIMemeber();

        _defenderList.Clear();

        JsonReader reader = new JsonReader(a_result);

        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "member_list"))
            {
                ParseMemberList(reader, ref declation_csn, ref _defenderList);
                continue;
            }
            else if (JsonUtil.IsPropertyName(reader, "ai_deck_list"))
            {
                ParseAIDeckList(reader, ref declation_csn, ref _defenderList);
                continue;
            }
            else if (JsonUtil.IsPropertyName(reader, "CAPTURE_PACKET_TERM"))
            {
                SharedData.packetStackTime = JsonUtil.GetValueFloat(reader);
                continue;
            }
            else if (JsonUtil.IsPropertyName(reader, "CAPTURE_PACKET_SUM_COUNT"))
            {
                SharedData.packetStackCount = JsonUtil.GetValueInt(reader);
                continue;
            }
            else if (JsonUtil.IsPropertyName(reader, "CAPTURE_PACKET_LOG_ENABLED"))
            {
                SharedData.packetSendLog = JsonUtil.GetValueBoolean(reader);
                continue;
            }
        }

        reader.Close();

        // One defender entry is expected per deck on the tile; on any mismatch the battle does not
        // start.
        if (selectedTile_.MetaData.deck_info.Count != _defenderList.Count)
        {
            PopupUI.instance.ShowOk("Mismatch deck count", null);
            return;
        }

        SharedData.currAttackTileIndex = selectedTile_.Data.index;

        // The first deck with HP left becomes the one fought, and its HP is carried into the
        // battle.
        for (int i = 0; i < selectedTile_.MetaData.deck_info.Count; ++i)
        {
            GwFieldTileDeckInfo unit = selectedTile_.MetaData.deck_info[i];
            if ((null != unit) && (unit.hp > 0))
            {
                // Three slots per defender, so the first living defender at index 2 gives 6.
                SharedData.EnemyLoadingPoint = i * 3;

                SharedData.currDefenderIndex = i;
                Debug.Log("defense_unit.unit_index : " + SharedData.currDefenderIndex);
                SharedData.enemyOccCurrHP = (long)unit.hp;
                SharedData.enemyOccMaxHP = (long)unit.max_hp;
                break;
            }
        }

        int laboratory_level_enemy = 0;
        int monster_grade_enemy = 0;
        // Neutral tiles have no guild behind them, so the enemy bonuses are set to 0; owned tiles
        // restore the stored origin values.
        if (selectedTile_.OwnerTeam != GUILD_BF_TEAM.NEUTRAL)
        {
            monster_grade_enemy = SharedData.originMonster_grade_enemy;
            laboratory_level_enemy = SharedData.originLaboratory_level_enemy;
        }

        FriendManager.instance.enemyData.guild_apply_data.monster_grade = monster_grade_enemy;
        FriendManager.instance.enemyData.guild_apply_data.laboratory_level = laboratory_level_enemy;

        SharedData.stageIndex = selectedTile_.Data.stage;

        // The attack area label uses the tile name for my team's colour: RED gets name_R, any
        // other team name_B.
        if (Monster.TManager<GuildBattleFieldManager>.Instance.MyTeam == GUILD_BF_TEAM.RED)
        {
            SharedData.attackArea = selectedTile_.Data.name_R;
        }
        else
        {
            SharedData.attackArea = selectedTile_.Data.name_B;
        }

        SharedData.attackTeam = selectedTile_.OwnerTeam;

        // The join continues in OnCheckBattleValidate, which reads the _defenderList filled above.
        Monster.TManager<GuildOccupyClient>.Instance.SendBattleValidate();
    }

    /// <summary>
    /// Builds the enemy side from _defenderList and enters the occupation scene; if no enemy guild
    /// info was added, the error popup shows and the scene does not change.
    /// </summary>
    public void OnCheckBattleValidate()
    {
        SettingEnemyData(ref _defenderList);

        if (SharedData.GetEnemyGuildInfoCount() <= 0)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_ERROR_20"), null, string.Empty);
            return;
        }

        // The manager and the SharedData flags are set before the scene change so the new scene
        // loads in guild occupation mode.
        Monster.TManager<GuildBattleFieldManager>.Instance.OnJoinBattleScene();

        SharedData.guildoccupyLoading = true;
        SharedData.pvpMode = PVP_Mode.Guild_Occupation;

        Monster.SceneManager.ChangeScene("sceneBase_GuildOccupy", true);
    }

    /// <summary>
    /// Reads the member_list array: each object start makes a new entry, each object end stamps it
    /// with the enemy guild's name and grade and adds it, and the array end returns control to the
    /// caller's loop.
    /// </summary>
    private void ParseMemberList(JsonReader a_reader, ref int a_csn, ref List<uDefenderdata> a_defenderList)
    {
        uDefenderdata _data = null;

        while (a_reader.Read())
        {
            if (JsonUtil.IsObjectEndToken(a_reader))
            {
                _data._guildName = Monster.TManager<GuildBattleFieldManager>.Instance.EnemyTeamInfo.name;
                _data._guildLevel = Monster.TManager<GuildBattleFieldManager>.Instance.EnemyTeamInfo.grade;
                a_defenderList.Add(_data);
            }
            else if (JsonUtil.IsObjectStartToken(a_reader))
            {
                _data = new uDefenderdata();
            }
            else if (JsonUtil.IsArrayStartToken(a_reader))
            {
            }
            else if (JsonUtil.IsArrayEndToken(a_reader))
            {
                break;
            }
            else if (JsonUtil.IsPropertyToken(a_reader))
            {
                // Keys with a bare continue are read past without storing anything in the entry.
                if (JsonUtil.IsPropertyName(a_reader, "member_grade"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "img_url"))
                {
                    _data._img_url = JsonUtil.GetValue(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "last_login_time"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "laboratory_skills"))
                {
                    // The skill value arrives as a string and is converted to JSON before the lab
                    // skills are parsed into the enemy's guild apply data.
                    string jsonString = CommonUtil.ConvertStringToJson(JsonUtil.GetValue(a_reader));
                    JsonReader jsonTempReader = new JsonReader(jsonString);

                    FriendManager.instance.ParseGuildLabSkillList(jsonTempReader, ref FriendManager.instance.enemyData.guild_apply_data.laboratory_skills);

                    jsonTempReader.Close();
                }
                else if (JsonUtil.IsPropertyName(a_reader, "last_charge_marble_point"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "ctype"))
                {
                    _data._ctype = JsonUtil.GetValueInt(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "guild_no"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "exp"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "block_info"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "nick"))
                {
                    _data._nick = JsonUtil.GetValue(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "total_contribute"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "costume_id"))
                {
                    _data._costume_id = JsonUtil.GetValueInt(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "marble_point"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "grade"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "join_time"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "last_charge_marble_point_m"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "is_play_posible"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "usn"))
                {
                    _data._usn = JsonUtil.GetValueLong(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "login_dt"))
                {
                    continue;
                }
                else if (JsonUtil.IsPropertyName(a_reader, "deck_1"))
                {
                    // Each deck gets the next csn before its character data is parsed into it.
                    _data._deck1 = new CharacterData();
                    a_csn++;
                    _data._deck1.csn = a_csn;

                    CommonUtil.ParseBattleCharacterInfo(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(a_reader)),
                        ref _data._deck1, true);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "deck_2"))
                {
                    _data._deck2 = new CharacterData();
                    a_csn++;
                    _data._deck2.csn = a_csn;

                    CommonUtil.ParseBattleCharacterInfo(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(a_reader)),
                        ref _data._deck2);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "deck_3"))
                {
                    _data._deck3 = new CharacterData();
                    a_csn++;
                    _data._deck3.csn = a_csn;

                    CommonUtil.ParseBattleCharacterInfo(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(a_reader)),
                        ref _data._deck3);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "pet_info"))
                {   // 특수한 형태의 상대 펫정보
                    _data._petData = new PetData();
                    CommonUtil.ParsePetData(a_reader, ref _data._petData);
                }
            }
        }
    }

    /// <summary>
    /// Same object and array walk as ParseMemberList, for AI defenders; the guild shown for them
    /// depends on whether the tile is neutral.
    /// </summary>
    private void ParseAIDeckList(JsonReader a_reader, ref int a_csn, ref List<uDefenderdata> a_defenderList)
    {
        uDefenderdata _data = null;

        while (a_reader.Read())
        {
            if (JsonUtil.IsObjectEndToken(a_reader))
            {
                // On a neutral tile the defenders belong to no guild, so they take the localised
                // AI name and level 0.
                if (selectedTile_.OwnerTeam == GUILD_BF_TEAM.NEUTRAL)
                {
                    _data._guildName = Localization.Localize("GUILD_OCCUPY_10"); // ai

                    _data._guildLevel = 0;
                }
                else
                {
                    _data._guildName = Monster.TManager<GuildBattleFieldManager>.Instance.EnemyTeamInfo.name;
                    _data._guildLevel = Monster.TManager<GuildBattleFieldManager>.Instance.EnemyTeamInfo.grade;
                }

                a_defenderList.Add(_data);
            }
            else if (JsonUtil.IsObjectStartToken(a_reader))
            {
                _data = new uDefenderdata();
            }
            else if (JsonUtil.IsArrayStartToken(a_reader))
            {
            }
            else if (JsonUtil.IsArrayEndToken(a_reader))
            {
                break;
            }
            else if (JsonUtil.IsPropertyToken(a_reader))
            {
                if (JsonUtil.IsPropertyName(a_reader, "nick"))
                {
                    _data._nick = JsonUtil.GetValue(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "costume_id"))
                {
                    _data._costume_id = JsonUtil.GetValueInt(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "ctype"))
                {
                    _data._ctype = JsonUtil.GetValueInt(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "usn"))
                {
                    _data._usn = JsonUtil.GetValueLong(a_reader);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "deck_1"))
                {
                    _data._deck1 = new CharacterData();
                    a_csn++;
                    _data._deck1.csn = a_csn;

                    CommonUtil.ParseBattleCharacterInfo(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(a_reader)),
                        ref _data._deck1);

                    // Registers each AI deck by its csn so the battle can tell AI characters from
                    // players.
                    SharedData.SetAIMember(_data._deck1.csn);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "deck_2"))
                {
                    _data._deck2 = new CharacterData();
                    a_csn++;
                    _data._deck2.csn = a_csn;

                    CommonUtil.ParseBattleCharacterInfo(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(a_reader)),
                        ref _data._deck2);

                    SharedData.SetAIMember(_data._deck2.csn);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "deck_3"))
                {
                    _data._deck3 = new CharacterData();
                    a_csn++;
                    _data._deck3.csn = a_csn;

                    CommonUtil.ParseBattleCharacterInfo(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(a_reader)),
                        ref _data._deck3);

                    SharedData.SetAIMember(_data._deck3.csn);
                }
                else if (JsonUtil.IsPropertyName(a_reader, "pet_info"))
                {   // 특수한 형태의 상대 펫정보
                    _data._petData = new PetData();
                    _data._petData.csn = 1; // 나중에 applyplayerinfo에서 들어오게 될꺼라 값만 세팅

                    CommonUtil.ParsePetData(a_reader, ref _data._petData);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the enemy side in the tile's deck order. Each deck's defender is looked up by usn,
    /// and their three decks, pet and guild info are added; a deck with no matching defender is
    /// skipped.
    /// </summary>
    private void SettingEnemyData(ref List<uDefenderdata> a_defenderList)
    {
        SharedData.ClearEnemyGuildInfo();

        FriendManager.instance.enemyData.character_list.Clear();

        for (int i = 0; i < selectedTile_.MetaData.deck_info.Count; ++i)
        {
            GwFieldTileDeckInfo userInfo = selectedTile_.MetaData.deck_info[i];

            if (null != userInfo)
            {
                // 파라미터값에 넘을 데이터를 찾아낸다.
                uDefenderdata _data = a_defenderList.Find((x) => x._usn == (long)userInfo.usn);
                if (_data != null)
                {
                    FriendManager.instance.AddEnemyCharacter(_data._deck1);
                    FriendManager.instance.AddEnemyCharacter(_data._deck2);
                    FriendManager.instance.AddEnemyCharacter(_data._deck3);
                    // The level loads the defenders as the enemy squads from the enemy PvP slots, three
                    // a defender, as the duel fills them (LevelLoader.CreatePlayersForPvPNew).
                    foreach (CharacterData deck in new[] { _data._deck1, _data._deck2, _data._deck3 })
                    {
                        // A missing deck still takes a PvP slot, with csn 0, so every defender
                        // fills exactly three slots.
                        SharedData.SetEnemyPvPSlot(deck != null ? deck.csn : 0);
                        SharedData.AddEnemy(deck);
                    }

                    // The pet is filed under the deck index i, not under its place in
                    // _defenderList.
                    FriendManager.instance.AddEnemyPet(_data._petData, i);

                    // These fields are overwritten for each matched defender, so the last one in
                    // deck order is what remains.
                    FriendManager.instance.enemyData.usn = _data._usn;
                    FriendManager.instance.enemyData.nick = _data._nick;
                    FriendManager.instance.enemyData.profile_image_url = string.Empty;

                    uGuildMemberInfo temp_info = new uGuildMemberInfo(_data._nick, _data._guildName, _data._guildLevel);
                    SharedData.AddEnemyGuildInfo(temp_info);
                }
            }
        }
    }

    /// <summary>
    /// Failure callback for the member list request; clears the battle start flag set in
    /// JoinBattle.
    /// </summary>
    private void GuildOccFailed(string a_result)
    {
        Debug.Log("GuildBattleFieldTilePopup.cs - GuildOccFailed");
        SharedData.battleStart = false;
    }

    [NGUIEventHandler]
    private void GetMagicBook()
    {
        GuildBattleFieldTileData magicData = GuildBattleFieldTileDataMgr.Instance.GetDataByIndex(selectedTile_.MetaData.tile_index);
        if(magicData != null)
        {
            AbstractPopupUI<GuildMagicBookSelect>.instance.OpenMagicBook(E_MAGICBOOK_MODE.eMA_SELECT,magicData.skillbook, false, selectedTile_.MetaData.tile_index);
        }
    }
}
