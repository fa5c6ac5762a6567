/*
 * Lays out a ranking reward row in either single or paired form. SetData(GamesRewardData) stores
 * an entry and calls UpdateUI. SetData(GamesRewardDataPair) stores a pair and calls UpdatePairUI,
 * which renders data1 into the first set of widgets (slotItem 0-1, rankLabel, rewardDescLabel).
 * When data2 is present, it repeats the same steps on the second set (slotItem 2-3 and the widgets
 * ending in 2); otherwise SetActivePair2 hides that set. Each renderer first builds a reward
 * sentence from up to two SlotItem texts. It then overrides texts, widths and positions with fixed
 * values chosen by mode and category.
 */
using UnityEngine;
using LitJson;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/gamemode/GamesRewardSlot")]
public class GamesRewardSlot : MonoBehaviour
{
	public UILabel		rankLabel;
	public UILabel		rankLabel2;
	public UILabel		rankDescLabel;
	public UILabel		rankDescLabel2;
	public UILabel 		rewardDescLabel;
	public UILabel 		rewardDescLabel2;
	public UISprite 	rankBgSprite;
	public UISprite 	rankBgSprite2;
	public UISprite  	rewardDescBg2; 

	/// <summary>
	/// In the paired layout, indexes 0-1 belong to the first entry and 2-3 to the second. The pair
	/// code addresses index 3 directly, so the array needs at least four items there.
	/// </summary>
	public SlotItem[] slotItem;
	/// <summary>
	/// Index 0 is the completion mark for the first entry of a pair and index 1 for the second.
	/// </summary>
	public GameObject[] _rewardComplete;
	public UISprite _embIcon1;
	public UISprite _embIcon2;

	/// <summary>
	/// Set by the single-entry SetData just before UpdateUI reads it, while _pairData is set by the
	/// pair overload for UpdatePairUI.
	/// </summary>
	private GamesRewardData _data;
	private GamesRewardDataPair _pairData;	
	
	private void SetData( GamesRewardData Data)
	{
		_data = Data;
		UpdateUI();
	}

	private void SetData( GamesRewardDataPair Data)
	{
		_pairData = Data;
		UpdatePairUI();		
	}

