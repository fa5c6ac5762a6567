/*
 * Shows one guild's row in the battlefield ranking list and lets the player visit that guild.
 * SetData stores the row and redraws every sprite and label straight away. The visit click hides
 * the ranking popup, caches it against the guild battlefield lobby, and then asks the guild
 * manager for that guild's info. The player's own guild is marked and cannot be visited.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/BattleFieldGuildRankSlot")]
public class BattleFieldGuildRankSlot : MonoBehaviour
{
    public UISprite		m_medalSprite;
    public UISprite		m_levelSprite;

    public UILabel		m_rankLabel;
    public UILabel		m_nameLabel;
    public UILabel		m_countLabel;
    public UILabel		m_infoLabel;
    public UILabel		m_pointLabel;

    public GameObject	m_mySlotObj;

	BattleFieldGuildRankData m_data = null;

	//自分のギルドかどうか
	bool IsMyGuild => FriendManager.instance.myData.guildData.gid == m_data.guild_no;

	public void SetData( BattleFieldGuildRankData data )
	{
		m_data = data;
		UpdateUI();
	}

	void UpdateUI()
	{
		if ( m_data == null )
		{
			Debug.LogError("m_data has null.");
			return;
		}

		// The own-slot marker is shown only when this row's guild_no equals the player's guild id.
		m_mySlotObj.SetActive( IsMyGuild );

		// ギルドレベル
		m_levelSprite.spriteName	= string.Format( "grade_{0}s", m_data.guild_level );
		// Resizes the sprite to the native size of the chosen icon; e.g. guild_level 3 picks
		// "grade_3s".
		m_levelSprite.MakePixelPerfect();

		// ギルド名
		m_nameLabel.text			= m_data.guild_name;

		// ギルド数
		m_countLabel.text			= string.Format( "{0}/{1}", m_data.guild_member_count, m_data.max_member_count );

		// リザルト情報
		m_infoLabel.text			= string.Format( Localization.Localize( "LOBBYGUILDBATTLE_253" ), m_data.win, m_data.lose, m_data.draw );

		// ギルドポイント
		m_pointLabel.text			= string.Format( Localization.Localize( "LOBBYGUILDBATTLE_210" ), m_data.battle_point);

		// Ranks of zero or below show as "-" rather than a number.
		var rankStr = m_data.rank_no > 0 ? m_data.rank_no.ToString() : "-";
		// 順位
		m_rankLabel.text            = string.Format( Localization.Localize( "MISSION_TIMEATTACK18" ), rankStr);

		// Re-enabled on every update so that only ranks 1 to 3 end with a visible medal; e.g. rank
		// 2 picks guild_medal02, rank 5 hides it.
		m_medalSprite.gameObject.SetActive( true );

		// メダル
        if (m_data.rank_no == 1)
        {
			// 1位
			m_medalSprite.spriteName	= "guild_medal01";
        }
        else if (m_data.rank_no == 2)
        {
			// 2位
			m_medalSprite.spriteName	= "guild_medal02";
        }
        else if( m_data.rank_no == 3 )
        {
			// 3位
			m_medalSprite.spriteName	= "guild_medal03";
		}
		else
		{
			m_medalSprite.gameObject.SetActive( false );
		}
	}

	#region UIイベントリスナー
	[NGUIEventHandler]
	void OnClickVisit()
	{
		// Visiting one's own guild is refused with a message popup and nothing is requested.
		if ( IsMyGuild )
		{
			PopupUI.instance.ShowOk( Localization.Localize( "GUILD92" ) );
			return;
		}

		if ( m_data != null )
		{
			// The ranking popup is hidden and cached under the guild battlefield lobby before the
			// visit request goes out.
			AbstractPopupUI<BattleFieldRankingPopup>.instance.SetVisible( false );
			SharedData.CachingAbstractPopup( LobbyScene.GuildBattleFieldLobby, AbstractPopupUI<BattleFieldRankingPopup>.instance );
			GuildDataManager.Instance.RequestVisitGuildInfo( m_data.guild_no );
		}
		else
		{
			Debug.LogError("m_data has null.");
		}
	}
	#endregion
}
