/*
 * Draws one guild search result and handles visiting and joining it. UpdateUI fills the level
 * badge, recommended mark, name, member count and intro, checking each widget for null. It then
 * shows the join button that matches the guild's join type. A join click asks for confirmation,
 * and the popup calls RequestGuildJoin by name to send either a join request or a direct join.
 */
using UnityEngine;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildSearchSlotItem")]
public class GuildSearchSlotItem : MonoBehaviour
{
	public UISprite _guildLevelSimbol;
	public UISprite _guildRecommend;
	public UILabel _guildName;
	public UILabel _guildMemberCount;
	public UILabel _guildIntro;
	/// <summary>
	/// Indexed by GuildJoinType values, so the Request and Free buttons must sit at those positions
	/// in the array.
	/// </summary>
	public UIButton[] _buttonJoin;

	GuildSearchedData _data;

	void SetData( GuildSearchedData data )
	{
		_data = data;

		UpdateUI();
	}

	void UpdateUI()
	{
		if ( _data != null )
		{
			// One builder is reused for the badge name and the member-count text, and it is
			// emptied with Remove between the two uses.
			StringBuilder str = new StringBuilder( 128 );

			if ( null != _guildLevelSimbol )
			{
				str.AppendFormat( "grade_{0}s", _data.level );
				CommonUtil.SetSprite( _guildLevelSimbol, str.ToString(), 1f );
			}

			if ( null != _guildRecommend )
			{
				_guildRecommend.gameObject.SetActive( _data.recommendGuild );
			}

			if ( null != _guildName )
			{
				_guildName.text = _data.name;
			}
				
			if ( null != _guildMemberCount )
			{
				str.Remove( 0, str.Length );
				// Fills the GUILD88 template with current and maximum member counts.
				str.AppendFormat( Localization.Localize( "GUILD88" ), _data.memberCount, _data.memberMaxCount );
				_guildMemberCount.text = str.ToString();
			}

			if ( null != _guildIntro )
			{
				_guildIntro.text = _data.intro;
			}

			// Both buttons must be assigned before either is touched; a viewer already in a guild
			// sees neither, and otherwise only the button matching the guild's join type shows.
			if ( null != _buttonJoin[0] && null != _buttonJoin[1] )
			{
				if ( FriendManager.instance.myData.guildData.hasJoined() )
				{
					_buttonJoin[(int)GuildJoinType.Request].gameObject.SetActive( false );
					_buttonJoin[(int)GuildJoinType.Free].gameObject.SetActive( false );
				}
				else
				{
					_buttonJoin[(int)GuildJoinType.Request].gameObject.SetActive( _data.joinType == GuildJoinType.Request );
					_buttonJoin[(int)GuildJoinType.Free].gameObject.SetActive( _data.joinType == GuildJoinType.Free );
				}	
			}	
		}
	}

	[NGUIEventHandler]
	void OnClickVisit()
	{
		if ( null != _data )
		{
			if( GuildMain.instance.guildData.gid == _data.gid )
			{
				PopupUI.instance.ShowOk(Localization.Localize("GUILD92"), null, string.Empty );
			}
			else
			{
				GuildMain.instance.RequestVisitGuildInfo( _data.gid );
			}
		}
	}

	[NGUIEventHandler]
	void OnClickJoin()
	{
		if ( null != _data )
		{
			StringBuilder str = new StringBuilder( 128 );

			// A join type other than Request or Free leaves the builder empty, so the confirm
			// popup opens with a blank message.
			if ( GuildJoinType.Request == _data.joinType )
			{
				str.AppendFormat( Localization.Localize( "GUILD28" ), _data.name );
			}
			else if ( GuildJoinType.Free == _data.joinType )
			{
				str.AppendFormat( Localization.Localize( "GUILD22" ), _data.name );
			}

			PopupUI.instance.ShowOkCancel(
				str.ToString(),
                gameObject,
                "RequestGuildJoin", string.Empty
				);
		}
	}
	void RequestGuildJoin()
	{
		if ( null != _data )
		{
			// Every type other than Request, including Free, goes through the direct
			// RequestGuildJoin call.
			if ( GuildJoinType.Request == _data.joinType )
			{
				UserDataUpdateUtil.Instance.RequestGuildJoinRequest( _data.gid );
			}
			else
			{
				UserDataUpdateUtil.Instance.RequestGuildJoin( _data.gid );
			}
		}
	}

}