	private void UpdatePairUI()
	{
		if( null != rankLabel )
		{
			rankLabel.text = _pairData.data1.desc;
			rankLabel.gameObject.SetActive(true);
		}
		string reward1 = string.Empty;
		string reward2 = string.Empty;
		string reward = string.Empty;
		GamesRewardData rewardData = _pairData.data1;
		// Only the first two reward types are rendered; later indexes pass through the loop with
		// no effect. With one reward, slot 1 is hidden and the label is 205 wide. A second reward
		// shows slot 1, joins both texts through the GAMESREWARD3 format and narrows the label to
		// 150.
		for( int n = 0; n < rewardData.type.Length; ++n )
		{
			if( n == 0 )
			{
				slotItem[1].gameObject.SetActive(false);
				reward = reward1 = slotItem[0].SetData( (REWARD_TYPE)rewardData.type[ n ], rewardData.qty[ n ], false, 0, null );
				rewardDescLabel.width=205;
			}
			else if( n == 1 )
			{
				slotItem[n].gameObject.SetActive(true);
				reward2 = slotItem[n].SetData( (REWARD_TYPE)rewardData.type[ n ], rewardData.qty[ n ], false, 0, null );
				reward = string.Format( Localization.Localize("GAMESREWARD3"), reward1, reward2 );
				rewardDescLabel.width=150;
			}
		}
		
		// This default sentence is replaced below in the PvP, Valentine and category 2 branches.
		rewardDescLabel.text = reward + " " + Localization.Localize( "GAMESREWARD1" );
		
		// PvP rows show an emblem sprite named emb_ plus leagueTab instead of the rank text, so
		// leagueTab 4 gives emb_4. The description becomes the grade prefix plus desc.
		if( _pairData.data1.mode == SCENE_GAMES_MODE.PVP )
		{
			var iconName = new StringBuilder(20);
			iconName.Append("emb_").Append( _pairData.data1.leagueTab );
			_embIcon1.spriteName = iconName.ToString();
			_embIcon1.gameObject.SetActive(true);		
			if( null != rankLabel )
				rankLabel.gameObject.SetActive(false);
			
			// Setting Length to 0 empties the builder so the same instance can build the
			// description text.
			iconName.Length = 0;
			iconName.Append(prefixString((E_PVPGRADE)_pairData.data1.leagueTab)).Append(" ").Append(_pairData.data1.desc);
			rewardDescLabel.text = iconName.ToString();
			
			if( null != rankBgSprite ) rankBgSprite.width= 120;
			rewardDescLabel.gameObject.transform.localPosition = new Vector3( 78f, -32f, -5f );
			rewardDescLabel.width=300;
			if( null != rankLabel )
			{
				rankLabel.width=110;
				CommonUtil.SetLocalPositionX( rankLabel.gameObject, 60 );
			}
			
			// The completion mark can appear only when the pair category is 0, and then only if
			// leagueTab is at or below SharedData.topLeagueGrade.
			if( _pairData._category == 0 )
				_rewardComplete[0].SetActive( _pairData.data1.leagueTab <= SharedData.topLeagueGrade );
			else
				_rewardComplete[0].SetActive( false );
			
		}
		else if( _pairData.data1.mode != SCENE_GAMES_MODE.GUILDBATTLE && _pairData.data1.category == 0 )
		{
			// Valentine modes hide the rank background and rank label and put desc into a 250-wide
			// label near the left edge. Other non-guild category 0 modes keep the rank text at
			// fixed widths and positions.
			if( _pairData.data1.mode == SCENE_GAMES_MODE.VALENTINE_SEND ||
				_pairData.data1.mode == SCENE_GAMES_MODE.VALENTINE_RCV )
			{
				if( null != rankBgSprite ) rankBgSprite.gameObject.SetActive(false);
				rewardDescLabel.width = 250;
				rewardDescLabel.gameObject.transform.localPosition = new Vector3( 12f, -22f, -5f );
				rewardDescLabel.text = _pairData.data1.desc;
				if( null != rankLabel ) rankLabel.gameObject.SetActive(false);
			}
			else
			{
				if( null != rankBgSprite ) rankBgSprite.width = 120;
				rewardDescLabel.gameObject.transform.localPosition = new Vector3( 125f, -32f, -5f );
				rewardDescLabel.width = 150;
				if( null != rankLabel )
				{
					rankLabel.width=110;
					CommonUtil.SetLocalPositionX( rankLabel.gameObject, 60 );
				}
			}	
		}
		else if( _pairData.data1.category == 2)
		{
			// Category 2 shows the extra text in place of the reward sentence and hides the first
			// half of slotItem, which is indexes 0 and 1 when the array holds four items.
			if( null != rankBgSprite ) rankBgSprite.width= 160;
			rewardDescLabel.gameObject.transform.localPosition = new Vector3( 180f, -32f, -5f );
			if( null != rankLabel )
				CommonUtil.SetLocalPositionX( rankLabel.gameObject, 80 );
			rewardDescLabel.text = _pairData.data1.extra;
			
			for( int n = 0; n < slotItem.Length / 2; ++n )
				slotItem[ n ].gameObject.SetActive( false );
		}
		
		
		// The second half mirrors the first, using data2, the widgets ending in 2, and slotItem
		// indexes shifted up by 2.
		if( _pairData.data2 != null )
		{
			SetActivePair2( true );
			if( null != rankLabel )
			{
				rankLabel2.text = _pairData.data2.desc;
				rankLabel2.gameObject.SetActive(true);
			}

			reward1 = string.Empty;
			reward2 = string.Empty;
			reward = string.Empty;
			rewardData = _pairData.data2;
			for( int n = 0; n < rewardData.type.Length; ++n )
			{
				if( n == 0 )
				{
					slotItem[3].gameObject.SetActive(false);
					reward = reward1 = slotItem[2].SetData( (REWARD_TYPE)rewardData.type[ n ], rewardData.qty[ n ], false, 0, null );
					rewardDescLabel2.width=205;
				}
				else if( n == 1 )
				{
					// n is 1 here, so n+2 addresses slotItem[3].
					slotItem[n+2].gameObject.SetActive(true);
					reward2 = slotItem[n+2].SetData( (REWARD_TYPE)rewardData.type[ n ], rewardData.qty[ n ], false, 0, null );
					reward = string.Format( Localization.Localize("GAMESREWARD3"), reward1, reward2 );
					rewardDescLabel2.width=150;
				}
			}

			rewardDescLabel2.text = reward + " " + Localization.Localize( "GAMESREWARD1" );

			if( _pairData.data2.mode == SCENE_GAMES_MODE.PVP )
			{
				var iconName = new StringBuilder(100);
				iconName.Append("emb_").Append( _pairData.data2.leagueTab );
				_embIcon2.spriteName = iconName.ToString();
				_embIcon2.gameObject.SetActive(true);
				
				if( null != rankLabel )
					rankLabel2.gameObject.SetActive(false);

				iconName.Length = 0;
				iconName.Append(prefixString((E_PVPGRADE)_pairData.data2.leagueTab)).Append(" ").Append(_pairData.data2.desc);
				rewardDescLabel2.text = iconName.ToString();
				
				if( null != rankBgSprite ) rankBgSprite2.width= 120;
				rewardDescLabel2.gameObject.transform.localPosition = new Vector3( 78f, -32f, -5f );
				rewardDescLabel2.width=300;
				if( null != rankLabel )
				{
					rankLabel2.width=110;
					CommonUtil.SetLocalPositionX( rankLabel2.gameObject, 60 );
				}
				
				if( _pairData._category == 0 )
					_rewardComplete[1].SetActive( _pairData.data2.leagueTab <= SharedData.topLeagueGrade );
				else
					_rewardComplete[1].SetActive( false );
				
			}
			else if( _pairData.data2.mode != SCENE_GAMES_MODE.GUILDBATTLE && _pairData.data2.category == 0 )
			{
				if( _pairData.data2.mode == SCENE_GAMES_MODE.VALENTINE_SEND ||
					_pairData.data2.mode == SCENE_GAMES_MODE.VALENTINE_RCV )
				{
					if( null != rankBgSprite ) rankBgSprite2.gameObject.SetActive(false);
					rewardDescLabel2.width = 250;
					rewardDescLabel2.gameObject.transform.localPosition = new Vector3( 12f, -22f, -5f );
					rewardDescLabel2.text = _pairData.data2.desc;
					if( null != rankLabel ) rankLabel2.gameObject.SetActive(false);
				}
				else
				{
					rankBgSprite2.width= 120;
					if( null != rankBgSprite ) rankBgSprite2.width= 120;
					rewardDescLabel2.gameObject.transform.localPosition = new Vector3( 125f, -32f, -5f );
					rewardDescLabel2.width = 150;
					rankLabel2.width=110;
					if( null != rankLabel )
					{
						rankLabel2.width=110;
						CommonUtil.SetLocalPositionX( rankLabel2.gameObject, 60 );
					}
				}
			}
			else if( _pairData.data2.category == 2)
			{
				if( null != rankBgSprite ) rankBgSprite2.width= 160;
				rewardDescLabel2.gameObject.transform.localPosition = new Vector3( 180f, -32f, -5f );
				if( null != rankLabel )
					CommonUtil.SetLocalPositionX( rankLabel2.gameObject, 80 );
				rewardDescLabel2.text = _pairData.data2.extra;
				
				// Category 2 for data2 hides slotItem from index 2 to the end of the array.
				for( int n = 2; n < slotItem.Length; ++n )
					slotItem[ n ].gameObject.SetActive( false );
			}
		}
		else
		{
			// Without data2, the whole second set of widgets is hidden.
			SetActivePair2( false );
		}
	}

