/*
 * Shows the grand-arena ranking list page by page, along with a chosen opponent's profile and
 * defence team. OnEnable requests page _curPage. SetRankList parses the reply, sorts the rows by
 * rank and sends them to the grid, and the grid's scroll checks call back into SendRequestPrevPage
 * or SendRequestNextPage. _requestState holds 0 when idle, 1 for a pending previous page and 2 for
 * a pending next page. Those two methods do nothing while either request is waiting, and the reply
 * handling depends on the value. CallTargetInfo fills the profile at once, starts the picture load
 * and requests the team, which GetTargetInfo writes into _teamInfo's deck.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 그랜드 아레나 랭킹 데이터 페이지 클래스.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaRankListPage")]
public class ArenaRankListPage : MonoBehaviour
{
	#region fields

    /// <summary>
    /// 랭킹 리스트 그리드
    /// </summary>
	public GameObject rankListGrid;

    /// <summary>
    /// 상대유저 정보 표시창 
    /// </summary>
    public ArenaTeam _teamInfo = null;

    /// <summary>
    /// 서버 전문 요청 상태
    /// </summary>
    int _requestState = 0;

    /// <summary>
    /// 페이지 인덱스
    /// </summary>
    int _curPage = 1;

    /// <summary>
    /// InitProfile hides this object, and GetTargetInfo shows it again once a team reply arrives.
    /// </summary>
    public GameObject _initHide = null;

	#endregion

	#region mono functions

    void OnEnable()
    {
        // The grid's parent is shown each time the page is enabled, and OnDisable hides it again.
        this.rankListGrid.transform.parent.gameObject.SetActive(true);
        // Any previous or next request made before disabling is forgotten, so its reply would be
        // handled as a plain load.
        _requestState = 0;
        // Requests the page held in _curPage, which keeps its value across disable and enable.
        WWWUtil.instance.Get(string.Format("getarenaranklist?sid={0}&page={1}", FriendManager.instance.myData.sid, _curPage),
            gameObject, "SetRankList", string.Empty, true, false, true);
    }

    void OnDisable()
    {
        this.rankListGrid.transform.parent.gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Walks the tokens down to the ranklist array under detail and builds one ArenaUserRankData
    /// per object. Each property token sets a field on the object opened by the most recent
    /// object-start token.
    /// </summary>
    void SetRankList(string text)
    {
        var json = new LitJson.JsonReader(text);

        // The state is read and reset before parsing, so the end of this method knows which
        // request the reply answers and new page requests are allowed again.
        int prevRequestState = _requestState;
        _requestState = 0;

        var dataList = new List<ArenaUserRankData>();
        ArenaUserRankData data_ = null;

        while (json.Read())
        {
            if (JsonUtil.IsPropertyName(json, "detail"))
            {
                while (json.Read())
                {
                    if (JsonUtil.IsPropertyName(json, "ranklist"))
                    {
                        while (json.Read())
                        {
                            if (JsonUtil.IsArrayEndToken(json))
                                break;

                            if (JsonUtil.IsObjectStartToken(json))
                                data_ = new ArenaUserRankData();
                            else if (JsonUtil.IsObjectEndToken(json))
                            {
                                dataList.Add(data_);
                                data_ = null;
                            }
                            else if (JsonUtil.IsPropertyToken(json))
                            {
                                if (JsonUtil.IsPropertyName(json, "img_url"))
                                    data_.img_url = CryptUtil.AESDecryptURL(JsonUtil.GetValue(json));
                                else if (JsonUtil.IsPropertyName(json, "nick"))
                                    data_.nick = CommonUtil.UnEscapeUriString(JsonUtil.GetValue(json));
                                else if (JsonUtil.IsPropertyName(json, "rank"))
                                    data_.rank = JsonUtil.GetValueInt(json);
                                else if (JsonUtil.IsPropertyName(json, "usn"))
                                    data_.usn = JsonUtil.GetValueLong(json);
                                else if (JsonUtil.IsPropertyName(json, "block_info"))
                                    data_.block_info = (JsonUtil.GetValueInt(json) == 0) ? false : true;
                            }
                        }
                    }
                }
            }
        }
        json.Close();

        // An empty reply to a next-page request steps _curPage back and keeps the current rows. An
        // empty reply in any other state still reaches UpdateList, which ignores an empty list.
        if (prevRequestState == 2 && dataList.Count == 0)
        {
            --_curPage;
            return;
        }

        //랭킹별로 데이터 정렬
        dataList.Sort(SortByRank);

        // Sent by name because UpdateList on the grid is private, and the rows are converted to
        // List<object> to match its parameter.
        rankListGrid.SendMessage("UpdateList", 
            CommonUtil.GetObjectList<ArenaUserRankData>(dataList));

        //상대 유저의 정보를 표시한다.
        InitProfile();

        // After a previous-page load the grid is scrolled with a delta of 1.0.
        if (prevRequestState == 1)
        {
            rankListGrid.SendMessage("ScrollTo", 1.0f);
        }
    }

    //랭크 순서로 정렬
    static public int SortByRank(ArenaUserRankData d1, ArenaUserRankData d2)
    {
        // Sorts in ascending rank, so rank 1 comes first. Equal ranks return 0, and List.Sort does
        // not keep their original order.
        if (d1.rank > d2.rank)
            return 1;
        else if (d1.rank < d2.rank)
            return -1;
        return 0;
    }

    /// <summary>
    /// 리스트에서 상대유저의 정보를 부른다.
    /// </summary>
    /// <param name="data_"></param>
    public void CallTargetInfo(ArenaUserRankData data_)
    {
        // teamtype is always sent as 0. The reply goes to GetTargetInfo, and a failure goes to
        // OnFailTargetInfo.
        WWWUtil.instance.Get(string.Format("getarenauserteaminfo?sid={0}&fusn={1}&teamtype={2}",
            FriendManager.instance.myData.sid, data_.usn, 0),
            gameObject, "GetTargetInfo", "OnFailTargetInfo", true, false, true);

        // The profile is filled from the row's data at once, without waiting for the team reply.
        SetProfile(data_);

        //리스트에 표시되고 있는 슬롯들 중 선택한 슬롯만 select 시킬 것.
        ArenaAttackSlot[] grids = rankListGrid.GetComponentsInChildren<ArenaAttackSlot>(true);

        // Marks the slot whose GetData() is == data_ as selected and every other slot as
        // unselected, inactive slots included.
        for (int i = 0, size = grids.Length; i < size; ++i)
        { 
            if(grids[i].GetData() == data_)
                grids[i].SelectSlot(true);
            else
                grids[i].SelectSlot(false);
        }
    }

    void SetProfile(ArenaUserRankData data_)
    {
        if (data_ == null)
            return;

        // The old picture is removed and the icon made transparent first, so a previous opponent's
        // image does not stay visible.
        _teamInfo.SetText(data_.nick, data_.rank.ToString());
        _teamInfo._iconTexture.mainTexture = null;
        _teamInfo._iconTexture.alpha = 0;
        // The image loads only for a non-empty URL of an unblocked user. Otherwise any running
        // LoadProfileImage coroutine is stopped.
        if (!string.IsNullOrEmpty(data_.img_url) && !data_.block_info)
        {
            StartCoroutine("LoadProfileImage", data_.img_url);
        }
        else
        {
            StopCoroutine("LoadProfileImage");
        }
    }

    bool InitProfile()
    {
        _teamInfo.InitUI(true);
        _initHide.SetActive(false);
        return true;
    }

    /// <summary>
    /// The texture is shown only when the download has no error, and on error the icon stays
    /// transparent as SetProfile left it.
    /// </summary>
    IEnumerator LoadProfileImage(string img_url)
    {
        var www = new WWW(img_url);
        yield return www;

        if (www.error == null)
        {
            _teamInfo._iconTexture.mainTexture = www.texture;
            _teamInfo._iconTexture.alpha = 1;
        }
    }

    /// <summary>
    /// 정보 얻기 실패
    /// </summary>
    /// <param name="error"></param>
    void OnFailTargetInfo(string error)
    {
        PopupUI.instance.ShowOk(Localization.Localize("ERROR4"));
    }

    /// <summary>
    /// 상대유저의 정보를 가져온다.
    /// </summary>
    /// <param name="text"></param>
    void GetTargetInfo(string text)
    {
        // The deck is cleared and the panel reset before parsing, so decks missing from the reply
        // stay empty.
        _initHide.SetActive(true);
        _teamInfo._deck.Clear();
        _teamInfo.InitUI(false);

        // Holds one hidden flag per deck, and decks absent from the reply stay false.
        var hidden = new bool[] { false, false, false };
        long _setTeam_dt = 0;
        var json = new LitJson.JsonReader(text);

        while(json.Read())
        {
            if (JsonUtil.IsPropertyName(json, "team_deck_list"))
            {
                // These buffers collect one deck object's three characters, pet, csn values and
                // strategy types, and the deck is written when its object ends.
                var character = new CharacterData[3];
                PetData pet = null;
                var csn = new long[] { 0, 0, 0 };
                var buffType = new StrategyType[3];
                var bHidden = false;
                var deckIdx = 0;

                while (json.Read())
                {
                    if (JsonUtil.IsArrayEndToken(json))
                        break;

                    // At the end of each deck object the buffered slots are written to deck row
                    // order_no - 1, so order_no 1 to 3 fills rows 0 to 2.
                    if (JsonUtil.IsObjectEndToken(json))
                    {
                        //json 파싱이 끝났을 때 정보 대입.
                        for (int i = 0; i < character.Length; ++i)
                        {
                            // A csn of 0 is replaced by deckIdx * 10 + slot number, so deck 2 slot
                            // 3 gets 23 and slots without a csn still differ from each other.
                            character[i].csn = (csn[i] == 0) ? (deckIdx * 10) + (i + 1) : csn[i];
                            character[i].strategyType = buffType[i];
                            // Each character is stored as a Clone, so the buffer can be filled
                            // again for the next deck.
                            _teamInfo._deck.SetCharacterData(deckIdx - 1, i, (CharacterData)character[i].Clone());
                        }
                        _teamInfo._deck.SetPetData(deckIdx - 1, pet);

                        hidden[deckIdx - 1] = bHidden;
                        // deckIdx and pet are reset before the next deck object.
                        deckIdx = 0;
                        pet = null;
                    }
                    else if (JsonUtil.IsPropertyToken(json))
                    {
                        if (JsonUtil.IsPropertyName(json, "s1_deck_info"))
                        {
                            // Deck info arrives as a string holding JSON, which is converted and
                            // parsed by ref into the buffered character.
                            ArenaMain.instance.JsonStringToCharacter(
                                CommonUtil.ConvertStringToJson(JsonUtil.GetValue(json)), ref character[0]);
                        }
                        else if (JsonUtil.IsPropertyName(json, "s2_deck_info"))
                        {
                            ArenaMain.instance.JsonStringToCharacter(
                                CommonUtil.ConvertStringToJson(JsonUtil.GetValue(json)), ref character[1]);
                        }
                        else if (JsonUtil.IsPropertyName(json, "s3_deck_info"))
                        {
                            ArenaMain.instance.JsonStringToCharacter(
                                CommonUtil.ConvertStringToJson(JsonUtil.GetValue(json)), ref character[2]);
                        }
                        else if (JsonUtil.IsPropertyName(json, "s1_csn"))
                        {
                            csn[0] = JsonUtil.GetValueLong(json);
                        }
                        else if (JsonUtil.IsPropertyName(json, "s2_csn"))
                        {
                            csn[1] = JsonUtil.GetValueLong(json);
                        }
                        else if (JsonUtil.IsPropertyName(json, "s3_csn"))
                        {
                            csn[2] = JsonUtil.GetValueLong(json);
                        }
                        else if (JsonUtil.IsPropertyName(json, "hidden_deck"))
                        {
                            bHidden = JsonUtil.GetValueBoolean(json);
                        }
                        else if (JsonUtil.IsPropertyName(json, "order_no"))
                        {
                            deckIdx = JsonUtil.GetValueInt(json);
                        }
                        else if (JsonUtil.IsPropertyName(json, "s1_btype"))
                        {
                            buffType[0] = (StrategyType)JsonUtil.GetValueInt(json);
                        }
                        else if (JsonUtil.IsPropertyName(json, "s2_btype"))
                        {
                            buffType[1] = (StrategyType)JsonUtil.GetValueInt(json);
                        }
                        else if (JsonUtil.IsPropertyName(json, "s3_btype"))
                        {
                            buffType[2] = (StrategyType)JsonUtil.GetValueInt(json);
                        }
                        else if(JsonUtil.IsPropertyName(json,"pet_info"))
                        {
                            ArenaMain.instance.JsonStringToPet(
                                CommonUtil.ConvertStringToJson(JsonUtil.GetValue(json)), ref pet);
                        }
                    }
                }
            }
            else if (JsonUtil.IsPropertyName(json, "lst_def_team_set_dt"))
            {
                // This value is kept on _teamInfo as _setTeam_dt, and ArenaReady sends an opponent
                // team's _setTeam_dt as lst-set-team-dt when starting a battle.
                _setTeam_dt = JsonUtil.GetValueLong(json);
            }
        }
        json.Close();

        _teamInfo._hidden = hidden;

        _teamInfo.SetDefenceDeck(false);
        _teamInfo._setTeam_dt = _setTeam_dt;
    }

    /// <summary>
    /// 이전화면을 요청한다.
    /// </summary>
	public void SendRequestPrevPage()
	{
		// Ignored while a page request is pending or when already on page 1.
		if (_requestState != 0) return;

        if (_curPage <= 1) return;
        _requestState = 1;
        // The page number changes before the reply arrives.
        --_curPage;
        WWWUtil.instance.CachedGet(string.Format("getarenaranklist?sid={0}&page={1}", FriendManager.instance.myData.sid, _curPage),
            gameObject, "SetRankList", string.Empty, 900.0f, false);
	}

    /// <summary>
	/// 이후 페이지를 요청한다.
	/// </summary>
	public void SendRequestNextPage()
	{
        if (_requestState != 0) return;
        // No upper bound is checked here. The grid only calls this with at least 50 rows, and an
        // empty reply makes SetRankList step _curPage back.
        _requestState = 2;
        ++_curPage;
        WWWUtil.instance.CachedGet(string.Format("getarenaranklist?sid={0}&page={1}", FriendManager.instance.myData.sid, _curPage),
            gameObject, "SetRankList", string.Empty, 900.0f, false);
	}

    void ClickGotoInfo()
    {
        ArenaMain.SwitchArenaPage(ArenaMain.ArenaPage.Info);
    }
}
