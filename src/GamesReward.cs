/*
 * Builds a reward table UI for a game mode: reward entries from GamesRewardDataManager go into a
 * grid, and the rewards that fit the player's current rank, percentile, grade or play count are
 * marked. SetRankData stores the player's standing. SetGamesReward then picks the view mode and
 * default category and calls LoadData, which sorts entries into two category lists and fills
 * myRewardData. SetPrefabList, also reached through OnCategoryList and OnActivate, turns the
 * chosen list into grid rows and scrolls toward the player's row. Range texts in each entry's desc
 * are parsed into RewardMatchData objects, which both decide the player's own reward and map a
 * rank to a row index for scrolling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using LitJson;

/// <summary>
/// One inclusive numeric range parsed from a reward description, plus the grid row it belongs to; a
/// range with min 11 and max 20 matches 11, 15 and 20 but not 21.
/// </summary>
public class RewardMatchData
{
	/// <summary>
	/// When true, isMatching and isMatchingBoolean test the percentile argument instead of the
	/// rank.
	/// </summary>
	public bool isPersentage = false;
	
	/// <summary>
	/// Row index returned on a match; AddMatchData sets it to the pair row that holds the entry.
	/// </summary>
	public float slotIndex = float.MinValue;

	/// <summary>
	/// Both bounds stay -1 until a description is parsed, so an unfilled range matches only -1.
	/// </summary>
	public int min = -1;
	public int max = -1;

	public RewardMatchData()
	{

	}

	/// <summary>
	/// Returns slotIndex on a match and int.MinValue otherwise; callers treat any negative result
	/// as no match.
	/// </summary>
	public float isMatching(int rank, int rankPer)
	{

		if( false == isPersentage )
		{
			if (rank >= min && rank <= max)
			{
				return slotIndex;
			}
		}
		else
		{
			if (rankPer >= min && rankPer <= max)
			{
				return slotIndex;
			}
		}

		return int.MinValue;
	}

	/// <summary>
	/// Grade-only match used for PVP scrolling; it ignores isPersentage.
	/// </summary>
	public float isMatching( int grade )
	{
		if( grade >= min && grade <= max )
			return slotIndex;

		return int.MinValue;
	}


	/// <summary>
	/// A rank of 0 never matches, whatever the range.
	/// </summary>
	public bool isMatchingBoolean(int rank, int rankPer)
	{
		if (0 == rank)
		{
			return false;
		}

		if( false == isPersentage )
		{
			if( rank >= min && rank <= max )
			{
				return true;
			}
		}
		else
		{
			if( rankPer >= min && rankPer <= max )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// True for any count from min upward when min is not above max: with min 10 and max 20, counts
	/// 15 and 25 pass and 5 fails.
	/// </summary>
	public bool isPalyCountBoolean(int playCount)
	{
		if( playCount >= min && playCount <= max )
		{
			return true;
		}

		if( playCount >= max )
		{
			return true;
		}

		return false;
	}

}

/// <summary>
/// Games reward data pair.
/// </summary>
public class GamesRewardDataPair
{
	/// <summary>
	/// The two entries shown side by side in one grid row; data2 stays null for the last row when
	/// the list has an odd count.
	/// </summary>
	public GamesRewardData	data1 = null;
	public GamesRewardData	data2 = null;

	public int	_category = -1;

	public GamesRewardDataPair()
	{

	}
}

[AddComponentMenu("Script/UI/newLobby/gamemode/GamesReward")]
public class GamesReward : MonoBehaviour
{
	public UILabel				titleLabel;
	/// <summary>
	/// SetGamesReward toggles these children: index 0 is shown for Tab mode and index 1 for Full
	/// mode.
	/// </summary>
	public GameObject[]			_viewMode;

	/// <summary>
	/// Replaces grid in Full mode when assigned; in other modes it is cleared so its old rows do
	/// not stay visible.
	/// </summary>
	public UICustomGrid				_fullTypeGrid = null;
	public UICustomCheckbox[]		checkBox = null;

	public GameObject	prefab = null;

	public GameObject	prefab_New = null;

	/// insert data to grid that only one.
	public GameObject	_prefab_FullType = null;

	public GameObject	_pvpNoticeGroup = null;		// for local notice in PVP
	public UILabel		_pvpplayCount = null;		// for local notice in PVP

	public UIPanel		_rewardSlotPanel = null;

	/// <summary>
	/// The player's own rewards. In Arena both slots come from the same rank-matched category 1
	/// entry. In other non-guild tab modes, slot 0 comes from a rank match in category 1 and slot 1
	/// from a play-count match in category 0.
	/// </summary>
	[HideInInspector]
	public RewardData[]		myRewardData = new RewardData[2];

	protected bool isLoadData = false;

	protected List<object> categoryDataList1_ = new List<object>();
	protected List<object> categoryDataList2_ = new List<object>();

	/// <summary>
	/// 0 selects categoryDataList1_ and 1 selects categoryDataList2_; any other value leaves
	/// dataList as it was.
	/// </summary>
	protected int	category_ = 1;
	/// <summary>
	/// Zero means no league. In Full mode it must equal an entry's grade, and in other non-guild
	/// tab modes it must equal an entry's leagueTab, for that entry to count.
	/// </summary>
	private int		leagueTab_ = 1;			// 리그

	private GamesRewardViewMode type_ = GamesRewardViewMode.None;		// view mode

	private int			curRank = int.MinValue;
	private int			curRankPer = int.MinValue;
	private int			curGrade = int.MinValue;
	protected int		curPalyCount;		// use only at PVP

	/// use instead of categoryDataList
	protected List<object>	dataList = new List<object>();

	public UICustomGrid grid = null;

	/// <summary>
	/// Built from category 1 entries during pair conversion and read by GetScrollToDelta.
	/// </summary>
	protected List<RewardMatchData>		rewardmatchList_ = new List<RewardMatchData>();

	protected SCENE_GAMES_MODE mode_;

	protected GameObject prefab_;

	public enum GamesRewardViewMode
	{
		None	= -1,
		Tab		= 0,
		Full	= 1
	}

	// loading rewardData
	private void LoadData()
	{
		// The match helpers read curRank, curRankPer and curPalyCount, so SetRankData has to run
		// before SetGamesReward for the player's own rewards to be found.
		categoryDataList1_.Clear();
		categoryDataList2_.Clear();
		myRewardData[0] = null;
		myRewardData[1] = null;


		if (type_ == GamesRewardViewMode.Full)
		{
			List<GamesFullTypeRewardData> fullRewardList = GamesRewardDataManager.GetFullDatas(mode_);
			if (null != fullRewardList)
			{
				for (int i = 0; i < fullRewardList.Count; i++)
				{
					GamesFullTypeRewardData data = fullRewardList[i];
					categoryDataList1_.Add(data);

					// Only the entry whose grade equals the league tab supplies the player's
					// rewards, taking the first two items of its rewardList.
					if( 0 != leagueTab_ && data.grade == leagueTab_ )
					{
						for (int j = 0; j < myRewardData.Length; j++)
						{
							if (data.rewardList.Count > j)
							{
								myRewardData[j] = data.GetRewardDataWithIndex(j);
							}
						}
					}

				}
			}
		}
		else
		{

			GamesRewardData[] datas = GamesRewardDataManager.GetDatas(mode_);

			foreach (GamesRewardData data in datas)
			{
				if (SCENE_GAMES_MODE.ARENA == mode_)
				{	// 고정 보상 처리
					if (mode_ == data.mode && data.category == 0)
					{
						categoryDataList1_.Add(data);
					}
					if (mode_ == data.mode && data.category == 1)
					{
						categoryDataList2_.Add(data);

						// Only the first matching entry is used, because the null check stops
						// later entries from overwriting it.
						if( MatchDataBoolean(data.desc) && null == myRewardData[0] )
						{
							myRewardData[0] = data.GetRewardDataWithIndex(0);
							myRewardData[1] = data.GetRewardDataWithIndex(1);
						}
					}
				} 
				else if( mode_ != SCENE_GAMES_MODE.GUILDBATTLE )
				{
					if (mode_ == data.mode &&
						// league.tag에 따라 데이터 처리
						data.category == 0 && leagueTab_ == data.leagueTab && 0 != leagueTab_
					)
					{
						categoryDataList1_.Add(data);

						// category1 for my reward block
						if(PalyCountDataBoolean(data.desc) && null == myRewardData[1]) 
						{
							// In category 0, play-count ranges pick the reward, and they fill slot
							// 1 only once.
							myRewardData[1] = data.GetRewardDataWithIndex(0);
						}
					}

					if (mode_ == data.mode && data.category == 1 && leagueTab_ == data.leagueTab && 0 != leagueTab_)
					{
						categoryDataList2_.Add(data);

						if( MatchDataBoolean(data.desc) && null == myRewardData[0] )
						{
							myRewardData[0] = data.GetRewardDataWithIndex(0);
						}
					}
				} else if( mode_ == SCENE_GAMES_MODE.GUILDBATTLE )
				{
					// Guild battle keeps only category 0 entries and is built right away below,
					// without waiting for a category selection.
					if( mode_== data.mode  && data.category == 0 )
					{
						categoryDataList1_.Add(data);
					}
				}
			} // end of foreach
		}

		isLoadData = true;

		if( SCENE_GAMES_MODE.GUILDBATTLE == mode_)
		{	// exeptional bulid categoryDataList for both ui style.
			SetPrefabList();
		}
	}

	protected void recaculateClipPanelSize()
	{
		// case PVP, use for local notice about how lower playCount could be limit rank
		if (SCENE_GAMES_MODE.PVP == mode_)
		{
			// In PVP the notice group and label are required; the play count is formatted into the
			// localized notice text.
			_pvpNoticeGroup.gameObject.SetActive(true);
			_pvpplayCount.text = string.Format( Localization.Localize("TEAM_PVP_COMMON22"), curPalyCount);
		}
		else if( null != _pvpNoticeGroup )
		{
			_pvpNoticeGroup.gameObject.SetActive(false);
		}
	}

	public virtual void SetPrefabList()
	{
		// 데이이 롣딩 확인
		if (false == isLoadData)
		{
			// Does nothing until LoadData has filled the category lists.
			return;
		}
		
		recaculateClipPanelSize();

		int size = 0;

		switch (category_)
		{
		case 0: 
			size = categoryDataList1_.Count;
			dataList = categoryDataList1_;
			break;
		case 1:
			size = categoryDataList2_.Count;
			dataList = categoryDataList2_;
			break;
		}

		if( mode_ != SCENE_GAMES_MODE.GUILDBATTLE )
		{
			// dataList now refers to the category list itself, so the conversion below rewrites
			// that list in place to hold pairs; the type-name check keeps a later call from
			// pairing the pairs again.
			if( dataList.Count > 0 && false == dataList[0].GetType().ToString().Equals("GamesRewardDataPair") )
			{
				// 데이터 변환
				object[] entries = new object[size];
				dataList.CopyTo(entries);

				dataList.Clear();
				rewardmatchList_.Clear();

				GamesRewardDataPair gamesRewardDataPair = null;

				int cnt = entries.Length;
				int idx = 0;
				
				// Row count is ceil(count / 2): 5 entries give 3 rows, and the last row holds
				// entries[4] with data2 left null.
				for (int i = 0; i < Mathf.CeilToInt((float)cnt / 2); i++)
				{
					idx = i * 2;
					gamesRewardDataPair = new GamesRewardDataPair();
					if (idx < cnt)
					{
						gamesRewardDataPair.data1 = (GamesRewardData)entries[idx];
					}
					if (idx + 1 < cnt)
					{
						gamesRewardDataPair.data2 = (GamesRewardData)entries[idx + 1];
					}
					
					dataList.Add(gamesRewardDataPair);

					/// add matching data to rewardmatchList_
					if( null != gamesRewardDataPair.data1 && 1 == gamesRewardDataPair.data1.category )
					{
						// Only category 1 entries get a range, recorded with row i so that a rank
						// maps to the row that shows it.
						AddMatchData( gamesRewardDataPair.data1.desc, i ); // rewardmatchList says clipping target
					}

					if( null != gamesRewardDataPair.data2 && 1 == gamesRewardDataPair.data2.category)
					{
						AddMatchData( gamesRewardDataPair.data2.desc, i ); // rewardmatchList says clipping target
					}
				}
			}

			// Non-guild modes use prefab_New for pair rows; guild battle uses prefab with the
			// unpaired entries.
			prefab_ = prefab_New;
		}
		else
		{
			prefab_ = prefab;
		}


		if( GamesRewardViewMode.Full == type_ && null != _fullTypeGrid )
		{
			grid = _fullTypeGrid;
			grid.Clear();
		}else if( null != _fullTypeGrid )
		{
			_fullTypeGrid.Clear();
		}
		// grid may now be _fullTypeGrid, so this clears and fills whichever grid is active.
		grid.Clear();
		grid.SetDataList(prefab_, dataList);
		grid.repositionNow = true;

		// scroll to current rank.
		UIScrollView	scroll = grid.GetComponentInParent<UIScrollView>();
		if( null != scroll )
		{
			scroll.ResetPosition();
			// Dragging is turned off only for guild battle category 1.
			scroll.enabled = ( mode_ != SCENE_GAMES_MODE.GUILDBATTLE || category_ != 1 );
		}


		if( SCENE_GAMES_MODE.PVP== mode_ )
		{
			// Unity's string form of StopCoroutine stops only coroutines started by name, so both
			// calls use the name.
			StopCoroutine("ScrollToRank");
			StartCoroutine("ScrollToRank", scroll );
		}
	}

	protected void ScrollToRankCall( UIScrollView scrollView )
	{
		StopCoroutine("ScrollToRank");
		StartCoroutine("ScrollToRank", scrollView );
	}

	IEnumerator ScrollToRank(UIScrollView scroll)
	{
		WaitForSeconds delay = new WaitForSeconds(0.01f);
		// WaitForSeconds yields for at least one frame, so the drag is set after the grid has been
		// refilled and asked to reposition.
		yield return delay;

		float delta = GetScrollToDelta();
		if( null != scroll )
		{
			scroll.SetDragAmount( delta, 0.0f, false );
		}
	}

	/// <summary>
	/// Scrolls by slot through the grid, rather than setting the scroll view's drag amount.
	/// </summary>
	void ScrollToRank()	// called by Clipping panel
	{
		float delta = GetScrollToDelta();
		grid.scrollBySlot = true;
		grid.ScrollTo( delta );
	}

	/// <summary>
	/// Returns a 0 to 1 scroll amount for the first range that fits the player. size counts the
	/// rows in the chosen list, which after pairing are pairs, matching the row-based slotIndex.
	/// </summary>
	float GetScrollToDelta()
	{
		int size = 0;

		switch (category_)
		{
		case 0: 
			size = categoryDataList1_.Count;
			break;
		case 1:
			size = categoryDataList2_.Count;
			break;
		}

		for( int i = 0; i < rewardmatchList_.Count; i++ )
		{
			RewardMatchData rewardMatchData = rewardmatchList_[i];
			if( null == rewardMatchData )
				continue;

			float position = 0.0f;
			if( SCENE_GAMES_MODE.PVP== mode_ )
			{
				position = rewardMatchData.isMatching( curGrade );
				if( 0.0f <= position )
				{	// find
					// PVP divides the slot by the row count minus one: slot 2 of 5 rows gives 0.5.
					return position / (size - 1) ;
				}
			}else{
				position = rewardMatchData.isMatching(curRank, curRankPer);
				if( 0.0f <= position )
				{	// find
					// keep 1 slot for header
					if( 3.0f > position )
					{
						// The slot is shifted two rows up so the player's row is not at the very
						// top. With 20 rows, slot 10 gives 8/20 = 0.4, slot 1 gives 0, and slot 19
						// gives 15/20 = 0.75.
						position = 0;		
					}else
					if( size - 2 < position )
					{
						position = size - 5;
					}else{
						position -= 2;
					}

					return position / size ;
				}
			}



		}
		// When no range matches, the scroll stays at the top.
		return 0.0f;
	}
	// 랭킹에 맞는 보상 표시 테이블 추가
	protected void AddMatchData( string text, int slotIndex )
	{
		// A description like "11~20" becomes min 11 and max 20, and "5%" becomes a percentage
		// range from 5 to 5; any other part count adds nothing.
		RewardMatchData data = null;

		// The split strings are the range separator, two localized words and the percent sign, so
		// only the numbers remain; a part that is not a plain integer makes Convert.ToInt32 throw.
		string[] split = text.Split(new string[]{"~",Localization.LocalizeStatic("GAMES81"), Localization.Localize("GAMES85"), "%"}, StringSplitOptions.RemoveEmptyEntries);
		if (split.Length == 1)
		{
			data = new RewardMatchData();
			data.min = data.max = Convert.ToInt32(split[0]);
		} else if (split.Length == 2)
		{
			data = new RewardMatchData();
			data.min = Convert.ToInt32(split[0]);
			// A second part containing the ARENA_REWARD2 text makes the range open-ended at
			// int.MaxValue.
			data.max = split[1].Contains(Localization.LocalizeStatic("ARENA_REWARD2")) ? int.MaxValue : Convert.ToInt32(split[1]);
		}

		if( null != data )
		{
			data.slotIndex = slotIndex;
			// Percentage mode is detected on the unsplit text, because the split removed the sign.
			if( -1 != text.IndexOf('%') )
			{
				data.isPersentage = true;
			}
			rewardmatchList_.Add( data );
		}

	}

	// 나의 보상 확인
	private bool MatchDataBoolean( string text )
	{
		// Same parsing as AddMatchData but without a slot; the range is tested only against the
		// current rank or percentile.
		RewardMatchData data = null;

		string[] split = text.Split(new string[] { "~", Localization.LocalizeStatic("GAMES81"), Localization.Localize("GAMES85"), "%" }, StringSplitOptions.RemoveEmptyEntries);
		if (split.Length == 1)
		{
			data = new RewardMatchData();
			data.min = data.max = Convert.ToInt32(split[0]);
		}
		else if (split.Length == 2)
		{
			data = new RewardMatchData();
			data.min = Convert.ToInt32(split[0]);
			// check split[1] is include final upper
			if (true == split[1].Contains(Localization.LocalizeStatic("ARENA_REWARD2")))
			{
				data.max = int.MaxValue;
			}
			else
			{
				data.max = Convert.ToInt32(split[1]);
			}
		}

		if( null != data )
		{
			if( -1 != text.IndexOf('%') )
			{
				data.isPersentage = true;
			}
		}

		if (null != data && true == data.isMatchingBoolean(curRank, curRankPer))
		{
			return true;
		}

		return false;
	}

	private bool PalyCountDataBoolean( string text )
	{
		RewardMatchData data = null;
		// Only "~" separates the bounds here, and every non-digit is then removed, so "10~20
		// games" yields 10 and 20.
		string[] split = text.Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
		for( int i = 0; i < split.Length; i++ )
		{
			split[i] = Regex.Replace(split[i], "\\D", string.Empty);
		}

		if (split.Length == 1)
		{
			data = new RewardMatchData();
			data.min = data.max = Convert.ToInt32(split[0]);
		}
		else if (split.Length == 2)
		{
			data = new RewardMatchData();
			data.min = Convert.ToInt32(split[0]);
			data.max = Convert.ToInt32(split[1]);
		}

		if( null != data && true == data.isPalyCountBoolean( curPalyCount ) )
		{
			return true;
		}

		return false;	
	}

	public virtual void OnCategoryList()
	{
		switch (type_)
		{
		default:

			// The first checked box sets the category; if none is checked, the previous category
			// stays.
			for (int i = 0; i < checkBox.Length; i++)
			{
				if (checkBox[i].isChecked)
				{
					category_ = i;
					break;
				}
			}

			break;
		case GamesRewardViewMode.Full:

			category_ = 0;

			break;
		}
		SetPrefabList();
	}

	/// <summary>
	/// Rebuilds the list each time this is called with true.
	/// </summary>
	private void OnActivate(bool isActive)
	{
		if (isActive)
		{
			OnCategoryList();
		}
	}

	private void SetCategory(int id)
	{
        if (checkBox != null && checkBox.Length > 0) 
        {
            // id must be a valid checkbox index.
            checkBox[id].isChecked = true;
        }
	}

	public virtual void SetGamesReward(SCENE_GAMES_MODE mode, int league = 0)
	{
		mode_ = mode;

		// PVP and SILVERSTAR use Full with category 0; all other modes use Tab with category 1.
		type_ = GetGamesRewardViewMode(mode);
		// category set.  if TYPE_FULL then category 0
		if( GetGamesRewardViewMode(mode) == GamesRewardViewMode.Full ) 
		{
			category_ = 0;
		}else
		{	// GamesRewardViewMode.Tab
			category_ = 1;
		
		}

		leagueTab_ = league;

		if( null != titleLabel )
		{
			if (mode == SCENE_GAMES_MODE.PVP)
			{
				// The title key is "GAMEMODE" plus the mode number, with "_" and the league added
				// for non-PVP modes when the league is not 0; mode 3 with league 2 gives
				// "GAMEMODE3_2".
				titleLabel.text = Localization.Localize("GAMEMODE" + (int)mode_);
			}
			else
			{
				if (leagueTab_ == 0)
				{
					titleLabel.text = Localization.Localize("GAMEMODE" + (int)mode_);
				}
				else
				{
					titleLabel.text = Localization.Localize("GAMEMODE" + (int)mode_ + "_" + league);
				}
			}
		}
		

		if (null != _viewMode)
		{
			for (int i = 0; i < _viewMode.Length; i++)
			{
				_viewMode[i].SetActive(i == (int)type_);
			}
		}

		SetCategory(category_);		

		// Except for guild battle, this does not build the grid; that happens in SetPrefabList,
		// through OnCategoryList or OnActivate.
		LoadData();
	}

	public void SetRankData( int curRank_, float curRankPer_, int playCount_, int curGrade_ )
	{
		curRank = curRank_;
		// The percentile is rounded to an int through CommonUtil.RoundToInt before any range
		// comparison.
		curRankPer = CommonUtil.RoundToInt(curRankPer_);

		curPalyCount = playCount_;
		curGrade = curGrade_;
	}

	GamesRewardViewMode GetGamesRewardViewMode(SCENE_GAMES_MODE mode)
	{
		if( mode == SCENE_GAMES_MODE.PVP 
		// silver star reward
			|| mode == SCENE_GAMES_MODE.SILVERSTAR )
		{
			return GamesRewardViewMode.Full;
		}

		return GamesRewardViewMode.Tab;
	}
}