	/// <summary>
	/// Master and Champion share one static localized prefix. Any other grade is looked up as
	/// TEAM_PVP_GRADE plus its numeric value, so grade 3 uses the key TEAM_PVP_GRADE3.
	/// </summary>
	private string prefixString( E_PVPGRADE a_grade )
	{
		switch( a_grade )
		{
		case E_PVPGRADE.E_PG_MASTER:
		case E_PVPGRADE.E_PG_CHAMPION: return Localization.LocalizeStatic("GUILDCONFIG1");
		default:
			var r = new StringBuilder(100);
			r.Append("TEAM_PVP_GRADE").Append((int)a_grade);
			return Localization.Localize(r.ToString());
		}
	}

	/// <summary>
	/// Shows or hides every widget of the second entry together, including slotItem from index 2
	/// upward.
	/// </summary>
	private void SetActivePair2( bool active )
	{
		if( null != rankLabel )
			rankLabel2.gameObject.SetActive(active);
		
		rewardDescLabel2.gameObject.SetActive(active);
		if( null != rankBgSprite ) rankBgSprite2.gameObject.SetActive(active);
		
		rewardDescBg2.gameObject.SetActive(active);
		
		for (int i = 2; i < slotItem.Length; i++) {
			slotItem[i].gameObject.SetActive(active);
		}
	}
	
