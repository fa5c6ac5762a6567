/*
 * Draws one row of the guild member list, showing portrait, grade badge, online state, last play
 * time, points and rank. It also runs the row's actions: opening a profile, sending friendship
 * points with a per-member cooldown, and starting a guild friendly battle. SetData and every
 * OnVisible event call UpdateUI, which redraws the labels and then runs UpdateButton. UpdateButton
 * restarts a coroutine that counts down the send cooldown and calls UpdateButton again when it
 * ends. A successful send starts the member's cooldown and runs the same refresh path.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildMemberSlotItem")]
public class GuildMemberSlotItem : MonoBehaviour
{
	public ThumbnailImage	_imageMainCharacter;
	public UISprite			_spriteMaster;
	public UILabel			_labelName;
	public UILabel			_labelLastPlayTime;
	public UISprite			_spriteOnline;
	public UILabel			_labelMemberPoint;
	public UIButton			_visitButton;
	public UILabel			_rankLabel;
	public UIButton			_sendButton;
	public GameObject		timeObjectPoint;
	public GameObject		_battleBtnBlindObject;
	public GameObject		_battleBtnObject;
	public GameObject		_lastplayObject;
	public GameObject		_pointObject;

	/// <summary>
	/// Member shown by this row; its friendship_sender holds the send cooldown read by UpdateButton
	/// and the timer coroutine.
	/// </summary>
	GuildMemberData			_data;
	void SetData( GuildMemberData data )
	{
		_data	= data;

		UpdateUI();
	}
//=============================================================================================================================================================
//	UI 갱신
//-------------------------------------------------------------------------------------------------------------------------------------------------------------
	void UpdateUI()
	{
		SetMainCharacterImage(); 
		SetVariableLables();
		ToggleMandateImage( _data.member_grade );
		UpdateButton();
	}
	/// <summary>
	/// Unlike the management row, the Normal branch hides the badge without clearing its sprite
	/// name, and an unknown grade changes nothing.
	/// </summary>
	void ToggleMandateImage( int member_grade )
	{
		if ( member_grade == (int)GuildMemberGrade.Normal )
		{
			_spriteMaster.gameObject.SetActive( false ); 
			_labelName.color = CommonConst.NAMEColor;
		}
		else if ( member_grade == (int)GuildMemberGrade.SubMaster )
		{
			_spriteMaster.gameObject.SetActive( true ); 
			_spriteMaster.spriteName = "part_manager"; 
			_labelName.color = CommonConst.NAMEColor;
		}
		else if ( member_grade == (int)GuildMemberGrade.Master )
		{
			_spriteMaster.gameObject.SetActive( true ); 
			_spriteMaster.spriteName = "guild_manager"; 
			_labelName.color = CommonConst.GMColor;
		}
	}
	/// <summary>
	/// Redraws on every visible event, which also restarts the cooldown timer through UpdateButton.
	/// </summary>
	void OnVisible( bool visible )
	{
		if ( visible )
		{
			UpdateUI();
		}
	}
	void OnClickVisit()
	{
		// A member missing from the friend data gets a minimal UserData with only usn and nick
		// plus a new, empty nested profile object, so the user-info scene always receives a
		// non-null userData.
		UserData userData	= FriendManager.instance.FindUserData( _data.usn );
		if ( null == userData )
		{
			userData			= new UserData();
			userData.usn		= _data.usn;
			userData.nick		= _data.nick;
			userData.kakaoUserData	= new KakaoUserData();
		}

		UserInfoMain.instance.userData	= userData;
		LobbySceneBase.instance.SwitchScene( LobbyScene.UserInfo );
	}
	void SetMainCharacterImage()
	{
		if( null != _imageMainCharacter )
		{
			_imageMainCharacter.SetData( _data.profileImageUrl, _data.skinIdx > 0? _data.skinIdx: _data.character, _data.enchant_lv );
		}
	}
	void SetVariableLables()
	{
		_labelName.text		= _data.nick;

		bool online			= false;
		// Online state is only known while viewing one's own guild; otherwise the online icon is
		// hidden and online stays false.
		if ( null != GuildMain.instance && GuildMain.instance.guildData.isMyGuild() )
		{
			if ( -1 < GuildMain.instance.guildData.online_member_list.FindIndex( usn => usn == _data.usn ) )
			{
				online		= true;
			}

			if ( null != _spriteOnline )
			{
				_spriteOnline.gameObject.SetActive( true );
				_spriteOnline.spriteName	= online ? "ico_loginON" : "ico_loginOFF";
			}
		}
		else
		{
			if ( null != _spriteOnline )
			{
				_spriteOnline.gameObject.SetActive( false );
			}
		}

		// The last-play label appears only when a login timestamp exists, the row is not the
		// viewer and the member is offline. Here remainTime is passed without rounding, unlike the
		// management row.
		if ( 0 != _data.login_timer.dest && _data.usn != FriendManager.instance.myData.usn && false == online )
		{
			_labelLastPlayTime.gameObject.SetActive( true );
			string lastPlayTimeText	= TimerManager.GetShortKoreanTimeString( _data.login_timer.remainTime );
			_labelLastPlayTime.text	= string.Format( Localization.Localize("GUILD26"), lastPlayTimeText );
		}
		else
		{
			_labelLastPlayTime.gameObject.SetActive( false );
			_labelLastPlayTime.text		= string.Empty;
		}

		// Thousands separators with at least one digit: 1234567 shows as "1,234,567" and 0 shows
		// as "0".
		_labelMemberPoint.text			= string.Format("{0:#,###0}", _data.member_point );

		_rankLabel.text					= _data.rank.ToString();
	}
	void UpdateButton()
	{	
		if ( null != _sendButton )
		{
			// Sending is disabled for the viewer's own row and when the data is flagged visit.
			_sendButton.isEnabled		= _data.usn != FriendManager.instance.myData.usn && false == _data.visit;
		}

		if ( null != timeObjectPoint )
			timeObjectPoint.SetActive( false );

		if ( null != _battleBtnBlindObject )
			_battleBtnBlindObject.SetActive( _data.usn == FriendManager.instance.myData.usn );
		
		if ( null != _battleBtnObject )
			_battleBtnObject.SetActive( _data.visit ? false : true );

		if ( true == _data.visit )
		{
			if ( null != _lastplayObject )
				CommonUtil.SetLocalPositionX( _lastplayObject ,592 );
			
			if ( null != _pointObject )
				CommonUtil.SetLocalPositionX( _pointObject ,592 );
		}
		else
		{
			if ( null != _lastplayObject )
				CommonUtil.SetLocalPositionX( _lastplayObject , 526 );
			
			if ( null != _pointObject )
				CommonUtil.SetLocalPositionX( _pointObject , 526 );
		}

		// Stopping by name first keeps at most one countdown running, since UpdateButton runs on
		// every refresh and from inside the coroutine.
		StopCoroutine("UpdateFriendShipTimer");
		if (	false == _data.friendship_sender.IsSendable() )
		{
			StartCoroutine("UpdateFriendShipTimer");
		}
	}
	/// <summary>
	/// Assumes timeObjectPoint is assigned and has a UILabel child. The label is updated once per
	/// second until the cooldown ends, then UpdateButton hides it and redraws the buttons before
	/// the coroutine exits.
	/// </summary>
	IEnumerator UpdateFriendShipTimer()
	{
		timeObjectPoint.SetActive(true);
		UILabel	label = timeObjectPoint.GetComponentInChildren<UILabel>();
		while ( true )
		{
			if ( _data.friendship_sender.IsSendable() )
			{
				UpdateButton();
				yield break;
			}
			label.text = TimerManager.GetVeryShortKoreanTimeString( _data.friendship_sender.GetRemainTime() );
			yield return new WaitForSeconds(1f);
		}
	}
	void OnClickFriendShipSend()
	{
		string requestPath;
		requestPath	= "sendfriendshippoint?sid=" + FriendManager.instance.myData.sid;
		requestPath += "&target_usn=" + _data.usn;
		requestPath += "&send_type=2";  //길드원 컨텐츠 고유값 2

		// The response is parsed as SendFriendShipPoint and handed to onSuccessSend, which also
		// receives failures through its failed flag.
		WWWUtil.instance.Get( requestPath, this, typeof(WWWPacket.SendFriendShipPoint), "onSuccessSend" );
	}
	void onSuccessSend( IJsonPacket packet, string text, bool failed )
	{
		// Only two failure texts get a popup; any other failure returns silently. The "no longer
		// in guild" case refreshes the guild data through RefreshMember.
		if ( failed )
		{
			if ( text.Contains( "invalid-parameter" ) )
			{
				PopupUI.instance.ShowOk( Localization.instance.Get("ERROR88"), null, string.Empty );
			}
			// 길드에서 방출되었습니다.
			else if ( text.Contains( "not-exist-guild-members" ) || text.Contains( "no-guild-member"))
			{
				PopupUI.instance.ShowOk( Localization.Localize("ERROR195"), gameObject, "RefreshMember");
			}

			return;
		}

		WWWPacket.SendFriendShipPoint	response	= packet as WWWPacket.SendFriendShipPoint;
		if ( null == response.detail )		return;

		// Missions are updated and the event is sent even when result_list is empty, because the
		// emptiness check comes afterwards.
		MissionManager.UpdateMissionList( response.detail.mission_list, true, true );
		
		EventManager.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE ) );

		if ( 0 >= response.detail.result_list.Count ) return;

		WWWPacket.SendFriendShipPoint.Result data = response.detail.result_list[0];
		
		// Only the first result is checked, and the cooldown starts only if it reports a send to
		// this row's member.
		if ( 1 == data.is_send && data.usn == _data.usn )
		{
			_data.friendship_sender.StartTime();
			UpdateButton();
			AudioManager.PlaySFX("Heart_send");

			CyraVan.GiftFPoint(_data.usn);
		}
	}

	/// <summary>
	/// Public so that the ERROR195 popup can call it by name; it re-fetches the viewer's guild info
	/// and then raises both member and guild update events.
	/// </summary>
	public  void RefreshMember()
	{
		UserDataUpdateUtil.Instance.SendUpdateMyGuildInfo( gameObject, "onUpdatedMyGuildInfo", true );
	}
	void onUpdatedMyGuildInfo()
	{
		EventManager.Instance.dispatchEvent( new CustomEvent( CustomEventObj.UI_GUILDMEMBER_UPDATE ) );
		EventManager.Instance.dispatchEvent( new CustomEvent( CustomEventObj.UI_GUILD_UPDATE ) );
	}

	void ClickBattleMember()
	{
		SharedData.stageIndex					= 101;			// 예외적 지정
		SharedData.pvpMode						= PVP_Mode.Guild_Friend;

		// Enemy data is filled from this row before the scene switch, so the Ready scene sees this
		// member as the opponent.
		FriendManager.instance.enemyData.usn	= _data.usn;
		FriendManager.instance.enemyData.nick	= _data.nick;
		FriendManager.instance.enemyData.isEventUser = false;
		FriendManager.instance.enemyData.profile_image_url = _data.profileImageUrl;
		FriendManager.instance.curFriendDuel	= 1;
		if ( null != LobbySceneBase.instance )
		{
        	LobbySceneBase.instance.SwitchScene( LobbyScene.Ready );
        }
	}
}
