/*
 * Draws one guild member's row in the member-management list and runs the master's actions on that
 * member: promoting to sub-master, handing over mastership, dismissing a sub-master and banishing.
 * SetData or the first OnVisible event stores and draws the member. UpdateUI chooses which buttons
 * appear from the viewer's own grade, and then the member's grade picks the badge and name colour.
 * Each action follows the same chain: a click opens a confirm popup, the popup calls a Send method
 * by name, and that builds a GET request and names success and failure handlers on this
 * GameObject. The failure handlers turn the server's reason strings into localized popups.
 */
using UnityEngine;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildMemberManagingSlotItem")]
public class GuildMemberManagingSlotItem : MonoBehaviour
{
	public ThumbnailImage		_imageMainCharacter;
	public UISprite				_spriteMaster;
	public UILabel				_labelName;
	public UILabel				_labelLastPlayTime;
	public UIButton				_buttonBanish;
	public UIButton				_buttonDismiss;
	public UIButton				_buttonMandateMaster;
	public UIButton				_buttonMandateSubMaster;

	/// <summary>
	/// Member shown by this row; every handler below reads its usn and nick, so it must be set
	/// before any button can be clicked.
	/// </summary>
	GuildMemberData			_data;
	/// <summary>
	/// Set after the first visible refresh so that later OnVisible events do not redraw; SetData
	/// still redraws whenever it is called.
	/// </summary>
	bool					_isInit = false;

	/// <summary>
	/// Replaces the member and redraws at once, whether or not the row has been shown yet.
	/// </summary>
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
		// Branches on the viewer's own grade, not on the member in this row, so only a guild
		// master ever sees action buttons.
		if ( FriendManager.instance.myData.guildData.isMasterGrade == true )
		{
			UpdateUIForGuildMaster( _data.member_grade );
		}
		else
		{
			UpdateUIForOther( _data.member_grade );
		}

