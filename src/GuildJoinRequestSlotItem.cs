using UnityEngine;
using System.Text;

/// <summary>
/// Row of the guild square's join tab (GuildSquareJoin): a guild that invited the player or that the
/// player asked to join, with its level symbol, name and member count. Its button refuses the
/// invitation or withdraws the request, through the join tab.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/guild/New/GuildJoinRequestSlotItem")]
public class GuildJoinRequestSlotItem : MonoBehaviour
{
	public UISprite _guildLevelSimbol;
	public UILabel _guildName;
	public UILabel _guildMemberCount;

	GuildJoinRequestData _data;

	void SetData( GuildJoinRequestData data )
	{
		_data = data;

		StringBuilder str = new StringBuilder( 128 );

		if ( null != _guildLevelSimbol )
		{
			str.AppendFormat( "grade_{0}s", _data.level );
			CommonUtil.SetSprite( _guildLevelSimbol, str.ToString(), 1f );
		}

		if ( null != _guildName )
		{
			_guildName.text = _data.name;
		}

		if ( null != _guildMemberCount )
		{
			str.Remove( 0, str.Length );
			str.AppendFormat( Localization.Localize( "GUILD88" ), _data.memberCount, _data.memberMax );
			_guildMemberCount.text = str.ToString();
		}
	}

	[NGUIEventHandler]
	void OnClickCancel()
	{
		if ( null != _data )
		{
			if ( GuildJoinRequestData.TYPE.JOIN_INVITE == _data.type )
			{
				GuildSquareMain.instance.join.RequestRefuseInvite( _data.gid );
			}
			else
			{
				GuildSquareMain.instance.join.RequestCancelJoinRequest( _data.gid );
			}
		}
	}
}
