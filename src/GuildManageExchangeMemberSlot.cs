/*
 * Draws one member row in the exchange list: avatar, grade badge, nickname and exchange count.
 * SetData stores the member and redraws at once, reading its fields directly, so it expects a
 * non-null GuildMemberData.
 */
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageExchangeMemberSlot")]
public class GuildManageExchangeMemberSlot : MonoBehaviour
{
    public ThumbnailImage   m_imageCharacter        = null;
    public UISprite         m_spriteMaster          = null;
    public UILabel          m_labelName             = null;
    public UILabel          m_labelGulidRuby        = null;
		
    private GuildMemberData m_data              	= null;
    //-------------------------------------------------------------------------------------------   
    public void SetData( GuildMemberData data )
    {
        m_data = data;
        UpdateUI();		
    }

    private void UpdateUI()
    {
        if ( null != m_imageCharacter )
            m_imageCharacter.SetData( m_data.profileImageUrl, ( 0 < m_data.skinIdx ? m_data.skinIdx : m_data.character ), m_data.enchant_lv );

		string spriteName = string.Empty;
		Color nameColor = CommonConst.NAMEColor;
		if ( m_data.member_grade == (int)GuildMemberData.ePERMISSION.GUILD_MASTER ) // 0 -> 길드장
		{
			spriteName = "guild_manager";
			nameColor = CommonConst.GMColor;
		}
		else if ( m_data.member_grade == (int)GuildMemberData.ePERMISSION.SUB_GUILD_MASTER )
		{
			spriteName = "part_manager";
		}
		
		if ( null != m_spriteMaster )
		{
			// The badge shows only for the two grades that set a sprite name, and is hidden for
			// every other grade.
			if ( ( false == string.IsNullOrEmpty( spriteName ) ) )
			{
				m_spriteMaster.spriteName = spriteName;
				m_spriteMaster.gameObject.SetActive( true );
			}
			else
				m_spriteMaster.gameObject.SetActive( false );
		}

        if ( null != m_labelName )
        {
            m_labelName.text = m_data.nick;
        }
		
        if ( null != m_labelGulidRuby )
        {
	        StringBuilder sb = new StringBuilder( 64 );
			// "{0:#,###0}" groups thousands and keeps a single 0 for zero, so 1234567 becomes
			// "1,234,567" with the current culture's separator.
			sb.AppendFormat("{0:#,###0}", m_data.exchange_count );
            m_labelGulidRuby.text = sb.ToString();
        }
    }
}
