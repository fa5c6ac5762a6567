/*
 * Applies the server's game-start response to client state and then enters the right scene for the
 * current game mode. The rest of the file holds reward and currency helpers that write
 * server-reported quantities into FriendManager.instance.myData, and small UI helpers that pick
 * sprite names, size reward icons, load character background textures and clear child objects.
 * onSuccessGameStart first reads every JSON field into locals or shared singletons, and only then
 * starts timers, buffs and scene changes, so later steps see the fully parsed response.
 * SetRewardItem and SetMoneys set absolute counts taken from the server rather than adding to
 * them.
 */
using System;
using System.Collections.Generic;
using Monster;
using UnityEngine;
using LitJson;
using System.Text;
using System.Security.Cryptography;
using Network;
using Network.UserData;
using Network.Login;
using Network.Enchant;
using ObscuredTypes;

public partial class CommonUtil
{
	/// <summary>
	/// Handles a successful game-start reply. A single flat JsonReader pass visits every token, so
	/// a matching property name is taken at any nesting depth unless a branch below reads that
	/// nested object itself. Values that need each other, like times, buff ids and stage id, are
	/// held in locals until the pass ends.
	/// </summary>
	public static void onSuccessGameStart( string result ) {
		long now = 0;
		// -1 marks "not present in the response"; the life charge timer is only set up when the
		// server sent a value of 0 or more.
		long lifechargeMsec = -1;
		// Pickup times feed the timer of the friend whose usn comes from "friend_usn"; they are
		// ignored when that usn stays 0.
		long pickup_dt = 0;
		long pickup_reset_dt = 0;
		long pickup_usn = 0;

		#region Guild
		long guildBuffId = 0;
		long guildBuffStartTime = 0;
		long guildBuffEndTime = 0;

		// Member-buff fields come from the nested "guild_member_buff" object, not from top-level
		// properties.
		long guildMemberBuffId = 0;
		long guildMemberBuffStartTime = 0;
		long guildMemberBuffEndTime = 0;
		float guildMemberBuffOption = 0;
		#endregion

		// Same -1 sentinel as lifechargeMsec, for the basement charge timer.
		long basementChargeMsec = -1;
		
		// -1 means the response had no "used_life"; 0 turns on freepass below, and the value is
		// also passed to auto-replay for normal stages.
		int lifeUsed = -1;

		// 0 means no stage id was sent, which leaves SharedData.stageIndex unchanged.
		int stage_id = 0;

		// login.shared.items 를 통해 읽은 경우
		JsonReader reader = new JsonReader(result);
		while( reader.Read() )
		{
			if( JsonUtil.IsPropertyName( reader, "gamekey" ) )
				SharedData.gameKey = JsonUtil.GetValue( reader );

			else if( JsonUtil.IsPropertyName( reader, "life" ) )
				FriendManager.instance.myData.life = JsonUtil.GetValueInt( reader );

			else if( JsonUtil.IsPropertyName( reader, "cash" ) )
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt( reader );

			else if( JsonUtil.IsPropertyName( reader, "coin" ) )
				FriendManager.instance.myData.coin = JsonUtil.GetValueInt( reader );

			else if( JsonUtil.IsPropertyName( reader, "friendship_pnt" ) )
				FriendManager.instance.myData.friendship = JsonUtil.GetValueInt( reader );
			else if( JsonUtil.IsPropertyName( reader, "now" ) )
				now = JsonUtil.GetValueLong( reader );

			else if( JsonUtil.IsPropertyName( reader, "lifecharge" ) )
				lifechargeMsec = JsonUtil.GetValueLong( reader );

			else if( JsonUtil.IsPropertyName( reader, "friend_usn" ) )
				pickup_usn = JsonUtil.GetValueLong( reader );

			else if( JsonUtil.IsPropertyName( reader, "pickup_dt" ) )
				pickup_dt = JsonUtil.GetValueLong( reader );

			else if( JsonUtil.IsPropertyName( reader, "pickup_reset_dt" ) )
				pickup_reset_dt = JsonUtil.GetValueLong( reader );

			else if( JsonUtil.IsPropertyName( reader, "event_coin" ) )
			{
				// Daily stages give no event coin, so the server value is replaced with 0 right
				// after it is stored.
				SharedData.event_coin = JsonUtil.GetValueInt( reader );

				if( SharedData.IsDailyStage() )
					SharedData.event_coin = 0;
			}

			else if( JsonUtil.IsPropertyName( reader, "event_exp" ) )
				SharedData.event_exp = JsonUtil.GetValueInt( reader );

			else if(JsonUtil.IsPropertyName(reader, "mission_list"))
				MissionManager.UpdateMissionList(reader, true);

			else if( JsonUtil.IsPropertyName( reader, "continue_cash" ) )
				CommonData.continueCash = JsonUtil.GetValueInt( reader );

			else if( JsonUtil.IsPropertyName( reader, "exp_per_mon" ) )
				SharedData.exp_per_mon = JsonUtil.GetValueInt( reader );

			else if( JsonUtil.IsPropertyName( reader, "gold_per_mon" ) )
				SharedData.gold_per_mon = JsonUtil.GetValueInt( reader );

			else if( JsonUtil.IsPropertyName( reader, "friend" ) )
				SetFriendCharacterData( reader );

			#region Guild
			else if( JsonUtil.IsPropertyName( reader, "story_ani_scene_enabled" ) )
				SharedData.story_ani_scene_enabled = JsonUtil.GetValueBoolean( reader );

			else if( JsonUtil.IsPropertyName( reader, "mileage" ) )
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt( reader );
			}
			#endregion
			else if( JsonUtil.IsPropertyName( reader, "basement_life" ) )
				FriendManager.instance.myData.basement_life = JsonUtil.GetValueInt( reader );
			
			else if( JsonUtil.IsPropertyName( reader, "basement_charge_dt" ) )
				basementChargeMsec = JsonUtil.GetValueInt( reader );
			
			else if( JsonUtil.IsPropertyName( reader, "basement_last_played_dungeon_id" ) )
				FriendManager.instance.myData.basement_last_played_dungeon_id = JsonUtil.GetValueInt( reader );

			#region Guild
			else if( JsonUtil.IsPropertyName( reader, "gid" ) ) {
				// The guild data is reset only when the incoming gid differs from the cached one,
				// so a repeat start in the same guild keeps its loaded data.
				int gid = JsonUtil.GetValueInt( reader );

				if (gid != FriendManager.instance.myData.guildData.gid) {
					GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.ResetGuildData(gid);
				}
			}
			else if( JsonUtil.IsPropertyName( reader, "monster_grade" ) )
				FriendManager.instance.myData.guildData.monster.grade = JsonUtil.GetValueInt( reader );
			
			else if( JsonUtil.IsPropertyName( reader, "laboratory_level" ) )
				FriendManager.instance.myData.guildData.laboratory_level = JsonUtil.GetValueInt( reader );
			
			else if( JsonUtil.IsPropertyName( reader, "laboratory_skills" ) )
				FriendManager.instance.ParseGuildLabSkillList( reader );			
			#endregion
			
			else if( JsonUtil.IsPropertyName( reader, "used_life" ) )
				lifeUsed = JsonUtil.GetValueInt( reader );


			#region Guild Buff
			else if( JsonUtil.IsPropertyName( reader, "guild_buff_id" ) )
				guildBuffId = JsonUtil.GetValueInt( reader );

			else if( JsonUtil.IsPropertyName( reader, "guild_buff_start_time" ) )
				guildBuffStartTime = JsonUtil.GetValueLong( reader );

			else if( JsonUtil.IsPropertyName( reader, "guild_buff_end_time" ) )
				guildBuffEndTime = JsonUtil.GetValueLong( reader );

			else if(JsonUtil.IsPropertyName(reader, "guild_member_buff"))
			{
				// Reads the nested buff object until its closing token, so its keys are not
				// matched by the outer loop. A non-numeric buffOption leaves the option at 0
				// through TryParse; the invariant culture keeps "1.5" from being read under a
				// comma-decimal locale.
				while (reader.Read())
				{
					if (JsonUtil.IsObjectEndToken(reader))
						break;

					if(JsonUtil.IsPropertyToken(reader))
					{
						if(JsonUtil.IsPropertyName(reader, "buffID"))
							guildMemberBuffId = JsonUtil.GetValueInt(reader);
						else if(JsonUtil.IsPropertyName(reader, "startTime"))
							guildMemberBuffStartTime = JsonUtil.GetValueLong(reader);
						else if(JsonUtil.IsPropertyName(reader, "endTime"))
							guildMemberBuffEndTime = JsonUtil.GetValueLong(reader);
						else if(JsonUtil.IsPropertyName(reader, "buffOption"))
							float.TryParse(JsonUtil.GetValue(reader), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out guildMemberBuffOption);
					}
				}
			}
			#endregion
			#region Guild Raid Coin Status
			else if (JsonUtil.IsPropertyName(reader, "guildRaidCoinStatus"))
			{
				// Stops on a null value as well as on the end of the object, so a
				// "guildRaidCoinStatus": null reply leaves the cached coin status untouched.
				while (reader.Read ()) 
				{
					if (JsonUtil.IsValueNull(reader))
						break;

					if (JsonUtil.IsObjectEndToken(reader))
						break;

					if (JsonUtil.IsPropertyToken(reader)) 
					{
						if(JsonUtil.IsPropertyName(reader, "play_count"))
						{
							GuildRaidDataManager.instance.coinStatus.play_count = JsonUtil.GetValueInt(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "use_charge_count"))
						{
							GuildRaidDataManager.instance.coinStatus.use_charge_count = JsonUtil.GetValueInt(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "total_charge_count"))
						{
							GuildRaidDataManager.instance.coinStatus.total_charge_count = JsonUtil.GetValueInt(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "chargeLimit"))
						{
							GuildRaidDataManager.instance.coinStatus.chargeLimit = JsonUtil.GetValueInt(reader);
						}
						else if(JsonUtil.IsPropertyName(reader, "useCoin"))
						{
							GuildRaidDataManager.instance.coinStatus.useCoin = JsonUtil.GetValueInt(reader);
						}
					}
				}
			}
			#endregion
			else if( JsonUtil.IsPropertyName( reader, "stage_id" ) )
				stage_id = JsonUtil.GetValueInt( reader );
		}
		// Every value is parsed by this point; everything below uses the locals collected above.
		reader.Close();

