// The guild screens of the lobby scene, as its scene file holds them: the guild lobby with its
// buildings, the square (guild list, search, creation, join requests), management (information
// with the buildings' level-up, members, board, exchange), shop, monster, the battle field
// (occupation war) lobby and the guild battle.
// Each screen registers with the lobby's screen switcher when it awakes; the lobby's guild button
// opens the guild lobby, and each building there opens its screen.
using UnityEngine;

static partial class Scenes
{
	static partial void LobbyGuild(LobbyMainNew lobby)
	{
		GuildLobby();
		GuildSquare();
		GuildManage();
		GuildShop();
		GuildMonster();
		GuildBattleField();
		GuildBattlePage();

		// The lobby's guild button opens the guild lobby.
		OnClick(lobby._guildButton, () => LobbySceneBase.instance.SwitchScene(LobbyScene.Guild));
		// The lobby's guild guide for a player outside a guild: its picture (a blank placeholder), the
		// button that goes to the guild square and its close.
		Host.RegisterPrefab("ui/GuildJoinGuidePopup", go =>
		{
			GuildJoinGuidePopup guide = go.GetComponent<GuildJoinGuidePopup>();
			GameObject window = guide.rootCamera_.gameObject;
			Child(window, "guideTexture").AddComponent<UITexture>();
			OnClick(Child(window, "goGuildButton"), guide, "OnClickGoGuild");
			OnClick(Child(window, "closeButton"), guide, "OnClose");
		});
	}

	// The guild lobby: the guild's name, its buildings on the land, the notice ticker and the
	// event marks.
	static void GuildLobby()
	{
		GuildMain main = Spawn("GuildMain", typeof(GuildMain)).GetComponent<GuildMain>();
		GUILD_BUILDING_TYPE[] types =
		{
			GUILD_BUILDING_TYPE.NONE, GUILD_BUILDING_TYPE.MANAGEMENT, GUILD_BUILDING_TYPE.SHOP, GUILD_BUILDING_TYPE.LAB,
			GUILD_BUILDING_TYPE.BATTLE, GUILD_BUILDING_TYPE.MONSTER, GUILD_BUILDING_TYPE.OCCUPY, GUILD_BUILDING_TYPE.GUILD_RAID,
		};
		foreach (GUILD_BUILDING_TYPE type in types)
		{
			// The square is the building without a type.
			GameObject go = Child(main.m_objectLand, type == GUILD_BUILDING_TYPE.NONE ? "SQUARE" : type.ToString());
			go.AddComponent<UIButton>();
			GuildLobbyBuilding building = go.AddComponent<GuildLobbyBuilding>();
			building.m_type = type;
			building.m_labelName = Child(go, "name").AddComponent<UILabel>();
			building.m_labelLevel = Child(go, "level").AddComponent<UILabel>();
			main.m_buildings.Add(building);
		}
		for (int i = 0; i < main.m_objectEventMarks.Length; i++)
			main.m_objectEventMarks[i] = Child(main.m_objectGuildEvent, "eventMark" + (i + 1));
		Put(main.m_labelNotice.gameObject, main.m_objectNoticeRoot);
		OnClick(main.m_objectGuildJoin, main, "OnClickGuildJoin");
		OnClick(main.m_objectGuildEvent, main, "OnClickGuildEventInfo");
		OnClick(main.m_objectNoticeRoot, main, "OnClickGuildNotice");
	}

	// The square: the guild list (ranking, search, creation) and the join tab (invitations and
	// the player's own join requests).
	static void GuildSquare()
	{
		GuildSquareMain square = Spawn("GuildSquareMain", typeof(GuildSquareMain)).GetComponent<GuildSquareMain>();
		square.m_tabs = Tabs(square.gameObject, square.gameObject, "totalTab", "joinTab");

		GuildSquareTotal total = square.m_total;
		total.m_tabs = Tabs(total.gameObject, total.gameObject, "rankTab", "searchTab");
		OnClick(total.m_buttonCreate.gameObject, total, "OnClickCreate");

		GuildSquareTotalRank rank = total.m_rank;
		rank.m_tabs = Tabs(rank.gameObject, rank.gameObject, "myRankTab", "topRankTab");
		rank.m_prefab = Prefab("GuildRankSlotItem", slot => OnClick(Child(slot, "visitButton"), slot.GetComponent<GuildRankSlotItem>(), "OnClickVisit"));

		GuildSquareTotalSearch search = total.m_search;
		search.m_checkBoxJoinTypes = Tabs(search.gameObject, null, "requestJoinType", "freeJoinType");
		OnClick(Child(search.gameObject, "joinTypeSearchButton"), search, "OnClickSearchByJoinType");
		OnClick(Child(search.gameObject, "nameSearchButton"), search, "OnClickSearchByName");
		search.m_prefab = Prefab("GuildSearchSlotItem", slot =>
		{
			GuildSearchSlotItem item = slot.GetComponent<GuildSearchSlotItem>();
			// A join button for each GuildJoinType: a request, a free join.
			item._buttonJoin = new[] { Child(slot, "requestButton").AddComponent<UIButton>(), Child(slot, "joinButton").AddComponent<UIButton>() };
			OnClick(item._buttonJoin[0].gameObject, item, "OnClickJoin");
			OnClick(item._buttonJoin[1].gameObject, item, "OnClickJoin");
			OnClick(Child(slot, "visitButton"), item, "OnClickVisit");
		});

		GuildCreatePopup create = total.m_createPopup;
		create.m_checkBoxJoinTypes = Tabs(create.gameObject, null, "requestJoinType", "freeJoinType");
		Put(create.m_inputName.gameObject, create.gameObject);
		OnClick(Child(create.gameObject, "createButton"), create, "OnClickCreate");
		OnClick(Child(create.gameObject, "cancelButton"), create, "OnClickCancel");
		create.gameObject.SetActive(false);

		GuildSquareJoin join = square.m_join;
		join.m_checkBoxTabs = Tabs(join.gameObject, join.gameObject, "inviteTab", "requestTab");
		foreach (UICustomCheckbox box in join.m_checkBoxTabs)
			box.functionName = "OnActivateTab";
		// A row each: an invitation's button refuses it, a request's withdraws it.
		join.m_prefab = Prefab("GuildJoinRequestSlotItem", slot => OnClick(Child(slot, "cancelButton"), slot.GetComponent<GuildJoinRequestSlotItem>(), "OnClickCancel"));
		// The tabs open the panel they stand for when the square shows.
		join.gameObject.SetActive(false);
		rank.gameObject.SetActive(false);
	}