		// Runs after the grade-based layout for both viewers, so the portrait and labels always
		// follow the current _data.
		SetMainCharacterImage(); 
		SetVariableLables();
	}
	void SetMainCharacterImage()
	{
		if( null != _imageMainCharacter )
		{
			// A positive skin index takes precedence over the base character: skinIdx 0 with
			// character 5 shows 5, and skinIdx 12 shows 12.
			_imageMainCharacter.SetData( _data.profileImageUrl, _data.skinIdx > 0? _data.skinIdx: _data.character, _data.enchant_lv );
		}
	}
	/// <summary>
	/// Master view: a Master row gets the crown badge and no buttons, a Normal row can be promoted
	/// or banished, and a SubMaster row can be dismissed, made master or banished. Any other grade
	/// matches no case and leaves the previous badge and buttons as they were.
	/// </summary>
	void UpdateUIForGuildMaster( int member_grade )
	{
		switch ( (GuildMemberGrade)member_grade )
		{
			// 마스터
			case GuildMemberGrade.Master :
			{
				// _spriteMaster and _labelName are used without a null check, so the prefab must
				// assign them; each button is checked and may be left empty.
				_spriteMaster.spriteName	= "guild_manager";
				_spriteMaster.gameObject.SetActive( true );

				_labelName.color = CommonConst.GMColor;

				
				if ( _buttonDismiss )
					_buttonDismiss.gameObject.SetActive( false );

				if ( _buttonMandateSubMaster )
					_buttonMandateSubMaster.gameObject.SetActive( false );

				if ( _buttonMandateMaster )
					_buttonMandateMaster.gameObject.SetActive( false );

				if ( _buttonBanish )
					_buttonBanish.gameObject.SetActive( false );
			}
			break;

			// 평길드원
			case GuildMemberGrade.Normal :
			{
				// The sprite name is also cleared, so a recycled row does not keep a stale badge.
				_spriteMaster.spriteName	= string.Empty;
				_spriteMaster.gameObject.SetActive( false );

				_labelName.color = CommonConst.NAMEColor;

				
				if ( _buttonDismiss )
					_buttonDismiss.gameObject.SetActive( false );

				if ( _buttonMandateSubMaster )
					_buttonMandateSubMaster.gameObject.SetActive( true );

				if ( _buttonMandateMaster )
					_buttonMandateMaster.gameObject.SetActive( false );

				if ( _buttonBanish )
					_buttonBanish.gameObject.SetActive( true );
			}
			break;

			// 부마스터
			case GuildMemberGrade.SubMaster :
			{
				_spriteMaster.spriteName	= "part_manager";
				_spriteMaster.gameObject.SetActive( true );

				_labelName.color = CommonConst.NAMEColor;

				
				if ( _buttonDismiss )
					_buttonDismiss.gameObject.SetActive( true );

				if ( _buttonMandateSubMaster )
					_buttonMandateSubMaster.gameObject.SetActive( false );

				if ( _buttonMandateMaster )
					_buttonMandateMaster.gameObject.SetActive( true );

				if ( _buttonBanish )
					_buttonBanish.gameObject.SetActive( true );
			}
			break;
		}
	}
	/// <summary>
	/// Non-master view hides all four action buttons first, then sets only the badge and name
	/// colour from the member's grade; an unknown grade leaves the badge and colour untouched.
	/// </summary>
	void UpdateUIForOther( int member_grade )
	{
		if ( _buttonBanish )
			_buttonBanish.gameObject.SetActive( false );

		if ( _buttonDismiss )
			_buttonDismiss.gameObject.SetActive( false );

		if ( _buttonMandateSubMaster )
			_buttonMandateSubMaster.gameObject.SetActive( false );

		if ( _buttonMandateMaster )
			_buttonMandateMaster.gameObject.SetActive( false );

		if ( member_grade == (int)GuildMemberGrade.Normal )
		{
			_spriteMaster.spriteName	= string.Empty;
			_spriteMaster.gameObject.SetActive( false );

			_labelName.color = CommonConst.NAMEColor;
		}
		else if ( member_grade == (int)GuildMemberGrade.SubMaster )
		{
			_spriteMaster.spriteName	= "part_manager";
			_spriteMaster.gameObject.SetActive( true );

			_labelName.color = CommonConst.NAMEColor;
		}
		else if ( member_grade == (int)GuildMemberGrade.Master )
		{
			_spriteMaster.spriteName	= "guild_manager";
			_spriteMaster.gameObject.SetActive( true );

			_labelName.color = CommonConst.GMColor;
		}
	}
	void SetVariableLables()
	{
		_labelName.text			= _data.nick;

		// Remaining time is rounded up to whole seconds before formatting, e.g. 59.2 becomes 60,
		// and the result fills the {0} slot of the GUILD26 template.
		string lastPlayTimeText	= TimerManager.GetShortKoreanTimeString( Mathf.CeilToInt(_data.login_timer.remainTime) );
		_labelLastPlayTime.text	= string.Format( Localization.instance.Get("GUILD26"), lastPlayTimeText );
	}
	/// <summary>
	/// Only the first time the row becomes visible triggers a redraw; hiding and showing it again
	/// does not.
	/// </summary>
	void OnVisible( bool visible )
	{
		if ( visible && !_isInit )
		{
			UpdateUI();

			_isInit = true;
		}
	}
