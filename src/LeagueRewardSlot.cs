/*
 * Shows a league result: the rank, a rank percentage, a grade emblem with a promotion marker, and
 * up to two reward icons with text. SetEmblem fills the rank and emblem views and, for PvP, sets
 * the effect prefab that PlayEmbEffect later plays. LoadRewardData reads one reward object from a
 * LitJson stream, shows it through SetReward and appends it to m_RewardList, which ClearRewardList
 * empties.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/gamemode/LeagueRewardSlot")]
public class LeagueRewardSlot : MonoBehaviour
	{
    /// <summary>
    /// These are the slots that SetReward indexes; with two entries by default, rewardIndex is
    /// expected to be 0 or 1.
    /// </summary>
    public UISprite[]	rewardSpr = new UISprite[2];
    public UILabel[]	rewardText = new UILabel[2];

    public UILabel rankText;
    public UILabel rankPersentText;
    public UISprite emblemSpr;
    public UISprite promoteSpr;

		public CustomEffectComponent _embEffect;
		
    /// <summary>
    /// -1 marks a value that SetEmblem has not set yet.
    /// </summary>
    private int _NowLeagueGrade = -1;
    private int _PrevLeagueGrade = -1;
    private int _Rank = -1;
		private SCENE_GAMES_MODE _GameMode;
		
    public int NowLeagueGrade
    {
        get { return _NowLeagueGrade; }
        set { this._NowLeagueGrade = value; }
    }

    public int PrevLeagueGrade
    {
        get { return _PrevLeagueGrade; }
        set { this._PrevLeagueGrade = value; }
    }
		
    public int Rank
    {
        get { return _Rank; }
        set { this._Rank = value; }
    }

		public SCENE_GAMES_MODE GameMode
		{
			get {return _GameMode;}
			set {_GameMode = value;}
		}
		
    public List< LeagueRewardData > m_RewardList;
		

		
		
    // 보상리스트 비우기
    public void ClearRewardList()
    {
        if(m_RewardList == null) return;
			
        m_RewardList.Clear();
    }
		
		public void SetEmblem( int rank, int userCnt, int nowGrade, int prevLeagueGrade, bool a_isPvP = false)
    {
        NowLeagueGrade = nowGrade;
        PrevLeagueGrade = prevLeagueGrade;
        Rank = rank;
        rankText.text = rank.ToString();
        emblemSpr.spriteName = string.Format("emb_{0}", NowLeagueGrade);
        promoteSpr.gameObject.SetActive(true);


        // In PvP, only a previous grade above the current one shows a marker (mark_down); equal or
        // lower hides it. Outside PvP, all three cases get a marker, so prev 3 and now 5 gives
        // mark_up there but no marker in PvP.
        if( a_isPvP )
        {
            if( prevLeagueGrade == NowLeagueGrade )
                promoteSpr.gameObject.SetActive( false );
            else if( prevLeagueGrade > NowLeagueGrade )
                promoteSpr.spriteName = "mark_down";
            else if( prevLeagueGrade < NowLeagueGrade )
                promoteSpr.gameObject.SetActive( false );
			
            _embEffect.prefabBundlePath = CommonUtil.PvPGradeEffectName( (E_PVPGRADE)nowGrade, false );
		
        }       
        else 
        {
	        if(prevLeagueGrade  == NowLeagueGrade)
				promoteSpr.spriteName = "mark_equal";
			else if(prevLeagueGrade  > NowLeagueGrade)
				promoteSpr.spriteName = "mark_down";
			else if(prevLeagueGrade  < NowLeagueGrade)
				promoteSpr.spriteName = "mark_up";
		}
			
        // The percentage is truncated to one decimal. Rank 7 of 300 gives 7*1000/300 = 23.33,
        // truncated to 23, divided by 10 is 2.3, shown as (2.3%). A rank or user count of 0 leaves
        // the text empty, which also avoids dividing by zero.
        if(rank == 0 || userCnt == 0)
        	rankPersentText.text = string.Empty;
		else
        	rankPersentText.text = string.Format("({0:#0.0}%)",(Math.Truncate(rank*1000f/userCnt)/10f));
    }
		
		
		public void PlayEmbEffect()
		{
			if(null != _embEffect)
			{
				_embEffect.Play();
			}
		}
		
    public void SetReward(int index, REWARD_TYPE type, int qty)
    {
        // A NONE reward leaves the slot's existing sprite and text unchanged.
        if(type == REWARD_TYPE.NONE)
            return;
			
				
        rewardSpr[index].spriteName = CommonUtil.GetRewardSpriteName(type, 0, false);
        // The text comes from a MESSAGE key numbered by reward type, with qty as its format
        // argument.
        rewardText[index].text = string.Format(Localization.Localize("MESSAGE" + (int)type), qty);
        rewardSpr[index].MakePixelPerfect();
    }
		
    public void LoadRewardData(JsonReader reader, int rewardIndex, SCENE_GAMES_MODE mode)
    {
        REWARD_TYPE type = REWARD_TYPE.NONE;
        int count = 0;
			
        // Reads tokens until the current object closes. Type and count may arrive in any order,
        // and a later key overwrites an earlier one. add_cash and add_coin set both the type and
        // the count. If the stream ends before the closing token, nothing is shown or recorded.
        while (reader.Read())
        {
						if(JsonUtil.IsObjectEndToken(reader))
						{
							SetReward(rewardIndex, type, count);
							CommonUtil.UpdateNewIconByReward(type);
							AddRewardInList(type, count);
							
							break;
						}
						else if(JsonUtil.IsPropertyToken(reader))
						{
							if(JsonUtil.IsPropertyName(reader, "ticket_type"))
							{
								type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "count"))
							{
								count = JsonUtil.GetValueInt(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "add_cash"))
							{
							    type = REWARD_TYPE.CASH;
								count = JsonUtil.GetValueInt(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "add_coin"))
							{
							    type = REWARD_TYPE.COIN;
								count = JsonUtil.GetValueInt(reader);
							}
						}
        }
    }
		
		/// <summary>
		/// The list is created on first use, so m_RewardList can be null until a reward has been
		/// loaded.
		/// </summary>
		private void AddRewardInList(REWARD_TYPE type, int count)
		{
			if(m_RewardList == null)
				m_RewardList = new List<LeagueRewardData>();
			
			LeagueRewardData rData = new LeagueRewardData();
			rData.RewardType = type;
			rData.RewardCnt = count;
			m_RewardList.Add(rData);
		}
	}