	// Management: the guild's information, its members (list, settings, join requests), the board
	// and the exchange, one tab each; the board's writing popup.
	static void GuildManage()
	{
		GuildManageMain manage = Spawn("GuildManageMain", typeof(GuildManageMain)).GetComponent<GuildManageMain>();
		GameObject members = Host.Part(manage.gameObject, "members", typeof(GuildManageMembers));
		manage.tabCheckbox = Tabs(manage.gameObject, manage.gameObject, "infoTab", "membersTab", "boardTab", "exchangeTab");
		foreach (UICustomCheckbox box in manage.tabCheckbox)
			box.functionName = "OnActivateTab";
		GuildManageInfo info = Host.Part(manage.gameObject, "info", typeof(GuildManageInfo)).GetComponent<GuildManageInfo>();
		manage.tabObject = new[] { info.gameObject, members, manage.m_board.gameObject, manage.m_exchange.gameObject };
		manage.m_exchange.gameObject.AddComponent<ShopLink>();
		manage.m_popupMenu.m_popupChangeName.gameObject.AddComponent<ShopLink>();
		// The info tab's buildings, a row each with its level-up button and its link to the building.
		info.m_prefab = Prefab("GuildManageBuildingSlot", slot =>
		{
			GuildManageBuildingSlot item = slot.GetComponent<GuildManageBuildingSlot>();
			OnClick(item.m_buttonLevelUp.gameObject, item, "OnClickLevelUp");
			OnClick(item.m_buttonQuickLink.gameObject, item, "OnClickQuickLink");
		});
		// The info tab's introduction edit (the text box) and its management menu: the rename, the join
		// setting, the break and the leave (each by grade), the close; the rename's popup (OK, cancel) and
		// the setting's (a box a GuildJoinType: request, free; OK, close), shut until the menu opens them.
		OnClick(info.m_buttonIntroModify.gameObject, info, "OnClickIntroModify");
		OnClick(info.m_buttonGuildManage.gameObject, info, "OnClickGuildManage");
		GuildManageMenuPopup menu = manage.m_popupMenu;
		OnClick(menu.m_buttonChanageName.gameObject, menu, "OnClickChangeName");
		OnClick(menu.m_buttonSetting.gameObject, menu, "OnClickSetting");
		OnClick(menu.m_buttonDestroy.gameObject, menu, "OnClickDestory");
		OnClick(menu.m_buttonLeave.gameObject, menu, "OnClickLeave");
		OnClick(Child(menu.gameObject, "closeButton"), menu, "OnClickClose");
		GuildManageMenuChangeName rename = menu.m_popupChangeName;
		OnClick(Child(rename.gameObject, "okButton"), rename, "OnClickOk");
		OnClick(Child(rename.gameObject, "cancelButton"), rename, "OnClickCancel");
		GuildManageMenuSetting condition = menu.m_popupSetting;
		condition.m_checkBoxJoinTypes = Tabs(condition.gameObject, null, "requestJoinType", "freeJoinType");
		OnClick(Child(condition.gameObject, "okButton"), condition, "OnClickOk");
		OnClick(Child(condition.gameObject, "closeButton"), condition, "OnClickClose");
		rename.gameObject.SetActive(false);
		condition.gameObject.SetActive(false);
		menu.gameObject.AddComponent<GuildLobbyRelay>();
		// The building's level-up popup: its button asks the server, its close button hides it.
		GuildBuildingLevelupPopup levelup = manage.m_popupBuildLevelup;
		OnClick(Child(levelup.gameObject, "levelUpButton"), levelup, "OnClickLevelUp");
		OnClick(Child(levelup.gameObject, "closeButton"), levelup, "OnClickClose");

		GuildManageMembers tabs = members.GetComponent<GuildManageMembers>();
		tabs.m_tabs = Tabs(members, members, "listTab", "settingTab", "joinTab");
		GuildManageMembersJoin join = Host.Part(members, "join", typeof(GuildManageMembersJoin)).GetComponent<GuildManageMembersJoin>();
		GuildManageMembersList list = Host.Part(members, "list", typeof(GuildManageMembersList)).GetComponent<GuildManageMembersList>();
		GuildManageMembersSetting setting = Host.Part(members, "setting", typeof(GuildManageMembersSetting)).GetComponent<GuildManageMembersSetting>();
		tabs.m_tabObjects = new[] { list.gameObject, setting.gameObject, join.gameObject };
		// The setting tab's rows (the master, the sub-masters, all members): the master banishes a member,
		// makes a member sub-master, dismisses a sub-master or hands it the master (whose OK then goes to
		// the lobby).
		setting.m_prefabMaster = setting.m_prefabSubMaster = setting.m_prefabMembers = Prefab("GuildMemberManagingSlotItem", slot =>
		{
			GuildMemberManagingSlotItem item = slot.GetComponent<GuildMemberManagingSlotItem>();
			OnClick(item._buttonBanish.gameObject, item, "OnClickBanish");
			OnClick(item._buttonMandateSubMaster.gameObject, item, "OnClickMandatedToSubMaster");
			OnClick(item._buttonDismiss.gameObject, item, "OnClickDismiss");
			OnClick(item._buttonMandateMaster.gameObject, item, "OnClickMandatedToMaster");
			slot.AddComponent<GuildLobbyRelay>();
		});
		// The list's order (by login, by contribution; login at first) and friendship points to all.
		list.m_checkBoxSort = Tabs(list.gameObject, list.gameObject, "loginSort", "pointSort");
		foreach (UICustomCheckbox box in list.m_checkBoxSort)
			box.functionName = "OnActivateSort";
		list.m_checkBoxSort[0].startsChecked = true;
		OnClick(list.m_buttonFriendShipAll.gameObject, list, "OnClickFriendshipAll");
		// A member's row: a visit, friendship points, a duel.
		list.m_prefabMemberList = Prefab("GuildMemberSlotItem", slot =>
		{
			GuildMemberSlotItem item = slot.GetComponent<GuildMemberSlotItem>();
			OnClick(item._visitButton.gameObject, item, "OnClickVisit");
			OnClick(item._sendButton.gameObject, item, "OnClickFriendShipSend");
			OnClick(item._battleBtnObject, item, "ClickBattleMember");
		});
		join.m_prefab = Prefab("GuildApplicantSlotItem", slot =>
		{
			GuildApplicantSlotItem item = slot.GetComponent<GuildApplicantSlotItem>();
			OnClick(Child(slot, "acceptButton"), item, "OnClickAccept");
			OnClick(Child(slot, "refuseButton"), item, "OnClickRefuse");
		});

		GuildManageBoard board = manage.m_board;
		board.m_prefab = Resources.Load<GameObject>("GuildManageBoardSlot");
		OnClick(Child(board.gameObject, "writeButton"), board, "OnClickWrite");
		// The board's order (by date, by replies; date at first) and its box that shows only the
		// player's posts.
		board.m_checkboxSort = Tabs(board.gameObject, board.gameObject, "dateSort", "replySort");
		foreach (UICustomCheckbox box in board.m_checkboxSort)
			box.functionName = "OnActivateSort";
		board.m_checkboxSort[0].startsChecked = true;
		board.m_checkboxOnlyMine.eventReceiver = board.gameObject;
		board.m_checkboxOnlyMine.functionName = "OnActivateShowOnlyMine";

		// A post's detail: its replies' rows (the writer's edit, the writer's or master's delete), the
		// reply input (the write button waits for a text) and the write button; the post's edit and
		// delete, and the notice's push to the members.
		GuildManageBoardDetailPopup detail = manage.m_popupBoardDetail;
		detail.m_prefabReply = Prefab("GuildManageBoardReplySlot", slot =>
		{
			GuildManageBoardReplySlot item = slot.GetComponent<GuildManageBoardReplySlot>();
			OnClick(item.m_buttonModify.gameObject, item, "OnClickModify");
			OnClick(item.m_buttonDelete.gameObject, item, "OnClickDelete");
		});
		detail.m_inputReply.onChange.Add(new EventDelegate(detail, "OnChangeWriteReply"));
		OnClick(detail.m_buttonReplyWrite.gameObject, detail, "OnClickWriteReply");
		OnClick(detail.m_buttonModify.gameObject, detail, "OnClickModity");
		OnClick(detail.m_buttonDelete.gameObject, detail, "OnClickDelete");
		OnClick(detail.m_buttonNotice.gameObject, detail, "OnClickPushNotice");
		// The text box (a reply's edit, the introduction's): OK hands its text on, Cancel drops it.
		Host.RegisterPrefab("ui/TextInputBox", go =>
		{
			TextInputBox box = go.GetComponent<TextInputBox>();
			OnClick(Child(go, "okButton"), box, "OnClickOk");
			OnClick(Child(go, "cancelButton"), box, "OnClickCancel");
		});
		// The push's confirmation (its OK waits out the push's cool-down).
		Host.RegisterPrefab("ui/ButtomLinePopupUI", go =>
		{
			ButtomLinePopupUI popup = go.GetComponent<ButtomLinePopupUI>();
			OnClick(popup._okBtn.gameObject, popup, "onClickOk");
			OnClick(popup._cancelBtn.gameObject, popup, "onClickCancel");
		});

		// The exchange: a slot an input currency of the guild's trades (coins, crystals), each with its
		// trade button and its all-of-today's button (the event's count under its own group); the
		// members ranked by their trades.
		GuildManageExchange exchange = manage.m_exchange;
		REWARD_TYPE[] inputs = { REWARD_TYPE.COIN, REWARD_TYPE.CASH };
		exchange.m_exchangeSlot = new GuildManageExchangeSlot[inputs.Length];
		for (int i = 0; i < inputs.Length; i++)
		{
			GuildManageExchangeSlot slot = exchange.m_exchangeSlot[i] = Part<GuildManageExchangeSlot>(exchange.gameObject, inputs[i].ToString().ToLower() + "Slot");
			slot.input_type = inputs[i];
			Put(slot.m_labelEventCount.gameObject, Child(slot.gameObject, "eventCount"));
			OnClick(slot.m_buttonExchange.gameObject, slot, "OnClickExchange");
			OnClick(slot.m_buttonExchangeAll.gameObject, slot, "OnClickExchangeAll");
		}
		exchange.m_prefabMember = Resources.Load<GameObject>("GuildManageExchangeMemberSlot");

		GuildManageBoardWritePopup write = manage.m_popupBoardWrite;
		write.m_inputBoardTitle.onChange.Add(new EventDelegate(write, "OnChangeInput"));
		write.m_inputBoardContant.onChange.Add(new EventDelegate(write, "OnChangeInputContent"));
		OnClick(write.m_buttonSubmit.gameObject, write, "OnClickSubmit");
		OnClick(Child(write.gameObject, "cancelButton"), write, "OnClickCancel");
		foreach (MonoBehaviour popup in new MonoBehaviour[] { write, manage.m_popupMenu, manage.m_popupBuildLevelup, manage.m_popupBoardDetail, manage.m_popupExchange })
			popup.gameObject.SetActive(false);
	}