//=============================================================================================================================================================
//	길드원 위임 ( -> 부마스터)
//-------------------------------------------------------------------------------------------------------------------------------------------------------------
	void OnClickMandatedToSubMaster()
	{
		// No request is sent here; the popup receives this GameObject and the name SendMandate and
		// calls it by name once the user confirms.
		PopupUI.instance.ShowOkCancel(
			string.Format(Localization.instance.Get("GUILD68"), _data.nick),
			gameObject,
			"SendMandate", string.Empty
		);
	}
	void OnClickMandatedToMaster()
	{
		PopupUI.instance.ShowOkCancel(
			string.Format(Localization.instance.Get("GUILD80"), _data.nick),
			gameObject,
			"SendMandateMaster", string.Empty
		);
	}
	void SendMandate()
	{
		StringBuilder sbRequest = new StringBuilder( 100 );
		// Builds, for example, appointguildsubleader?sid=<own sid>&targetusn=<member usn>, using
		// the viewer's session and the row's member.
		sbRequest.Append("appointguildsubleader?sid=").Append( FriendManager.instance.myData.sid );
		sbRequest.Append("&targetusn=").Append( _data.usn );
		
		WWWUtil.instance.Get( sbRequest.ToString(), gameObject, "onSuccessMandate", "onFailedMandate" );
	}
	void onSuccessMandate( string data )
	{
		// Once the promotion succeeds, the guild info is reloaded, the grade change is sent to
		// guild chat as a GMGRADE message with the text "usn,grade", and a member-status request
		// is made with true; dismissal sends the same pair with the Normal grade and false.
		GuildManageMain.instance.RefreshGuildInfoData();
		
		ChatUI.SendOnlyGuildChat( "GMGRADE", string.Format( "{0},{1}", _data.usn, (int)GuildMemberGrade.SubMaster ) );

		ChatUI.instance.RequestGuildMemberStatus( _data.usn, (int)GuildMemberGrade.SubMaster, true );
	}
	void onFailedMandate( string reason )
	{
		// Reason strings are matched exactly and in order. Known ones show a localized popup,
		// "no-guild" and "guild-not-exists" both lead to MoveToLobbyStateAlram, and anything else
		// goes to the shared guild-battle error handler before finally being shown raw with
		// MoveToLobby.
		if ( reason == "user-is-not-normal-member" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR58"), null, string.Empty );
		}
		else if( reason == "user-not-exist" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR59"), null, string.Empty );
		}
		else if ( reason == "is-not-guild-master" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD47"), null, string.Empty );
		}
		else if ( reason == "not-guild-member" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD46"), null, string.Empty );
		}
		else if( reason == "no-guild" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram" );
		}
		else if ("guild-not-exists" == reason)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else if( GuildBattleFieldDataManager.OnFailCommonError( reason, null, string.Empty ) == true )
		{
			Debug.Log ( string.Format( "OnFailCommonError : {0}", reason ) );
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}
	/// <summary>
	/// Same request shape as SendMandate but for the mandateguildmaster endpoint, which hands the
	/// viewer's mastership to this member.
	/// </summary>
	void SendMandateMaster()
	{
		StringBuilder sbRequest = new StringBuilder( 100 );
		sbRequest.Append("mandateguildmaster?sid=").Append( FriendManager.instance.myData.sid );
		sbRequest.Append("&targetusn=").Append( _data.usn );
		
		WWWUtil.instance.Get( sbRequest.ToString(), gameObject, "onSuccessMandateMaster", "onFailedMandateMaster" );
	}
	/// <summary>
	/// Takes no parameters, unlike the other success handlers. After a handover the viewer's local
	/// grade is lowered to Normal at once, before the guild state is refreshed from the server.
	/// </summary>
	void onSuccessMandateMaster()
	{
		FriendManager.instance.myData.guildData.my_grade	= (int)GuildMemberGrade.Normal;

		UserDataUpdateUtil.Instance.SendRefreshGuildState( gameObject, "onSuccessRefresh" );
	}
	/// <summary>
	/// Reached only after the refresh completes; the popup names MoveToLobby on this GameObject, so
	/// confirming it leaves the management screen.
	/// </summary>
	void onSuccessRefresh()
	{
		PopupUI.instance.ShowOk( string.Format(Localization.instance.Get("GUILD81"), _data.nick), gameObject, "MoveToLobby" );
	}
	/// <summary>
	/// This endpoint uses its own reason strings (for example "user-not-exists" and
	/// "mandate-dt-too-short"), so they are not shared with the handler for promotion to
	/// sub-master; they fall back the same way.
	/// </summary>
	void onFailedMandateMaster( string reason )
	{
		if ( reason == "user-not-exists" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR152"), null, string.Empty );
		}
		else if ( reason == "user-is-not-guild-master" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR153"), null, string.Empty );
		}
		else if ( reason == "target-user-not-exist" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR154"), null, string.Empty );
		}
		else if ( reason == "target-user-is-not-sub-leader" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR155"), null, string.Empty );
		}
		else if ( reason == "mandate-dt-too-short" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR156"), null, string.Empty );
		}
		else if ( "guild-not-exists" == reason )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram" );
		}
		else if( GuildBattleFieldDataManager.OnFailCommonError( reason, null, string.Empty ) == true )
		{
			Debug.Log ( string.Format( "OnFailCommonError : {0}", reason ) );
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}
//=============================================================================================================================================================
//	길드원 방출 ( -> 위임받은 부마스터를 일반 길드원으로)
//-------------------------------------------------------------------------------------------------------------------------------------------------------------
	void OnClickDismiss()
	{
		// Dismissal demotes a sub-master back to a normal member, and like promotion it sends
		// nothing until SendDismiss is called through the popup.
		PopupUI.instance.ShowOkCancel(
			string.Format( Localization.instance.Get("GUILD69"), _data.nick ),
			gameObject,
			"SendDismiss", string.Empty
		);
	}
	void SendDismiss()
	{
		StringBuilder sbRequest = new StringBuilder( 100 );
		sbRequest.Append("dismissguildsubleader?sid=").Append( FriendManager.instance.myData.sid );
		sbRequest.Append("&targetusn=").Append( _data.usn );
		
		WWWUtil.instance.Get( sbRequest.ToString(), gameObject, "onSuccessDismiss", "onFailedDismiss" );
	}
	/// <summary>
	/// Mirrors onSuccessMandate with the Normal grade and false, so other clients and the chat
	/// state see the demotion.
	/// </summary>
	void onSuccessDismiss()
	{
		GuildManageMain.instance.RefreshGuildInfoData();
		
		ChatUI.SendOnlyGuildChat( "GMGRADE", string.Format( "{0},{1}", _data.usn, (int)GuildMemberGrade.Normal ) );

		ChatUI.instance.RequestGuildMemberStatus( _data.usn, (int)GuildMemberGrade.Normal, false );
	}
	void onFailedDismiss( string reason )
	{
		// Uses the same mapping as onFailedMandate plus "user-is-not-sub-leader", which is checked
		// before the generic cases.
		if ( reason == "user-is-not-normal-member" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR58"), null, string.Empty );
		}
		else if ( reason == "user-is-not-sub-leader" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR60"), null, string.Empty );
		}
		else if ( reason == "user-not-exist" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR59"), null, string.Empty );
		}
		else if ( reason == "is-not-guild-master" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD47"), null, string.Empty );
		}
		else if ( reason == "not-guild-member" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD46"), null, string.Empty );
		}
		else if( reason == "no-guild" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram" );
		}
		else if ("guild-not-exists" == reason)
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}
		else if( GuildBattleFieldDataManager.OnFailCommonError( reason, null, string.Empty ) == true )
		{
			Debug.Log ( string.Format( "OnFailCommonError : {0}", reason ) );
		}
		else
		{
			PopupUI.instance.ShowOk(reason, null, "MoveToLobby");
		}
	}
