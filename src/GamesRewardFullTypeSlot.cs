/*
 * Fills one reward row for a PvP grade with a localized title, an emblem, up to three optional
 * description lines, weekly reward icons, a first-time reward icon and a completion mark. SetData
 * drives all of it, and the two nested helpers hide or blank their widgets when given empty text
 * or no reward.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;


[AddComponentMenu("Script/UI/newLobby/gamemode/GamesRewardFullTypeSlot")]
public class GamesRewardFullTypeSlot : MonoBehaviour
{
	[Serializable]
	public class GamesRewardSlotTextItem
	{
		public GameObject obj;
		public UILabel text;

		public void SetText( string str )
		{
			// An empty or null string hides the whole group, so a row without that description
			// collapses instead of showing a blank label.
			obj.SetActive( !string.IsNullOrEmpty(str) );
			text.text = str;   
		}
	}

	[Serializable]
	public class GamesRewardSlotRewardItem
	{
		public RewardIcon rewardIcon;
		public UIButton tooltipBtn;
		public UILabel countLabel;
		public GameObject noneObj;

		public void SetRewardIcon( RewardData data )
		{
			// A null entry and an entry typed NONE are handled the same way: the placeholder
			// shows, the tooltip button is disabled and the icon is destroyed.
			bool isActive = data != null && data.type != REWARD_TYPE.NONE;
			noneObj.SetActive( !isActive );
			tooltipBtn.isEnabled = isActive;

			if( isActive )
			{
				rewardIcon.ShowSpriteIconWithTooltipData( data.type, data.id, data.qty, TextAnchor.MiddleRight, false, null );
				CommonUtil.SetRewardCntText( data.type, data.qty, ref countLabel, true );
			}
			else
			{
				rewardIcon.DestoryIcon();
				countLabel.text = string.Empty;
			}
		}
	}

	#region SETTING
	public UILabel _title;
	public EmblemIcon _emblem;
	public GamesRewardSlotTextItem _macthCountText;
	public GamesRewardSlotTextItem _upgradeText;
	public GamesRewardSlotTextItem _downgradeText;

	public List< GamesRewardSlotRewardItem > _weekRewardList;
	public GamesRewardSlotRewardItem _firstRewardIcon;
	public GameObject _firstCompleteIcon;
	#endregion

	private void SetData( GamesFullTypeRewardData data )
	{
		StringBuilder keyString = new StringBuilder();
		keyString.Append("TEAM_PVP_GRADE").Append(data.grade);
		_title.text = Localization.Localize( keyString.ToString() );
		_emblem.SetData( (E_PVPGRADE)data.grade );
		_macthCountText.SetText( data.desc_macthCount );
		_upgradeText.SetText( data.desc_upgrade );
		_downgradeText.SetText( data.desc_downgrade );

		// The widget list sets the loop count, not the data. With 4 slots and 2 rewards, slots 0-1
		// are filled and slots 2-3 get null and are blanked.
		for( int i = 0; i < _weekRewardList.Count; ++i )
		{
			if( data.rewardList != null && data.rewardList.Count > i )
				_weekRewardList[ i ].SetRewardIcon( data.rewardList[ i ] );
			else
				_weekRewardList[ i ].SetRewardIcon( null );
		}

		_firstRewardIcon.SetRewardIcon( data.rewardFirst );

		if( _firstCompleteIcon != null )
			_firstCompleteIcon.SetActive( data.grade <= SharedData.topLeagueGrade );
	}
}