	// The OK after a break or a leave (MoveToLobby, sent to the management menu) or after the master is
	// handed on (sent to the member's row) moves to the lobby, as the guild lobby's own MoveToLobby does
	// (that screen is hidden, so takes no message).
	internal sealed class GuildLobbyRelay : MonoBehaviour
	{
		void MoveToLobby()
		{
			LobbySceneBase.instance.SwitchScene(LobbyScene.Main, false);
		}
	}

	// The shop: the guild's items for guild ruby, a row each with its buy button.
	static void GuildShop()
	{
		GuildShopMain shop = Spawn("GuildShopMain", typeof(GuildShopMain)).GetComponent<GuildShopMain>();
		shop.slotPrefab = Prefab("GuildShopMain+Slot", slot =>
		{
			OnClick(Child(slot, "buyButton"), slot.GetComponent<GuildShopMain.Slot>(), "OnClickBuy");
		});
		OnClick(Child(shop.gameObject, "buffTab"), shop, "OnClickTabBuff");
		OnClick(Child(shop.gameObject, "itemTab"), shop, "OnClickTabItem");
		OnClick(Child(shop.gameObject, "costumeTab"), shop, "OnClickTabCostume");
	}

	// The monster farm: the guild's monster and its food shop; the evolution popup (management's
	// monster row) shows the monster and what it evolves into.
	static void GuildMonster()
	{
		// Its ready view's buttons (evolve, close) and the result's OK; the move to the centre, played
		// by the evolve button, starts the effect at its end.
		Host.RegisterPrefab("ui/GuildMonsterEvolvePopupUI", go =>
		{
			GuildMonsterEvolvePopupUI popup = go.GetComponent<GuildMonsterEvolvePopupUI>();
			popup._charView.dataList = new[] { new CharacterViewData(), new CharacterViewData() };
			OnClick(Child(popup._readyObj, "evolveButton"), popup, "OnClickEvolve");
			OnClick(Child(popup._readyObj, "closeButton"), popup, "OnClose");
			OnClick(Child(popup._resultObj, "okButton"), popup, "OnClose");
			popup._moveCenterTween.enabled = false;
			popup._moveCenterTween.onFinished.Add(new EventDelegate(popup, "OnPlayEffect"));
		});
		// The food count popup (a drop with two or more of a food held): its eat button feeds the count shown.
		Host.RegisterPrefab("ui/FeedlipinPopup", go =>
		{
			FeedlipinPopup popup = go.GetComponent<FeedlipinPopup>();
			OnClick(Child(popup.rootCamera_.gameObject, "eatButton"), popup, "OnClickEat");
		});
		GameObject main = Spawn("GuildMonsterMain", typeof(GuildMonsterMain));
		GuildMonsterEat eat = Host.Part(main, "eat", typeof(GuildMonsterEat)).GetComponent<GuildMonsterEat>();
		eat._prefab = Prefab("GuildMonsterEatSlot", slot =>
		{
			OnClick(Child(slot, "buyButton"), slot.GetComponent<MonoBehaviour>(), "OnClickBuy");
		});
	}

