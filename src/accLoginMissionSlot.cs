/*
 * One slot in a cumulative-login reward grid. SetData stores the day's reward and fills the icon,
 * name and day label. SetState switches the visible objects, SetReward plays the stamp animation,
 * and a click shows a tooltip. A slot whose day_count equals
 * CommonConst.OneYearAccLoginMissionRewardDay becomes HIDDEN in SetData and stays hidden whatever
 * state SetState is given.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/mission/accLoginMissionSlot")]
public class accLoginMissionSlot : MonoBehaviour
{
	public enum SLOT_STATE
	{
		NONE     = 0,
		REWARD 	 = 1,
		READYREWARD = 2,
		HIDDEN 	 = 3,
	}
	
	public GameObject 	TakeObj;
	public GameObject 	HiddenObj;
	public GameObject 	RewardInfo;
	public GameObject 	icon;
	public UISprite		iconSprite;
	public UISprite		iconSetSprite;
	public UILabel		iconName;	
	public UILabel 		dayCount;
	public UISprite		stamp;
	//-----------------------
	private AccLoginRewardData 		data_;
	private SLOT_STATE 				state_;
	//-----------------------
	public SLOT_STATE state 
	{
		get { return state_; }
	}
	
	public int login_count
	{
		get { return data_.day_count; }
	}
	
	public void SetData( AccLoginRewardData data  )
	{
		data_ = data;

		// The hidden state is set before any SetState call; SetState cannot leave HIDDEN, so this
		// slot keeps the hidden object on and the reward info off.
		if ( CommonConst.OneYearAccLoginMissionRewardDay == data_.day_count )
		{
			state_ = SLOT_STATE.HIDDEN;
		}

		SetRewardInfo();
	}
	
	void SetRewardInfo()
	{
		if ( data_ != null )
		{
			if ( CommonUtil.IsSetReward( (REWARD_TYPE)data_.item_type ) )
			{
				iconSetSprite.gameObject.SetActive( true );
			}
			
			// The third argument is true only for item type 701.
			iconSprite.spriteName = CommonUtil.GetRewardSpriteName( (REWARD_TYPE)data_.item_type, 0, data_.item_type == 701 );
			iconSprite.MakePixelPerfect();
			
			string rewardTypeString = Localization.Localize( "REWARDNAME" + data_.item_type );
			
			// The count is added only when it is positive. Types 2 and 4 put the number on a
			// second line, for example the name with 100 below it; other types use the localized
			// MISSION23 format.
			if( data_.item_count > 0 )
			{
			    if ( data_.item_type == 2 || data_.item_type == 4 ) // 돈(게임 or 보석)
			    {
			    	rewardTypeString = string.Format("{0}\n{1}", rewardTypeString, data_.item_count);
			    }
			    else
			    {    		
			    	rewardTypeString = string.Format( Localization.Localize("MISSION23"), rewardTypeString, data_.item_count );
			    }
			}
			
			iconName.text = rewardTypeString;
			dayCount.text = string.Format( Localization.Localize("MISSION12"), data_.day_count );
		}
	}
	
	public void SetState( SLOT_STATE state )
	{
		if ( state_ != SLOT_STATE.HIDDEN )
		{
			state_ = state;
		}

		// REWARD and READYREWARD show the same objects; only NONE hides the take object without
		// showing the hidden one.
		if ( state_ == SLOT_STATE.REWARD )
		{
			TakeObj.SetActive( true );
			HiddenObj.SetActive( false );
			RewardInfo.SetActive( true );
		}
		else if( state_ == SLOT_STATE.READYREWARD )
		{
			TakeObj.SetActive( true );
			HiddenObj.SetActive( false );
			RewardInfo.SetActive( true );
		}
		else if ( state_ == SLOT_STATE.HIDDEN )
		{
			TakeObj.SetActive( false );
			HiddenObj.SetActive( true );
			RewardInfo.SetActive( false );
		}
		else
		{
			TakeObj.SetActive( false );
			HiddenObj.SetActive( false );
			RewardInfo.SetActive( true );
		}
	}

	public void SetReward()
	{
		// The stamp starts transparent, then scales from 2 down to 1 while fading in.
		stamp.alpha = 0.0f;
		CommonUtil.AddTweenScale( stamp.gameObject, new Vector2( 2.0f, 2.0f ), new Vector2( 1.0f, 1.0f ), 0.5f, 1.0f );
		CommonUtil.AddTweenAlpha( stamp.gameObject, 0.0f, 1.0f, 0.5f, 1.0f );
	}
	
	void OnClickShowTooltip()
	{
		// The tooltip opens at the slot's world position; data_ must already be set by SetData.
		Vector3 tooltip_pos = transform.position;
		TooltipUI.ShowRewardToolTip( (REWARD_TYPE)data_.item_type, (int)data_.item_id, data_.item_count, tooltip_pos.x, tooltip_pos.y );	
	}
}
