/*
 * Shows the guild monster feed shop as a grid and feeds the monster when a feed item is dropped
 * onto this panel. Enabling may start the feeding tutorial and then fills the grid from the
 * GUILD_MONSTER shop table, while disabling clears the grid, the effect and the tutorial hint. A
 * drop is checked against the owned count and the satiety cap. It is then sent at once, sent
 * through a quantity popup, or, while the tutorial plays, replaced by a tutorial-end request. Each
 * server reply writes into the shared guild monster data, plays the eat effect and satiety gauge,
 * and rebuilds the grid.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;


[AddComponentMenu("Script/UI/newLobby/guild/GuildMonsterEat")]
public class GuildMonsterEat : MonoBehaviour
{
	public UICustomGrid _grid;
	public GameObject _prefab;
	public CustomEffectComponent _eatEffect;
	public GameObject _tutorialObj;
	public UILabel _tutorialLabel;
	public TweenPosition _tutorialTween;
	public Transform _tutorialFromPosition;
	public Transform _tutorialToPosition;

	/// <summary>
	/// Feed type of the latest drop; SendGuildMonsterEat and onSuccessGuildMonsterEat both read it
	/// later, so OnDrop must set it before either runs.
	/// </summary>
	private int m_eatType = 0;


	/// <summary>
	/// CheckTutorial goes first so the tutorial is already marked playing when the slots build,
	/// since each slot reads IsTutorialPlaying to adjust counts and disable dragging.
	/// </summary>
	void OnEnable() {
		CheckTutorial();
		UpdateUI();
	}

	void OnDisable() {
		_grid.Clear();
		_eatEffect.Stop();
		_tutorialObj.SetActive(false);
	}

	public void UpdateUI() {
		_grid.Clear();

		// Shop rows are copied into a List<object> of the same capacity for SetDataList; an empty
		// table yields an empty grid.
		List<ShopMasterData> eatList = ShopManager.GetTable(SHOP_TAB.GUILD_MONSTER);
		List<object> objData = new List<object>(eatList.Count);
		for (int i = 0; i < eatList.Count; i++) {
			objData.Add(eatList[i]);
		}

		_grid.SetDataList(_prefab, objData);
		_grid.repositionNow = true;

		// The scroll view is optional; when present it is reset so the rebuilt list starts from
		// the top.
		UIScrollView scroolView = GetComponent<UIScrollView>();
		if (scroolView) scroolView.ResetPosition();
	}

	/// <summary>
	/// Runs only while the step is not cleared: it marks the step playing, shows the hint and, if a
	/// tween is assigned, plays it between the two anchors.
	/// </summary>
	private void CheckTutorial() {
		if (FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.GUILD_MONSTER_EAT) == false) {
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.GUILD_MONSTER_EAT);
			_tutorialObj.SetActive(true);
			_tutorialLabel.text = Localization.Localize("GUILD_MONSTER14");

			if (_tutorialTween != null) {
				if (_tutorialToPosition != null) {
					// The tween object is moved to each anchor's world position only to read back
					// the matching local position, because TweenPosition works in local space; the
					// from anchor is applied last so the object starts there.
					_tutorialTween.transform.position = _tutorialToPosition.position;
					_tutorialTween.to = _tutorialTween.transform.localPosition;
				}
				if (_tutorialFromPosition != null) {
					_tutorialTween.transform.position = _tutorialFromPosition.position;
					_tutorialTween.from = _tutorialTween.transform.localPosition;
				}
				_tutorialTween.Play(true);
			}
		}
	}

	/// <summary>
	/// The tutorial check comes before the owned-count check, so the tutorial still completes when
	/// nothing is owned. The cap check uses the slot's satiety including any event bonus: with a
	/// cap of 100, satiety 90 and an item worth 15, 90 + 15 = 105 &gt; 100 shows GUILD_MONSTER19.
	/// </summary>
	void OnDrop(GameObject dropped) {
		GuildMonsterDragDropItem dragItem = dropped.GetComponent<GuildMonsterDragDropItem>();
		if (dragItem != null) {
			m_eatType = (int)dragItem.type;


			int haveCount = GuildMain.instance.guildData.monster.GetEatHaveCountFromType(m_eatType);

			//link tutorial
			if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.GUILD_MONSTER_EAT) == true) {
				SendTutorialEnd();
				return;
			}

			if (haveCount <= 0) {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD_MONSTER9"), null, string.Empty);
				return;
			}

			if (GuildMain.instance.guildData.monster.satietyPoint >= GuildDataManager.MONSTER_EAT_MAX_POINT) {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD_MONSTER8"), null, string.Empty);
				return;
			}

			if (GuildMain.instance.guildData.monster.satietyPoint + dragItem.getSatietyPoint > GuildDataManager.MONSTER_EAT_MAX_POINT) {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD_MONSTER19"), null, string.Empty);
				return;
			}

			// With exactly one owned the request is sent for 1; with more, the popup picks a
			// quantity and calls SendGuildMonsterEat back with it.
			if (haveCount == 1) {
				SendGuildMonsterEat(1);
			} else if (haveCount > 0) {
				FeedlipinPopup.Show(m_eatType, dragItem.getSatietyPoint, SendGuildMonsterEat, dragItem.shop_sn);
			}
		}
		return;
	}

	/// <summary>
	/// Maps values by position to keys starting at 1, for example (3, 0, 7) gives {1:3, 2:0, 3:7};
	/// null gives an empty map. The keys are matched against eatHaveTable feed types below.
	/// </summary>
	private Dictionary<int, int> GetMonsterFeedsList(params int[] values) {
		Dictionary<int, int> dic = new Dictionary<int, int>();

		if (values != null) {
			int index = 0;
			int type = 1;
			while (index < values.Length) {
				dic.Add(type, values[index]);
				++index;
				++type;
			}
		}

		return dic;
	}

	/// <summary>
	/// Reads sid and gid from the cached player data; the reply is routed by name to
	/// onSuccessGuildMonsterEat and parsed as a GuildMonsterEat packet.
	/// </summary>
	private void SendGuildMonsterEat(int count) {
		StringBuilder url = new StringBuilder(100);
		url.Append("guildmonstereat?sid=").Append(FriendManager.instance.myData.sid);
		url.Append("&gid=").Append(FriendManager.instance.myData.guildData.gid);
		url.Append("&satiety_feed_type=").Append(m_eatType);
		url.Append("&howMany=").Append(count);

		WWWUtil.instance.Get(url.ToString(), this, typeof(WWWPacket.GuildMonsterEat), "onSuccessGuildMonsterEat", true, false, true);
	}

	/// <summary>
	/// Known error codes get localized messages, and guild-not-exists also triggers the lobby move
	/// callback; any other code is shown as raw text.
	/// </summary>
	private void onSuccessGuildMonsterEat(IJsonPacket packet, string text, bool failed) {
		if (failed) {
			if (text == "guild-not-exists") {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
			}else if (text == "not-guild-member") {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD46"), null, string.Empty);
			} else if (text == "enough-satiety-point") {
				PopupUI.instance.ShowOk(Localization.Localize("GUILD_MONSTER8"), null, string.Empty);
			} else {
				PopupUI.instance.ShowOk(text, null, string.Empty);
			}
			return;
		}

		WWWPacket.GuildMonsterEat data = packet as WWWPacket.GuildMonsterEat;
		// With no detail nothing is updated, not even the grid.
		if (data.detail == null) return;


		GuildData guild = FriendManager.instance.myData.guildData;
		GuildMonsterData monster_data = guild.monster;

		GuildMonsterMain.instance.SetPreLevleupDirection();

		// Saved before satietyPoint is overwritten so the gauge can animate from the old value to
		// the new one.
		int beforeMonsterPoint = monster_data.satietyPoint;

		Dictionary<int, int> dic_feed_list = (data.detail.monster_feeds == null) ? new Dictionary<int, int>() : GetMonsterFeedsList(data.detail.monster_feeds.satiety_feed_1, data.detail.monster_feeds.satiety_feed_2, data.detail.monster_feeds.satiety_feed_3, data.detail.monster_feeds.satiety_feed_4, data.detail.monster_feeds.satiety_feed_5);
		// Builds before and after counts per feed type for analytics. _befCnt is read before the
		// new counts are written below, and a type missing from the reply keeps the default
		// _curCnt.
		List<CyraVan.SimpleMoneyData> simpleMoneyList = new List<CyraVan.SimpleMoneyData>(monster_data.eatHaveTable.Count);
		foreach (KeyValuePair<int, int> kv in monster_data.eatHaveTable) {
			CyraVan.SimpleMoneyData simpleMoney = new CyraVan.SimpleMoneyData();
			simpleMoney._type = kv.Key;
			simpleMoney._befCnt = monster_data.GetEatHaveCountFromType(kv.Key);
			if (dic_feed_list.ContainsKey(kv.Key) == true) {
				simpleMoney._curCnt = dic_feed_list[kv.Key];
			}
			simpleMoneyList.Add(simpleMoney);
		}

		FriendManager.instance.myData.now = data.now;
		monster_data.grade = data.detail.monster_grade;
		monster_data.exp = data.detail.monster_exp;
		monster_data.levelUpEnable = data.detail.level_up_reward_enabled > 0;
		monster_data.satietyPoint = data.detail.monster_satiety;
		MissionManager.UpdateMissionList(data.detail.mission_list, true, true);

		// Owned counts change only when the reply carries monster_feeds; otherwise the old counts
		// stay.
		if (data.detail.monster_feeds != null) {
			foreach (KeyValuePair<int, int> kv in dic_feed_list) {
				monster_data.SetEatHaveCountFromType(kv.Key, kv.Value);
			}
		}


		if (_eatEffect != null) _eatEffect.Play();

        if (GuildMonsterMain.instance != null)
        {
            // Turns on the satiety bonus effect once the new satiety reaches the clover box
            // threshold.
            GuildMonsterMain.instance._satietyEffectEnable = (data.detail.monster_satiety >= GuildDataManager.MONSTER_GET_CLOVERBOX_SATIETY_POINT);
			GuildMonsterMain.instance.StartSatietyGague(beforeMonsterPoint);
        }

		UpdateUI();

		CyraVan.Guild_Monster(m_eatType, simpleMoneyList);
	}


	/// <summary>
	/// Uses the other callback form, a GameObject plus success and failure method names that
	/// receive the raw response text.
	/// </summary>
	private void SendTutorialEnd() {
		StringBuilder url = new StringBuilder(100);
		url.Append("tutorialend?sid=").Append(FriendManager.instance.myData.sid);
		url.Append("&step=").Append((int)TUTORIAL_STEP.GUILD_MONSTER_EAT);

		WWWUtil.instance.Get(url.ToString(), gameObject, "onSuccessGuildMonsterEatTutorial", "onFaildGuildMonsterEatTutorial", true, false, true);
	}

	/// <summary>
	/// Marks the step cleared, then reads top-level properties until the first object end. Only
	/// ruby, satiety, grade, exp and missions are applied; feed counts are left unchanged and no
	/// analytics call is made.
	/// </summary>
	void onSuccessGuildMonsterEatTutorial(string text) {
		FriendManager.instance.SetTutorialCleared(TUTORIAL_STEP.GUILD_MONSTER_EAT);
		_tutorialObj.SetActive(false);

		GuildData guild = FriendManager.instance.myData.guildData;
		GuildMonsterData monster_data = guild.monster;

		int beforeMonsterPoint = monster_data.satietyPoint;
		
		
		JsonReader reader = new JsonReader(text);
		while (reader.Read()) {
			if (JsonUtil.IsObjectEndToken(reader)) {
				break;
			} else if (JsonUtil.IsPropertyToken(reader)) {
				if (JsonUtil.IsPropertyName(reader, "member_ruby")) {
					FriendManager.instance.myData.ruby = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "monster_satiety")) {
					monster_data.satietyPoint = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "monster_grade")) {
					monster_data.grade = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "monster_exp")) {
					monster_data.exp = JsonUtil.GetValueInt(reader);
				} else if (JsonUtil.IsPropertyName(reader, "mission_list")) {
					MissionManager.UpdateMissionList(reader, true, true);
				}
			}
		}
		reader.Close();
		

		if (_eatEffect != null) _eatEffect.Play();
		GuildMonsterMain.instance.StartSatietyGague(beforeMonsterPoint);

		UpdateUI();
	}

	/// <summary>
	/// Resets the playing step to NONE so later drops take the normal path; the step is not
	/// cleared, so CheckTutorial starts it again on the next enable. Errors other than
	/// guild-not-exists return to the title.
	/// </summary>
	void onFaildGuildMonsterEatTutorial(string error) {
		FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.NONE);

		if (error == "guild-not-exists") {
			PopupUI.instance.ShowOk(Localization.Localize("GUILD29"), null, "MoveToLobbyStateAlram");
		} else {
			PopupUI.instance.ShowOk(error, null, "LoadTitle");
		}
	}
}
