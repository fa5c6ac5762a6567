/*
 * Keeps the client-side state of a guild battle field and turns server updates into tile, timer
 * and UI changes. SetRoomInfo seeds the team, timers, resource info and the list of server tile
 * records. FieldGenerate then has the generator build tile objects from that same list. Later
 * update, add and remove calls find a record by tile index, change it, refresh the matching tile
 * and popup, and raise EventManager events. Behavior points and HP are recharged locally by two
 * coroutines driven by TimerData, with elapsed-time fields carried across restarts. Adjacency
 * comes from a six-entry offset table, and a capped list records field logs.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using Monster;


[GlobalManager]
public class GuildBattleFieldManager : TManager<GuildBattleFieldManager> {

	/// <summary>
	/// Tile last clicked or opened by index; RefreshTilePopup() uses it to know which popup to
	/// refresh.
	/// </summary>
	GuildBattleFieldTile	selectTile_;
    /// <summary>
    /// Bit mask of tile label layers; UpdateTileStatus sets or clears bits in it and pushes the
    /// whole mask to the generator.
    /// </summary>
    GUILD_BF_UI_STATUS		tileUIStatus_;
    TimerData				gameRemainTimer_;
    TimerData				placementCooltimeTimer_;
    TimerData				behaviorTimer_;
	/// <summary>
	/// Behavior charge time accumulated since the last point was granted, measured as drops in
	/// behaviorTimer_.remainTime between coroutine ticks.
	/// </summary>
	float					behaviorElpasedTime_;
    /// <summary>
    /// remainTime of behaviorTimer_ just before the latest Elapse; the next drop is measured
    /// against it.
    /// </summary>
    float					prevBehaviorTime_;
	TimerData				hpTimer_;
	/// <summary>
	/// HP charge time accumulated since the last HP step, built the same way as the behavior pair.
	/// </summary>
	float					hpElpasedTime_;
    /// <summary>
    /// remainTime of hpTimer_ just before the latest Elapse, used to measure the next drop.
    /// </summary>
    float					prevHpTime_;
    uint					placementCooltimeMax_;

 
    /// <summary>
    /// Builds and owns the tile objects; every tile lookup by index or coordinate in this class
    /// goes through it.
    /// </summary>
    GuildBattleFieldGenerator generator_ = new GuildBattleFieldGenerator();

	// 상하좌우, 좌우에서 몇칸떨어졌는지 값 저장
	readonly int[,]		nearTileOffset = new int[6,2] { {-1,1}, {-2,0}, {-1,-1}, {1,-1}, {2,0}, {1,1} };
	/// <summary>
	/// Upper bound on logList_; AddLog drops the oldest entry once the count reaches it.
	/// </summary>
	readonly int		MAXLOGCOUNT	= 100;

	bool					isObserver_ = false;
	GUILD_BF_TEAM			myTeam_ = GUILD_BF_TEAM.NONE;          
	GwMyInfo				myInfo_ = new GwMyInfo();       
	/// <summary>
	/// Server tile records; passed by ref to the generator, and searched by tile_index in every
	/// update handler, where Find returns the first match.
	/// </summary>
	List<GwFieldTile>		storageTileData_ = new List<GwFieldTile>();          
	GuildBattleFieldTeamInfo myTeamInfo_ = new GuildBattleFieldTeamInfo();
	GuildBattleFieldTeamInfo enemyTeamInfo_ = new GuildBattleFieldTeamInfo();  
	/// <summary>
	/// Field log in arrival order, oldest first.
	/// </summary>
	List<GuildBFLog>		logList_ = new List<GuildBFLog>();                   
    
	/// <summary>
	/// Chooses what a tile click does: NONE opens the detail popup, while MAGIC_BOOK and COMMAND
	/// turn the click into a selection.
	/// </summary>
	BF_SELECT_TILE_MODE		_isSelectTileMode = BF_SELECT_TILE_MODE.NONE; 

    protected override void OnAwake() { }

	/// <summary>
	/// On resume outside a game, asks the server for this player's info again so timers and HP can
	/// be refreshed.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(pause == false){
			if(CommonUtil.IsInGame() == false){
				TManager<GuildOccupyClient>.Instance.RequestMyInfo();
			}		
		}
	}

	public static string MakeVoiceChatRoomID(int guildID) {
		// For guild 42 this gives "GBVCHAT42"; ToUpper only changes letters, so digits stay as
		// they are.
		return string.Format("GBVCHAT{0}", guildID).ToUpper();	//길드전필드 보이스챗 ID
	}
	
	public void Clear() {
		// Resets the generated tiles, tile records and log so that a later SetRoomInfo starts from
		// empty, since SetRoomInfo appends tiles.
		this.generator_.ClearAll();
		this.storageTileData_.Clear ();
		this.logList_.Clear();

		behaviorElpasedTime_	= 0.0f;
		prevBehaviorTime_		= 0.0f;
		this.behaviorTimer_.Setup(0);

		this.hpElpasedTime_ = 0.0f;
		this.prevHpTime_	= 0.0f;
        this.hpTimer_.Setup(0);
		// Both coroutines are started by name, and only the string form of StopCoroutine stops
		// coroutines started that way.
		this.StopCoroutine("ChargeTimeByBehavior");
		this.StopCoroutine("ChargeTimeByHp");
	}

	//정보 업데이트
	public void SetRoomInfo(ref GwRoomInfo info) {
		// myTeam_ must be set before SetGuildResource below, because that call decides which side
		// is ours from it; any colour other than BLUE is treated as RED.
		myInfo_ = info.my_info;
		myTeam_	= myInfo_.team_color == (int)GUILD_BF_TEAM.BLUE ? GUILD_BF_TEAM.BLUE : GUILD_BF_TEAM.RED;

		gameRemainTimer_.Setup (info.remain_time);

		this.placementCooltimeTimer_.Setup(info.my_info.placement_cooltime);
		this.placementCooltimeMax_ = info.my_info.placement_cooltime_max;

		// Appends rather than replaces, so the list is expected to be emptied by Clear first.
		this.storageTileData_.AddRange(info.tile_list.ToArray());
		this.SetGuildResource (info.guild_res_blue, info.guild_res_red);

		TManager<MagicBookManager>.Instance.UpdateMagicBookInfo( info.blue_magic_book_info, info.red_magic_book_info );
		TManager<MagicBookManager>.Instance.RefreshMagicBookAbility();

		// Restores each tile's remaining magic book select cooltime; a tile whose cooltime is zero
		// gets no call.
		for ( int i = 0; i < info.tile_list.Count; ++i ) {
			GwFieldTile gwTile = info.tile_list[i];
			if(gwTile != null) {
				if(0 < gwTile.magic_book_cooltime) {
					TManager<MagicBookManager>.Instance.SetMBSelectCoolTime(gwTile.tile_index, gwTile.magic_book_cooltime, gwTile.magic_book_cooltime_max);
				}
			}
		}

		// Behavior only needs a charge timer while it is below the cap.
		if(CommonConst.GUILD_BATTLE_FIELD_MAX_BEHAVIOR > myInfo_.behavior)
			this.UpdateBehaviorChargeTime ();

		// Runs after storageTileData_ is filled, since it looks up the player's placement tile
		// there.
		this.CheckHpRecoveryTime ();

		LobbySceneBase.instance.SwitchScene (LobbyScene.GuildBattleField, false);
	}

	/// <summary>
	/// Restarts the HP coroutine only when the player is placed on an occupied tile whose deck
	/// holds an entry with this player's usn and nonzero hp; otherwise it stays stopped.
	/// </summary>
	public void CheckHpRecoveryTime() {
		this.StopCoroutine ("ChargeTimeByHp");

		if(CommonConst.InvalidTileIndex != myInfo_.placement_id) {
			GwFieldTile findTile_ = storageTileData_.Find(arg => arg.tile_index == myInfo_.placement_id);
			if (findTile_ != null) {
				GwFieldTileDeckInfo findDeck_ = findTile_.deck_info.Find (arg => (long)arg.usn == FriendManager.instance.myData.usn);
				if (findDeck_ != null) {
					if(findTile_.state == (int)GUILD_BF_TILE_STATE.OCCUPIED && 0ul < findDeck_.hp) {
						UpdateHpChargeTime();
					}
				}
			}
		}
	}

    public int UpdateRemainTimer() {
        return this.gameRemainTimer_.UpdateTimer();
    }

	public int UpdatePlacementCooltime() {
		return this.placementCooltimeTimer_.UpdateTimer();
	}

	/// <summary>
	/// Maps the blue and red resource info onto our side and the enemy side according to myTeam_.
	/// </summary>
	void SetGuildResource(GwGuildResourceInfo blue, GwGuildResourceInfo red) {
		if (myTeam_ == GUILD_BF_TEAM.BLUE) {
			myTeamInfo_.team		= GUILD_BF_TEAM.BLUE;
			myTeamInfo_.resInfo		= blue;
			enemyTeamInfo_.team		= GUILD_BF_TEAM.RED;
			enemyTeamInfo_.resInfo	= red;
		} else {
			myTeamInfo_.team		= GUILD_BF_TEAM.RED;
			myTeamInfo_.resInfo		= red;
			enemyTeamInfo_.team		= GUILD_BF_TEAM.BLUE;
			enemyTeamInfo_.resInfo	= blue;
		}
	}
		
	/// <summary>
	/// Updates only our side; both branches store the same info, and only the team field differs.
	/// </summary>
	void SetGuildResource_MyTeam(GwGuildResourceInfo a_myTeam) {
		if (myTeam_ == GUILD_BF_TEAM.BLUE) {
			myTeamInfo_.team		= GUILD_BF_TEAM.BLUE;
			myTeamInfo_.resInfo		= a_myTeam;
		} else {
			myTeamInfo_.team		= GUILD_BF_TEAM.RED;
			myTeamInfo_.resInfo		= a_myTeam;
		}
	}

	public void UpdateGuildResource(GwGuildResourceInfo blue, GwGuildResourceInfo red) {
		this.SetGuildResource(blue,red);
		EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_RESOURCE);
	}

	public void UpdateGuildResource(GwGuildResourceInfo a_myTeam) {
		this.SetGuildResource_MyTeam(a_myTeam);
		EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_RESOURCE);
	}

	

	public GUILD_BF_TEAM MyTeam {
		get { return myTeam_; }
	}

	public GwMyInfo	MyInfo { 
		get { return myInfo_; }
	}

	public GuildBattleFieldTeamInfo MyTeamInfo {
		get { return this.myTeamInfo_; }
	}
	public GuildBattleFieldTeamInfo EnemyTeamInfo {
		get { return this.enemyTeamInfo_; }
	}

	public TimerData BehaviorTimer {
		get { return this.behaviorTimer_; }
	}

	public TimerData HpTimer {
		get { return this.hpTimer_; }
	}
    
    public uint PlacementCooltimeMax {
        get { return placementCooltimeMax_; }
    }

    /// <summary>
    /// True only when the owner equals our team; neutral tiles count as not ours.
    /// </summary>
    bool IsMyTeamTile(GUILD_BF_TEAM owner) {
		return owner == myTeam_ ? true : false;
	}

    bool IsNeturalTile(GUILD_BF_TEAM a_owner) {
        return a_owner == GUILD_BF_TEAM.NEUTRAL ? true : false;
    }
  
    //---------------------generator 
	public void FieldGenerate(GameObject fieldRoot, GameObject tilePrefab, UICustomDraggableCamera draggableCamera) {
		// The generator gets the shared tile record list and this manager, then the base and
		// tile-name label layers are switched on.
		this.generator_.Create(this, ref this.storageTileData_, fieldRoot, tilePrefab, draggableCamera);
        UpdateTileStatus(GUILD_BF_UI_STATUS.BASE | GUILD_BF_UI_STATUS.TILENAME, true);
	}

	public GuildBattleFieldTile GetTileByIndex(int index) {
		return this.generator_.GetTileByIndex(index);
	}

	public List<List<GuildBattleFieldTile>> GetTileList() {
		return this.generator_.GetTileList();
	}

	public List<GuildBFLog> GetLogList() {
		return this.logList_;
	}

	/// <summary>
	/// Appends our team's real tiles to the caller's list without clearing it; NONE-type cells are
	/// skipped and a null list does nothing.
	/// </summary>
	public void GetMyTileList(ref List<GuildBattleFieldTile> a_tileList) {
		if (null == a_tileList) { return; }

		List<List<GuildBattleFieldTile>> list = this.GetTileList();
		for (int y = 0; y < list.Count; ++y) {
			for (int x = 0; x < list[y].Count; ++x) {
				GuildBattleFieldTile tile = list[y][x];
				if (GUILD_BF_TILE_TYPE.NONE != tile.Data.type && tile.IsMyTeamTile) {
					a_tileList.Add(tile);
				}
			}
		}
	}

	/// <summary>
	/// Appends real tiles that carry a command from our team, again without clearing the caller's
	/// list.
	/// </summary>
	public void GetCommandTileList(ref List<GuildBattleFieldTile> a_tileList) {
		if (null == a_tileList) { return; }

		List<List<GuildBattleFieldTile>> list = this.GetTileList();
		for (int y = 0; y < list.Count; ++y) {
			for (int x = 0; x < list[y].Count; ++x) {
				GuildBattleFieldTile tile = list[y][x];
				if (GUILD_BF_TILE_TYPE.NONE != tile.Data.type && GUILD_BF_COMMAND.NONE != tile.myTeamCommand) {
					a_tileList.Add(tile);
				}
			}
		}
	}

	public void OnJoinBattleScene() {
		this.generator_.ClearAll();
	}

	/// <summary>
	/// Empty NONE-type cells ignore clicks. In COMMAND mode a click toggles: no command sends a
	/// request, and an existing command sends a cancel.
	/// </summary>
	public void ClickTile(int x, int y) {
		this.selectTile_ = generator_.GetTile (x, y);

		if(GUILD_BF_TILE_TYPE.NONE == this.selectTile_.Data.type) { return; }

		if(BF_SELECT_TILE_MODE.NONE != SelectTileMode) {
			if(BF_SELECT_TILE_MODE.MAGIC_BOOK == SelectTileMode) {
				EventManager.SendEvent (GlobalEvents.UI_GUILD_MAGICBOOK_SELECTTILE, this.selectTile_.Index);
			}
			else if(BF_SELECT_TILE_MODE.COMMAND == SelectTileMode) {
				if(GUILD_BF_COMMAND.NONE == selectTile_.myTeamCommand) {
					TManager<GuildOccupyClient>.Instance.RequestCommand(this.selectTile_.Index);
				}
				else {
					TManager<GuildOccupyClient>.Instance.RequestCancelCommand(this.selectTile_.Index);
				}
			}
		}
		else {
			ShowDetailTilePopup (this.selectTile_);
		}
	}

	void ShowDetailTilePopup(GuildBattleFieldTile tile) {
		if (null == tile) { return; }
		// No detail popup opens while the result popup exists.
		if (true == AbstractPopupUI<BattleFieldResultPopup>.IsCreated()) { return; }		//결과창이 나타나있으면
		bool isNearTile = IsCheckNearTile(tile.Data.pos_x, tile.Data.pos_y);
		GuildBattleFieldTilePopup.Show(ref tile, isNearTile, MyInfo);
	}

	public void ShowDetailTilePopup(int tileIndex) {
		this.selectTile_ = generator_.GetTileByIndex(tileIndex);
		this.ShowDetailTilePopup(this.selectTile_);
	}

	//x,y 근처에 나의 땅이 있는지 체크
	public bool IsCheckNearTile(int x, int y) {
		bool isNearTile = false;
		for(int i = 0; i < nearTileOffset.GetLength(0); ++i) {
			int offsetX = nearTileOffset[i,0];
			int offsetY = nearTileOffset[i,1];

			GuildBattleFieldTile tile = generator_.GetTile(x+offsetX, y+offsetY);
			if(null != tile) {
				if(IsMyTeamTile(tile.OwnerTeam)) {
					isNearTile = true;
					break;
				}
			}
		}
		return isNearTile;
	}

	//x,y 근처에 공격가능한 타일 리스트 가져오기
	public void GetAttackAbleTile(int x, int y, ref List<byte> a_tileIndex) {
        for(int i = 0; i < nearTileOffset.GetLength(0); ++i) {
            int offsetX = nearTileOffset[i,0];
            int offsetY = nearTileOffset[i,1];
            GuildBattleFieldTile tile = generator_.GetTile(x+offsetX, y+offsetY);
            if(null != tile 
                && !IsMyTeamTile(tile.OwnerTeam)
                && !tile.IsInvincibleState
                ) {
                a_tileIndex.Add(tile.MetaData.tile_index);
            }
        }
	}

	/// <summary>
	/// Like GetAttackAbleTile but also drops neutral tiles and NONE-type cells, leaving only
	/// enemy-owned tiles.
	/// </summary>
	public void GetAttackAbleTileOnlyEnemy(int x, int y, ref List<byte> a_tileIndex) {
		for(int i = 0; i < nearTileOffset.GetLength(0); ++i) {
			int offsetX = nearTileOffset[i,0];
			int offsetY = nearTileOffset[i,1];
			GuildBattleFieldTile tile = generator_.GetTile(x+offsetX, y+offsetY);
			if(null != tile 
				&& false == IsMyTeamTile(tile.OwnerTeam)
				&& false == IsNeturalTile(tile.OwnerTeam)
				&& false == tile.IsInvincibleState
				&& GUILD_BF_TILE_TYPE.NONE != tile.Data.type) {
				a_tileIndex.Add(tile.MetaData.tile_index);
			}
		}
	}

	/// <summary>
	/// Adding ORs the mask in and removing clears it. For example, BASE|TILENAME with TILENAME
	/// removed leaves BASE; the full mask is then pushed to all tiles.
	/// </summary>
	public void UpdateTileStatus(GUILD_BF_UI_STATUS mask, bool add) {
		if (add) {
            tileUIStatus_ |= mask;        
		}
		else {         
            tileUIStatus_ &= (~mask);
		}
		generator_.UpdateTileStatusUI(this.tileUIStatus_);
	}

	public void ZoomInOut(bool isZoomed) {
		generator_.ZoomInOut(isZoomed);
	}

	//api ---------------------------
	public BF_SELECT_TILE_MODE SelectTileMode { 
		get {
			return _isSelectTileMode; 
		}
		set {
			this._isSelectTileMode = value;
		}
	}

	public bool IsObserver {
		get { return this.isObserver_; }
		set { this.isObserver_ = value; }
	}

	/// <summary>
	/// Owner and state changes are worked out before CopyFrom overwrites the stored record. The log
	/// takes the old owner and whether the new owner is us; updates for unknown tile indexes are
	/// ignored.
	/// </summary>
	public void UpdateStorageTileData(GwFieldTile gwTile) {
		GwFieldTile findTile_	= this.storageTileData_.Find (arg => arg.tile_index == gwTile.tile_index);
		if(findTile_ != null) {
			GUILD_BF_TEAM beforeOwner_	= (GUILD_BF_TEAM)findTile_.owner_team_color;
			bool isChangeOwner_			= (false == (findTile_.owner_team_color == gwTile.owner_team_color));
			bool isChangeState_			= (false == (findTile_.state == gwTile.state));

			if (isChangeOwner_) {
				this.AddLog(new GuildBFChangeOwnerLog(this.IsMyTeamTile((GUILD_BF_TEAM)gwTile.owner_team_color), beforeOwner_, gwTile.tile_index));				
			}

			GwFieldTileExtentions.CopyFrom (findTile_, gwTile);
			this.UpdateFieldTile(findTile_, isChangeOwner_, isChangeState_);
			// Placement tile state or deck hp may have changed, so HP recovery is checked again
			// after each tile update.
			this.CheckHpRecoveryTime();
		}		      
	}

    void UpdateFieldTile(GwFieldTile meta, bool isChangeOwner, bool isChangeState) {
        GuildBattleFieldTile uiTile = generator_.GetTileByIndex(meta.tile_index);
        if(null != uiTile) {
			bool isMyTeam = MyTeam == (GUILD_BF_TEAM)meta.owner_team_color;
            // Ownership is recomputed from the new colour, so a captured tile switches sides in
            // the UI.
            uiTile.SetMetaData(ref meta, isMyTeam);

			this.RefreshTilePopup (uiTile.Index);

			EventManager.SendEvent (GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_BOARD_SLOT, meta.tile_index);
			// An owner change also refreshes magic books and the whole board, besides the single
			// slot.
			if(isChangeOwner) {
				EventManager.SendEvent (GlobalEvents.UI_GUILD_MAGICBOOK_REFRESH);
				EventManager.SendEvent (GlobalEvents.UI_GUILD_BATTLE_FIELD_CHANGE_TILE_OWNER, meta.tile_index);
				EventManager.SendEvent (GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_BOARD);
			}
        }      
    }

	/// <summary>
	/// Only acts while the tile popup is shown. If the popup shows another tile, that tile is still
	/// refreshed, because an owner change next to it can change its adjacency result.
	/// </summary>
	void RefreshTilePopup(byte tileIndex) {
		if (false == AbstractPopupUI<GuildBattleFieldTilePopup>.IsShow()) { return; }
		GuildBattleFieldTile uiTile  = generator_.GetTileByIndex(tileIndex);
		if(null != uiTile) {
			if (GuildBattleFieldTilePopup.IsTile(uiTile.Index)) {		//같은 인덱스의 팝업창이면
				bool isNearTile = IsCheckNearTile(uiTile.Data.pos_x, uiTile.Data.pos_y);
				GuildBattleFieldTilePopup.instance.UpdateTileInfo(uiTile.MetaData, isNearTile, uiTile.IsMyTeamTile);
			}
			else {
				GuildBattleFieldTile selectTile = generator_.GetTileByIndex(GuildBattleFieldTilePopup.SelectedTileIndex());
				if(null == selectTile) {
					return;
				}
				bool isNearTile = IsCheckNearTile(selectTile.Data.pos_x, selectTile.Data.pos_y);
				GuildBattleFieldTilePopup.instance.UpdateTileInfo(selectTile.MetaData, isNearTile, selectTile.IsMyTeamTile);
			}
		}      
	}

	public void RefreshTilePopup() {
        if (null != this.selectTile_) {
            this.RefreshTilePopup(this.selectTile_.Index);
        }
	}

	/// <summary>
	/// Refreshes the tile's join list when it exists, but the event is sent even when no tile
	/// object matches.
	/// </summary>
	void UpdateBattleUser(byte tileIndex) {
		GuildBattleFieldTile uiTile  = generator_.GetTileByIndex(tileIndex);
		if(null != uiTile) {
			uiTile.RefreshBattleUser();
		}
        EventManager.SendEvent(GlobalEvents.UI_GUILD_BF_UPDATE_BATTLE_JOIN_USER, tileIndex);
	}

	/// <summary>
	/// Adds the user only if that team's list has no entry with the same usn, so repeated joins are
	/// ignored. A colour that is neither blue nor red adds nothing, but the refresh and log below
	/// still run.
	/// </summary>
	public void AddBattleMember(byte tile, byte team_color, GwBattleUserInfo user_info) {
		GwFieldTile findTile_	= this.storageTileData_.Find (arg => arg.tile_index == tile);
		if(null != findTile_) {
			if(team_color == (byte)GUILD_BF_TEAM.BLUE) {
				if (findTile_.battle_blue_list.Find(arg=>(arg.usn == user_info.usn)) == null) {
					findTile_.battle_blue_list.Add(user_info);
				}
			}
			else if(team_color == (byte)GUILD_BF_TEAM.RED) {
				if (findTile_.battle_red_list.Find(arg=>(arg.usn == user_info.usn)) == null) {
					findTile_.battle_red_list.Add(user_info);
				}
			}

			this.UpdateBattleUser(tile);

			GuildBattleFieldTileData metaData_ = GuildBattleFieldTileDataMgr.Instance.GetDataByIndex(tile);
			if(null != metaData_) {
				// The log flag is true when the joining user's colour matches our team.
				TManager<GuildBattleFieldManager>.Instance.AddLog(new GuildBFAddBattleMemberLog(team_color == (int)TManager<GuildBattleFieldManager>.Instance.MyTeam,
				                                                                                CommonUtil.UnEscapeUriString(user_info.nick),
				                                                                                metaData_.name,
				                                                                                (GUILD_BF_TEAM)findTile_.owner_team_color,
				                                                                                metaData_.type));
			}
		}
	}

	/// <summary>
	/// Any colour other than BLUE is removed from the red list; a usn not in the list changes
	/// nothing but still refreshes the UI.
	/// </summary>
	public void RemoveBattleMember(byte tile, byte team_color, ulong usn) {
		GwFieldTile findTile_	= this.storageTileData_.Find (arg => arg.tile_index == tile);
		if(null != findTile_) {

			if(team_color == (byte)GUILD_BF_TEAM.BLUE) {
				GwBattleUserInfo userInfo_	= findTile_.battle_blue_list.Find(arg=>(arg.usn == usn));
				if(null != userInfo_) {
					findTile_.battle_blue_list.Remove(userInfo_);
				}
			}
			else {
				GwBattleUserInfo userInfo_	= findTile_.battle_red_list.Find(arg=>(arg.usn == usn));
				if(null != userInfo_) {
					findTile_.battle_red_list.Remove(userInfo_);
				}
			}

			this.UpdateBattleUser(tile);
		}
	}

	public void UpdateDefenceHP(byte tileIndex, int unit_index, ulong hp, ulong max_hp) {
		GwFieldTile findTile_	= this.storageTileData_.Find (arg => arg.tile_index == tileIndex);
		if(null != findTile_) {
            // Indexes outside the deck list are ignored without any UI update.
            if (unit_index >= findTile_.deck_info.Count || unit_index < 0) { return; }

            findTile_.deck_info[unit_index].hp = hp;
            // A max_hp of zero means keep the current maximum and update hp only.
            if(0ul != max_hp)
			    findTile_.deck_info[unit_index].max_hp = max_hp;

			GuildBattleFieldTile uiTile  = generator_.GetTileByIndex(tileIndex);
			if(null != uiTile) {
				uiTile.UpdateHp();
			}

            EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_HP, unit_index, tileIndex);
		}
	}

	/// <summary>
	/// Stores both teams' accumulated damage on the record. When a hitter is given, that user's
	/// personal damage is also copied into the matching team list and a per-user event is sent.
	/// </summary>
	public void UpdateAccDamage(byte tileIndex, ulong blue_damage, ulong red_damage, GwBattleUserInfo hitter, GUILD_BF_TEAM hitter_team) {
		GwFieldTile findTile_	= this.storageTileData_.Find (arg => arg.tile_index == tileIndex);
		if(null == findTile_) { return; }

		findTile_.blue_damage = blue_damage;
		findTile_.red_damage = red_damage;

		GuildBattleFieldTile uiTile  = generator_.GetTileByIndex(tileIndex);
		if(null != uiTile) {
			uiTile.RefreshAccDamage();
		}

		if(null != hitter) {
			GwBattleUserInfo userInfo_ = null;
			if(hitter_team == GUILD_BF_TEAM.BLUE) {
				userInfo_	= findTile_.battle_blue_list.Find(arg=>(arg.usn == hitter.usn));
			}
			else {
				userInfo_	= findTile_.battle_red_list.Find(arg=>(arg.usn == hitter.usn));
			}
			
			if(null != userInfo_) {
				userInfo_.damage = hitter.damage;
			}

			EventManager.SendEvent(GlobalEvents.UI_GUILD_BF_UPDATE_BATTLE_JOIN_USER_DAMAGE, tileIndex, hitter.usn, hitter_team == this.MyTeam);
		}
	}

	/// <summary>
	/// Both teams' commands are always stored, but only a change in our team's command triggers the
	/// sound, the tile redraw and the events. The comparison is made before the stored values are
	/// overwritten.
	/// </summary>
	public void UpdateTileCommand(byte tile_index, byte blue_command_type, byte red_command_type) {
		GwFieldTile findTile_	= this.storageTileData_.Find (arg => arg.tile_index == tile_index);
		if(null == findTile_) { return; }

		bool isChangTeamCommand			= false;
		GUILD_BF_COMMAND newCommand		= GUILD_BF_COMMAND.NONE;
		if(GUILD_BF_TEAM.BLUE == MyTeam) {
			if(findTile_.blue_command_type != blue_command_type) {
				isChangTeamCommand		= true;
				newCommand				= (GUILD_BF_COMMAND)blue_command_type;
			}
		}
		else {
			if(findTile_.red_command_type != red_command_type) {
				isChangTeamCommand		= true;				
				newCommand				= (GUILD_BF_COMMAND)red_command_type;
			}
		}

		findTile_.blue_command_type		= blue_command_type;
		findTile_.red_command_type		= red_command_type;

		if (isChangTeamCommand) {
			AudioManager.PlaySFX("guild_ping");

			GuildBattleFieldTile fieldTile_ = generator_.GetTileByIndex(tile_index);   
			if(null != fieldTile_) {
				fieldTile_.UpdateCommand(BF_SELECT_TILE_MODE.COMMAND == SelectTileMode);

				EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_COMMAND, fieldTile_.Index);

                // Clearing a command (NONE) updates the tile but shows no notice.
                if(newCommand != GUILD_BF_COMMAND.NONE) {
                    EventManager.SendEvent(GlobalEvents.UI_GUILD_COMMAND_NOTICE, fieldTile_.Data.name, newCommand);
                }
			}
		}
	}
	
	public void ChangeBattleDeck(byte tileIndex) {		
		EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_CHANGE_BATTLE_DECK, tileIndex);
	}

	public void UpdateMyInfo(ref GwMyInfo gwMyInfo) {
		myInfo_ = gwMyInfo;
		EventManager.SendEvent (GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO, myInfo_);
	}

	/// <summary>
	/// BEHIVER updates behavior and recomputes its charge time; HP updates hp only; any other type
	/// copies hp, max_hp and placement fields and restarts the placement cooltime. The typed event
	/// below is sent in every case.
	/// </summary>
	public void UpdateMyInfoByType(ref GwMyInfo gwMyInfo, byte notify_type) {
		// type	: 0(action 타임), 1(HP 타임) : 2(발판업데이트(배틀타임)
		if (notify_type == (int)GUILD_BF_MYINFO_TYPE.BEHIVER) {
			myInfo_.behavior = gwMyInfo.behavior;
			UpdateBehaviorChargeTime ();
		} 
		else if (notify_type == (int)GUILD_BF_MYINFO_TYPE.HP) {
			myInfo_.hp = gwMyInfo.hp;
		} 
		else {
			myInfo_.hp						= gwMyInfo.hp;
			myInfo_.max_hp					= gwMyInfo.max_hp;
			myInfo_.placement_id			= gwMyInfo.placement_id;
			myInfo_.placement_cooltime		= gwMyInfo.placement_cooltime;

			this.placementCooltimeTimer_.Setup(gwMyInfo.placement_cooltime);

            EventManager.SendEvent (GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO, myInfo_);
		}

		EventManager.SendEvent (GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_TYPE, myInfo_, notify_type);
	}
    
	/// <summary>
	/// Works out the time to full HP, with hpPer as the missing percent. For example, hp 60 of 100
	/// gives 40. If the book duration covers 5 charge intervals, apply50Percent is 10. The time is
	/// then (40-10)·T + 10·0.5·T = 35·T, where T is BattleFieldHpChargeTime.
	/// </summary>
	void UpdateHpChargeTime() {
        // 회복시간 + 마법책 효과 
        int hpPer = 100-Mathf.RoundToInt((float)myInfo_.hp/(float)myInfo_.max_hp*100);
        int apply50Percent = 0;
        float sumTime = 0;
        MagicBookData mbData = TManager<MagicBookManager>.Instance.FindBookAbility(E_MB_ABILITY_TYPE.eMBA_DEF_HP_RECOVERY);
        if ( mbData != null ) {
            apply50Percent = (int)(mbData.duration / CommonData.BattleFieldHpChargeTime) * 2;
        }
        if (hpPer <= apply50Percent) { // 전부 50% 효과
            sumTime = (hpPer * 0.5f) * CommonData.BattleFieldHpChargeTime;
        } else {
            int remainPer = hpPer-apply50Percent;
            sumTime = remainPer * CommonData.BattleFieldHpChargeTime + (apply50Percent * 0.5f) * CommonData.BattleFieldHpChargeTime;
        }

        // Folds time passed since the coroutine's last tick into hpElpasedTime_ before the timer
        // is set again, so partial progress toward the next step is kept.
        this.hpTimer_.Elapse ();
        hpElpasedTime_  += (prevHpTime_ - this.hpTimer_.remainTime);
        this.hpTimer_.Setup ( (long)sumTime );
        if(myInfo_.hp < myInfo_.max_hp) {
			this.StopCoroutine ("ChargeTimeByHp");
			this.StartCoroutine ("ChargeTimeByHp");
        }
	}

	/// <summary>
	/// Every 0.3 seconds it measures how far the timer dropped and adds it to the elapsed time.
	/// Each whole charge interval adds max_hp·rate, doubled when the book ability is active, and
	/// the remainder carries over. It ends when the player is unplaced, the timer ends, or hp
	/// reaches max_hp.
	/// </summary>
	IEnumerator ChargeTimeByHp() {
        WaitForSeconds delay_ = new WaitForSeconds(0.3f);       
		while (true) {            
            if(CommonConst.InvalidTileIndex == TManager<GuildBattleFieldManager>.Instance.MyInfo.placement_id) {       
				break;
			}

			this.prevHpTime_ = this.hpTimer_.remainTime;
			this.hpTimer_.Elapse();			
			
			if(this.hpTimer_.IsTimeEnd ()) {
				myInfo_.hp		= myInfo_.max_hp;

				this.hpElpasedTime_	= 0.0f;
				prevHpTime_ 		= 0.0f;

				if(false == CommonUtil.IsInGame()) {
					EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_HP, myInfo_);
				}

				break;
			}

            this.hpElpasedTime_	+= (prevHpTime_ - this.hpTimer_.remainTime);
            if (this.hpElpasedTime_ >= CommonData.BattleFieldHpChargeTime) {
				// Whole intervals only: an elapsed time of 2.5 intervals adds 2 steps here and
				// keeps 0.5 intervals for later.
				float add_ = (int)(this.hpElpasedTime_/CommonData.BattleFieldHpChargeTime);
                if(TManager<MagicBookManager>.Instance.IsMagicBookAbility(true, E_MB_ABILITY_TYPE.eMBA_DEF_HP_RECOVERY)) {
                    add_ *= 2.0f;
                }

				myInfo_.hp			+= (ulong)((float)myInfo_.max_hp*CommonData.BattleFieldHpChargeRate*add_);
				this.hpElpasedTime_	= this.hpElpasedTime_ % CommonData.BattleFieldHpChargeTime;

				if(myInfo_.hp >= myInfo_.max_hp) {
					myInfo_.hp			= myInfo_.max_hp;
					this.hpElpasedTime_	= 0.0f;
					this.prevHpTime_	= 0.0f;
					break;
				}
			}

			if(false == CommonUtil.IsInGame()) {
				EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_HP, myInfo_);
			}

			yield return delay_;
		}
	}

	/// <summary>
	/// Time until the current slot fills, where remainActVal is the points missing from it. With 10
	/// points per slot and behavior 23, 23%10 is 3, so 7 are missing. An exact multiple counts as a
	/// whole slot missing, and book coverage halves the time for up to halfApplyCnt points.
	/// </summary>
	public void UpdateBehaviorChargeTime() {
        // 회복시간 + 마법책 효과 
        int sumMaxBehv = CommonConst.GUILD_BATTLE_BEHAVIOR_BY_PER_SLOT; 
        int remainActVal = sumMaxBehv-(myInfo_.behavior%sumMaxBehv);
        int halfApplyCnt = 0;
        float sumTime = 0;
        MagicBookData mbData = TManager<MagicBookManager>.Instance.FindBookAbility(E_MB_ABILITY_TYPE.eMBA_ATK_ACTIONRECOVERY);
        if ( mbData != null ) {
            halfApplyCnt = (int)(mbData.duration / CommonData.BattleFieldBehaviorChargeTime) * 2;
            if ( remainActVal <= halfApplyCnt ) { // 전부 50% 효과
                sumTime = (remainActVal * 0.5f) * CommonData.BattleFieldBehaviorChargeTime;
            } else {
                int remainCnt = remainActVal-halfApplyCnt;
                sumTime = remainCnt * CommonData.BattleFieldBehaviorChargeTime + (halfApplyCnt * 0.5f) * CommonData.BattleFieldBehaviorChargeTime;
            }
        } else { // 마법책 없을 경우
            sumTime = remainActVal * CommonData.BattleFieldBehaviorChargeTime;
        }

        // As with HP, progress since the last tick is kept in behaviorElpasedTime_ before the
        // timer is reset.
        this.behaviorTimer_.Elapse ();
		behaviorElpasedTime_ += (prevBehaviorTime_ - this.behaviorTimer_.remainTime);
        this.behaviorTimer_.Setup ( (long)sumTime );
		if(myInfo_.behavior < CommonConst.GUILD_BATTLE_FIELD_MAX_BEHAVIOR) {
			this.StopCoroutine ("ChargeTimeByBehavior");
			this.StartCoroutine ("ChargeTimeByBehavior");
		}
		else {
			EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_BEHAVIOR_SLOT, myInfo_.behavior);
		}
		
	}

	/// <summary>
	/// Ticks every 0.3 seconds. Each whole charge interval grants BattleFieldBehaviorChargePoint
	/// points, doubled with the book ability, and leftover time carries over. The loop stops when
	/// the timer ends or behavior reaches the cap.
	/// </summary>
	IEnumerator ChargeTimeByBehavior() {
        WaitForSeconds delay_ = new WaitForSeconds(0.3f);       
		while (true) {
			prevBehaviorTime_ = this.BehaviorTimer.remainTime;
			this.behaviorTimer_.Elapse();			
			
			if(this.behaviorTimer_.IsTimeEnd ()) {
				if(myInfo_.behavior >= CommonConst.GUILD_BATTLE_FIELD_MAX_BEHAVIOR) {
					myInfo_.behavior = CommonConst.GUILD_BATTLE_FIELD_MAX_BEHAVIOR;
				}
				
				behaviorElpasedTime_ = 0.0f;
				prevBehaviorTime_	 = 0.0f;

				if(false == CommonUtil.IsInGame()) {
					EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_BEHAVIOR, myInfo_);
				}
				break;
			}

			behaviorElpasedTime_	+= (prevBehaviorTime_ - this.BehaviorTimer.remainTime);
			if(behaviorElpasedTime_ >= CommonData.BattleFieldBehaviorChargeTime) {
				int add_ = (int)(behaviorElpasedTime_/CommonData.BattleFieldBehaviorChargeTime);
				add_ *= CommonData.BattleFieldBehaviorChargePoint;
                // The sum is cast to byte before it is added, and values at or above the cap are
                // clamped just below.
                myInfo_.behavior	+= (byte)(TManager<MagicBookManager>.Instance.IsMagicBookAbility(true, E_MB_ABILITY_TYPE.eMBA_ATK_ACTIONRECOVERY) ? add_ * 2.0f : add_);
				behaviorElpasedTime_= behaviorElpasedTime_ % CommonData.BattleFieldBehaviorChargeTime;
                if (AbstractPopupUI<GuildBattleFieldTilePopup>.IsShow()) {
                    EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_TILE_POPUP_REFRESH);
                }

				if(myInfo_.behavior >= CommonConst.GUILD_BATTLE_FIELD_MAX_BEHAVIOR) {
					myInfo_.behavior		= CommonConst.GUILD_BATTLE_FIELD_MAX_BEHAVIOR;
					behaviorElpasedTime_	= 0.0f;
					prevBehaviorTime_ 		= 0.0f;
					EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_BEHAVIOR_SLOT, myInfo_.behavior);
					break;
				}
			}
			
			if(false == CommonUtil.IsInGame()) {
				EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_UPDATE_MYINFO_BEHAVIOR, myInfo_);
			}
	
            yield return delay_;
		}
	}

	/// <summary>
	/// Sends UI events only outside a game, but the entry is stored either way.
	/// </summary>
	public void AddLog(GuildBFLog log) {
		bool isEmpty = false;
		// At the cap the oldest entry is removed before the new one is appended, so the count stays
		// at MAXLOGCOUNT; isEmpty tells the UI an entry was dropped.
		if (this.logList_.Count >= MAXLOGCOUNT) {
			this.logList_.RemoveAt (0);
			isEmpty = true;
		}

		this.logList_.Add(log);

		if(false == CommonUtil.IsInGame()) {
			EventManager.SendEvent(GlobalEvents.UI_GUILD_NOTICE, log.ToString());
			EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_ADD_LOG, log, isEmpty, (MAXLOGCOUNT-1));
		}
	}

	/// <summary>
	/// Returns the stored record for the tile index, or null if none matches.
	/// </summary>
	public GwFieldTile GetMemberCountInFieldTile(short a_tileIndex) {
		GwFieldTile findTile_	= this.storageTileData_.Find (arg => arg.tile_index == a_tileIndex);
		return findTile_;
	}
   
}
