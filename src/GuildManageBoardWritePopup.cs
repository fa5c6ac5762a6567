/*
 * Modal editor for a guild board post's title and body, registered with the lobby's escape
 * handling while it is active. Show activates the object, fills the inputs and their limits, and
 * stores the submit and cancel callbacks. Input change handlers keep the submit button enabled
 * only while both fields hold non-blank text. Submit checks that again and rejects slang, then
 * passes the cleaned strings to the callback and closes. Cancel and the escape key both run the
 * cancel callback and close.
 */
using System;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageBoardWritePopup")]
public class GuildManageBoardWritePopup : MonoBehaviour, IEscapeListener
{
    /// <summary>
    /// Receives the title trimmed and the body with line breaks removed and trimmed.
    /// </summary>
    public delegate void OnEventSubmit( string title, string contant );
    public delegate void OnEventCancel();

    public UILabel          m_labelTitle        = null;
    public UIInput          m_inputBoardTitle   = null;
    public UIInput          m_inputBoardContant = null;
    public UIButton         m_buttonSubmit      = null;
		
	private OnEventSubmit   m_onEventSubmit     = null;
    private OnEventCancel   m_onEventCancel     = null;

    //------------------------------------------------------------------------------------------

	public bool OnEscapeMessage()
	{
		OnClickCancel();
		return true;
	}
	
    public void Show( string title, string boardTitle, string boardContant, OnEventSubmit eventSubmit, OnEventCancel eventCancel = null )
    {
        // Activating first triggers OnEnable, so the popup joins the escape list before its fields
        // are filled.
        gameObject.SetActive( true );

        if ( null != m_labelTitle )
            m_labelTitle.text = title;

        if ( null != m_inputBoardTitle )
        {
            m_inputBoardTitle.defaultText = Localization.Localize("GUILD_MANAGE_BOARD_WRITE_TITLE_TIP");
            m_inputBoardTitle.value = boardTitle;
            m_inputBoardTitle.characterLimit = CommonData.guildBoardTitleMax;
        }

        if ( null != m_inputBoardContant )
        {
            m_inputBoardContant.defaultText = Localization.Localize("GUILD_MANAGE_BOARD_WRITE_CONTANT_TIP");
            m_inputBoardContant.value = boardContant;
            m_inputBoardContant.characterLimit = CommonData.guildBoardContentMax;
        }

        // The button state comes from the prefilled values, so a post being edited with both
        // fields filled can be submitted without any change.
        UpdateButtonSubmit();
        m_onEventSubmit = eventSubmit;
        m_onEventCancel = eventCancel;
    }

    public void Close()
    {
        gameObject.SetActive( false );
    }

    //------------------------------------------------------------------------------------------

    void OnEnable()
    {
        // Registration follows the active state; Close deactivates the object, which removes it
        // again in OnDisable.
        LobbySceneBase.AddEscapeUI( this );
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI( this );
    }

    //------------------------------------------------------------------------------------------

    private void UpdateButtonSubmit()
    {
        string title = string.Empty;
        string contant = string.Empty;

        if ( null != m_inputBoardTitle )
            title = m_inputBoardTitle.value.Trim();
        if ( null != m_inputBoardContant )
            contant = m_inputBoardContant.value.Replace( "\n", string.Empty ).Trim();

        if ( ( false == string.IsNullOrEmpty( title ) ) && ( false == string.IsNullOrEmpty( contant ) ) )
        {
            if ( false == m_buttonSubmit.isEnabled )
                m_buttonSubmit.isEnabled = true;
        }
        else
        {
            if ( m_buttonSubmit.isEnabled )
                m_buttonSubmit.isEnabled = false;
        }
    }

    //------------------------------------------------------------------------------------------

    [NGUIEventHandler]
    private void OnClickSubmit()
    {
        string title = string.Empty;
        string contant = string.Empty;

        if ( null != m_inputBoardTitle )
            title = m_inputBoardTitle.value.Trim();
        if ( null != m_inputBoardContant )
            contant = m_inputBoardContant.value.Replace( "\n", string.Empty ).Trim();
			
		// Repeats the button's rule, because submit can be reached while the button state lags the
		// input.
		if ( ( string.IsNullOrEmpty( title ) == true ) || ( string.IsNullOrEmpty( contant ) == true ) )
		{
			PopupUI.instance.ShowOk( Localization.instance.Get( "ERROR57" ), null, string.Empty );
			return;
		}
		
		// Title and body are checked together; any flagged text is shown in parentheses after
		// TITLE7, and the popup stays open.
		string slangString = CommonUtil.GetSlangByTextArray( new string[] {title, contant} );
		if ( string.IsNullOrEmpty( slangString ) == false )
		{
			StringBuilder sb = new StringBuilder( 128 );
			sb.AppendFormat( "{0}({1})", Localization.instance.Get( "TITLE7" ), slangString );
			PopupUI.instance.ShowOk( sb.ToString(), null, string.Empty );
			return;
		}

        if ( null != m_onEventSubmit )
            m_onEventSubmit( title, contant );

        // Closing comes after the callback, so the callback runs while the popup is still active.
        Close();
    }

    [NGUIEventHandler]
    private void OnClickCancel()
    {
        if ( null != m_onEventCancel )
            m_onEventCancel();

        Close();
    }

    [NGUIEventHandler]
    private void OnChangeInput()
    {
        UpdateButtonSubmit();
    }

    [NGUIEventHandler]
    private void OnChangeInputContent()
    {
        if ( null != m_inputBoardContant )
            m_inputBoardContant.value = m_inputBoardContant.value.Replace( "\n", string.Empty );

        UpdateButtonSubmit();
    }
}
