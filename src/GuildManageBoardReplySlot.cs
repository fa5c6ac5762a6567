/*
 * Fills one reply row under a guild board post from a GuildManageBoardReplyData and sends its edit
 * and delete actions back to the board detail popup. SetData stores the record and redraws the
 * row. Author, elapsed time and text go to the labels. The modify button shows only for the
 * reply's author, and the delete button for the author or the guild master. Editing opens a
 * TextInputBox whose callback cleans the text, refuses empty or slang-flagged text, and then asks
 * popupBoardDetail to modify the reply. Deleting first asks for confirmation through PopupUI,
 * which is handed this game object and the method name RequestDeleteReply.
 */
using System;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageBoardReplySlot")]
public class GuildManageBoardReplySlot : MonoBehaviour
{
    public GuildManageBoardName	m_boardName	= null;
    public UILabel				m_labelWriteTime = null;
    public UILabel				m_labelText	= null;
    public UIButton				m_buttonModify = null;
    public UIButton				m_buttonDelete = null;
	
    /// <summary>
    /// Reply currently shown; while it is null, UpdateUI leaves every widget as it was.
    /// </summary>
    private GuildManageBoardReplyData m_data = null;
	
    //------------------------------------------------------------------------------------------
	
   	public void SetData( GuildManageBoardReplyData data )
	{
		m_data = data;		
		UpdateUI();	
	}
	
	private void UpdateUI()
	{
		if ( m_data != null )
		{
			// The avatar id prefers the costume: a _costume_id of 12 is passed through, while 0 or
			// below falls back to _thumnailID.
			if ( null != m_boardName )
				m_boardName.SetName( m_data.usn, m_data.member_grade, m_data.name, m_data.img_url, (( 0 < m_data._costume_id ) ? ( m_data._costume_id ) : ( m_data._thumnailID )), m_data._enchant_lv );
			
			if ( null != m_labelWriteTime )
			{
				string timerText = string.Empty;
				// Remaining seconds are rounded up before formatting, so 0.2 becomes 1; an empty
				// formatted result is replaced by the GUILD72 text.
				timerText = TimerManager.GetShortKoreanTimeString( Mathf.CeilToInt( m_data.write_timer.remainTime ) );
				if ( string.IsNullOrEmpty( timerText ) )
					timerText = Localization.instance.Get( "GUILD72" );					
				StringBuilder sb = new StringBuilder( 128 );
				// GUILD70 is used as a format string whose {0} receives the time text.
				sb.AppendFormat( Localization.instance.Get( "GUILD70" ), timerText );
				m_labelWriteTime.text = sb.ToString();
			}

			if ( null != m_labelText )
				m_labelText.text = m_data.text;
			
			if ( null != m_buttonModify )
				m_buttonModify.gameObject.SetActive( ( ( FriendManager.instance.myData.usn == m_data.usn ) ? ( true ) : ( false ) ) );
			
			if ( null != m_buttonDelete )
			{
				if ( ( FriendManager.instance.myData.usn == m_data.usn ) || ( FriendManager.instance.myData.guildData.isGuildMaster() == true ) )
					m_buttonDelete.gameObject.SetActive( true );
				else
					m_buttonDelete.gameObject.SetActive( false );					
			}
		}
	}
	
	//------------------------------------------------------------------------------------------
	
	[NGUIEventHandler]
	private void OnClickModify()
	{
		// The author check is repeated in the handler itself; the editor is prefilled with the
		// current text and capped at CommonData.guildBoardReplyMax characters.
		if ( ( m_data != null ) && ( FriendManager.instance.myData.usn == m_data.usn ) )
			TextInputBox.Show( Localization.Localize("GUILD_MANAGE_BOARD_MODIFY_REPLY"), m_data.text, CommonData.guildBoardReplyMax, onSubmitModify );		
	}
	
	private void onSubmitModify( string text )
	{
		if ( ( m_data != null ) && ( FriendManager.instance.myData.usn == m_data.usn ) )
		{
			// Line breaks are removed before trimming, so input such as "\n  " ends up empty and
			// gets the ERROR57 popup instead of a request.
			text = text.Replace( "\n", string.Empty ).Trim();
            if (string.IsNullOrEmpty( text ))
			{
				PopupUI.instance.ShowOk( Localization.Localize("ERROR57"), null, string.Empty );
			}
			else
			{
				// A non-empty slang result is shown in parentheses after the TITLE7 text, and no
				// modify request is sent.
				string slangString = CommonUtil.GetSlang( text );
				if ( string.IsNullOrEmpty( slangString ) == false )
				{
					StringBuilder sb = new StringBuilder( 128 );
					sb.AppendFormat( "{0}({1})", Localization.Localize("TITLE7"), slangString );
					PopupUI.instance.ShowOk( sb.ToString(), null, string.Empty );
				}
				else
					GuildManageMain.instance.popupBoardDetail.RequestModifyReply( m_data.articlekey, m_data.key, text );
			}
        }
	}

	[NGUIEventHandler]
	private void OnClickDelete()
	{
		if ( m_data != null )
		{
			// The same author-or-master rule that decides the delete button's visibility is
			// checked again before confirming.
			if ( ( FriendManager.instance.myData.usn == m_data.usn ) || ( FriendManager.instance.myData.guildData.isGuildMaster() == true ) )
			{
				StringBuilder sb = new StringBuilder( 128 );
				sb.AppendFormat( Localization.Localize("GUILD_MANAGE_BOARD_REPLY_DELETE_MSG"), m_data.name );
				// The reply's author name fills the message's {0}; on confirm, PopupUI is given
				// this game object and the string "RequestDeleteReply", so that method must keep
				// its name.
				PopupUI.instance.ShowOkCancel( sb.ToString(), gameObject, "RequestDeleteReply", string.Empty );
			}
		}
	}
	
	/// <summary>
	/// Deletes the reply identified by its article key plus its own key through the board detail
	/// popup.
	/// </summary>
	private void RequestDeleteReply()
	{
		if ( m_data != null )
			GuildManageMain.instance.popupBoardDetail.RequestDeleteReply( m_data.articlekey, m_data.key );
	}
}