	// The occupation war: its lobby, whose ready panel enters the war, and the battle field.
	static void GuildBattleField()
	{
		GuildBattleFieldLobby lobby = Spawn("GuildBattleFieldLobby", typeof(GuildBattleFieldLobby)).GetComponent<GuildBattleFieldLobby>();
		GuildBattleFieldReady ready = lobby.m_ready;
		// The ready panel's parts: a panel a phase (sign-up, battle) and a card a guild.
		Panel(ready.m_readyUIObj, ready.gameObject, "readyPanel");
		Panel(ready.m_battleUIObj, ready.gameObject, "battlePanel");
		Panel(ready.m_myGuildObj, ready.gameObject, "myGuild");
		Panel(ready.m_enemyGuildObj, ready.gameObject, "enemyGuild");
		OnClick(ready.m_battleUIObj.entranceButton, ready, "OnEntrance");
		// The sign-up panel's buttons: the sign-up (the cover over it, while only a manager of a guild
		// with members enough may sign up, tells why), the season log and the ranking.
		OnClick(ready.m_readyUIObj.joinButton.gameObject, ready, "OnClickJoinApply");
		OnClick(ready.m_readyUIObj.disableJoinObject, ready, "OnDisableJoin");
		OnClick(ready.m_readyUIObj.historyButton.gameObject, ready, "OnClickHistory");
		OnClick(ready.m_readyUIObj.rankingButton.gameObject, ready, "OnClickRanking");
		OnClick(ready.m_battleUIObj.teamSettingButton.gameObject, ready, "OnClickTeamSetting");
		// The sign-up panel's war team: its team setting (the button its pulse plays on, as the team
		// may be set before the battle), the view of one member and a box a slot (the characters', then
		// the pet's, slot 6), the first checked, each showing its slot's member.
		GameObject teamSetting = ready.m_readyUIObj.tweenScale.gameObject;
		teamSetting.name = "teamSettingButton";
		OnClick(teamSetting, ready, "OnClickTeamSetting");
		ready.m_readyUIObj.characterView.dataList = new[] { new CharacterViewData() };
		string[] slots = new string[BattleFieldTeamSettingPopup.SlotCount + 1];
		for (int i = 0; i < slots.Length; i++)
			slots[i] = "deckSlot" + (i + 1);
		ready.m_slotCheckBoxs = new System.Collections.Generic.List<UICustomCheckbox>(Tabs(ready.m_readyUIObj.gameObject, null, slots));
		ready.m_slotCheckBoxs[0].startsChecked = true;
		for (int i = 0; i < slots.Length; i++)
		{
			int slot = i + 1;
			OnClick(ready.m_slotCheckBoxs[i].gameObject, () => ready.SendMessage("OnClickDeckSlotButton", slot));
		}
		// The defence orb: its popup's slots of the characters to give (a touch, as its add button, opens
		// their pick: the player's characters, OK hands the picked ones over), its charge (with none
		// picked, disabled), the members' ranking of the charges (shut until its button opens it; its
		// close), the charge's result (shut; its close) and the close.
		OnClick(Child(ready.gameObject, "defOrbButton"), ready, "OnClickDefOrb");
		Host.RegisterPrefab("ui/GuildBattleDefOrbPopup", go =>
		{
			GuildBattleDefOrbPopup popup = go.GetComponent<GuildBattleDefOrbPopup>();
			GameObject add = Child(go, "addSourceButton");
			OnClick(add, popup, "OnClickAddSource");
			popup.m_slotList = new System.Collections.Generic.List<GuildBattleDefOrbSourceSlot>();
			for (int i = 0; i < 5; i++)
			{
				popup.m_slotList.Add(Part<GuildBattleDefOrbSourceSlot>(go, "sourceSlot" + (i + 1)));
				OnClick(popup.m_slotList[i].gameObject, popup, "OnClickAddSource");
			}
			popup.m_chargeSlider = new System.Collections.Generic.List<UISlider>();
			for (int i = 0; i < 3; i++)
				popup.m_chargeSlider.Add(Part<UISlider>(go, "chargeSlider" + (i + 1)));
			OnClick(popup.m_chargeButton.gameObject, popup, "OnClickChargeEnergy");
			popup.m_activeButtonList = new System.Collections.Generic.List<UIButton> { add.GetComponent<UIButton>(), popup.m_chargeButton };
			OnClick(Child(go, "rankButton"), popup, "OnClickChargeRank");
			OnClick(Child(go, "closeButton"), popup, "OnClose");
			GuildBattleDefOrbSourcePopup source = popup.m_sourcePopup;
			source.m_prefab = SlotPrefab("MyCharacterSlot");
			OnClick(Child(source.gameObject, "okButton"), source, "OnClickOk");
			OnClick(Child(source.gameObject, "closeButton"), source, "OnClickClose");
			OnClick(Child(popup.m_rankPopup.gameObject, "closeButton"), popup.m_rankPopup, "OnClickClose");
			OnClick(Child(popup.m_resultPopup.gameObject, "closeButton"), popup.m_resultPopup, "OnClickClose");
			foreach (MonoBehaviour part in new MonoBehaviour[] { source, popup.m_rankPopup, popup.m_resultPopup })
				part.gameObject.SetActive(false);
		});
		// The season log: a tab box a mode (ranked, friendly: BATTLEFIELD_MODE from 1), each asking for
		// its mode's log once checked, and the close.
		Host.RegisterPrefab("ui/BattleFieldSeasonLogPopup", go =>
		{
			BattleFieldSeasonLogPopup popup = go.GetComponent<BattleFieldSeasonLogPopup>();
			popup.m_checkBoxs = new System.Collections.Generic.List<UICustomCheckbox> { MenuTab(go, "rankingTab", go, "OnToggleTab", 0), MenuTab(go, "friendlyTab", go, "OnToggleTab", 1) };
			OnClick(Child(go, "closeButton"), popup, "OnClose");
		});
		// The rank rewards' list: a tab box a COMMON_REWARD_TYPE (season, contribution: the list's
		// type, the contribution's first), a row a reward, and the close.
		OnClick(Child(ready.gameObject, "rewardListButton"), ready, "OnClickReward");
		Host.RegisterPrefab("ui/BattleFieldRewardListPopup", go =>
		{
			BattleFieldRewardListPopup popup = go.GetComponent<BattleFieldRewardListPopup>();
			popup.m_checkBoxs = new System.Collections.Generic.List<UICustomCheckbox>(Tabs(go, go, "seasonTab", "contributionTab"));
			popup.m_checkBoxs[0].radioButtonID = (int)COMMON_REWARD_TYPE.TYPE_BATTLEFIELD_SEASON;
			popup.m_checkBoxs[1].radioButtonID = (int)COMMON_REWARD_TYPE.TYPE_BATTLEFIELD_CONTRIBUTION;
			popup.m_checkBoxs[1].startsChecked = true;
			popup.m_prefab = SlotPrefab("BattleFieldRewardListSlot");
			OnClick(Child(go, "closeButton"), popup, "OnClose");
		});
		// A war's result: an animation a part of its show (logo, MVP, cards, main: each plays to its end),
		// the logos by result (win, draw, lose), the MVP's three characters, a card each of the best
		// players (damage, captures, attacks, defences), both guilds' sides (their members' rows), and
		// its buttons (on, and out). The guilds' header and its result marks start hidden: the header's
		// first showing sets the mark of the result (and plays the win's effect).
		Host.RegisterPrefab("ui/BattleFieldResultPopup", go =>
		{
			BattleFieldResultPopup popup = go.GetComponent<BattleFieldResultPopup>();
			System.Func<string, BattleFieldResultPopup.ResultAnimObj> show = name =>
				new BattleFieldResultPopup.ResultAnimObj { anim = Part<Animation>(go, name) };
			popup.m_modeAnimObjs = new[] { show("logoAnim"), show("mvpAnim"), show("cardAnim"), show("mainAnim") };
			popup.m_logoAnims = new[] { show("winLogoAnim"), show("drawLogoAnim"), show("loseLogoAnim") };
			popup.m_charView.dataList = new[] { new CharacterViewData(), new CharacterViewData(), new CharacterViewData() };
			popup.m_cardObjs = new BattleFieldResultPopup.ResultCardObj[4];
			for (int i = 0; i < popup.m_cardObjs.Length; i++)
				Panel(popup.m_cardObjs[i] = new BattleFieldResultPopup.ResultCardObj(), go, "card" + (i + 1));
			foreach (BattleFieldResultPopup.ResultRankingObj side in new[] { popup.m_myObj, popup.m_enemyObj })
			{
				Panel(side, go, side == popup.m_myObj ? "myGuild" : "enemyGuild");
				side.root = popup;
			}
			popup.m_prefab = Resources.Load<GameObject>("BattleFieldResultSlot");
			foreach (GameObject part in new[] { popup.m_topGuildInfoObj, popup.m_winObj, popup.m_drawObj, popup.m_loseObj })
				part.SetActive(false);
			OnClick(Child(go, "nextButton"), popup, "OnClickNext");
			OnClick(Child(go, "enterButton"), popup, "OnClickEnter");
		});
		// The reward of a war, a popup part by its kind (ranked, friendly, season): the ranked part's
		// coins and crystals (each counting up with its effect) and contribution reward; the close.
		// The battle panel's reward mark, while a ranked reward waits, opens it.
		OnClick(ready.m_battleUIObj.rewardObject, ready, "OnClickGetReward");
		Host.RegisterPrefab("ui/BattleFieldRewardPopup", go =>
		{
			BattleFieldRewardPopup popup = go.GetComponent<BattleFieldRewardPopup>();
			Panel(popup.m_rankObj, go, "rankObj");
			Panel(popup.m_friendlyObj, go, "friendlyObj");
			Panel(popup.m_seasonObj, go, "seasonObj");
			BattleFieldRewardPopup.RewardUIRankingObj rank = popup.m_rankObj;
			rank.root = popup;
			rank.memberRewardList = new System.Collections.Generic.List<RewardObject> { Part<RewardObject>(rank.gameObject, "coinReward"), Part<RewardObject>(rank.gameObject, "cashReward") };
			rank.effectList = new System.Collections.Generic.List<CustomEffectComponent> { Part<CustomEffectComponent>(rank.gameObject, "coinEffect"), Part<CustomEffectComponent>(rank.gameObject, "cashEffect") };
			foreach (BattleFieldRewardPopup.RewardUIBaseObj part in new BattleFieldRewardPopup.RewardUIBaseObj[] { rank, popup.m_friendlyObj, popup.m_seasonObj })
				part.gameObject.SetActive(false);
			OnClick(Child(go, "closeButton"), popup, "OnClose");
		});
		// The friendly war's invitations: a tab box a list (recommended guilds, the invitations sent, those
		// received: BATTLE_FILED_INVITE_SLOT_TYPE from 1), each asking for its list once checked; the
		// recommended list's search (its name field, its button) and refresh (its box checked asks for
		// the list again), a row a guild (a sent invitation's cancel, a received one's refusal), the close.
		Host.RegisterPrefab("ui/BattleFieldInvitePopup", go =>
		{
			BattleFieldInvitePopup popup = go.GetComponent<BattleFieldInvitePopup>();
			popup.m_checkBoxes = new System.Collections.Generic.List<UICustomCheckbox> { MenuTab(go, "recommendTab", go, "OnToggleTab", 0), MenuTab(go, "applyTab", go, "OnToggleTab", 1), MenuTab(go, "inviteTab", go, "OnToggleTab", 2) };
			popup.m_checkBoxes[0].startsChecked = true;
			BattleFieldInvitePopup.RecommendToolBar bar = popup.m_recommendToolBar;
			GameObject tools = Child(go, "recommendToolBar");
			bar.input = Part<UIInput>(tools, "input");
			OnClick(bar.input.gameObject, popup, "OnClickInput");
			bar.recommendCheckBox = Child(tools, "refreshCheck").AddComponent<UICustomCheckbox>();
			bar.recommendCheckBox.eventReceiver = go;
			OnClick(Child(tools, "searchButton"), popup, "OnClickSearch");
			OnClick(Child(tools, "refreshButton"), popup, "OnClickRefresh");
			popup.m_recommendObjs = new System.Collections.Generic.List<GameObject> { popup.m_recommendGrid.gameObject, tools };
			popup.m_inviteObjs = new System.Collections.Generic.List<GameObject> { popup.m_inviteGrid.gameObject };
			popup.m_prefab = Prefab("BattleFieldInviteSlot", slot =>
			{
				BattleFieldInviteSlot row = slot.GetComponent<BattleFieldInviteSlot>();
				OnClick(row.m_cancelButton, row, "OnClickCancel");
				OnClick(row.m_rejectButton, row, "OnClickReject");
			});
			OnClick(Child(go, "closeButton"), popup, "OnClose");
		});
		// The war team popup: a slot a character of the team and the pet's (a touch shows it), the
		// player's characters (a touch puts one in or takes it out) and the close.
		Host.RegisterPrefab("ui/BattleFieldTeamSettingPopup", go =>
		{
			BattleFieldTeamSettingPopup popup = go.GetComponent<BattleFieldTeamSettingPopup>();
			popup.m_teamSlots = new BattleFieldTeamSettingSlot[BattleFieldTeamSettingPopup.SlotCount];
			for (int i = 0; i < popup.m_teamSlots.Length; i++)
				OnClick((popup.m_teamSlots[i] = Part<BattleFieldTeamSettingSlot>(go, "slot" + (i + 1))).gameObject, popup.m_teamSlots[i], "OnClickThumb");
			OnClick(popup.m_petSlot.gameObject, popup.m_petSlot, "OnClickThumbPet");
			GaugeIcons(go);
			popup.m_characterPrefab = SlotPrefab("MyCharacterSlot");
			OnClick(Child(go, "closeButton"), popup, "OnClose");
		});
		OnClick(Child(ready.gameObject, "voiceTalkRoleButton"), ready, "OnClickVoicetalkRoleSetup");
		// The members' readiness (on the guild's card).
		OnClick(Child(ready.m_myGuildObj.gameObject, "readyInfoButton"), ready, "OnClickReadyInfo");
		// The readiness popup: a row a member (its five characters' slots and the pet's), the player's
		// own row apart, and the close.
		System.Action<BattleFieldReadyInfoSlot> readySlots = slot =>
		{
			slot.m_slotList = new System.Collections.Generic.List<BattleFieldTeamSettingSlot>();
			for (int i = 0; i < BattleFieldTeamSettingPopup.SlotCount; i++)
				slot.m_slotList.Add(Part<BattleFieldTeamSettingSlot>(slot.m_activeObj, "slot" + (i + 1)));
			Put(slot.m_petSlot.gameObject, slot.m_activeObj);
			GaugeIcons(slot.gameObject);
		};
		Host.RegisterPrefab("ui/BattleFieldReadyInfoPopup", go =>
		{
			BattleFieldReadyInfoPopup popup = go.GetComponent<BattleFieldReadyInfoPopup>();
			popup.m_prefab = Prefab("BattleFieldReadyInfoSlot", slot => readySlots(slot.GetComponent<BattleFieldReadyInfoSlot>()));
			readySlots(popup.m_mySlot);
			OnClick(Child(go, "closeButton"), popup, "OnClose");
		});
		// The voice talk role popup: a row a member (its check box), the moves between speakers and
		// listeners, the submit and the close.
		Host.RegisterPrefab("ui/VoiceTalk.GuildOccupy.UI.GuildOccupyVoiceTalkRoleSettingPopup", go =>
		{
			VoiceTalk.GuildOccupy.UI.GuildOccupyVoiceTalkRoleSettingPopup popup = go.GetComponent<VoiceTalk.GuildOccupy.UI.GuildOccupyVoiceTalkRoleSettingPopup>();
			popup._prefabVoiceTalkMemberRoleSlot = Resources.Load<GameObject>("GuildOccupyVoiceTalkMemberRoleSlot");
			OnClick(popup._buttonMoveLeft.gameObject, popup, "OnClickMoveToLeft");
			OnClick(popup._buttonMoveRight.gameObject, popup, "OnClickMoveToRight");
			OnClick(popup._buttonSubmit.gameObject, popup, "OnClickSubmit");
			OnClick(Child(go, "closeButton"), popup, "OnClickClose");
		});
		// The field: a card a team, the war's timer, the orb's magic book and the view's switches.
		Spawn("GuildBattleFieldMain", typeof(GuildBattleFieldMain), go =>
		{
			GuildBattleFieldMain main = go.GetComponent<GuildBattleFieldMain>();
			for (int i = 0; i < main.info_.Length; i++)
			{
				main.info_[i] = new GuildBattleFieldMain.BaseInfo();
				Panel(main.info_[i], go, "teamInfo" + i);
			}
			Panel(main.timerGroup_, go, "timerGroup");
			Panel(main._orbMagicBookGroup, go, "orbMagicBookGroup");
			string[] switches = { "zoomCheck", "tileNameCheck", "graphCheck" };
			main.checkboxControl_ = new UICustomCheckbox[switches.Length];
			for (int i = 0; i < switches.Length; i++)
			{
				main.checkboxControl_[i] = Child(go, switches[i]).AddComponent<UICustomCheckbox>();
				main.checkboxControl_[i].radioButtonID = i;
				main.checkboxControl_[i].eventReceiver = go;
			}
			OnClick(Child(go, "backButton"), main, "OnClickBack");
			// The magic books: the orb's button picks one of the orb's books, the book button uses one held.
			OnClick(main._orbMagicBookGroup._magicbookButton.gameObject, main, "OnClickGetSkillBook");
			OnClick(Child(go, "magicBookButton"), main, "OnClickUseSkillBook");
			// The field's notices and each side's book alarms: a row each, from their pools (a pool is
			// named after its prefab, so each side has its own).
			main._guildNotice._prefab = Resources.Load<GameObject>("GuildNoticeSlot");
			main._myAlarm._prefab = Resources.Load<GameObject>("GuildMagicBookAlarmSlot");
			main._enemyAlarm._prefab = Resources.Load<GameObject>("GuildMagicBookEnemyAlarmSlot");
			// The master's command button (a tile touched then gets or loses the side's command; the
			// tile pick's bar cancels it), the log button; the board, the tile pick's bar, the command
			// notice and its error tooltip show only when the field shows them.
			OnClick(main.btnCommand_, main, "OnClickCommand");
			OnClick(Child(main._selectTileUI, "cancelButton"), main, "SelectModeCancel");
			OnClick(Child(go, "logButton"), main, "OnClickLog");
			foreach (GameObject hidden in new[] { main._boardGameObject, main._selectTileUI, main.objCommandNotice_, main.tweenCommandToolTip_.gameObject })
				hidden.SetActive(false);
			// A tile's look: its info panels (base, name, graph), an HP bar and a defence mark a deck (five
			// at most), its touch mark and its command mark (the side's command on it).
			GuildBattleFieldTileUI look = Part<GuildBattleFieldTileUI>(main.tilePrefab_, "ui");
			look.infoList_ = new[] { Child(look.gameObject, "base"), Child(look.gameObject, "tileName"), Child(look.gameObject, "graph") };
			look.sliderHp_ = new UISlider[5];
			look.sprDefence_ = new UISprite[5];
			for (int i = 0; i < 5; i++)
			{
				look.sliderHp_[i] = Part<UISlider>(look.infoList_[0], "hp" + (i + 1));
				look.sliderHp_[i].foregroundWidget = Part<UISprite>(look.sliderHp_[i].gameObject, "bar");
				look.sprDefence_[i] = Part<UISprite>(look.infoList_[0], "defence" + (i + 1));
				look.sprDefence_[i].gameObject.AddComponent<TweenAlpha>();
			}
			Child(look.goCommand_, "mark");
			look._touchSprite.gameObject.SetActive(false);
			look.goCommand_.SetActive(false);
		});
		// The field's log: its lines and its close.
		Host.RegisterPrefab("ui/GuildBattleFieldLogPopup", go =>
			OnClick(Child(go, "closeButton"), go.GetComponent<GuildBattleFieldLogPopup>(), "OnClose"));
		// The book list: a row a book (a touch shows it), its buttons (pick; use; use while its
		// effect runs) and the count held; the confirmation popup of a pick or a use.
		Host.RegisterPrefab("ui/GuildMagicBookSelect", go =>
		{
			GuildMagicBookSelect select = go.GetComponent<GuildMagicBookSelect>();
			select._prefab = Prefab("GuildMagicBookSlot", slot => OnClick(slot.GetComponent<GuildMagicBookSlot>()._button.gameObject, slot.GetComponent<GuildMagicBookSlot>(), "OnClickDetail"));
			string[] actions = { "MagicBookSelect", "UseMagicBook", "UseMagicBook" };
			select._button = new UIButton[actions.Length];
			for (int i = 0; i < actions.Length; i++)
			{
				select._button[i] = Child(go, "button" + i).AddComponent<UIButton>();
				OnClick(select._button[i].gameObject, select, actions[i]);
			}
			Panel(select._stackCountGroup, go, "stackCountGroup");
			OnClick(Child(go, "closeButton"), select, "OnClose");
		});
		Host.RegisterPrefab("ui/GuildMagicBookPopup", go =>
		{
			GuildMagicBookPopup popup = go.GetComponent<GuildMagicBookPopup>();
			OnClick(Child(go, "confirmButton"), popup, "Confirm");
			OnClick(Child(go, "cancelButton"), popup, "Cancel");
		});
		// A tile's popup: its tabs and their panels (information: the defenders' slots; battle: the
		// defender fighting, the players of each side in the battle and their shares of the damage),
		// the info tab first, an action button each (join the battle, join the defence, withdraw, in
		// that order), the magic book.
		Host.RegisterPrefab("ui/GuildBattleFieldTilePopup", go =>
		{
			GuildBattleFieldTilePopup popup = go.GetComponent<GuildBattleFieldTilePopup>();
			popup.panels_ = new[] { Child(go, "infoPanel"), Child(go, "battlePanel") };
			UICustomCheckbox[] tabs = Tabs(go, go, "infoTab", "battleTab");
			Object.DestroyImmediate(popup.checkboxInfo_.gameObject);
			(popup.checkboxInfo_ = tabs[0]).startsChecked = true;
			foreach (Component part in new Component[] { popup.battleDeck_, popup.myTeamJoinGrid_, popup.enemyTeamJoinGrid_, popup.myTeamDamage_, popup.enemyTeamDamage_, popup.labelMyJoinUser_, popup.labelEnemyJoinUser_ })
				Put(part.gameObject, popup.panels_[1]);
			string[] actions = { "OnClickJoinBattle", "OnClickJoinDefense", "OnClickWithdraw" };
			popup.buttons_ = new GameObject[actions.Length];
			for (int i = 0; i < actions.Length; i++)
			{
				popup.buttons_[i] = Child(go, actions[i].Substring(7) + "Button");
				OnClick(popup.buttons_[i], popup, actions[i]);
			}
			popup.defenceDeck_ = new GuildBattleFieldDeckSlot[5];
			for (int i = 0; i < popup.defenceDeck_.Length; i++)
				popup.defenceDeck_[i] = Part<GuildBattleFieldDeckSlot>(popup.panels_[0], "defenceDeck" + i);
			Panel(popup._magicbookGroup, go, "magicbookGroup");
			OnClick(Child(go, "closeButton"), popup, "OnClickClose");
		});
	}

