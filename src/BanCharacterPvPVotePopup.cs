/*
 * Shows the weekly PvP ban-character vote. On enable, the next Update sends one fetch, and the
 * reply is parsed into per-character vote items. Those items fill the ban slots, the vote
 * candidate slots, last week's selection-rule text and the reward. Parsed data lives in _dataList
 * (all items), _voteList (items that take votes) and _nextWeekBanTable (candidates 2 and 3, keyed
 * by slot index), and UpdateUI reads all three. A vote goes through a confirm dialog and then an
 * update request. SharedData.pvp_bancharacter_is_vote is the shared state that locks selection and
 * the vote button once set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

public class BanCharacterPvPVotePopup : AbstractPopupUI<BanCharacterPvPVotePopup>, IEscapeListener
{
	public UILabel _titleDateLabel;
	public BanCharacterSlot[] _characterSlots;
	public BanCharacterPvPVoteCharItem[] _voteCharSlots;

	public UIButton _voteSelectButton;
	public UIButton _voteButton;

	// 지난 주 보상
	public UISprite _rewardSprite;
	public UILabel _rewardLabel;

	// SWAP OBJECT
	public GameObject _voteSelectObject;
	public GameObject _votePercentObject;
	public GameObject _voteDuringObject;
	public GameObject _voteEndingObject;

	// 지난 주 선정 기준
	public UILabel _selectionLawDateLabel;
	public UILabel _selectionLawListLabel;
	public UILabel _selectionLawDescLabel;
	public GameObject _selectionLawObject;

	public Color _defaultVoteColor = Color.white;
	public Color _mostVoteColor = Color.yellow;

	/// <summary>
	/// Maps slot index to ban entry and is filled only for candidate_no 3 (index 0) and
	/// candidate_no 2 (index 1); any other slot falls back to GetDefaultCharacterData.
	/// </summary>
	private Dictionary<int, sBanCharacterPvP> _nextWeekBanTable = new Dictionary<int, sBanCharacterPvP>();

	/// <summary>
	/// Holds every parsed item and is sorted by candidate_no once parsing ends; it feeds the
	/// selection-rule list.
	/// </summary>
	private List<BanCharacterVoteItem> _dataList = new List<BanCharacterVoteItem>();
	/// <summary>
	/// Holds items whose candidate_no is neither 2 nor 3, in reply order; its index lines up with
	/// the radio button IDs read in OnActivate and with the _voteCharSlots order.
	/// </summary>
	private List<BanCharacterVoteItem> _voteList = new List<BanCharacterVoteItem>();

	private string strStartDT_LastWeek = string.Empty;
	private string strEndDT_LastWeek = string.Empty;

	private string strStartDT_NextWeek = string.Empty;
	private string strEndDT_NextWeek = string.Empty;

	/// <summary>
	/// Set on enable so that the next Update sends the fetch once per opening.
	/// </summary>
	private bool _packetUpdate;

	private RewardData _voteReward;

	/// <summary>
	/// Index into _voteList taken from the checked radio button's ID; it starts at 0, so the first
	/// candidate counts as selected, and it isn't reset when the popup reopens.
	/// </summary>
	private int _curVoteSelectIndex = 0;

	[System.Serializable]
	public class BanCharacterPvPVoteCharItem
	{
		public UISprite _characterIcon;
		public UIImageGauge _grade;
		public UILabel _percent;

		public void SetCharacter(int character, float percent, Color percentColor)
		{
			if (_characterIcon != null)
			{
				CommonUtil.SetCharacterIcon(_characterIcon, character);
			}
			if (_grade != null)
			{
				_grade.gameObject.SetActive(character > 0);
				if (character > 0)
					_grade.SetCountForCharacterGrade(character);
			}
			if (_percent != null)
			{
				_percent.text = string.Format(Localization.Localize("COMMON9"), percent);
				_percent.color = percentColor;
			}
		}
	}

	public class BanCharacterVoteItem : JsonParser<BanCharacterVoteItem>
	{
		public int ctype;
		public int use_count;
		public int candidate_no;
		public int vote_count;

		public float using_percent;
		public int total_vote_count;
		public float voting_percent;

		public bool most; // 최다 득표자
	}

	/// <summary>
	/// Returns 0 when the selected index is past the end of _voteList, for example on an empty
	/// list, and GetVoteButtonEnable treats 0 as nothing selected.
	/// </summary>
	private int GetVoteSelectCtype()
	{
		if (_voteList.Count > _curVoteSelectIndex)
			return _voteList[_curVoteSelectIndex].ctype;
		return 0;
	}

	private bool GetVoteButtonEnable()
	{
		return GetVoteSelectCtype() != 0 && !SharedData.pvp_bancharacter_is_vote;
	}

	/// <summary>
	/// Builds an entry with no ctype set, using this week's league for that index when the list has
	/// one, otherwise E_PG_CHALLENGE3.
	/// </summary>
	private sBanCharacterPvP GetDefaultCharacterData(int index)
	{
		return new sBanCharacterPvP
		{
			league_no = FriendManager.instance.pvpBanCharacterList.Count > index ?
				FriendManager.instance.pvpBanCharacterList[index].league_no : E_PVPGRADE.E_PG_CHALLENGE3
		};
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);

		_packetUpdate = true;

		// Each opening starts with the selection-rule panel hidden.
		OnClickSelectionLawClose();
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	/// <summary>
	/// Back first closes the selection-rule panel and returns false; only when that panel is
	/// already closed does it close the popup and return true.
	/// </summary>
	public bool OnEscapeMessage()
	{
		if (_selectionLawObject.activeInHierarchy)
		{
			OnClickSelectionLawClose();
			return false;
		}
		else
		{
			base.OnClose();
			return true;
		}
	}

	void Update()
	{
		if (_packetUpdate)
		{
			_packetUpdate = false;
			// 이번주 PvP 밴캐릭터 리스트 정보 갱신
			SendPvPVoteBanDeckGet();
		}
	}

	void UpdateUI()
	{
		_titleDateLabel.text = string.Format(Localization.Localize("BANCHARACTER_PVP_VOTEPOPUP2"), strStartDT_NextWeek, strEndDT_NextWeek);
		// Only indices 0 and 1 can come from the table, so a slot at index 2 or higher always gets
		// the default entry.
		for (int i = 0; i < _characterSlots.Length; ++i)
		{
			if (_nextWeekBanTable.ContainsKey(i))
				_characterSlots[i].SetData(_nextWeekBanTable[i]);
			else
				_characterSlots[i].SetData(GetDefaultCharacterData(i));
		}

		// Items beyond _voteCharSlots.Length are skipped, and slots beyond the list count keep
		// whatever they showed before.
		for (int i = 0; i < _voteList.Count; ++i)
		{
			if (_voteCharSlots.Length > i && _voteCharSlots[i] != null)
			{
				_voteCharSlots[i].SetCharacter(_voteList[i].ctype, _voteList[i].voting_percent, _voteList[i].most ? _mostVoteColor : _defaultVoteColor);
			}
		}

		_selectionLawDateLabel.text = string.Format(Localization.Localize("BANCHARACTER_PVP_VOTEPOPUP11"), strStartDT_LastWeek, strEndDT_LastWeek);
		StringBuilder sb = new StringBuilder();
		// Ranks are i + 1 in candidate_no order; positions 1 and 2 use format 13 and every other
		// position uses format 12.
		for (int i = 0; i < _dataList.Count; ++i)
		{
			if (i == 1 || i == 2)
			{
				sb.Append(string.Format(Localization.Localize("BANCHARACTER_PVP_VOTEPOPUP13"), i + 1, CharacterDataManager.GetCharacterName(_dataList[i].ctype), _dataList[i].using_percent));
			}
			else
			{
				sb.Append(string.Format(Localization.Localize("BANCHARACTER_PVP_VOTEPOPUP12"), i + 1, CharacterDataManager.GetCharacterName(_dataList[i].ctype), _dataList[i].using_percent));
			}
		}
		_selectionLawListLabel.text = sb.ToString();

		// Empties the builder so it can be reused for the description text.
		sb.Remove(0, sb.Length);
		
		// The format reads indices 0 to 2, so PVPBanCharacterCount must be at least 3; leagues
		// missing from the list stay null and format as empty text.
		string[] gradeStrings = new string[CommonConst.PVPBanCharacterCount];
		for (int j = 0; j < FriendManager.instance.pvpBanCharacterList.Count; ++j)
		{
			if (gradeStrings.Length > j)
				gradeStrings[j] = Localization.Localize("TEAM_PVP_GRADE" + (int)FriendManager.instance.pvpBanCharacterList[j].league_no);
		}
		sb.Append(string.Format(Localization.Localize("BANCHARACTER_PVP_VOTEPOPUP14"), gradeStrings[0], gradeStrings[1], gradeStrings[2]));
		_selectionLawDescLabel.text = sb.ToString();
		
		// Once the player has voted, selection is disabled and the view is forced to the
		// percentage panel.
		_voteSelectButton.isEnabled = !SharedData.pvp_bancharacter_is_vote;
		if (SharedData.pvp_bancharacter_is_vote)
			OnClickBanVotePercent();
		_voteButton.isEnabled = GetVoteButtonEnable();

		_voteDuringObject.SetActive(!SharedData.pvp_bancharacter_is_vote);
		_voteEndingObject.SetActive(SharedData.pvp_bancharacter_is_vote);

		if (_voteReward != null)
		{
			_rewardSprite.spriteName = CommonUtil.GetRewardSpriteName(_voteReward.type);
			_rewardSprite.MakePixelPerfect();
			_rewardLabel.text = CommonUtil.GetMissionRewardText(_voteReward.type, _voteReward.id, _voteReward.qty, true);
		}
	}

	void SendPvPVoteBanDeckGet()
	{
		StringBuilder strQuery = new StringBuilder();
		// The handler names passed as strings must match the methods below.
		strQuery.Append("pvpvotebandeckget?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(strQuery.ToString(), this.gameObject, "OnSuccessPvPVoteBanDeck", "OnFaildPvPVoteBanDeck", true, false);
	}

	void OnSuccessPvPVoteBanDeck(string text)
	{
		// Clears all three collections so a repeated reply doesn't append to the previous data.
		_dataList.Clear();
		_voteList.Clear();
		_nextWeekBanTable.Clear();

		long start_dt = 0;
		long end_dt = 0;

		int reward_item_type = 0;
		int reward_item_id = 0;
		int reward_item_qty = 0;

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "vote_ban_char_list"))
			{
				ParseBanCharacterList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "vote_start_dt"))
			{
				start_dt = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "vote_end_dt"))
			{
				end_dt = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "pvp_vote_ban_deck_reward_item_type"))
			{
				reward_item_type = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "pvp_vote_ban_deck_reward_item_id"))
			{
				reward_item_id = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "pvp_vote_ban_deck_reward_item_qty"))
			{
				reward_item_qty = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();

		// 604800 is 7 × 24 × 3600, so with second-based timestamps this moves both ends of the
		// vote window forward one week for the title and back one week for the selection-rule
		// date.
		long weekend_dt = 604800L;

		strStartDT_NextWeek = TimerManager.GetLocalDateString(start_dt + weekend_dt);
		strEndDT_NextWeek = TimerManager.GetLocalDateString(end_dt + weekend_dt);

		strStartDT_LastWeek = TimerManager.GetLocalDateString(start_dt - weekend_dt);
		strEndDT_LastWeek = TimerManager.GetLocalDateString(end_dt - weekend_dt);

		// A reward type of 0 means no reward, and UpdateUI then leaves the reward sprite and label
		// as they were.
		if (reward_item_type != 0)
			_voteReward = new RewardData(reward_item_type, reward_item_id, reward_item_qty);
		else
			_voteReward = null;

		UpdateUI();
	}

	void ParseBanCharacterList(JsonReader reader)
	{
		// Walks the array token by token: an object start creates an item, property tokens fill
		// it, and the object end commits it.
		BanCharacterVoteItem item = null;
		int nextweekCount = 0; // 의뢰된 후보자 수

		int votingMaxCount = 0; // 누적 득표 최대
		int allUsingCount = 0;
		int allVotingCount = 0;

		while (reader.Read())
		{
			// Stops at the array end and hands the reader back to the outer loop.
			if (JsonUtil.IsArrayEndToken(reader))
				break;

			if (JsonUtil.IsObjectEndToken(reader))
			{
				// Every item is committed; items with candidate_no 2 or 3 count toward usage but
				// add nothing to the vote totals.
				_dataList.Add(item);
				
				// 의뢰된 캐릭터
				if (item.candidate_no != 2 && item.candidate_no != 3)
				{
					++nextweekCount;

					// 기본 10표
					item.vote_count += CommonConst.PVPBanCharacterDefaultVoteCount;
					// The total and the max include the default votes, so stored counts of 15 and
					// 25 give voting percents of 37.5 and 62.5. Every item whose count equals the
					// max is marked most, so tied items all get the highlight colour.
					allVotingCount += item.vote_count;
					if (item.vote_count > votingMaxCount)
						votingMaxCount = item.vote_count;
				}
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				item = new BanCharacterVoteItem();
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "use_count"))
				{
					item.use_count = JsonUtil.GetValueInt(reader);
					// use_count is summed over every item. Each using_percent is later use_count /
					// allUsingCount rounded to one decimal: 37 of 120 gives 308.3 per mille,
					// rounded to 308, times 0.1 = 30.8.
					allUsingCount += item.use_count;
				}
				else if (JsonUtil.IsPropertyName(reader, "vote_count"))
				{
					item.vote_count = JsonUtil.GetValueInt(reader);
				}
				else
				{
					// Any other property goes to the generic parser for the same item.
					item.Parse(item, reader);
				}
			}
		}
		// 전체 집계 후 계산
		for (int i = 0; i < _dataList.Count; ++i)
		{
			// 이번주 사용 퍼센트
			_dataList[i].using_percent = Mathf.Round((float)_dataList[i].use_count / allUsingCount * 1000.0f) * 0.1f;

			// 의뢰된 캐릭터
			if (_dataList[i].candidate_no != 2 && _dataList[i].candidate_no != 3)
			{
				// 득표율 퍼센트
				_dataList[i].voting_percent = Mathf.Round((float)_dataList[i].vote_count / allVotingCount * 1000.0f) * 0.1f;
			}

			// 투표 최다자
			if (votingMaxCount == _dataList[i].vote_count)
				_dataList[i].most = true;
		}

		for (int i = 0; i < _dataList.Count; ++i)
		{
			if (_dataList[i].candidate_no == 2)
			{
				// candidate_no 2 fills slot 1 and falls back to E_PG_CHALLENGE2 when this week's
				// list is shorter. Add throws if a second item arrives with the same candidate_no.
				int index = 1;
				_nextWeekBanTable.Add(index, new sBanCharacterPvP
				{
					ctype = _dataList[i].ctype,
					league_no = FriendManager.instance.pvpBanCharacterList.Count > index ? FriendManager.instance.pvpBanCharacterList[index].league_no : E_PVPGRADE.E_PG_CHALLENGE2
				});
			}
			else if (_dataList[i].candidate_no == 3)
			{
				// candidate_no 3 fills slot 0, with E_PG_CHALLENGE1 as the fallback league.
				int index = 0;
				_nextWeekBanTable.Add(index, new sBanCharacterPvP
				{
					ctype = _dataList[i].ctype,
					league_no = FriendManager.instance.pvpBanCharacterList.Count > index ? FriendManager.instance.pvpBanCharacterList[index].league_no : E_PVPGRADE.E_PG_CHALLENGE1
				});
			}
			else
			{
				_voteList.Add(_dataList[i]);
			}
		}
		// The sort runs after _voteList is built, so voting keeps reply order while the rule list
		// follows candidate_no. List.Sort isn't stable, so items with equal numbers may change
		// places.
		_dataList.Sort(delegate(BanCharacterVoteItem a, BanCharacterVoteItem b)
		{
			if (a.candidate_no < b.candidate_no)
				return -1;
			else if (a.candidate_no > b.candidate_no)
				return 1;
			else
				return 0;
		});
	}

	void OnFaildPvPVoteBanDeck(string error)
	{
		// Only the calculation-window error is handled here, and its OK closes the popup; any
		// other error is ignored.
		if (error == "in-calculate-time")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR210"), this.gameObject, "OnClose");
		}
	}

	void SendPvPVoteBanDeckUpdate()
	{
		StringBuilder strQuery = new StringBuilder();
		strQuery.Append("pvpvotebandeckupdate?sid=").Append(FriendManager.instance.myData.sid);
		// Sends the ctype of the currently selected candidate, or 0 when nothing is selected.
		strQuery.Append("&vote_ctype=").Append(GetVoteSelectCtype());
		WWWUtil.instance.Get(strQuery.ToString(), this.gameObject, "OnSuccessPvPVoteBanDeckUpdate", "OnFaildPvPVoteBanDeckUpdate", true, false);
	}

	void OnSuccessPvPVoteBanDeckUpdate(string text)
	{
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyName(reader, "success"))
			{
				// Stores the reply's success value in the shared flag that UpdateUI uses to lock
				// voting.
				SharedData.pvp_bancharacter_is_vote = JsonUtil.GetValueBoolean(reader);
			}
		}
		reader.Close();

		// Redraws with the counts already parsed, so the new vote doesn't show in the percentages
		// until the data is fetched again.
		UpdateUI();

		PopupUI.instance.ShowOk(Localization.Localize("BANCHARACTER_PVP_VOTEPOPUP16"));

		CyraVan.PVPBanVote(GetVoteSelectCtype(), _voteList, _voteReward);
	}

	void OnFaildPvPVoteBanDeckUpdate(string error)
	{
		if (error == "already-voted")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR208"));
		}
		else if (error == "in-calculate-time")
		{
			PopupUI.instance.ShowOk(Localization.Localize("ERROR210"));
		}
		else if (error == "not-candidate-ctype")
		{
			// An invalid candidate closes the popup once OK is pressed.
			PopupUI.instance.ShowOk(Localization.Localize("ERROR209"), this.gameObject, "OnClose");
		}
	}

	void OnActivate()
	{
		UICustomCheckbox checkbox = UICustomCheckbox.current;
		// Ignores the radio group's unchecked events and re-clicks on the current choice.
		if (null == checkbox || checkbox.isChecked == false)
		{
			return;
		}

		if (_curVoteSelectIndex == checkbox.radioButtonID)
		{
			return;
		}
		// radioButtonID is used directly as the _voteList index.
		_curVoteSelectIndex = checkbox.radioButtonID;
		_voteButton.isEnabled = GetVoteButtonEnable();
	}

	[NGUIEventHandler]
	void OnClickSelectionLawOpen()
	{
		_selectionLawObject.SetActive(true);
	}

	[NGUIEventHandler]
	void OnClickSelectionLawClose()
	{
		_selectionLawObject.SetActive(false);
	}

	[NGUIEventHandler]
	void OnClickBanVotePercent()
	{
		_voteSelectObject.SetActive(false);
		_votePercentObject.SetActive(true);
	}

	[NGUIEventHandler]
	void OnClickBanVoteSelect()
	{
		_voteSelectObject.SetActive(true);
		_votePercentObject.SetActive(false);
	}

	[NGUIEventHandler]
	void OnClickBanVote()
	{
		string message = string.Format(Localization.Localize("BANCHARACTER_PVP_VOTEPOPUP15"), CharacterDataManager.GetCharacterName(GetVoteSelectCtype()));
		// Voting only proceeds if the player confirms; OK calls SendPvPVoteBanDeckUpdate by name.
		PopupUI.instance.ShowOkCancel(message, this.gameObject, "SendPvPVoteBanDeckUpdate");
	}
}
