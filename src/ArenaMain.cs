/*
 * Runs the grand arena lobby screen: each time it is shown on the Main state it requests the arena
 * summary, parses rank, attack counts, cooldowns and the defence and attack teams into the static
 * myArenaData, then opens the Info page or starts the arena tutorial. Navigation goes through
 * SwitchArenaPage, which shows one entry of _modePage indexed by ArenaPage, and GotoBackMode,
 * which maps each page to its parent. Buying extra attack entries runs confirm popup, server
 * request and OnSuccessBuy, which pushes the new counter to the top UI by events. OnStepStart and
 * OnStepEnd react to tutorial steps by switching pages and messaging child pages. Static members
 * use instance, so Awake must have run first.
 */
using Monster;
using UnityEngine;
using LitJson;

/// <summary>
/// 아레나 화면용 스크립트. 게임모드 화면 밑에 있는 오브젝트에 대한 로직 처리
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaMain")]
public class ArenaMain : MonoBehaviour
{
	/// <summary>
	/// Each value is also an index into _modePage, so the enum order must match the array order;
	/// End is the page count that SwitchArenaPage loops up to.
	/// </summary>
	public enum ArenaPage
	{
		Main,
		Info,
		Ranking,
		AttackList,
		AttackPage,
		DefencePage,
		Ready,
		DefenceList,
		LogMain,

		End,
	}

	private const int AttackCoolTime = 600;
	private const int DefenceCoolTime = 600;

	/// <summary>
	/// Set in Awake; the static helpers such as SwitchArenaPage dereference it, so they only work
	/// after this component has awakened.
	/// </summary>
	public static ArenaMain instance = null;
	/// <summary>
	/// Static, so the parsed arena state is shared by every caller and outlives this component;
	/// SetArenaInfo, ReaderCsnList, OnSuccessBuy and OnFailBuy write it.
	/// </summary>
	public static MyArenaData myArenaData = new MyArenaData();

	/// <summary>
	/// 제목 <![CDATA[0:공격, 1:방어, 2:방어연습, 3:랭킹]]>
	/// </summary>
	public UISprite titleSprite;
	/// <summary>
	/// Shown or hidden from the summary's is_new flag at the end of SetArenaInfo.
	/// </summary>
	public UISprite logNewSpr;

	public TopUI _topUI;   // Solo나 Tower처럼 TopUI만 보여주는 것으로 통일해야 하지만 Challenge가 만들어지고 하루만에 GrandArena가
	// 생겨서 일단 그냥 UI는 Challenge를 그대로 사용한다.
	public Transform _tutorialBackBtn;

	/// <summary>
	/// [0:Lobby,1:Info,2:Ranking,3:AttackList,4:AttackPage,5:DefencePage,6:Ready,7:DefenceList, 8:LogList]
	/// </summary>
	public GameObject[] _modePage;

	/// <summary>
	/// [0:Lobby,1:Info,2:Ranking,3:AttackList,4:AttackPage,5:DefencePage,6:Ready,7:DefenceList, 8:LogList]
	/// </summary>
	public ArenaPage _state = ArenaPage.Main;

	public UILabel _playCntLabel;	// 도전횟수 라벨

	/// <summary>
	/// <see cref="ArenaMain.ArenaPage"/>에 있는 값을 넣으면 <see cref="_modePage"/>에서 선택한 형식을 꺼내준다.
	/// </summary>
	public T GetArenaPageObj<T>(ArenaPage page) where T : Component
	{
		// Only the upper bound is checked: a page index at or past the array length, such as End,
		// gives null instead of throwing.
		int idx = (int)page;
		if (idx < _modePage.Length)
			return _modePage[idx].GetComponent<T>();
		else
			return default(T);
	}

	/// <summary>
	/// Set when SetArenaInfo starts the tutorial and cleared at TS_ARENA_COMPLETE; while true the
	/// back button and Escape do nothing.
	/// </summary>
	private bool isTutorial = false;	// 튜토리얼중인지 확인하기 위해서