		// A buff id of 0 means none. Ids missing from GuildBuffDataManager are skipped without an
		// error.
		if(guildBuffId > 0)
		{
			GuildBuffData gbd = GuildBuffDataManager.Instance.GetData((int)guildBuffId);
			if(gbd != null)
			{
				// The guild buff uses the response's "now" as its start and passes 0 as the option
				// value.
				GuildBuffManager.Instance.Add((int)guildBuffId, gbd.buff_group, gbd.buff_sub_group, 0, now, guildBuffEndTime, gbd.shop_sn);
			}
		}
		
		if(guildMemberBuffId > 0)
		{
			GuildBuffData gbd = GuildBuffDataManager.Instance.GetData((int)guildMemberBuffId);

			if(gbd != null)
			{
				// Unlike the guild buff above, the member buff takes its start from myData.now
				// rather than the response's "now", and carries the parsed option value.
				GuildBuffManager.Instance.Add((int)guildMemberBuffId, gbd.buff_group, gbd.buff_sub_group, guildMemberBuffOption, FriendManager.instance.myData.now, guildMemberBuffEndTime, gbd.shop_sn);
			}
		}


		// The server sends milliseconds left until the next charge; combined with "now" this gives
		// the timer its end point.
		if(lifechargeMsec >= 0)
		{
			#region life
			TimerManager.instance.SetupLifeChargeTimer(now, lifechargeMsec);
			#endregion
		}

