/*
 * A Unity component that draws one guild lobby building and sends clicks on it to the matching
 * guild scene. It draws the level texture, a character view, the level and name labels, a lock
 * sprite, effects and a beta marker. SetData stores the current and previous level and redraws at
 * once, and setting m_isNeedUpdate makes Update redraw on the next frame. When the two levels
 * differ, UpdateUI plays a level-up. With a previous-level texture, it shows the old art under
 * tweens. With a character view, it shows the previous-grade monster and starts
 * OnFinishLevelupRoutine, which later shows the current monster. Guild and player state is read
 * from the GuildMain, GuildDataManager and FriendManager singletons on every redraw.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildLobbyBuilding")]
public class GuildLobbyBuilding : MonoBehaviour
{
	public BundleTexture m_texture;
	/// <summary>
	/// Holds the previous-level art during a level-up. When it is assigned, Awake collects the
	/// tweeners, and the last block of UpdateUI, not the character block, syncs m_levelPrev.
	/// </summary>
	public BundleTexture m_texturePerv;
	public LobbyCharacterView m_charView;
	public CustomEffectComponent m_effectLevelup;
	public CustomEffectComponent m_effectLevelupComplete;
	public CustomEffectComponent m_effect;
	public GameObject m_betaObject;

	public GUILD_BUILDING_TYPE m_type = GUILD_BUILDING_TYPE.NONE;
	public UILabel m_labelLevel;
	public UILabel m_labelName;
	public UISprite m_spriteLock;
	public int m_level = 0;
	public int m_levelPrev = 0;
	/// <summary>
	/// A public redraw request. Update clears it before calling UpdateUI, so one request gives one
	/// redraw.
	/// </summary>
	public bool m_isNeedUpdate = false;

	UIButton m_button;
	/// <summary>
	/// Built only when m_texturePerv is set, and otherwise left null. It holds every UITweener on
	/// both textures, and the UpdateUI loops check it for null first.
	/// </summary>
	List<UITweener> m_tweenerLevelup;
	public GUILD_BUILDING_TYPE type { get { return m_type; } }

	void Awake()
	{
		m_button = GetComponent<UIButton>();
		if( null != m_texturePerv )
		{
			m_tweenerLevelup = new List<UITweener>();
			if( null != m_texture )
				m_tweenerLevelup.AddRange( m_texture.GetComponents<UITweener>() );
			m_tweenerLevelup.AddRange( m_texturePerv.GetComponents<UITweener>() );
		}
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
		// Loaded textures and effects are released on disable. OnEnable reloads nothing, so the
		// building stays blank until SetData or m_isNeedUpdate triggers UpdateUI.
		if( null != m_texture )
			m_texture.Dispose();
		if( null != m_texturePerv )
			m_texturePerv.Dispose();
		if( null != m_effectLevelup )
			m_effectLevelup.Destroy();
		if( null != m_effectLevelupComplete )
			m_effectLevelupComplete.Destroy();
		if( null != m_effect )
			m_effect.Destroy();
	}

	void Update()
	{
		if( m_isNeedUpdate )
		{
			m_isNeedUpdate = false;
			UpdateUI();
		}
	}

	public void SetData( int level, int levelPrev = 0 )
	{
		m_level = level;
		// A levelPrev of zero or less means no level-up, because prev then equals level. For
		// example, SetData(3) stores 3/3 and plays nothing, while SetData(3, 2) stores 3/2 and
		// plays the level-up.
		m_levelPrev = ( 0 < levelPrev ) ? levelPrev : level;
		UpdateUI();
	}

	public void UpdateUI()
	{
		if( null != m_button )
		{
			// The NONE building stays clickable without guild membership. Every other type needs
			// hasJoined, and OnClick still checks membership per type.
			if( GUILD_BUILDING_TYPE.NONE == m_type || GuildMain.instance.guildData.hasJoined() )
				m_button.enabled = true;
			else
				m_button.enabled = false;
		}

		if( null != m_texture )
		{
			// An empty path for this type and level disposes the texture and hides it, instead of
			// leaving the previous art on screen.
			string texturePath = GuildDataManager.Instance.GetBuildingTexturePath( m_type, m_level );
			if( !string.IsNullOrEmpty( texturePath ) )
			{
				m_texture.uiTexture.alpha = 1f;
				m_texture.gameObject.SetActive( true );
				m_texture.LoadTexture( texturePath, CommonUtil.GetAlphaTexturePath( texturePath ) );
			}
			else
			{
				m_texture.Dispose();
				m_texture.gameObject.SetActive( false );
			}
		}

		if( null != m_charView )
		{
			// A gid above zero means guild data is present. With no guild, the else branch shows
			// the monster of the default lobby grade instead.
			if( 0 < GuildMain.instance.guildData.gid )
			{
				// During a level-up, the monster of the previous grade is loaded by its ctype. The
				// ctype falls back to 0 when that grade has no data.
				if( 0 < m_levelPrev && m_level != m_levelPrev )
				{
					int monsterCtype = 0;
					GuildMonsterGradeData gradeData = GuildDataManager.Instance.GetMonsterGradeData( m_levelPrev );
					if( null != gradeData )
						monsterCtype = gradeData.ctype;
					m_charView.LoadCharacter( 1, monsterCtype, false, false, 0, false );

					if( null != m_effectLevelup )
						m_effectLevelup.Play();

					AudioManager.PlaySFX( "guild_building_levelup" );
					// The running routine is stopped before a new one starts, so back-to-back
					// level-ups restart the timing instead of running two routines. String names
					// are used so StopCoroutine can find it.
					StopCoroutine( "OnFinishLevelupRoutine" );
					StartCoroutine( "OnFinishLevelupRoutine" );

					// The level-up has now started, so prev is synced to stop the next UpdateUI
					// from replaying it. When a previous-level texture exists, the texture block
					// below compares the same two fields and syncs them itself.
					if( null == m_texturePerv )
						m_levelPrev = m_level;
				}
				else
				{
					// With no pending level-up, any leftover level-up effects are cleared and the
					// current guild monster is shown idle.
					if( null != m_effectLevelup )
						m_effectLevelup.Destroy();
					if( null != m_effectLevelupComplete )
						m_effectLevelupComplete.Destroy();

					m_charView.LoadCharacter( 1, GuildMain.instance.guildData.monster.id, false, false, 0, false );
					m_charView.PlayAnimation( 1, "wait" );
				}
			}
			else
			{
				int monsterCtype = 0;
				GuildMonsterGradeData gradeData = GuildDataManager.Instance.GetMonsterGradeData( GuildDataManager.MONSTER_NONE_GUILDLOBBY_DEFAULT_GRADE );
				if( null != gradeData )
					monsterCtype = gradeData.ctype;
				m_charView.LoadCharacter( 1, monsterCtype, false, false, 0, false );
				m_charView.PlayAnimation( 1, "wait" );
			}
		}
		if( null != m_labelLevel )
		{
			if( 0 < m_level && 0 < GuildMain.instance.guildData.gid )
			{
				m_labelLevel.gameObject.SetActive( true );
				StringBuilder strLevel = new StringBuilder( 128 );
				// The MONSTER building shows the guild monster's own level through the localized
				// "GUILD116" format. Other buildings show m_level, for example "LV 4".
				if( GUILD_BUILDING_TYPE.MONSTER == type )
					strLevel.AppendFormat( Localization.Localize( "GUILD116" ), GuildMain.instance.guildData.monster.level );
				else
					strLevel.AppendFormat( "LV {0}", m_level );
				m_labelLevel.text = strLevel.ToString();
			}
			else
			{
				m_labelLevel.gameObject.SetActive( false );
			}
		}
		if( null != m_labelName )
		{
			// Inside a guild, the MONSTER building's name label shows the grade text and the
			// monster's name. All other cases show the building name for the type.
			if( GUILD_BUILDING_TYPE.MONSTER == m_type && 0 < GuildMain.instance.guildData.gid )
			{
				StringBuilder str = new StringBuilder( 64 );
				str.Append( CommonUtil.GetCommonCharacterGradeText( GuildMain.instance.guildData.monster.grade, false, true ) ).Append( " " ).Append( GuildMain.instance.guildData.monster.data.name );
				m_labelName.text = str.ToString();
			}
			else
				m_labelName.text = GuildDataManager.Instance.GetBuildingName( m_type );
		}
		if( null != m_spriteLock )
		{
			// The lock shows only in the player's own lobby without a guild. When visiting another
			// guild it is hidden.
			if( !GuildMain.instance.isVisit && !GuildMain.instance.guildData.hasJoined() )
				m_spriteLock.gameObject.SetActive( true );
			else
				m_spriteLock.gameObject.SetActive( false );
		}
		if( null != m_effect )
		{
			// The battle effect plays only on the BATTLE building while guild battle is open. In
			// every other case it is destroyed.
			if( GUILD_BUILDING_TYPE.BATTLE == m_type && GuildMain.instance.isOpenGuildBattle )
				m_effect.Play();
			else
				m_effect.Destroy();
		}

		if( null != m_texturePerv )
		{
			// The previous-level texture is cleared on every call and shown again only when the
			// levels differ.
			m_texturePerv.Dispose();
			m_texturePerv.gameObject.SetActive( false );

			if( m_level != m_levelPrev )
			{
				string texturePath = GuildDataManager.Instance.GetBuildingTexturePath( m_type, m_levelPrev );
				// The overlay is skipped when the old path is empty or matches the current
				// texture's path. The tweens, effect and sound below still play in that case.
				if( !string.IsNullOrEmpty( texturePath ) && !texturePath.Equals( m_texture.mainTexturePath ) )
				{
					m_texturePerv.gameObject.SetActive( true );
					m_texturePerv.LoadTexture( texturePath, CommonUtil.GetAlphaTexturePath( texturePath ) );
					m_texturePerv.uiTexture.alpha = 1f;
				}

				if( null != m_tweenerLevelup )
				{
					for( int i = 0; i < m_tweenerLevelup.Count; i++ )
					{
						if( null != m_tweenerLevelup[i] )
						{
							// Each tweener is enabled, rewound and played forward, so every
							// level-up animates from its start.
							m_tweenerLevelup[i].enabled = true;
							m_tweenerLevelup[i].ResetToBeginning();
							m_tweenerLevelup[i].Play( true );
						}
					}
				}
				if( null != m_effectLevelup )
					m_effectLevelup.Play();

				AudioManager.PlaySFX( "guild_building_levelup" );

				// Syncing here makes the next UpdateUI take the else branch, which disables the
				// tweeners and destroys the level-up effects.
				m_levelPrev = m_level;
			}
			else
			{
				if( null != m_tweenerLevelup )
				{
					for( int i = 0; i < m_tweenerLevelup.Count; i++ )
					{
						if( null != m_tweenerLevelup[i] )
						{
							m_tweenerLevelup[i].enabled = false;
						}
					}
				}
				if( null != m_effectLevelup )
					m_effectLevelup.Destroy();
				if( null != m_effectLevelupComplete )
					m_effectLevelupComplete.Destroy();
			}
		}

		if( null != m_betaObject )
			m_betaObject.SetActive( FriendManager.instance.occupySeasonData.IsBeta );
	}

	IEnumerator OnFinishLevelupRoutine()
	{
		// One WaitForSeconds is reused for both waits. After 0.5 s the character view loads id 0,
		// and after another 0.5 s the completion handler runs, about one second in all.
		WaitForSeconds effDelay = new WaitForSeconds( 0.5f );

		yield return effDelay;
		m_charView.LoadCharacter( 1, 0, false, false, 0, false );

		yield return effDelay;
		OnFinishTweenLevelup();
	}

	[NGUIEventHandler]
	void OnFinishTweenLevelup()
	{
		if( null != m_effectLevelupComplete )
			m_effectLevelupComplete.Play();

		if( null != m_charView )
		{
			m_charView.LoadCharacter( 1, GuildMain.instance.guildData.monster.id, false, false, 0, false );
			m_charView.PlayAnimation( 1, "succ", "wait" );
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		// 게스트 로그인일 경우 길드 기능 막기.
		if( Monster.TManager<GameConfig>.Instance.isGuestLogined )
		{
			PopupUI.instance.ShowOk( Localization.Localize( "ERROR19" ), null );
			return;
		}

		if( GUILD_BUILDING_TYPE.NONE == m_type )
		{
			// 길드 광장 => 타인 길드에서는 못들어감.
			if( GuildMain.instance.isVisit )
			{
				TooltipUI.Show( Localization.Localize( "GUILD91" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			// bClickSqare is set before the scene switch so it is already in place when the guild
			// square scene opens.
			GuildMain.instance.bClickSqare = true;
			LobbySceneBase.instance.SwitchScene( LobbyScene.GuildSquare );
		}
		else if( GUILD_BUILDING_TYPE.MANAGEMENT == m_type )
		{
			// MANAGEMENT is the only type that opens while visiting another guild. Only
			// non-members in their own lobby are blocked.
			if( !GuildMain.instance.isVisit && !GuildMain.instance.guildData.hasJoined() )
			{
				TooltipUI.Show( Localization.Localize( "GUILD103" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			LobbySceneBase.instance.SwitchScene( LobbyScene.GuildManage );
		}
		else if( GUILD_BUILDING_TYPE.SHOP == m_type )
		{
			if( GuildMain.instance.isVisit )
			{
				TooltipUI.Show( Localization.Localize( "GUILD91" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			if( !GuildMain.instance.guildData.hasJoined()  )
			{
				TooltipUI.Show( Localization.Localize("GUILD104"), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			LobbySceneBase.instance.SwitchScene( LobbyScene.GuildShop );
		}
		else if( GUILD_BUILDING_TYPE.LAB == m_type )
		{
			if( GuildMain.instance.isVisit )
			{
				TooltipUI.Show( Localization.Localize( "GUILD91" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			if( !GuildMain.instance.guildData.hasJoined() )
			{
				TooltipUI.Show( Localization.Localize( "GUILD106" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			LobbySceneBase.instance.SwitchScene( LobbyScene.GuildLab );
		}
		else if( GUILD_BUILDING_TYPE.BATTLE == m_type )
		{
			if( GuildMain.instance.isVisit )
			{
				TooltipUI.Show( Localization.Localize( "GUILD91" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			if( !GuildMain.instance.guildData.hasJoined() )
			{
				TooltipUI.Show( Localization.Localize( "GUILD107" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			// Even members are stopped here when the guild battle service flag is off for the
			// player.
			if( !FriendManager.instance.myData.isOpenGuildBattleService )
			{
				PopupUI.instance.ShowOk( Localization.Localize( "LOBBYGUILD_ERROR_01" ), null );
				return;
			}
			// The shared guild battle behavior flag is cleared before entering the guild battle
			// scene.
			SharedData._isGamemodeGuildBattleBehavior = false;
			LobbySceneBase.instance.SwitchScene( LobbyScene.GuildBattle );
		}
		else if( GUILD_BUILDING_TYPE.MONSTER == m_type )
		{
			if( GuildMain.instance.isVisit )
			{
				TooltipUI.Show( Localization.Localize( "GUILD91" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			if( !GuildMain.instance.guildData.hasJoined() )
			{
				TooltipUI.Show( Localization.Localize( "GUILD105" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			LobbySceneBase.instance.SwitchScene( LobbyScene.GuildMonster );
		}
		else if( GUILD_BUILDING_TYPE.OCCUPY == m_type )
		{
			if( GuildMain.instance.isVisit )
			{
				TooltipUI.Show( Localization.Localize( "GUILD91" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			if( !GuildMain.instance.guildData.hasJoined() )
			{
				TooltipUI.Show( Localization.Localize( "GUILD87" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			// Occupy also needs the player's capture_enabled flag, with its own error popup when
			// it is off.
			if( !FriendManager.instance.myData.capture_enabled )
			{
				PopupUI.instance.ShowOk( Localization.Localize( "LOBBYGUILDBATTLE_ERROR16" ), null );
				return;
			}

			// The battlefield mode is reset to NONE before entering the battlefield lobby.
			GuildBattleFieldDataManager.SelectMode = BATTLEFIELD_MODE.NONE;
			LobbySceneBase.instance.SwitchScene( LobbyScene.GuildBattleFieldLobby );
		}
		else if( GUILD_BUILDING_TYPE.GUILD_RAID == m_type )
		{
			if( GuildMain.instance.isVisit )
			{
				TooltipUI.Show( Localization.Localize( "GUILD91" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			if( !GuildMain.instance.guildData.hasJoined() )
			{
				// The raid uses the same non-member tooltip key as OCCUPY.
				TooltipUI.Show( Localization.Localize( "GUILD87" ), string.Empty, gameObject.transform.position.x, gameObject.transform.position.y, 0f, TextAnchor.MiddleCenter, 0f, true, true );
				return;
			}

			LobbySceneBase.instance.SwitchScene( LobbyScene.GUILD_RAID );
		}
	}
}