	void Awake()
	{
		// Static helpers reach this component through instance, so it is assigned before anything
		// else.
		instance = this;
		myArenaData._attackDeck.Clear();

		_state = ArenaPage.Main;
		// The screen starts hidden; the summary request happens in OnEnable when it is shown.
		gameObject.SetActive(false);

		// instance가 완전하게 잡힌 상태에서 LobbySceneBase에 UI들을 등록해준다.
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.GrandArena, gameObject);
	}

	void OnEnable()
	{
		// OnDisable resets _state to Main, so normally every new showing of the screen fetches a
		// fresh summary; the callbacks are resolved by name on gameObject.
		if (_state == ArenaPage.Main)
		{
			// gameObject 이름은 WWW처리 완료후에 처리방법에서 실패하면 어떻게 내용을 처리해줄것인지를 위해서 넣어준 것임
			WWWUtil.instance.Get(
				string.Format("getarenasummary?sid={0}", FriendManager.instance.myData.sid),
				gameObject,
				"SetArenaInfo",
				"OnFailArenaInfo", true, false, true);
			SharedData.pvpMode = PVP_Mode.Normal;
		}
		AudioManager.PlayBGM("bgm_lobby_vshero", true);
		// Registered on enable and removed in OnDisable, so the recharge event reaches
		// ClickRechargeCount only while this screen is visible.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.GRANDARENA_ENTERCOUNT_CHARGE, gameObject, "ClickRechargeCount");
	}

	void OnDisable()
	{
		CommonUtil.PlayLobbyBGM();

		_state = ArenaPage.Main;
		// Only unregisters when the EventManager exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.GRANDARENA_ENTERCOUNT_CHARGE, gameObject);
	}

	void Update()
	{
		// Escape first closes an open character info popup, found by its cloned object name; only
		// when neither popup exists does it act as the back button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject _characterObj = GameObject.Find("CharacterInfoManage(Clone)");
			if (_characterObj == null)
				_characterObj = GameObject.Find("UserCharacterInfoPopup(Clone)");
			if (_characterObj != null)
			{
				_characterObj.SendMessage("OnClickClose");
			}
			else
			{
				ClickBackButton();
			}
		}
	}

	/// <summary>
	/// Success callback of getarenasummary: walks the JSON token stream, matching property names as
	/// they appear, and stores the results in myArenaData before choosing the page to show.
	/// </summary>
	private void SetArenaInfo(string text)
	{
		// 방어덱용
		myArenaData._defenceDeck.Init(3, 3);

		JsonReader reader = new JsonReader(text);
		long serverNow = 0, atkCoolEndDt = 0, lstDefTeamSetDt = 0, defTeamSetCoolEndDt = 0;
		int rank = 0, attackCount = 0, limit_cnt = 0;
		bool haveArenaDeck = false, isNew = false;
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "now"))
			{
				serverNow = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "rank"))
			{
				rank = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "atk_cnt"))
			{
				attackCount = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "atk_cool_end_dt"))
			{
				atkCoolEndDt = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "daily_atk_limit_cnt"))
			{
				limit_cnt = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "lst_def_team_set_dt"))
			{
				lstDefTeamSetDt = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "have-arena-defense-team"))
			{
				haveArenaDeck = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "def_team_set_cool_end_dt"))
			{
				defTeamSetCoolEndDt = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "def_team_deck_list"))
			{
				// Accumulators for one defence team object; they collect fields until the object
				// end token, where the team is stored.
				CharacterData[] characters = new CharacterData[3];
				PetData pet = null;
				long[] soulstoneCsn = new long[3];
				StrategyType[] strategyType = new StrategyType[3];
				bool hiddenDeck = false;
				int orderNo = 0;
				// This inner loop consumes the whole def_team_deck_list array, so the outer loop
				// resumes after it.
				while (reader.Read())
				{
					if (JsonUtil.IsArrayEndToken(reader))
					{
						break;
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						// 방어덱 정보 구성하기
						for (int i = 0; i < characters.Length; i++)
						{
							// Stored at orderNo - 1 because the server order is 1-based: order_no
							// 1 lands in index 0. Only orderNo and pet are reset afterwards; the
							// other arrays are overwritten by the next team's fields.
							characters[i].csn = soulstoneCsn[i];
							characters[i].strategyType = strategyType[i];
							myArenaData._defenceDeck.SetCharacterData(orderNo - 1, i, (CharacterData)characters[i].Clone());
						}
						myArenaData._defenceDeck.SetPetData(orderNo - 1, pet);
						orderNo = 0;
						pet = null;
					}
					else if (JsonUtil.IsPropertyToken(reader))
					{
						if (JsonUtil.IsPropertyName(reader, "s1_deck_info"))
						{
							// Each deck info value is itself a JSON string; it is converted and
							// parsed into a new CharacterData that replaces the slot through ref.
							instance.JsonStringToCharacter(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(reader)), ref characters[0]);
						}
						else if (JsonUtil.IsPropertyName(reader, "s2_deck_info"))
						{
							instance.JsonStringToCharacter(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(reader)), ref characters[1]);
						}
						else if (JsonUtil.IsPropertyName(reader, "s3_deck_info"))
						{
							instance.JsonStringToCharacter(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(reader)), ref characters[2]);
						}
						else if (JsonUtil.IsPropertyName(reader, "s1_csn"))
						{
							soulstoneCsn[0] = JsonUtil.GetValueLong(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "s2_csn"))
						{
							soulstoneCsn[1] = JsonUtil.GetValueLong(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "s3_csn"))
						{
							soulstoneCsn[2] = JsonUtil.GetValueLong(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "hidden_deck"))
						{
							hiddenDeck = JsonUtil.GetValueBoolean(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "order_no"))
						{
							orderNo = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "s1_btype"))
						{
							strategyType[0] = (StrategyType)JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "s2_btype"))
						{
							strategyType[1] = (StrategyType)JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "s3_btype"))
						{
							strategyType[2] = (StrategyType)JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "pet_info"))
						{
							instance.JsonStringToPet(CommonUtil.ConvertStringToJson(JsonUtil.GetValue(reader)), ref pet);
						}
					}
				}
			}
			else if (JsonUtil.IsPropertyName(reader, "atk_team_deck_list"))
			{
				// ReaderCsnList consumes the attack team array itself, unless an attack deck is
				// already loaded.
				ReaderCsnList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "is_new"))
			{
				isNew = JsonUtil.GetValueBoolean(reader);
			}
		}
		reader.Close();

		// Cooldowns are set from the server's now and end times, so the client countdown doesn't
		// depend on the device clock.
		myArenaData.atkCoolTime.Setup(serverNow, atkCoolEndDt);
		myArenaData.defCoolTime.Setup(serverNow, defTeamSetCoolEndDt);
		myArenaData.rank = rank;
		myArenaData.atkCnt = attackCount;
		myArenaData.limit_cnt = limit_cnt;

		// Remaining entries are limit minus used, floored at 0: limit 5 with 7 used shows 0/5, not
		// -2/5.
		int enterCount = limit_cnt - attackCount;
		if (enterCount < 0)
			enterCount = 0;
		UpdatePlayCnt(enterCount, limit_cnt);

		// 튜토리얼이 중간부터 시작 될 경우를 처리하기 위해서 추가
		if (!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.ARENA) && !haveArenaDeck)
		{
			// Tutorial not cleared and no defence team yet: open Info and start the arena tutorial
			// from its first step.
			SwitchArenaPage(ArenaPage.Info);
			TutorialUI.Show(ConstTutorialStep.TS_ARENA_START, gameObject);
			isTutorial = true;
		}
		else if (!FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.ARENA))
		{
			// 튜토리얼을 클리어 하지 않았는데 원정대가 들어가 있어서 예외 처리가 필요
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.ARENA);
			// SwitchArenaPage always returns true, so SetInfo always runs here; the branch before
			// this marks the tutorial done on the server because a defence team already exists.
			if (SwitchArenaPage(ArenaPage.Info))
				_modePage[(int)ArenaPage.Info].GetComponent<ArenaInfo>().SetInfo(rank, attackCount, limit_cnt, myArenaData.atkCoolTime);
		}
		else
		{
			if (SwitchArenaPage(ArenaPage.Info))
				_modePage[(int)ArenaPage.Info].GetComponent<ArenaInfo>().SetInfo(rank, attackCount, limit_cnt, myArenaData.atkCoolTime);
		}

		logNewSpr.gameObject.SetActive(isNew);
	}

	/// <summary>
	/// Maps server error text to a popup; the named method on gameObject runs when the player
	/// presses OK. Any unrecognised error shows ERROR4 and goes to LoadTitle.
	/// </summary>
	private void OnFailArenaInfo(string error)
	{
		if (error.Contains("no-entrance-pvp-grade-condition"))
		{
			//마을로 이동시키자
			PopupUI.instance.ShowOk(Localization.Localize("ERROR131"), gameObject, "MoveToLobby");
		}
		else if (error.Contains("no-entrance-character-count-condition"))
		{
			//마을로 이동시키자
			PopupUI.instance.ShowOk(Localization.Localize("ERROR130"), gameObject, "MoveToLobby");
		}
		else if (error.Contains("checking-arena-service"))
		{
			// Marks the arena service off locally before sending the player back to the game mode
			// screen.
			FriendManager.instance.myData.arena_service_enabled = false;
			PopupUI.instance.ShowOk(Localization.Localize("GRAND_ARENA8"), gameObject, "MoveToGameMode");
		}
		else
		{
			string popupMsg2 = Localization.Localize("ERROR4");
			PopupUI.instance.ShowOk(popupMsg2, gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// 공격덱 정보를 불러와 <see cref="myArenaData"/>에 덱 정보를 구성해 저장한다
	/// </summary>
	private void ReaderCsnList(JsonReader reader)
	{
		// 이미 로딩된 덱이 있으면 리턴한다
		if (myArenaData._attackDeck.decks != null)
			return;

		// First load only; teams are stored in arrival order starting at 0, unlike defence teams,
		// which use the server's order_no.
		myArenaData._attackDeck.Init(3, 3);
		int order = 0;
		long[] soulstoneCsn = new long[3];
		int[] strategyType = new int[3] { 0, 0, 0 };
		long petCsn = 0;

		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}

			if (JsonUtil.IsObjectEndToken(reader))
			{
				// 캐릭터 정보 구성하기
				for (int j = 0; j < 3; ++j)
				{
					// Attack slots hold character csn values looked up in the player's own roster;
					// a csn not found, including the 0 left by a missing field, stores a null
					// slot. The clone keeps the strategy change off the roster copy.
					CharacterData cData = FriendManager.instance.GetMyCharacterData(soulstoneCsn[j]);
					if (cData != null)
					{
						CharacterData _data = (CharacterData)cData.Clone();
						_data.strategyType = (StrategyType)strategyType[j];
						myArenaData._attackDeck.SetCharacterData(order, j, _data);
					}
					else
					{
						myArenaData._attackDeck.SetCharacterData(order, j, null);
					}
				}
				// Here pet_info is a pet csn, looked up in the player's own pets, not pet JSON as
				// in the defence list.
				myArenaData._attackDeck.SetPetData(order, FriendManager.instance.GetMyPetData(petCsn));
				// Reset after each team so a team missing a slot field stores null instead of the
				// previous team's character.
				for (int index = 0; index < 3; index++)
				{
					soulstoneCsn[index] = 0;
					strategyType[index] = 0;
				}
				petCsn = 0;
				order++;
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "s1_csn"))
				{
					soulstoneCsn[0] = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "s1_btype"))
				{
					strategyType[0] = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "s2_csn"))
				{
					soulstoneCsn[1] = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "s2_btype"))
				{
					strategyType[1] = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "s3_csn"))
				{
					soulstoneCsn[2] = JsonUtil.GetValueLong(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "s3_btype"))
				{
					strategyType[2] = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "pet_info"))
				{
					petCsn = JsonUtil.GetValueLong(reader);
				}
			}
		}
	}

	/// <summary>
	/// 페이지 변경
	/// </summary>
	public static bool SwitchArenaPage(ArenaPage page, string methodName = "", object arg = null)
	{
		// The loop starts at 1, so the Main page object (index 0) is never hidden; every other
		// page but the target is hidden, then the target is shown. Switching to Ready (6) hides 1
		// to 5, 7 and 8 and shows 6. _modePage needs at least End entries.
		instance._state = page;
		for (int i = 1, length = (int)ArenaPage.End; i < length; i++)
		{
			if (page != (ArenaPage)i)
			{
				instance._modePage[i].SetActive(false);
			}
		}
		instance._modePage[(int)page].SetActive(true);
		// Optional message delivered to the new page after it is active, so the page can react to
		// the switch.
		if (!string.IsNullOrEmpty(methodName))
			instance._modePage[(int)page].SendMessage(methodName, arg);
		instance.SetTitle();
		return true;
	}

	private void ClickRuleOpenPopup()
	{
		// Help page chosen by current page: 2 for attack pages, 3 for Ready, 1 for defence pages
		// and for everything else.
		switch (_state)
		{
			case ArenaPage.AttackList:
			case ArenaPage.AttackPage:
				//공격 도움말 팝업
				ArenaGuide.Show(2);
				break;
			case ArenaPage.DefencePage:
			case ArenaPage.DefenceList:
				//방어 도움말 팝업
				ArenaGuide.Show(1);
				break;
			case ArenaPage.Ready:
				ArenaGuide.Show(3);
				break;
			default:
				//기본 아레나 도움말 팝업
				ArenaGuide.Show(1);
				break;
		}
	}

	private void GotoBackMode()
	{
		// Back moves to the parent page: Ready goes to AttackList, AttackPage to Ready,
		// DefencePage to DefenceList, and the lists and log go to Info. Also runs as the OK
		// callback of the leave confirmation.
		switch (instance._state)
		{
			case ArenaPage.AttackList:
				SwitchArenaPage(ArenaPage.Info);
				break;
			case ArenaPage.AttackPage:
				SwitchArenaPage(ArenaPage.Ready);
				break;
			case ArenaPage.DefencePage:
				SwitchArenaPage(ArenaPage.DefenceList);
				break;
			case ArenaPage.Ready:
				SwitchArenaPage(ArenaPage.AttackList);
				break;
			case ArenaPage.DefenceList:
				SwitchArenaPage(ArenaPage.Info);
				break;
			case ArenaPage.LogMain:
				SwitchArenaPage(ArenaPage.Info);
				break;
			case ArenaPage.Info:
				// 아레나 메인화면에 들어오면 보상목록을 표시하는데 이를 끄고 다시 첫 화면으로 나타낸다.
				if (_modePage[(int)ArenaPage.Info].GetComponent<ArenaInfo>()._rewardList.activeSelf)
				{
					_modePage[(int)ArenaPage.Info].GetComponent<ArenaInfo>()._rewardList.SetActive(false);
					break;
				}

				_state = ArenaPage.Main;
				LobbySceneBase.instance.SwitchToPrevScene();
				break;
			default:
				_state = ArenaPage.Main;
				LobbySceneBase.instance.SwitchToPrevScene();
				break;
		}
	}

	/// <summary>
	/// 아레나 도전횟수 충전에 대한 PopUI
	/// </summary>
	private void ClickRechargeCount()
	{
		// The message differs when no entries are left (limit at or below used) versus when some
		// remain; both confirm into SendArenaBuyCount.
		if (myArenaData.limit_cnt <= myArenaData.atkCnt)
			PopupUI.instance.ShowOkCancel(Localization.Localize("GRAND_ARENA9"), gameObject, "SendArenaBuyCount");
		else
			PopupUI.instance.ShowOkCancel(Localization.Localize("GRAND_ARENA10"), gameObject, "SendArenaBuyCount");
	}

	private void ClickBackButton()
	{
		// Back is ignored for the whole arena tutorial.
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.ARENA) || isTutorial)
			return;

		// The two team editing pages ask for confirmation before leaving; GotoBackMode runs only
		// on OK.
		if (_state == ArenaPage.DefencePage || _state == ArenaPage.AttackPage)
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("GRAND_ARENA12"), gameObject, "GotoBackMode");
		}
		else
		{
			GotoBackMode();
		}
	}

	private void SendArenaBuyCount()
	{
		WWWUtil.instance.Get(
			string.Format("arenaattackcountrecharge?sid={0}", FriendManager.instance.myData.sid),
			gameObject,
			"OnSuccessBuy",
			"OnFailBuy", true, false, true);
	}

	private void OnSuccessBuy(string text)
	{
		JsonReader reader = new JsonReader(text);
		// The count before the purchase is kept so CyraVan.ChargeCountGameArena gets the old value
		// after the reply overwrites atkCnt.
		int prevCount = myArenaData.atkCnt;
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "cash"))
			{
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "atk_cnt"))
			{
				myArenaData.atkCnt = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "mileage"))
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();
		CyraVan.ChargeCountGameArena(prevCount);

		int enterCount = myArenaData.limit_cnt - myArenaData.atkCnt;
		if (enterCount < 0)
			enterCount = 0;
		UpdatePlayCnt(enterCount, myArenaData.limit_cnt);

		// The Info page is refreshed only when it is the page on screen.
		if (instance._state == ArenaPage.Info)
		{
			_modePage[(int)ArenaPage.Info].GetComponent<ArenaInfo>().SetInfo(
				myArenaData.rank, myArenaData.atkCnt, myArenaData.limit_cnt, myArenaData.atkCoolTime);
		}

		// Broadcasts UI_UPDATE so other UI can pick up the changed cash and mileage.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent(CustomEventObj.UI_UPDATE));
	}

	private void OnFailBuy(string error)
	{
		// Not enough cash offers to open the cash shop; unknown errors show ERROR4 and go to
		// LoadTitle.
		if (error.Contains("not-enough-cash"))
		{
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), gameObject, "MoveToCashShop");
		}
		else if (error.Contains("no-exists-user_info"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("GRAND_ARENA11"));
		}
		else if (error.Contains("already-full-atkcnt"))
		{
			PopupUI.instance.ShowOk(Localization.Localize("GRAND_ARENA3"));
			// With atkCnt set to 0 the counter shows full, e.g. 5/5 for a limit of 5.
			myArenaData.atkCnt = 0;

			int enterCount = myArenaData.limit_cnt - myArenaData.atkCnt;
			if (enterCount < 0)
				enterCount = 0;
			UpdatePlayCnt(enterCount, myArenaData.limit_cnt);
		}
		else
		{
			string popupMsg2 = Localization.Localize("ERROR4");
			PopupUI.instance.ShowOk(popupMsg2, gameObject, "LoadTitle");
		}
	}

	public void SetTitle()
	{
		// The title comes from the current page and is sent as a UI_TITLE event for the top UI to
		// show.
		string title = string.Empty;
		switch (_state)
		{
			case ArenaPage.AttackList:
			case ArenaPage.AttackPage:
				title = Localization.Localize("TOPUI_TITLE36_1");
				break;
			case ArenaPage.DefencePage:
			case ArenaPage.DefenceList:
				title = Localization.Localize("TOPUI_TITLE36_2");
				break;
			case ArenaPage.LogMain:
				title = Localization.Localize("TOPUI_TITLE36_3");
				break;
			default:
				title = Localization.Localize("TOPUI_TITLE36");
				break;
		}
		
		CustomEventObj param = new CustomEventObj("UI_TITLE");
		param.arguments.Add("title", title);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(param);
	}

	public static void UpdatePlayCnt(int count, int daily_atk_limit_cnt)
	{
		// Builds the top UI counter text: 2 remaining of 5 shows as 2/5.
		string message = string.Format("{0}/{1}", count, daily_atk_limit_cnt);
		CustomEventObj param = new CustomEventObj(CustomEventObj.TOPUI_ENTERCOUNT);
		param.arguments.Add("title", Localization.Localize("GRAND_ARENA0"));
		param.arguments.Add("message", message);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(param);
	}

	/// <summary>
	/// Counts the attack cooldown down on real time: remainTime is reduced by the time since
	/// timeStamp and timeStamp moves to now. With 10.0 left, timeStamp 100 and now 103.4,
	/// remainTime becomes 6.6 and 7 is returned. Once the elapsed time reaches remainTime it
	/// returns 0 without changing the stored values.
	/// </summary>
	public static int UpdateAttackChargeTimer()
	{
		if (myArenaData.atkCoolTime.remainTime <= 0.0f)
		{
			return 0;
		}
		else
		{
			float currTime = Time.realtimeSinceStartup;
			float delta = currTime - myArenaData.atkCoolTime.timeStamp;
			if (delta >= myArenaData.atkCoolTime.remainTime)
			{
				delta -= myArenaData.atkCoolTime.remainTime;

				return 0;
			}
			else
			{
				myArenaData.atkCoolTime.remainTime -= delta;
				myArenaData.atkCoolTime.timeStamp = currTime;
				return Mathf.CeilToInt(myArenaData.atkCoolTime.remainTime);
			}
		}
	}

	/// <summary>
	/// Same countdown as UpdateAttackChargeTimer, applied to the defence team change cooldown.
	/// </summary>
	public int UpdateDefenceChargeTimer()
	{
		if (myArenaData.defCoolTime.remainTime <= 0.0f)
		{
			return 0;
		}
		else
		{
			float currTime = Time.realtimeSinceStartup;
			float delta = currTime - myArenaData.defCoolTime.timeStamp;
			if (delta >= myArenaData.defCoolTime.remainTime)
			{
				delta -= myArenaData.defCoolTime.remainTime;

				return 0;
			}
			else
			{
				myArenaData.defCoolTime.remainTime -= delta;
				myArenaData.defCoolTime.timeStamp = currTime;
				return Mathf.CeilToInt(myArenaData.defCoolTime.remainTime);
			}
		}
	}

	private void OnStepStart(TutorialData data)
	{
		switch (data.step)
		{
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_BACK:	// 이전 버튼에 가이드
				if (_tutorialBackBtn != null)
				{
					// The arrow target is the back button's viewport position seen by the camera
					// for layer 10, moved right by 3% of the screen width.
					Camera pCamera = NGUITools.FindCameraForLayer(10);
					Vector3 pPos = pCamera.WorldToViewportPoint(_tutorialBackBtn.position);
					pPos.x += 0.03f;
					TutorialUI.SetArrowPosition(pPos);
				}
				break;
		}
	}

	private void OnStepEnd(TutorialData data)
	{
		// Each finished tutorial step moves the UI to what the next step expects: switching pages
		// or messaging the child page by method name.
		switch (data.step)
		{
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_0:
				SwitchArenaPage(ArenaPage.DefenceList);
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_1:
				SwitchArenaPage(ArenaPage.DefencePage);
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_2:
				// 방어덱 수정 튜토리얼
				Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_OpenCharacterListSlot, true, 0, 0);
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_3:	// 스킬 변경 완료
				_modePage[(int)ArenaPage.DefencePage].SendMessage("SetTuotorialData");
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_4:
				_modePage[(int)ArenaPage.DefencePage].SendMessage("SetTutorialStrategySelet");
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_6:	// 덱 세팅이 끝나고 설정저장하면 서버에 튜토리얼추가를 호출
				// The top UI is disabled while the tutorial team is saved and enabled again at
				// TS_ARENA_SELECT_DEFENCE_END_0 after SendSaveTeam.
				FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.ARENA);
				TutorialEnableButton(false);
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_END_0:	// 서버와 덱 설정이 끝나고
				_modePage[(int)ArenaPage.DefencePage].SendMessage("SendSaveTeam");
				TutorialEnableButton(true);
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_DEFENCE_BACK:
				SwitchArenaPage(ArenaPage.Info);
				// Refreshes the Info page with the stored rank and counts after returning from the
				// defence setup.
				TutorialSetRank();
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_ATTACKLIST_0:
				SwitchArenaPage(ArenaPage.AttackList);
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_ATTACKLIST_2:
				_modePage[(int)ArenaPage.AttackList].SendMessage("TutorialAttackListTarget");
				break;
			case ConstTutorialStep.TS_ARENA_SELECT_ATTACKLIST_3:
				_modePage[(int)ArenaPage.AttackList].SendMessage("ClickGotoReadyPage");
				break;
			case ConstTutorialStep.TS_ARENA_COMPLETE:
				SwitchArenaPage(ArenaPage.AttackPage);
				// Clearing isTutorial re-enables the back button before the tutorial end is sent
				// to the server.
				isTutorial = false;
				FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.ARENA);
				break;
		}
	}

	private void TutorialSetRank()
	{
		// 아레나 메인에 있는 랭킹 정보 갱신
		_modePage[(int)ArenaPage.Info].GetComponent<ArenaInfo>().SetInfo(myArenaData.rank, myArenaData.atkCnt, myArenaData.limit_cnt, myArenaData.atkCoolTime);
	}

	private void TutorialEnableButton(bool bEnable)
	{
		// Without an assigned _topUI the buttons stay as they are.
		if (_topUI != null)
			_topUI.SetEnable(bEnable);
	}

	/// <summary>
	/// Builds a new CharacterData from one flat JSON object, stopping at the first object end
	/// token. Soul stone fields are gathered into four arrays of five and applied after parsing, so
	/// the order of fields in the JSON doesn't matter; missing ones stay 0. The caller's reference
	/// is replaced, not modified.
	/// </summary>
	public void JsonStringToCharacter(string text, ref CharacterData character)
	{
		JsonReader reader = new JsonReader(text);
		CharacterData _new = new CharacterData();
		int[] m_SoulStone_ids = new int[5];
		int[] m_SoulStone_Level = new int[5];
		int[] m_SoulStone_OptionType = new int[5];
		int[] m_SoulStone_OptionValue = new int[5];
		while (reader.Read())
		{
			if (JsonUtil.IsObjectEndToken(reader))
				break;

			if (JsonUtil.IsPropertyName(reader, "ctype"))
			{
				_new.character = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "skill_order"))
			{
				_new.skillChange = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "level"))
			{
				_new.level = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "maxLv"))
			{
				_new.maxLevel = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "costume_id"))
			{
				_new.skinIdx = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "costume_grade"))
			{
				_new.skin_grade = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "elv"))
			{
				_new.enchant_lv = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "orb_slot_enable"))
			{
				_new.orb_slot_enable = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item1"))
			{
				_new.weapon_item_id = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item2"))
			{
				_new.armor_item_id = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item3"))
			{
				_new.necklace_item_id = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item4"))
			{
				_new.ring_item_id = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item5"))
			{
				_new.orb_item_id = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item1_elv"))
			{
				_new.weapon_enchant_lv = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item2_elv"))
			{
				_new.armor_enchant_lv = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item3_elv"))
			{
				_new.necklace_enchant_lv = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item4_elv"))
			{
				_new.ring_enchant_lv = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "item5_elv"))
			{
				_new.orb_enchant_lv = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone1"))
			{
				m_SoulStone_ids[0] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone2"))
			{
				m_SoulStone_ids[1] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone3"))
			{
				m_SoulStone_ids[2] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone4"))
			{
				m_SoulStone_ids[3] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone5"))
			{
				m_SoulStone_ids[4] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone1_elv"))
			{
				m_SoulStone_Level[0] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone2_elv"))
			{
				m_SoulStone_Level[1] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone3_elv"))
			{
				m_SoulStone_Level[2] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone4_elv"))
			{
				m_SoulStone_Level[3] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone5_elv"))
			{
				m_SoulStone_Level[4] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone1_option_type"))
			{
				m_SoulStone_OptionType[0] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone2_option_type"))
			{
				m_SoulStone_OptionType[1] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone3_option_type"))
			{
				m_SoulStone_OptionType[2] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone4_option_type"))
			{
				m_SoulStone_OptionType[3] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone5_option_type"))
			{
				m_SoulStone_OptionType[4] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone1_option_value"))
			{
				m_SoulStone_OptionValue[0] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone2_option_value"))
			{
				m_SoulStone_OptionValue[1] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone3_option_value"))
			{
				m_SoulStone_OptionValue[2] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone4_option_value"))
			{
				m_SoulStone_OptionValue[3] = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "sstone5_option_value"))
			{
				m_SoulStone_OptionValue[4] = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();

		for (int k = 0; k < 5; k++)
		{
			_new.SetEquipedSoulStone(0, m_SoulStone_ids[k], m_SoulStone_Level[k], (EquipAbilityType)m_SoulStone_OptionType[k], m_SoulStone_OptionValue[k]);
		}

		// A skin that belongs to a different character is reset to skin 0.
		if (CharacterDataManager.GetCharacterIDWithoutSkin(_new.skinIdx) != _new.character)
		{
			// 다른 캐릭터의 스킨이 장착이 되고 있다면 기본스킨으로 변경한다.
			_new.skinIdx = 0;
		}

		character = _new;
	}

	public void JsonStringToPet(string text, ref PetData petData)
	{
		JsonReader reader = new JsonReader(text);
		// Pet fields are parsed by CommonUtil.ParsePetData into the caller's reference.
		CommonUtil.ParsePetData(reader, ref petData);
		reader.Close();
	}
}