		if(basementChargeMsec >= 0)
		{
			#region basementlife
			TimerManager.instance.basementChargeData.Setup(now, basementChargeMsec);
			#endregion
		}

		// setup pickup friend timer
		if( pickup_usn != 0 )
		{
			// The pickup friend may be missing from the local friend list; its timer is then
			// skipped, but the pickup usn is still recorded.
			UserData pickupUserData = FriendManager.instance.FindUserData(pickup_usn);

            if (pickupUserData != null)
				pickupUserData.pickup_timer.Setup( pickup_dt, pickup_reset_dt );

			FriendManager.pickupFriendUSN = pickup_usn;
		}

		// Captured before stage_id overwrites it, so auto-replay and curDungeonStageIndex below
		// get the stage index held before this response.
		int curStageIndex = SharedData.stageIndex;

		if( stage_id != 0 )
		{
			// The server stage id sets both the current and the borderline stage index.
			SharedData.stageIndex = stage_id;
			SharedData.borderlineStageIndex = stage_id;
		}

		// Buff flags are worked out after the timers above are set up, so each reflects this
		// response's state.
		SharedData.exp_boosted = !TimerManager.instance.expBoosterData.IsTimeEnd();
		SharedData.exp50_boosted = !TimerManager.instance.exp50_BoosterData.IsTimeEnd();
		// Freepass is on while its timer runs, or when the server reports 0 lives used for this
		// start.
		SharedData.freepass = !TimerManager.instance.freepass.IsTimeEnd() || 0 == lifeUsed;
		SharedData.minaBuff = !TimerManager.instance.minaBuff.IsTimeEnd();
		SharedData.goldBuff = GuildBuffManager.Instance.IsCheckRemain(GUILD_BUFF_SUB_GROUP.GOLD);

		// Auto-enchant needs all three: a stage that allows it, IsApplyAutoEnchant, and the
		// player's own toggle.
		SharedData.autoEnchant = SharedData.IsAutoEnchantStage() && IsApplyAutoEnchant()
			&& FriendManager.instance.myData.autoEnchantData.On
			;


		// Crack modes count no dungeon play. Other world-dungeon stages add one to the play count
		// and keep the pre-response stage index.
		if(SharedData.GetGameMode() == GameMode.Crack || SharedData.GetGameMode() == GameMode.GoldCrack)
		{}
		else if(SharedData.IsWorldDungeonStage())
		{
			FriendManager.instance.stagePlayCount ++;
			SharedData.curDungeonStageIndex = curStageIndex;
		}

		// The event play count goes up unless GetEventDungeonFailNoCount returns true.
		if(!GetEventDungeonFailNoCount())
		{
			FriendManager.instance.myData.event_play_cnt++;
		}


		// These modes always load sceneBase_pve. From the lobby a new auto-replay session is
		// built; in battle the existing one continues.
		if( SharedData.GetGameMode() == GameMode.UnderTemple || SharedData.GetGameMode() == GameMode.EventDescent || SharedData.GetGameMode() == GameMode.LiPin || SharedData.GetGameMode() == GameMode.Chaos)
		{
			// The lobby path clears any old auto-replay state first, so a session only exists when
			// the item is owned and a setting with a non-zero limit is present.
			if( IsInLobby() )
			{
				SharedData.autoReplayStatus = null;
				if( SharedData.CheckItemInfo( ONESHOT_ITEM_TYPE.AUTO_REPLAY ) && SharedData.autoReplaySetting != null && SharedData.autoReplaySetting.limitCount != 0 )
				{
					SharedData.autoReplayStatus = new AutoReplayStatus( SharedData.autoReplaySetting );
					// -1 is passed instead of lifeUsed for these modes, while the lobby and battle
					// branches for other modes below pass lifeUsed.
					SharedData.autoReplayStatus.StartGame( curStageIndex, -1 );
				}
				Monster.SceneManager.ChangeScene( "sceneBase_pve" );
			}
			else
			{
				if( SharedData.autoReplayStatus != null )
					SharedData.autoReplayStatus.StartGame( curStageIndex, -1 );

				Monster.SceneManager.ChangeScene( "sceneBase_pve" );
			}
		}
		else if(SharedData.GetGameMode() == GameMode.BossRaid || SharedData.GetGameMode() == GameMode.AWRaid)
		{
			// Raid modes go straight to the pve scene with no auto-replay handling.
			Monster.SceneManager.ChangeScene( "sceneBase_pve" );
		}
		else if(SharedData.GetGameMode() == GameMode.CHANCELAND)
		{
			// 리스토어할때는 로비에서 불러와도 배틀에서 불러온 것처럼 처리한다.
			if(WorldRegionDataManager.instance.GetChanceLandBattleKind(SharedData.stageIndex) == CHANCELAND_KIND_OF_BATTLE.UNDERTEMPLE)
			{
				// The chance-land battle kind for the new stage index decides the scene, whether
				// the call came from the lobby or from battle.
				Monster.SceneManager.ChangeScene( "sceneBase_pve" );
			}
			else
			{
				Monster.SceneManager.ChangeScene( "sceneBase" );
			}
		}
		else if( IsInLobby() )
		{
			// For the remaining modes, the lobby path rebuilds auto-replay the same way as above
			// but records lifeUsed, then loads sceneBase.
			SharedData.autoReplayStatus = null;
			if( SharedData.CheckItemInfo( ONESHOT_ITEM_TYPE.AUTO_REPLAY ) && SharedData.autoReplaySetting != null && SharedData.autoReplaySetting.limitCount != 0 )
			{
				SharedData.autoReplayStatus = new AutoReplayStatus( SharedData.autoReplaySetting );
				SharedData.autoReplayStatus.StartGame( curStageIndex, lifeUsed );
			}
			Monster.SceneManager.ChangeScene( "sceneBase" );
		}
		else
		{
			// Outside the lobby, the scene is not reloaded: shared state is reset and the level
			// restarts in place, after auto-replay has recorded this start.
			if( SharedData.autoReplayStatus != null )
				SharedData.autoReplayStatus.StartGame( curStageIndex, lifeUsed );

			// Reset runs before Restart so the restarted level begins from cleared shared data.
			SharedData.Reset();
			LevelManager.instance.Restart();
		}

