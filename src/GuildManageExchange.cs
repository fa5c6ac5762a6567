/*
 * Guild exchange tab: fills the exchange slots, lets the guild master open the exchange popup,
 * lists members by contribution, and sends exchange requests. UpdateUI runs on enable and on every
 * UI_GUILD_UPDATE event. It gives each slot the guildData.exchanges entry for that slot's
 * input_type and rebuilds the member grid. RequestExchange sends a guildtrade GET. On success the
 * reply is parsed into player and guild data, guild info is refreshed, UI_UPDATE is dispatched and
 * the tab is redrawn. On failure the reason code is mapped to a popup.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageExchange")]
public class GuildManageExchange : MonoBehaviour
{
    public GuildManageExchangeSlot[]    m_exchangeSlot = null;
		
    public UIButton                     m_buttonExchangePoint   = null;
    public UICustomGrid                 m_gridMember            = null;
    public GameObject                   m_prefabMember          = null;
		
    void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so updates keep arriving while the object
        // is inactive; removal is skipped if the manager no longer exists.
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener( CustomEventObj.UI_GUILD_UPDATE, gameObject, "UpdateUI" );
    }
	
    void OnDestroy()
    {
        if ( GlobalReferencingMonoBehaviour<EventManager>.IsCreated() )
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener( CustomEventObj.UI_GUILD_UPDATE, gameObject );
    }
    		
    void OnEnable()
    {
        UpdateUI();
    }
	
	private void UpdateUI()
	{
		if ( null != m_exchangeSlot )
		{
			for ( int i = 0; i < m_exchangeSlot.Length; i++ )
			{
				if ( null != m_exchangeSlot[i] )
				{
					REWARD_TYPE rewardType = m_exchangeSlot[i].input_type;
					// A slot whose type has no exchanges entry, or shown while GuildMain is
					// missing, gets null.
					if ( null != GuildMain.instance && GuildMain.instance.guildData.exchanges.ContainsKey( rewardType ) == true )
						m_exchangeSlot[i].SetData( GuildMain.instance.guildData.exchanges[rewardType] );
					else
						m_exchangeSlot[i].SetData( null );
				}
			}
		}
		
        if ( null != m_buttonExchangePoint )
		{
			if ( null != GuildMain.instance && GuildMain.instance.guildData.isGuildMaster() == true )
			{
				// Both the component and its visual state are switched, so non-masters see a
				// disabled-looking button that does not respond.
				m_buttonExchangePoint.enabled = true;
				m_buttonExchangePoint.SetState( UIButtonColor.State.Normal, true );
			}
			else
			{
				m_buttonExchangePoint.enabled = false;
				m_buttonExchangePoint.SetState( UIButtonColor.State.Disabled, true );
			}
		}

		UpdateMemberList();
	}
	
	private void UpdateMemberList()
	{
		if ( null != m_gridMember && null != m_prefabMember )
		{
			// The grid is cleared on every redraw, so an empty member list leaves it empty.
			m_gridMember.Clear();
						
			List<object> listMember = new List<object>();
			if ( null != GuildMain.instance )
				listMember.AddRange( GuildMain.instance.guildData.member_list.ToArray() );

			if ( 0 < listMember.Count )
			{
				// Order: higher exchange_count first, then higher member_point, then the member
				// whose usn equals gmu; members at 5/100 and 5/200 sort with the 200 one first.
				listMember.Sort(
					delegate( object a, object b )
					{
						GuildMemberData ga = (GuildMemberData) a;
						GuildMemberData gb = (GuildMemberData) b;
						if ( ga != null && gb != null && ga.usn != gb.usn )
						{
							if ( ga.exchange_count != gb.exchange_count )
							{
								if ( ga.exchange_count > gb.exchange_count ) return -1;
								if ( ga.exchange_count < gb.exchange_count ) return 1;
							}
							if ( ga.member_point != gb.member_point )
							{
								if ( ga.member_point > gb.member_point ) return -1;
								if ( ga.member_point < gb.member_point ) return 1;
							}
							if ( ga.usn == GuildMain.instance.guildData.gmu ) return -1;
							if ( gb.usn == GuildMain.instance.guildData.gmu ) return 1;
						}
						// Null entries, identical usn and full ties compare as equal.
						return 0;
					}
				);
								
				m_gridMember.SetDataList( m_prefabMember, listMember );
				m_gridMember.repositionNow = true;
			}
		}
	}

	public void RequestExchange( int input_type, int input_qty )
	{
		StringBuilder sb = new StringBuilder( 150 );
        sb.Append( "guildtrade?sid=" ).Append( FriendManager.instance.myData.sid );
        sb.Append( "&input_type=" ).Append( input_type );
        sb.Append( "&input_qty=" ).Append( input_qty );
        // The success and failure handlers are named as strings resolved on this game object, so
        // their names must not change.
        WWWUtil.instance.Get( sb.ToString(), gameObject, "onSuccessExchange", "onFailExchange", true, false, true );
	}
	
	private void onSuccessExchange( string text )
    {
        GuildData myGuildData = FriendManager.instance.myData.guildData;
        // Locates the current player's own member entry; if none is found, a member_point in the
        // response is ignored.
        GuildMemberData memberData = myGuildData.member_list.Find( delegate( GuildMemberData arg ) { return arg.usn == FriendManager.instance.myData.usn; } );
		int input_type = 0;

        JsonReader reader = new JsonReader( text );
        // Each recognised property name reads its value into player or guild data; trade_list
        // rebuilds the guild's exchange data through the ref argument, and unknown names are
        // skipped.
        while ( reader.Read() )
        {
            if ( JsonUtil.IsPropertyName( reader, "coin" ) )
			{
                FriendManager.instance.myData.coin = JsonUtil.GetValueInt( reader );
			}
            else if ( JsonUtil.IsPropertyName( reader, "cash" ) )
			{
                FriendManager.instance.myData.cash = JsonUtil.GetValueInt( reader );
			}
            else if ( JsonUtil.IsPropertyName( reader, "member_point" ) )
            {
				if ( null != memberData )
                	memberData.member_point = JsonUtil.GetValueInt( reader );
            }
            else if ( JsonUtil.IsPropertyName( reader, "guild_ruby" ) )
            {
                myGuildData.guild_ruby = JsonUtil.GetValueInt( reader );
            }
            else if ( JsonUtil.IsPropertyName( reader, "member_ruby" ) )
            {
                FriendManager.instance.myData.ruby = JsonUtil.GetValueInt( reader );
            }
            else if ( JsonUtil.IsPropertyName( reader, "guild_point" ) )
            {
                myGuildData.point = JsonUtil.GetValueInt( reader );
            }
            else if ( JsonUtil.IsPropertyName( reader, "trade_list" ) )
            {
                GuildMain.instance.ParseGuildExchangeList( reader, ref myGuildData );
            }
            else if ( JsonUtil.IsPropertyName( reader, "mission_list" ) )
            {
                MissionManager.UpdateMissionList( reader, true );
            }
            else if ( JsonUtil.IsPropertyName( reader, "input_type" ) )
            {
                // Stays 0 if the response carries no input_type.
                input_type = JsonUtil.GetValueInt( reader );
            }
        }
        reader.Close();
		
		// Called with input_type only after the whole response has been read.
		CyraVan.Guild_ManagementByExchange( input_type );
        GuildManageMain.instance.RefreshGuildInfoData();
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj( CustomEventObj.UI_UPDATE ) );
		// Redraws last, so the slots and member list reflect the trade_list and member_point just
		// parsed.
		UpdateUI();
    }
	
    private void onFailExchange( string reason )
    {
        // Coin and cash shortfalls offer an OK/Cancel prompt whose OK calls MoveToCoinShop or
        // MoveToCashShop by name on this object; guild-state errors send OK to the lobby or guild
        // main, and any unknown reason is shown as raw text before moving to the lobby.
        if ( reason == "not-enough-coin" )
        {
            PopupUI.instance.ShowOkCancel( Localization.instance.Get( "SHOP1" ), gameObject, "MoveToCoinShop", string.Empty );
        }
        else if ( reason == "not-enough-cash" )
        {
            PopupUI.instance.ShowOkCancel( Localization.Localize( "SHOP3" ), gameObject, "MoveToCashShop", string.Empty );
        }
        else if ( reason == "dissolution-guild" )
        {
            PopupUI.instance.ShowOk( Localization.Localize( "GUILD29" ), null, "MoveToLobbyStateAlram" );
        }
        else if ( reason == "permission-denied" )
        {
            PopupUI.instance.ShowOk( Localization.Localize( "GUILD47" ), null, "MoveToLobbyStateAlram" );
        }
        else if ( reason == "not-enough-guild-ruby" )
        {
            PopupUI.instance.ShowOk( Localization.Localize( "SHOP81" ) );
        }	
        else if ( "guild-not-exists" == reason )
        {
            PopupUI.instance.ShowOk( Localization.instance.Get( "ERROR56" ), null, "MoveToLobbyStateAlram" );
        }
        else if ( "over-today-trade" == reason )
        {
            PopupUI.instance.ShowOk( Localization.instance.Get( "GUILD118" ), null, "MoveToGuildMain" );
        }
        else
        {
            PopupUI.instance.ShowOk( reason, null, "MoveToLobby" );
        }
    }
	
    [NGUIEventHandler]
    private void OnClickExchangeGuildRuby()
    {
        if ( null != GuildManageMain.instance.popupExchange )
            GuildManageMain.instance.popupExchange.Show();
    }
}