	/// <summary>
	/// Single-entry rendering. Unlike the pair path, it reads each reward through
	/// GetRewardDataWithIndex so item ids and sub data reach the slots. It shows counts and joins
	/// two rewards with GAMESREWARD2 instead of GAMESREWARD3.
	/// </summary>
	private void UpdateUI()
	{
		// The key is chosen by mode. Non-guild modes use GAMEMODE0_ plus the mode number, with
		// desc formatted in. Guild battle uses GAMEMODE0_6_ plus the category, and for category 1
		// also adds the first reward type, so category 1 with type 5 gives GAMEMODE0_6_1_5.
		if( _data.mode != SCENE_GAMES_MODE.GUILDBATTLE )
			rankDescLabel.text = string.Format( Localization.Localize("GAMEMODE0_" + (int)_data.mode ), _data.desc );
		else if( _data.category == 1 )
			rankDescLabel.text = Localization.Localize( "GAMEMODE0_6_" + _data.category + "_" + _data.type[0] );
		else
			rankDescLabel.text = Localization.Localize( "GAMEMODE0_6_" + _data.category );
		
		if( null != rankLabel )
			rankLabel.text = _data.desc;
		
		string reward1 = string.Empty;
		string reward2 = string.Empty;
		string reward = string.Empty;
		for( int n = 0; n < _data.type.Length; ++n )
		{
			RewardData rData = _data.GetRewardDataWithIndex( n );
			
			if( n == 0 )
			{
				slotItem[1].gameObject.SetActive(false);
				reward = reward1 = slotItem[0].SetData( rData.type, rData.qty, true, rData.id, rData.sub_data );
			}
			else if( n == 1 )
			{
				slotItem[n].gameObject.SetActive(true);
				reward2 = slotItem[n].SetData( rData.type, rData.qty, true, rData.id, rData.sub_data );
				reward = string.Format( Localization.Localize("GAMESREWARD2"), reward1, reward2 );
			}
		}
		
		rewardDescLabel.text = reward + " " + Localization.Localize( "GAMESREWARD1" );
		
		if( _data.mode != SCENE_GAMES_MODE.GUILDBATTLE && _data.category == 0 )
		{
			// Valentine modes swap roles: rewardDescLabel shows desc and rankDescLabel shows the
			// reward sentence.
			if( _data.mode == SCENE_GAMES_MODE.VALENTINE_SEND ||
			    _data.mode == SCENE_GAMES_MODE.VALENTINE_RCV )
			{
				if( null != rankBgSprite ) rankBgSprite.gameObject.SetActive(false);
				rewardDescLabel.width = 250;
				rewardDescLabel.gameObject.transform.localPosition = new Vector3( 12f, -22f, -5f );
				rewardDescLabel.text = _data.desc;
				
				rankDescLabel.width = 250;
				rankDescLabel.gameObject.transform.localPosition = new Vector3( 10f, -44f, -5f );
				rankDescLabel.text = reward + " " + Localization.Localize( "GAMESREWARD1" );
				
				if( null != rankLabel ) rankLabel.gameObject.SetActive(false);
			}
			else
			{
				if( null != rankBgSprite ) rankBgSprite.width = 160;
				rewardDescLabel.gameObject.transform.localPosition = new Vector3( 180f, -32f, -5f );
				if( null != rankLabel )
				{
					rankLabel.width=110;
					CommonUtil.SetLocalPositionX( rankLabel.gameObject, 80 );
				}
				// Other category 0 modes hide the rank description entirely.
				rankDescLabel.gameObject.SetActive(false);
			}
		}
		else if( _data.category == 2 )
		{
			if( null != rankBgSprite ) rankBgSprite.width= 160;
			rewardDescLabel.gameObject.transform.localPosition = new Vector3( 180f, -32f, -5f );
			if( null != rankLabel )
				CommonUtil.SetLocalPositionX( rankLabel.gameObject, 80 );
			rankDescLabel.gameObject.SetActive(false);
			rewardDescLabel.text = _data.extra;
			// Category 2 hides every slot, leaving only the extra text.
			foreach(SlotItem s in slotItem)
				s.gameObject.SetActive( false );
		}
	}
}