	// The occupation war's fight on a tile (sceneBase_GuildOccupy, beside the battle scene's base):
	// the gauge of the tile's defenders' HP and each side's attack info.
	static void GuildOccupyBattle()
	{
		Spawn("IntegratedGauge", typeof(IntegratedGauge));
		GuildOccupyAttackInfo info = Spawn("GuildOccupyAttackInfo", typeof(GuildOccupyAttackInfo)).GetComponent<GuildOccupyAttackInfo>();
		Panel(info._myTeamInfo, info.gameObject, "myTeamInfo");
		Panel(info._enemyTeamInfo, info.gameObject, "enemyTeamInfo");
		// The battle UI's row of the tile's defender rounds (three marks).
		GuildOccupyRound rounds = LevelUIManager.instance._guildRoundMark;
		rounds._round = new UISprite[3];
		for (int i = 0; i < rounds._round.Length; i++)
			rounds._round[i] = Part<UISprite>(rounds.gameObject, "round" + (i + 1));
	}

	// The guild battle: the battle's state (season, phase, both guilds, time left) and both guilds'
	// fortresses (a card a guild with a row of icons, a button, bar and effect a fortress).
	static void GuildBattlePage()
	{
		GameObject main = Spawn("GuildBattleMain", typeof(GuildBattle.GuildBattleMain));
		GuildBattle.GuildBattleStatusInfo status = Part<GuildBattle.GuildBattleStatusInfo>(main, "status");
		Panel(status._uiGroupMyGuildInfo, status.gameObject, "myGuild");
		Panel(status._uiGroupEnemyGuildInfo, status.gameObject, "enemyGuild");
		GuildBattle.GuildBattleFortressPanel fortress = Part<GuildBattle.GuildBattleFortressPanel>(main, "fortress");
		string[] sides = { "ally", "enemy" };
		fortress.fortressInfoItems = new GuildBattle.GuildBattleFortressInfoItem[sides.Length];
		fortress.infoPopupList = new GuildBattle.GuildBattleFortressList[sides.Length];
		fortress.infoPopupObjs = new GameObject[sides.Length];
		for (int i = 0; i < sides.Length; i++)
		{
			// Each side's member list popup, shut until a fortress of that side is touched.
			fortress.infoPopupList[i] = Part<GuildBattle.GuildBattleFortressList>(fortress.gameObject, sides[i] + "List");
			fortress.infoPopupList[i].bAlly = i == 0;
			(fortress.infoPopupObjs[i] = fortress.infoPopupList[i].gameObject).SetActive(false);
			GuildBattle.GuildBattleFortressInfoItem item = fortress.fortressInfoItems[i] = new GuildBattle.GuildBattleFortressInfoItem();
			Panel(item, fortress.gameObject, sides[i]);
			item.fortressObjs = new GuildBattle.GuildBattleFortressObject[GuildBattle.Common.FortressCount];
			item.fortressSimpleList = new UISprite[item.fortressObjs.Length];
			for (int j = 0; j < item.fortressObjs.Length; j++)
			{
				Panel(item.fortressObjs[j] = new GuildBattle.GuildBattleFortressObject(), fortress.gameObject, sides[i] + "Fortress" + (j + 1));
				item.fortressSimpleList[j] = Part<UISprite>(item.fortressSimpleObj, "icon" + (j + 1));
				// A fortress's button opens its side's list at that fortress (numbered from 1).
				string touch = i == 0 ? "OnClickAllyFortress" : "OnClickEnemyFortress";
				int number = j + 1;
				OnClick(item.fortressObjs[j].button.gameObject, () => fortress.SendMessage(touch, number));
			}
			OnClick(Child(fortress.infoPopupObjs[i], "closeButton"), fortress, i == 0 ? "OnClickAllyListClose" : "OnClickEnemyListClose");
		}
		// The lists' backdrop, shut with them.
		fortress.popupObj.SetActive(false);
	}

