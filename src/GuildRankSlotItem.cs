/*
 * Draws one row of the guild ranking list and lets the user visit that guild. SetData draws at
 * once, while OnVisible draws only the first time the row appears. The viewer's own guild gets a
 * different background, and visiting it shows a notice instead of a request.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildRankSlotItem")]
public class GuildRankSlotItem : MonoBehaviour
{
	public UILabel _guildName;
	public UILabel _guildPoint;
	public UILabel _guildRank;
	public UILabel _guildIntro;
	public UISprite _rankMedal;
	public UISprite _guildLevelSimbol;
	public UISprite _bgSprite;

	GuildRankData _data;
	bool isInit_ = false;


	void SetData( GuildRankData data )
	{
		_data = data;

		UpdateUI();
	}

	void UpdateUI()
	{

		_rankMedal.gameObject.SetActive( true );

		// Ranks 1 to 3 get a medal sprite and every other rank hides it.
		if ( _data.rank == 1 )
		{
			_rankMedal.spriteName = "guild_medal01";
		}
		else if ( _data.rank == 2 )
		{
			 _rankMedal.spriteName = "guild_medal02";
		}
		else if ( _data.rank == 3 )
		{
			 _rankMedal.spriteName = "guild_medal03";
		}
		else
		{
			_rankMedal.gameObject.SetActive( false );
		}
		
		_guildLevelSimbol.gameObject.SetActive( true );
		// The sprite name comes from the level, e.g. level 4 gives "grade_4s".
		_guildLevelSimbol.spriteName = string.Format("grade_{0}s", _data.level );
		_guildLevelSimbol.MakePixelPerfect();
		
		_guildName.text			= _data.name;
		_guildPoint.text		= string.Format("{0:#,###0}", _data.point );
		_guildRank.text			= string.Format("{0:#,###0} {1}", _data.rank, Localization.LocalizeStatic("GUILD22"));
		_guildIntro.text		= _data.intro;

		// Compares against the viewer's own guild id to highlight their guild.
		if ( _data.gid == FriendManager.instance.myData.guildData.gid )
		{
			_bgSprite.spriteName	= "img_listbox_03";
		}
		else
		{
			_bgSprite.spriteName	= "img_listbox_01";
		}
	}

	void OnVisible( bool visible )
	{
		if ( visible && !isInit_ )
		{
			UpdateUI();

			isInit_ = true;
		}
	}
	
	[NGUIEventHandler]
	void OnClickVisit()
	{
		// Compares against GuildMain's current guild data, not FriendManager, to decide whether
		// this is the guild already being viewed.
		if ( null != _data )
		{
			if( GuildMain.instance.guildData.gid == _data.gid )
			{
				PopupUI.instance.ShowOk(Localization.Localize("GUILD92"), null, string.Empty);
			}
			else
			{
				GuildMain.instance.RequestVisitGuildInfo(_data.gid);
			}
		}
	}
}