		// Runs on every path, after the scene change or restart has been requested.
		CyraVan.GameStart();
	}

	/// <summary>
	/// Fills the shared FriendCharacterData from the "friend" value and stops at the first
	/// array-end token. The object is cleared first and its equipment serials are zeroed, so only
	/// item ids from the reply describe the friend's gear.
	/// </summary>
	public static void SetFriendCharacterData(JsonReader reader)
	{
		FriendManager.instance.FriendCharacterData.Clear();

		CharacterData character = FriendManager.instance.FriendCharacterData;

		// The friend character gets the fixed CommonConst.FriendCsn, which keeps it apart from the
		// player's own characters' csn values.
		character.csn = CommonConst.FriendCsn;
		character.weapon_isn = 0;
		character.armor_isn = 0;
		character.ring_isn = 0;
		character.necklace_isn = 0;

		if (character != null)
		{
			// Properties not listed are skipped; fields the reply leaves out keep the values set
			// by Clear and by the lines above.
			while (reader.Read())
			{
				if (JsonUtil.IsArrayEndToken(reader))
					break;

				if( JsonUtil.IsPropertyToken( reader ) )
				{
					if (JsonUtil.IsPropertyName(reader, "ctype"))
						character.character = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "costume_id"))
						character.skinIdx = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "costume_grade"))
						character.skin_grade = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "lv"))
						character.level = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "max_lv"))
						character.maxLevel = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
						character.enchant_lv = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "weapon_item_id"))
						character.weapon_item_id = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "armor_item_id"))
						character.armor_item_id = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "ring_item_id"))
						character.ring_item_id = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "necklace_item_id"))
						character.necklace_item_id = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "orb_item_id"))
						character.orb_item_id = JsonUtil.GetValueInt(reader);
					else if (JsonUtil.IsPropertyName(reader, "skill_order"))
						character.skillChange = JsonUtil.GetValue(reader);
				}
			}
		}
	}

	/// <summary>
	/// Writes an absolute server quantity into the matching currency field. msg_value is used only
	/// for enchant materials, where it picks the material. Types not listed are ignored.
	/// </summary>
	public static void SetMoneys(REWARD_TYPE rewardType, int msg_value, int cur_qty)
	{
		if(rewardType == REWARD_TYPE.COIN)
		{
			FriendManager.instance.myData.coin = cur_qty;
		}
		else if( rewardType == REWARD_TYPE.CASH )
		{
			FriendManager.instance.myData.cash = cur_qty;
		}
		else if( rewardType == REWARD_TYPE.KEY)
		{
			FriendManager.instance.myData.life = cur_qty;
		}
		else if(rewardType == REWARD_TYPE.FRIENDPOINT)
		{
			FriendManager.instance.myData.friendship = cur_qty;
		}
		else if(rewardType == REWARD_TYPE.RUBY)
		{
			FriendManager.instance.myData.ruby = cur_qty;
		}
		else if(rewardType == REWARD_TYPE.GUILD_RUBY)
		{
			// 길드 루비는 myData가 아닌 길드 데이터에 담겨있으므로, 월드맵 갔다올때처럼 홈에 있는
			// 길드 데이터가 날아갈시 필터링 처리를 해줘야함
			if(FriendManager.instance.myData.guildData != null)
			{
				// Guild ruby is only written while guild data exists, since it lives on the guild
				// object rather than on myData.
				FriendManager.instance.myData.guildData.guild_ruby = cur_qty;
			}
		}
		else if (REWARD_TYPE.ENCHANT_MATERIAL == rewardType)
		{
			FriendManager.instance.myData.SetMaterialList(msg_value, cur_qty);
		}
	}

	/// <summary>
	/// Reads back what SetMoneys writes. Unlisted types, and guild ruby without guild data, return
	/// 0.
	/// </summary>
	public static int GetMoneys(REWARD_TYPE rewardType, int msg_value)
	{
		int curQTY = 0;

		if(rewardType == REWARD_TYPE.COIN)
		{
			curQTY = FriendManager.instance.myData.coin;
		}
		else if(rewardType == REWARD_TYPE.CASH)
		{
			curQTY = FriendManager.instance.myData.cash;
		}
		else if(rewardType == REWARD_TYPE.KEY)
		{
			curQTY = FriendManager.instance.myData.life;
		}
		else if(rewardType == REWARD_TYPE.FRIENDPOINT)
		{
			curQTY = FriendManager.instance.myData.friendship;
		}
		else if(rewardType == REWARD_TYPE.RUBY)
		{
			curQTY = FriendManager.instance.myData.ruby;
		}
		else if(rewardType == REWARD_TYPE.GUILD_RUBY)
		{
			// 길드 루비는 myData가 아닌 길드 데이터에 담겨있으므로, 월드맵 갔다올때처럼 홈에 있는
			// 길드 데이터가 날아갈시 필터링 처리를 해줘야함
			if(FriendManager.instance.myData.guildData != null)
			{
				curQTY = FriendManager.instance.myData.guildData.guild_ruby;
			}
		}
		else if(rewardType == REWARD_TYPE.ENCHANT_MATERIAL)
		{
			curQTY = FriendManager.instance.myData.GetMaterialQty(msg_value);
		}
		return curQTY;
	}

	/// <summary>
	/// Fixed icon names cover the main currencies; any other type goes to GetRewardSpriteName with
	/// msg_value.
	/// </summary>
	public static string GetMoneysSpriteName(REWARD_TYPE rewardType, int msg_value)
	{
		string spriteName = string.Empty;

		if(rewardType == REWARD_TYPE.COIN)
		{
			spriteName = "ico_gold";
		}
		else if(rewardType == REWARD_TYPE.CASH)
		{
			spriteName = "ico_Crystal";
		}
		else if(rewardType == REWARD_TYPE.KEY)
		{
			spriteName = "ico_key";
		}
		else if(rewardType == REWARD_TYPE.FRIENDPOINT)
		{
			spriteName = "ico_heart";
		}
		else if(rewardType == REWARD_TYPE.RUBY)
		{
			spriteName = "ico_send_ruby";
		}
		else if(rewardType == REWARD_TYPE.GUILD_RUBY)
		{
			spriteName = "ico_send_ruby2";
		}
		else
		{
			spriteName = GetRewardSpriteName(rewardType, msg_value);
		}

		return spriteName;
	}

	/// <summary>
	/// Makes the sprite pixel-perfect and then scales it down, keeping its aspect ratio, until its
	/// height is baseSize. For example 40x80 native with baseSize 60 becomes round(40*0.75)=30 by
	/// 60. Sprites already at or below baseSize keep their native size.
	/// </summary>
	public static void SetRewardSpriteSize(ref UISprite spr, int baseSize)
	{
		if(null != spr)
		{
			spr.MakePixelPerfect();
			int curWidth = spr.width;
			int curHeigth = spr.height;
			if(baseSize < curHeigth)
			{
				// The float cast avoids integer division, which would make the ratio 0 whenever
				// baseSize is smaller than the height.
				curWidth = Mathf.RoundToInt(curWidth * (baseSize / (float)curHeigth));
				curHeigth = baseSize;

				spr.width = curWidth;
				spr.height = curHeigth;
			}
		}
		else
		{
			Debug.LogError("spr has null.");
		}
	}
	
	/// <summary>
	/// Applies one reward from the server to local data. Currencies and counters are set to
	/// drop.cur_qty, the total after the reward, not incremented. Characters, equipment, soul
	/// stones and pets are added as new entries.
	/// </summary>
	public static void SetRewardItem(DropItemInfo drop)
	{
		
		// Null drops and negative totals are logged and ignored, so nothing is changed.
		if(null == drop)
		{
			Debug.LogError("drop has null.");
			return;
		}
		
		if(drop.cur_qty < 0)
		{
			Debug.LogError("cur_qty has " + drop.cur_qty);
			return;
		}
		// A mailbox reward bumps the unread-message state. The currency and summon branches below
		// require message_box to be false, so mailed currency is not written here.
		if(drop.message_box)
		{
			FriendManager.instance.SetUnreadMessage(1);
		}
		// Ensures the serial loops for characters and equipment run zero times instead of failing
		// when no serial list was sent.
		if (drop.sn_array == null)
			drop.sn_array = new List<long>();

		if(drop.rewardType == REWARD_TYPE.COIN && drop.message_box == false)
		{
			FriendManager.instance.myData.coin = drop.cur_qty;
		}
		else if(drop.rewardType == REWARD_TYPE.CASH && drop.message_box == false)
		{
			FriendManager.instance.myData.cash = drop.cur_qty;
		}
		else if(drop.rewardType == REWARD_TYPE.KEY && drop.message_box == false)
		{
			FriendManager.instance.myData.life = drop.cur_qty;
		}
		else if(drop.rewardType == REWARD_TYPE.FRIENDPOINT && drop.message_box == false)
		{
			FriendManager.instance.myData.friendship = drop.cur_qty;
		}
		else if(drop.rewardType == REWARD_TYPE.RAID_POINT && drop.message_box == false)
		{
			FriendManager.instance.myData.raid_point = drop.cur_qty;
		}
		else if( drop.rewardType == REWARD_TYPE.SUMMON_CHARACTER && drop.message_box == false)
		{
			// The stored summon count uses the total cur_qty, while the event call reports qty,
			// the amount just received.
			FriendManager.instance.AddCharacterSummons(drop.msg_value,drop.cur_qty,false);
			CyraVan.GetCharSummons(drop.msg_value,drop.qty);
		}
        else if (drop.rewardType == REWARD_TYPE.SUMMON_EQUIPMENT && drop.message_box == false)
        {
			FriendManager.instance.AddEquipmentSummons (drop.msg_value, drop.cur_qty, false);
            CyraVan.GetItemSummons(drop.msg_value, drop.qty);
        }
        else if (drop.rewardType == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM && drop.message_box == false)
        {
            FriendManager.instance.AddExclusiveItemSummons(drop.msg_value, drop.cur_qty, false);
            CyraVan.GetExclusiveItemSummons(drop.msg_value, drop.qty);
        }
		else if (drop.rewardType == REWARD_TYPE.ENCHANT_MATERIAL && drop.message_box == false)
		{
			// The old stack count is read before SetMaterialList replaces it, so the event gets
			// both before and after values; a material not yet owned counts as 0 before.
			int beforeQty = 0;
			var pre = FriendManager.instance.myData.MaterialList.Find(x => x.ItemID == drop.msg_value);
			if (null != pre)
			{
				beforeQty = pre.StackCnt;
			}
			FriendManager.instance.myData.SetMaterialList(drop.msg_value, drop.cur_qty);
			CyraVan.GetEnchantMaterial(drop.msg_value, beforeQty, drop.cur_qty);
        }
		else if( drop.rewardType == REWARD_TYPE.CHARACTER )
		{
			// One character entry is created per serial in sn_array, all of the type in msg_value,
			// each flagged new with 0 exp.
			int cType = drop.msg_value;
			for (int i = 0; i<drop.sn_array.Count; i++) {
				CharacterData newData = new CharacterData ();
				newData.csn = drop.sn_array[i];
				newData.character = cType;
				newData.exp = 0;
				newData.isNew = true;
				FriendManager.instance.AddMyCharacter (newData);
				CyraVan.GetChar (drop.sn_array[i], cType);
			}
			// Marks the type as new in the character history only when the server flags it.
			if (drop.new_char_hist) {
				CharacterDataManager.SetHistoryNew (cType);
			}
		}
		else if( drop.rewardType == REWARD_TYPE.EQUIPMENT )
		{
			// An equipment serial is added only when a matching RewardSubDataEquipment (same isn)
			// is found, which supplies its new and lock flags. Without sub data nothing is added.
			for (int i = 0; i < drop.sn_array.Count; i++)
			{
				if (null != drop.sub_data_array)
				{
					for (int j = 0; j < drop.sub_data_array.Count; j++)
					{
						RewardSubDataEquipment subRewardData = drop.sub_data_array[j] as RewardSubDataEquipment;
						if (null != subRewardData && drop.sn_array[i] == subRewardData.isn)
						{
							FriendManager.instance.AddInventory (drop.sn_array[i], drop.msg_value, subRewardData.isNewItem, subRewardData.isLock);
						}
						CyraVan.GetItem(drop.sn_array[i], drop.msg_value);
					}
				}
			}
		}
		else if(drop.rewardType == REWARD_TYPE.SOUL_STONE)
		{
			// drop.sub_data_array 안에 ss 인벤토리 정보들이 리스트로 들려온다.
			if( null != drop.sub_data_array )
			{
				// Soul stones come only through sub_data_array; sn_array is not used for them.
				for( int i = 0; i < drop.sub_data_array.Count; i++ )
				{
					// 재료석은 따로 구분해서 보내진다.
					RewardSubDataSoulStone addedSSTemp = drop.sub_data_array[i] as RewardSubDataSoulStone;
					// Entries of another sub-data type, or with serial 0, are skipped.
					if( null != addedSSTemp && 0 != addedSSTemp.ssn )
					{
						SoulStoneItem addedSoulStone = new SoulStoneItem();
						addedSoulStone.Set( addedSSTemp );
						addedSoulStone.isLock = addedSSTemp.isLock;

						FriendManager.instance.AddSoulStone( addedSoulStone );
					}
				}
			}
		}
		else if( drop.rewardType == REWARD_TYPE.PET )
		{
			// 펫도 마찬가지로 sub_data_array를 통해서 받는다.
			if( null != drop.sub_data_array )
			{
				for (int i = 0; i < drop.sub_data_array.Count; i++)
                {
					RewardSubDataPet addedPetTemp = drop.sub_data_array[i] as RewardSubDataPet;
					// Pets follow the same rule: wrong type or pet_no 0 is skipped.
					if( null != addedPetTemp && 0 != addedPetTemp.pet_no )
                    {
						PetData newData = new PetData();
						newData.Set( addedPetTemp );

						// The character history is marked before the pet is added, using the pet's
						// character type.
						if (newData.isNew)
						{
							CharacterDataManager.SetHistoryNew (newData.character);
						}

						FriendManager.instance.AddMyPet( newData );
                    }
                }
			}
            
		}
		else if(REWARD_TYPE.EXPUP_HIGH == drop.rewardType || REWARD_TYPE.EXPUP_MIDDLE == drop.rewardType || REWARD_TYPE.EXPUP_LOW == drop.rewardType)
		{
			// The three exp-up item tiers share one setter, which takes the type and the new
			// total.
			SetExpUpCountWithRewardType(drop.rewardType, drop.cur_qty);
		}
		else if(REWARD_TYPE.ANNIVERSARY_COIN == drop.rewardType)
		{
			FriendManager.instance.myData.anniversary_coin = drop.cur_qty;
		}
	}

	#region 캐릭터 돌파
	/// <summary>
	/// Returns the max level the character would have after one more limit break. data is only
	/// read, not changed.
	/// </summary>
	public static int GetNextMaxLevelByBreakLimit(ref CharacterData data)
	{
		return data.maxLevel + CommonConst.BreakLimitLevelStep;
	}
	#endregion

	/// <summary>
	/// Builds a char array from the reward type's numeric value by splitting its decimal text on a
	/// separator digit and keeping the first piece. For example a value of 1203 split on "0" gives
	/// "12", so ['1','2']. The separator is "4" for NEWBIE_CHARACTER_GACHA6, "1" for the accessory
	/// cases listed, and "0" otherwise.
	/// </summary>
	public static char[] GetGachaVariation(REWARD_TYPE type)
	{
		int typeValue = (int)type;
		string intValueString = typeValue.ToString();
		string[] split = null;

		// Values of 100 or below return null without splitting.
		if (typeValue > 100) {
			switch (type)
			{
				case REWARD_TYPE.NEWBIE_CHARACTER_GACHA6:
					split = intValueString.Split(new string[]{"4"}, System.StringSplitOptions.RemoveEmptyEntries);
					break;
				case REWARD_TYPE.ACCESSORY_GACHA5:
				case REWARD_TYPE.ACCESSORY_SET5:
				case REWARD_TYPE.ACCESSORY_GACHA6:
				case REWARD_TYPE.ACCESSORY_SET6:
				case REWARD_TYPE.ACCESSORY_GACHA3:
				case REWARD_TYPE.ACCESSORY_GACHA4:
				case REWARD_TYPE.ACCESSORY_SET7:
					split = intValueString.Split(new string[]{"1"}, System.StringSplitOptions.RemoveEmptyEntries);
					break;
				default:
		           	split = intValueString.Split(new string[]{"0"}, System.StringSplitOptions.RemoveEmptyEntries);
					break;
			}
			
			if(null != split)
			{
				return split[0].ToCharArray();
			}
		}
		
		return null;
	}

	/// <summary>
	/// Loops from the last child back to the first. Unity's Destroy is deferred to the end of the
	/// frame, so the children are still attached right after this call.
	/// </summary>
	public static void DestroyAllChildren(GameObject obj)
	{
		if (null == obj)
			return;

		for (int i = obj.transform.childCount - 1; i >= 0; i--)
		{
			MonoBehaviour.Destroy(obj.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Maps categories to icon names: weapon, armor, necklace, ring and orb. An accessory matches
	/// when either its sub category or its event category is one of the listed necklace or ring
	/// values. Any other combination returns an empty string.
	/// </summary>
	public static string GetEquipmentCategoryIconSpriteName(E_MAIN_CATE a_mainCate, E_SUB_CATE a_subCate, E_SUB_EVENT_CATE a_eventCate)
	{
		
		if (E_MAIN_CATE.eMC_WEAPON == a_mainCate)
			return "equip1";
		else if (E_MAIN_CATE.eMC_ARMOR == a_mainCate)
			return "equip2";
		
		if (E_MAIN_CATE.eMC_ACC == a_mainCate && (E_SUB_CATE.eSC_NECKLACE == a_subCate ||
		                                          E_SUB_EVENT_CATE.eSEC_NECKLACE == a_eventCate ||
		                                          E_SUB_EVENT_CATE.eSEC_NC_NECKLACE == a_eventCate ||
		                                          E_SUB_CATE.eSC_CHAR_NECKLACE == a_subCate ||
		                                          E_SUB_CATE.eSC_RAID_NECKLACE == a_subCate))
			return "equip3";
		if (E_MAIN_CATE.eMC_ACC == a_mainCate && (E_SUB_CATE.eSC_RING == a_subCate ||
		                                          E_SUB_EVENT_CATE.eSEC_RING == a_eventCate ||
		                                          E_SUB_EVENT_CATE.eSEC_NC_RING == a_eventCate ||
		                                          E_SUB_CATE.eSC_CHAR_RING == a_subCate ||
		                                          E_SUB_CATE.eSC_RAID_RING == a_subCate))
			return "equip4";
		
		if (E_MAIN_CATE.eMC_ORB == a_mainCate)
			return "equip6";
		
		return string.Empty;
	}

	/// <summary>
	/// Looks up the character's static data by id and hands it to the overload below.
	/// </summary>
	public static Texture GetCharacterBackGroundTexture(int characterID)
	{
		return GetCharacterBackGroundTexture(CharacterDataManager.GetCharacterData(characterID));
	}

	/// <summary>
	/// Picks a background file name from the character's class and, for some classes, its group.
	/// Immortal, land and pet classes split further by group. The theme folder prefix is added only
	/// when a name was chosen, and the texture is loaded from the asset bundle.
	/// </summary>
	public static Texture GetCharacterBackGroundTexture(sCharacterData _characterData)
	{
		StringBuilder strTemp = new StringBuilder(256);

		if (_characterData.characterClass == CHARACTER_CLASS.IMMORTAL)
		{
			if (_characterData.characterGroup == CHARACTER_GROUP.DEVILDOM)
			{
				strTemp.Append("Immortal_devil.png");
			}
			else if (_characterData.characterGroup == CHARACTER_GROUP.HEAVENS)
			{
				strTemp.Append("Immortal_angel.png");
			}
			else
			{
				strTemp.Append("Beyond.png");
			}
		}
		else if (_characterData.characterClass == CHARACTER_CLASS.GUARDIAN)
		{
			strTemp.Append("bg_ch_guardian.png");
		}
		else if (_characterData.characterClass == CHARACTER_CLASS.ADVENTURER)
		{
			strTemp.Append("Beyond.png");
		}
		else if (_characterData.characterClass == CHARACTER_CLASS.LAND_ADVENTURE
			|| _characterData.characterClass == CHARACTER_CLASS.LAND_DESPAIR
			|| _characterData.characterClass == CHARACTER_CLASS.LAND_HEAVEN
			|| _characterData.characterClass == CHARACTER_CLASS.LAND_GROWTH
			|| _characterData.characterClass == CHARACTER_CLASS.LAND_EAST
			|| _characterData.characterClass == CHARACTER_CLASS.LAND_BORDERLINE
			|| _characterData.characterClass == CHARACTER_CLASS.ETC)
		{
			switch (_characterData.characterGroup)
			{
				case CHARACTER_GROUP.LAND_NATURE:			strTemp.Append("Nature.png");				break;
				case CHARACTER_GROUP.LAND_WATER:			strTemp.Append("Swamp.png");				break;		// 수중
				case CHARACTER_GROUP.LAND_DARKNESS:	 		strTemp.Append("Darkness.png");				break;
				case CHARACTER_GROUP.LAND_FIRE:				strTemp.Append("Fire.png");					break;
				case CHARACTER_GROUP.LAND_STAR:				strTemp.Append("Star.png");					break;
				case CHARACTER_GROUP.LAND_HERO:				strTemp.Append("Hero.png");					break;
				case CHARACTER_GROUP.LAND_FRONTIER:			strTemp.Append("WFrontier.png");			break;
				case CHARACTER_GROUP.LAND_SWAMP:			strTemp.Append("WSwamp.png");				break;
				case CHARACTER_GROUP.LAND_FORTRESS:			strTemp.Append("WFortress.png");			break;
				case CHARACTER_GROUP.LAND_LAVA:				strTemp.Append("WLava.png");				break;
				case CHARACTER_GROUP.LAND_MINERAL:			strTemp.Append("WMineral.png");				break;
				//이벤트 타지역
				case CHARACTER_GROUP.LAND_DESPAIR:			strTemp.Append("Despair.png");				break;
				case CHARACTER_GROUP.LAND_HEAVEN:			strTemp.Append("Heaven.png");				break;
				//동방타지역
				case CHARACTER_GROUP.LAND_EAST:				strTemp.Append("East_monster.png");			break;
				case CHARACTER_GROUP.LAND_BORDERLINE:		strTemp.Append("East3_monster.png");		break;
				//그외
				case CHARACTER_GROUP.PROBATION:				strTemp.Append("Shop.png");					break;
				case CHARACTER_GROUP.EVENT:					strTemp.Append("Event.png");				break;
				case CHARACTER_GROUP.DAILY:					strTemp.Append("Daily.png");				break;
				case CHARACTER_GROUP.DESTRUCTION_EAST:		strTemp.Append("East2_monster.png");		break;
			}
		}
		else if( _characterData.characterClass == CHARACTER_CLASS.PET )
		{
			switch( _characterData.characterGroup )
			{
				case CHARACTER_GROUP.EASTLAND_PET:			strTemp.Append ("bg_pet.png");				break;
				case CHARACTER_GROUP.DESTRUCTION_PET:		strTemp.Append ("bg_pet2.png");				break;
				case CHARACTER_GROUP.BORDERLINE_PET:		strTemp.Append ("bg_pet3.png");				break;
				case CHARACTER_GROUP.DESTRUCTIVE_PET:		strTemp.Append ("Immortal_devil.png");		break;
				case CHARACTER_GROUP.HEAVEN_PET:			strTemp.Append ("Immortal_angel.png");		break;
			}
		}
		else if (_characterData.characterClass == CHARACTER_CLASS.ORIENTAL)
		{
			strTemp.Append("East_character.png");
		}
		else if (_characterData.characterClass == CHARACTER_CLASS.DESTRUCTION)
		{
			strTemp.Append("East2_character.png");
		}
		else if (_characterData.characterClass == CHARACTER_CLASS.DIMENTIONAL)
		{
			strTemp.Append("East3_character.png");
		}
		else if (_characterData.characterClass == CHARACTER_CLASS.NATURE)
		{
			strTemp.Append("East4_character.png");
		}
		else if (_characterData.characterClass == CHARACTER_CLASS.LAND_CHAOS)
		{
			strTemp.Append("bg_depence1.png");
		}
		
		// Classes or groups with no mapping leave the builder empty and the method returns null,
		// so callers must handle a missing background.
		if(false == string.IsNullOrEmpty(strTemp.ToString()))
		{
			strTemp.Insert(0, "ui/bg/characterThemeBg/");
			return AssetBundleLoader.Load<Texture>(strTemp.ToString());
		}
		
		return null;
	}

	/// <summary>
	/// True when the character's csn is in any of the player's three slots: the main csn, slot2csn
	/// or slot3csn.
	/// </summary>
	public static bool IsUsingCharacter(ICharacterData data)
	{
		return data.csn == FriendManager.instance.myData.csn
			|| data.csn == FriendManager.instance.myData.slot2csn
			|| data.csn == FriendManager.instance.myData.slot3csn;
	}

}
