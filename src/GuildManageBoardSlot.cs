/*
 * Holds the record for one guild board post and the list row that shows it.
 * GuildManageBoardSlot.SetData looks the post up by key in GuildManageMain's board. UpdateUI then
 * draws the grade badge, the title formatted by post type, the author, elapsed time, reply count
 * and new marker. Clicking a row clears the record's is_new flag and opens the board detail popup
 * for that record.
 */
using System.Text;
using UnityEngine;

#region DATA

/// <summary>
/// Data for one board post; list rows read write_timer.remainTime directly, so write_timer has to
/// be set before a post is displayed.
/// </summary>
public class GuildManageBoardData
{
	/// <summary>
	/// Post category with explicit values 0, 1 and 2; it picks the title format in GetTitleString.
	/// </summary>
	public enum TYPE
    {
        NORMAL      = 0,
        NOTICE      = 1,
        BOAST       = 2,
    }	
	
	public string 	key 		= string.Empty;
    public GuildManageBoardData.TYPE 	type 		= GuildManageBoardData.TYPE.NORMAL;
    public long		usn 		= 0;
    public string	img_url		= string.Empty;
    public int      character   = 0;
    public int      costume_id  = 0;
    public int		enchant_lv 	= 0;
    public string	name   		= string.Empty;
    public int   	member_grade= 0;
    public string	title 		= string.Empty;
    public string	content		= string.Empty;
    public long		write_dt  	= 0;
    public TimerData write_timer= null;
    public int     	reply 		= 0; 
    public bool 	is_new 		= false;
		
    public GuildManageBoardData()
    {
    }

    public GuildManageBoardData( GuildManageBoardData.TYPE _type )
    {
        type = _type;
    }
	
	/// <summary>
	/// Chooses a localized format by type and puts title into its {0}; any type other than NOTICE
	/// or BOAST, including NORMAL, uses the NORMAL format.
	/// </summary>
	public string GetTitleString()
	{
		StringBuilder sb = new StringBuilder( 32 );
		
		if ( type == GuildManageBoardData.TYPE.NOTICE )
			sb.AppendFormat( Localization.Localize( "GUILD_MANAGE_BOARD_NOTICE" ), title );
		else if ( type == GuildManageBoardData.TYPE.BOAST )
			sb.AppendFormat( Localization.Localize( "GUILD_MANAGE_BOARD_BOAST" ), title );
		else
			sb.AppendFormat( Localization.Localize( "GUILD_MANAGE_BOARD_NORMAL" ), title );
			
		return sb.ToString();
	}
}

#endregion

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageBoardSlot")]
public class GuildManageBoardSlot : MonoBehaviour
{
    public UISprite             m_spriteMaster 		= null;
    public UILabel              m_labelTitle   		= null;    
    public GuildManageBoardName m_boardName         = null;
    public UILabel              m_labelWriteTime    = null;
    public UILabel              m_labelReplyCount	= null;
	public UISprite				m_spriteNewIcon		= null;

    private GuildManageBoardData m_data    = null;

    //------------------------------------------------------------------------------------------

    public void SetData(string key)
    {
		// If the lookup yields null, UpdateUI does nothing and the row keeps its previous
		// contents.
		m_data = GuildManageMain.instance.board.GetGuildManageBoardData( key );
		
		UpdateUI();
    }
	
	private void UpdateUI()
    {
		if ( null != m_data )
		{
			StringBuilder sb = new StringBuilder( 128 );
			
			if ( null != m_spriteMaster )
            {
                // Master and SubMaster each get their own badge sprite; every other grade hides
                // the badge.
                if ( m_data.member_grade == (int)GuildMemberGrade.Master ) // guild master
                {
                    m_spriteMaster.gameObject.SetActive( true );
                    m_spriteMaster.spriteName = "guild_manager";
                }
                else if ( m_data.member_grade == (int)GuildMemberGrade.SubMaster ) // captain
                {
                    m_spriteMaster.gameObject.SetActive( true );
                    m_spriteMaster.spriteName = "part_manager";
                }
                else // member
                    m_spriteMaster.gameObject.SetActive( false );
            }

            if ( null != m_labelTitle )
            {
                m_labelTitle.text = m_data.GetTitleString();
            }
						
            if ( null != m_boardName )
            {
				m_boardName.gameObject.SetActive( true );
				// Same costume-first rule: costume_id above 0 is used, otherwise character.
				m_boardName.SetName( m_data.usn, m_data.member_grade, m_data.name, m_data.img_url, ( ( 0 < m_data.costume_id ) ? ( m_data.costume_id ) : ( m_data.character ) ), m_data.enchant_lv );
            }
						
			if ( null != m_labelWriteTime )
			{
				string timerText = string.Empty;
				// The time is rounded up to whole seconds, and an empty result falls back to the
				// GUILD72 text.
				timerText = TimerManager.GetShortKoreanTimeString( Mathf.CeilToInt( m_data.write_timer.remainTime ) );
				if ( string.IsNullOrEmpty( timerText ) )
					timerText = Localization.Localize("GUILD72");					
				// The builder is created once per redraw, so it is emptied before the time text is
				// formatted into it.
				sb.Remove( 0, sb.Length );
				sb.AppendFormat( Localization.instance.Get( "GUILD70" ), timerText );
				m_labelWriteTime.gameObject.SetActive( true );
				m_labelWriteTime.text = sb.ToString();
			}			
			
            if ( null != m_labelReplyCount )
            {
                m_labelReplyCount.text = m_data.reply.ToString();
            }
			
			if ( null != m_spriteNewIcon )
			{
				m_spriteNewIcon.gameObject.SetActive( m_data.is_new );
			}
		}
    }

    //------------------------------------------------------------------------------------------

    [NGUIEventHandler]
    private void OnClick()
    {
		if ( m_data != null )
		{
			// is_new is cleared on the record itself, so the new marker stays hidden the next time
			// this post is drawn from the same record.
			m_data.is_new = false;
			GuildManageMain.instance.popupBoardDetail.Show( m_data );
		}
    }
}