	// A radio group of check boxes, children of parent, radio ids in order; each tells receiver
	// (OnActivate) when it is checked (null: the boxes are only read).
	static UICustomCheckbox[] Tabs(GameObject parent, GameObject receiver, params string[] names)
	{
		UICustomCheckbox[] boxes = new UICustomCheckbox[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			UICustomCheckbox box = Child(parent, names[i]).AddComponent<UICustomCheckbox>();
			box.radioButtonID = i;
			box.radioButtonRoot = parent.transform;
			box.eventReceiver = receiver;
			if (receiver == null)
				box.functionName = null;
			boxes[i] = box;
		}
		return boxes;
	}

	// A part of a screen that a plain serialized object describes: its object (a field
	// "gameObject") under parent, and a child for each of its objects and scripts, named as the field.
	static void Panel(object panel, GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		foreach (System.Reflection.FieldInfo f in panel.GetType().GetFields())
		{
			if (f.Name == "gameObject")
				f.SetValue(panel, go);
			else if (f.FieldType == typeof(GameObject))
				f.SetValue(panel, Child(go, f.Name));
			else if (typeof(Component).IsAssignableFrom(f.FieldType))
				f.SetValue(panel, Host.Part(go, f.Name, f.FieldType).GetComponent(f.FieldType));
		}
	}

	// A prefab that a field of a screen holds (a list's slot), with the wiring it needs.
	static GameObject Prefab(string name, System.Action<GameObject> wire)
	{
		Host.RegisterPrefab(name, wire);
		return Resources.Load<GameObject>(name);
	}
}
