/*
 * Runs the grand-arena screen shown before a battle, setting the player's attack deck against an
 * opponent team and starting the match. OnEnable loads the attack deck into _myTeam and refreshes
 * its slots from the player's current character and pet data. ClickStartArena checks the deck and
 * the attack count. When attacks are used up it offers a recharge through SendArenaBuyCount, and
 * otherwise SendStartArena sends all nine character slots, their strategy types and the pets. On
 * success StartGameArena stores the game key and the updated user data, and StartGameRoutine then
 * copies both teams into SharedData and FriendManager and changes scene. Failures map server error
 * strings to popups.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 그랜드 아레나 게임 시작 화면 클래스.
/// 시작 버튼을 누르면 시작됨.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaReady")]
public class ArenaReady : MonoBehaviour
{
    #region properties
    /// <summary>
    /// 아레나 설정 팀창
    /// </summary>
    public ArenaTeam _myTeam = null;

    /// <summary>
    /// 아레나 설정 팀창
    /// </summary>
    public ArenaTeam _enemyTeam = null;
    
    #endregion

    #region functions

    /// <summary>
    /// 상대 팀 정보 설정
    /// </summary>
    void SetEnemy(ArenaTeam data)
    {
        _enemyTeam.SetArenaTeam(data);
    }

    #region unity event

    void Awake()
    {
        // InitData runs once in Awake, before OnEnable assigns the deck each time the screen
        // opens.
        _myTeam.InitData();
    }

    void OnEnable()
    {
        // Each time the screen opens, the attack deck from ArenaMain.myArenaData is assigned and
        // drawn.
        _myTeam._deck = ArenaMain.myArenaData._attackDeck;
        _myTeam.SetDefenceDeck(true);

        _myTeam.SetText(FriendManager.instance.myData.nick, ArenaMain.myArenaData.rank.ToString());
        GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(FriendManager.instance.myData.kakaoUserData.profile_image_url,
            _myTeam._iconTexture, FriendManager.instance.myData.kakaoUserData.userid);

        // Runs after the deck is drawn, so it can read the slots' csn values.
        UpdateCharacter();
    }
    #endregion

    /// <summary>
    /// 그랜드 아레나 게임을 시작한다.
    /// </summary>
    /// <param name="text"></param>
    void StartGameArena(string text)
    {
        // Each recognised property updates the player's cached state, in whatever order the
        // properties arrive.
        var json = new JsonReader(text);
        while (json.Read())
        {
            if (JsonUtil.IsPropertyName(json, "gamekey"))
            {
                SharedData.gameKey = JsonUtil.GetValue(json);
            }
            else if (JsonUtil.IsPropertyName(json, "cash"))
            {
                FriendManager.instance.myData.cash = JsonUtil.GetValueInt(json);
            }
            else if (JsonUtil.IsPropertyName(json, "atk_cnt"))
            {
                ArenaMain.myArenaData.atkCnt = JsonUtil.GetValueInt(json);
            }
            else if (JsonUtil.IsPropertyName(json, "daily_atk_limit_cnt"))
            {
                ArenaMain.myArenaData.limit_cnt = JsonUtil.GetValueInt(json);
            }
            else if (JsonUtil.IsPropertyName(json, "fusn_guild_info"))
            {
                // The enemy guild name is cleared first, so it stays empty if guild_name is
                // absent. The inner loop stops at the first object end.
                FriendManager.instance.enemyData.guildName = string.Empty;

                while (json.Read())
                {
                    if (JsonUtil.IsObjectEndToken(json))
                        break;

                    if (JsonUtil.IsPropertyToken(json) &&
                        JsonUtil.IsPropertyName(json, "guild_name"))
                    {
                        FriendManager.instance.enemyData.guildName = JsonUtil.GetValue(json);
                    }
                }
            }
            else if (JsonUtil.IsPropertyName(json, "gid"))
            {
                int gid_ = JsonUtil.GetValueInt(json);

                // Only a gid that differs from the cached guild triggers ResetGuildData with the
                // new id.
                if (gid_ != FriendManager.instance.myData.guildData.gid)
                {
                    GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.ResetGuildData(gid_);
                }
            }
            else if (JsonUtil.IsPropertyName(json, "monster_grade"))
            {
                FriendManager.instance.myData.guildData.monster.grade = JsonUtil.GetValueInt(json);
            }
            else if (JsonUtil.IsPropertyName(json, "laboratory_level"))
            {
                FriendManager.instance.myData.guildData.laboratory_level = JsonUtil.GetValueInt(json);
            }
            else if (JsonUtil.IsPropertyName(json, "laboratory_skills"))
            {
                // Both list parsers receive the reader itself and continue from its current
                // position.
                FriendManager.instance.ParseGuildLabSkillList(json);
            }
            else if (JsonUtil.IsPropertyName(json, "mission_list"))
            {
                MissionManager.UpdateMissionList(json, true, false);
            }
		}

		json.Close();

		// After parsing, the opponent's usn is recorded and the battle starts with the attack
		// count the server just returned.
		FriendManager.pickupFriendUSN = _enemyTeam._arenaUserData.usn;
        AudioManager.PlaySFX("start", 0.0f, false);
        CyraVan.StartGameArena(_enemyTeam._arenaUserData.usn, ArenaMain.myArenaData.atkCnt);
        CyraVan.GameStart();

        StartGameRoutine();
    }

    /// <summary>
    /// 게임 시작 데이터 세팅
    /// </summary>
    void StartGameRoutine()
    {
        FriendManager.instance.enemyData.character_list.Clear();
        
        // Index i maps to round i / 3 and slot i % 3, so i = 7 is round 2, slot 1. The player's
        // slots take csn values, and the enemy list, cleared above, takes full CharacterData.
        for (int i = 0; i < 9; ++i)
        {
            int roundIdx = i / 3;
            int slotIdx = i % 3;

            SharedData.myArenaSlot[i].set(_myTeam._deck.GetCharacterCSN(roundIdx, slotIdx));
            FriendManager.instance.AddEnemyCharacter(_enemyTeam._deck.GetCharacterData(roundIdx, slotIdx));
        }

        for(int i = 0; i < 3; ++i)
        {
            // The player's pets go in by csn, while enemy pets are looked up by csn in the enemy
            // deck and stored whole in pet_list[i].
            long petCSN = _myTeam._deck.GetPetCSN(i);
            SharedData.myArenaPetSlot[i].set(petCSN);
            long petCSN_E = _enemyTeam._deck.GetPetCSN(i);
            FriendManager.instance.enemyData.pet_list[i] = _enemyTeam._deck.GetPetData(petCSN_E);
        }

        FriendManager.instance.enemyData.usn = _enemyTeam._arenaUserData.usn;
        FriendManager.instance.enemyData.nick = _enemyTeam._arenaUserData.nick;
        FriendManager.instance.enemyData.profile_image_url = _enemyTeam._arenaUserData.img_url;

        Monster.SceneManager.ChangeScene("sceneBase_pvp", true);
    }

    /// <summary>
    /// 게임 시작 실패
    /// </summary>
    /// <param name="error"></param>
    void FailStartGameArena(string error)
    {
        // Errors are matched by substring, except duplicate-pet, which must match exactly and is
        // shown as is. Opponent or rank changes return the player to the attack list after OK, and
        // the arena check also sets arena_service_enabled to false.
        if (error.Contains("changed-opponent_info"))
        {
            PopupUI.instance.ShowOk(string.Format((Localization.Localize("ERROR135")), error),
                 gameObject, "GotoAttackList");
        }
        else if (error.Contains("opponent-now-battle"))
        {
            PopupUI.instance.ShowOk(string.Format((Localization.Localize("ERROR140")), error),
                 gameObject, "GotoAttackList");
        }
        else if (error.Contains("changed-rank-info"))
        {
            PopupUI.instance.ShowOk(string.Format((Localization.Localize("ERROR141")), error),
                gameObject, "GotoAttackList");
        }
        else if (error.Contains("checking-arena-service"))
        {
            FriendManager.instance.myData.arena_service_enabled = false;

            PopupUI.instance.ShowOk(Localization.Localize("GRAND_ARENA8"),
                gameObject, "MoveToGameMode");
        }
        else if (error.Contains("include-duplicated-character"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR64"));
        }
        else if (error == "duplicate-pet")
        {
            PopupUI.instance.ShowOk(error);
        }
        else
        {
            PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error),
                gameObject, string.Empty);
        }
    }

    /// <summary>
    /// 그랜드 아레나 게임 시작 전문을 전송한다.
    /// </summary>
	void SendStartArena()
    {
        // Stage index and PvP mode are set before the request, so they are in place when
        // StartGameArena changes scene.
        SharedData.stageIndex = 104;
        SharedData.pvpMode = PVP_Mode.GrandArena;

        System.Text.StringBuilder sb = new System.Text.StringBuilder(512);
        // The query carries sid, fusn with the opponent's usn, and lst-set-team-dt with the
        // opponent's _setTeam_dt. It then carries 1-based csn{round}_{slot} and
        // btype{round}_{slot} for all nine slots, sending 0 for an empty slot, so round 1 slot 2
        // adds &csn1_2=...&btype1_2=...
        sb.Append(string.Format("arenabattlestart?sid={0}", FriendManager.instance.myData.sid));
        sb.Append(string.Format("&fusn={0}", _enemyTeam._arenaUserData.usn));
        sb.Append(string.Format("&lst-set-team-dt={0}", _enemyTeam._setTeam_dt));
        for (int i = 0; i < 3; ++i)
        {
            for (int j = 0; j < 3; ++j)
            {
                var data_ = _myTeam._deck.GetCharacterData(i, j);
                if (data_ != null)
                {
					sb.Append(string.Format("&csn{0}_{1}=", i + 1, j + 1)).Append(data_.csn.ToString());
                    sb.Append(string.Format("&btype{0}_{1}=", i + 1, j + 1)).Append((int)data_.strategyType);
                }
                else
                {
                    sb.Append(string.Format("&csn{0}_{1}=", i + 1, j + 1)).Append("0");
                    sb.Append(string.Format("&btype{0}_{1}=", i + 1, j + 1)).Append("0");
                }
            }
            // A round without a pet sends no pet parameter at all.
            PetData pData = _myTeam._deck.GetPetDataByDeckIdx(i);
            if(pData != null)
            {
                sb.Append(string.Format("&pet{0}=", (i + 1))).Append(pData.csn.ToString());
            }
        }
		WWWUtil.instance.Get(sb.ToString(),
			gameObject, "StartGameArena", "FailStartGameArena", true, false, true);
    }

    /// <summary>
    /// Called from the OK button of ClickStartArena's popup once attacks are used up.
    /// </summary>
    void SendArenaBuyCount()
    {
        WWWUtil.instance.Get(string.Format("arenaattackcountrecharge?sid={0}", FriendManager.instance.myData.sid),
            gameObject, "OnSuccessBuy", "OnFailBuy", true, false, true);
    }

    void OnSuccessBuy(string text)
    {
        var json = new JsonReader(text);
        // playCnt keeps the count from before the reply, and that earlier count is what
        // ChargeCountGameArena receives.
        int playCnt = ArenaMain.myArenaData.atkCnt;

        while (json.Read())
        {
            if (JsonUtil.IsPropertyName(json, "cash"))
            {
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(json);
            }
            else if (JsonUtil.IsPropertyName(json, "atk_cnt"))
            {
                ArenaMain.myArenaData.atkCnt = JsonUtil.GetValueInt(json);
            }
            else if (JsonUtil.IsPropertyName(json, "mileage"))
            {
                FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(json);
            }
        }
        json.Close();

        CyraVan.ChargeCountGameArena(playCnt);

        // Remaining attacks are limit minus used, floored at 0, so a limit of 5 with 7 used shows
        // 0 of 5.
        int leftCnt = ArenaMain.myArenaData.limit_cnt - ArenaMain.myArenaData.atkCnt;
        if (leftCnt < 0) leftCnt = 0;
        ArenaMain.UpdatePlayCnt(leftCnt, ArenaMain.myArenaData.limit_cnt);

        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent(CustomEventObj.UI_UPDATE));
    }

    void OnFailBuy(string error)
    {
        // Not enough cash offers the cash shop. An already-full count sets atkCnt to 0 locally and
        // redraws the counter, and unknown errors call LoadTitle after OK.
        if (error.Contains("not-enough-cash"))
        {
            PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), gameObject, "MoveToCashShop");
        }
        else if (error.Contains("already-full-atkcnt"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("GRAND_ARENA3"));

            ArenaMain.myArenaData.atkCnt = 0;

            int leftCnt = ArenaMain.myArenaData.limit_cnt - ArenaMain.myArenaData.atkCnt;
            if (leftCnt < 0)
                leftCnt = 0;
            ArenaMain.UpdatePlayCnt(leftCnt, ArenaMain.myArenaData.limit_cnt);
        }
        else if (error.Contains("no-exists-user_info"))
        {
            PopupUI.instance.ShowOk(Localization.Localize("GRAND_ARENA11"));
        }
        else
        {
            PopupUI.instance.ShowOk(Localization.Localize("ERROR4"), gameObject, "LoadTitle");
        }
    }
    #endregion

    #region events

    /// <summary>
    /// 시작 버튼을 눌렀을 때 이벤트
    /// </summary>
    void ClickStartArena()
    {
        // Start is refused when CheckCharacterSlot fails. With atkCnt >= limit_cnt, OK buys more
        // attacks instead of starting, and OnSuccessBuy does not start the battle itself.
        if (_myTeam.CheckCharacterSlot() == false)
        {
            PopupUI.instance.ShowOk(Localization.Localize("GRAND_ARENA4"), gameObject, string.Empty);
            return;
        }

        if (ArenaMain.myArenaData.atkCnt >= ArenaMain.myArenaData.limit_cnt)
        {
            PopupUI.instance.ShowOkCancel(Localization.Localize("GRAND_ARENA2"), gameObject, "SendArenaBuyCount");
			return;
		}

		SendStartArena();
    }

    /// <summary>
    /// 설정 버튼을 눌렀을 때 이벤트
    /// </summary>
    void ClickSetting()
    {
        ArenaMain.SwitchArenaPage(ArenaMain.ArenaPage.AttackPage);
   
    }

    /// <summary>
    /// 아레나 공격 리스트로 이동
    /// </summary>
    void GotoAttackList()
    {
        ArenaMain.SwitchArenaPage(ArenaMain.ArenaPage.AttackList);
    }

    /// <summary>
    /// 캐릭터 활성화 상태/ 상성 업데이트
    /// </summary>
    void UpdateCharacter()
    {
        // 캐릭터 업데이트
        for (int i = 0, size = _myTeam.characterSlot.Length; i < size; ++i)
        {
            // Slots with csn -1 are skipped. Other slots are redrawn from the player's current
            // character data, and the slot's strategy type is written onto the returned object
            // first.
            if (_myTeam.characterSlot[i].csn != -1)
            {
                CharacterData data = FriendManager.instance.GetMyCharacterData(_myTeam.characterSlot[i].csn);
                if(data != null)
                    data.strategyType = _myTeam.characterSlot[i].data.strategyType;

                _myTeam.characterSlot[i].SetData(data, true);
            }
        }

        for(int i = 0; i < _myTeam.petSlot.Length; ++i)
        {
            // Only slots holding a pet with csn above 0 are refreshed from the player's current
            // pet data.
            if (_myTeam.petSlot[i].data != null)
            {
                if (0 < _myTeam.petSlot[i].data.csn)
                {
                    PetData data = FriendManager.instance.GetMyPetData(_myTeam.petSlot[i].data.csn);

                    _myTeam.petSlot[i].SetData(data, true);
                }
            }
        }
    }
    #endregion
}