//=============================================================================================================================================================
//	추방
//-------------------------------------------------------------------------------------------------------------------------------------------------------------
	void OnClickBanish()
	{
		// Banishing uses InformationPopupUI instead of PopupUI, which receives this GameObject and
		// SendBanishMember as the method to call.
		InformationPopupUI.ShowPopup(
			string.Format(Localization.instance.Get("GUILD10"), _data.nick),
			true, gameObject, "SendBanishMember"
		);
	}
	void SendBanishMember()
	{
		StringBuilder sbRequest = new StringBuilder( 100 );
		// Unlike the other actions, this request also carries the viewer's guild id and sends the
		// member as musn instead of targetusn.
		sbRequest.Append("guildleavememberforced?sid=").Append( FriendManager.instance.myData.sid );
		sbRequest.Append("&gid=").Append( FriendManager.instance.myData.guildData.gid );
		sbRequest.Append("&musn=").Append( _data.usn );
		
		WWWUtil.instance.Get( sbRequest.ToString(), gameObject, "onSuccessBanish", "onFailedBanish" );
	}
	void onSuccessBanish( string data )
	{
		// On success only the guild info is reloaded; no chat broadcast or status request is made.
		GuildManageMain.instance.RefreshGuildInfoData();
	}
	void onFailedBanish( string reason )
	{
		if ( reason == "not-guild-master" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD47"), null, string.Empty );
		}
		else if ( reason == "no-gid" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD46"), null, string.Empty );

		}
		else if ( reason == "self-leave" )							//	길드원 스스로 탈퇴
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD49"), null, string.Empty );
		}
		else if ( reason == "permission-denied" )
		{
			// Only this failure popup targets this GameObject, with MoveToGuildInfo as its
			// callback; the others pass no target.
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR55"), gameObject, "MoveToGuildInfo" );
		}
		else if ( reason == "not-guild-member" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD46"), null, string.Empty );
		}
		else if ( reason == "no-guild" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD29"), null, string.Empty );
		}
		else if ( reason == "in-guildbattle" )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("GUILD78"), null, string.Empty );
		}
		else if ( "guild-not-exists" == reason )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram" );
		}
		else if( GuildBattleFieldDataManager.OnFailCommonError( reason, null, string.Empty ) == true )
		{
			Debug.Log ( string.Format( "OnFailCommonError : {0}", reason ) );
		}
		else
		{
		   	PopupUI.instance.ShowOk( reason, null, "MoveToLobby" );
		}
	}
}
