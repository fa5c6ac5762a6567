/*
 * Shows one guild building tile with its level-up and shortcut buttons, and handles their clicks.
 * GuildManageBuildingSlotData carries the building type, level and an optional description.
 * SetData stores the data, and UpdateUI loads the texture, name and description and sets
 * visibility from GuildMain's guild data, GuildDataManager tables and FriendManager. The monster
 * building has its own path: its description and upgrade check come from the guild monster's
 * grade, and its level-up opens the evolve popup. Other buildings can level up when the level
 * table has an entry for the current level whose next_point is not -1, and an entry for the next
 * level. The shortcut switches the lobby scene by type.
 */
using System.Text;
using UnityEngine;

public class GuildManageBuildingSlotData
{
	public GUILD_BUILDING_TYPE  type        = GUILD_BUILDING_TYPE.NONE;
    public string           	desc        = string.Empty;
    public int                  level       = 0;

	/// <summary>
	/// With the default empty desc, only the "LV n" prefix appears in the description.
	/// </summary>
	public GuildManageBuildingSlotData( GUILD_BUILDING_TYPE _type, int _level, string _desc = "" )
	{
    	type = _type;
		desc = _desc;
		level = _level;
	}
}

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageBuildingSlot")]
public class GuildManageBuildingSlot : MonoBehaviour
{
    public BundleTexture    m_texture           = null;
    public UILabel          m_labelName         = null;
    public UILabel          m_labelDesc         = null;
    public UIButton         m_buttonLevelUp     = null;
    public UIButton         m_buttonQuickLink   = null;
    public GameObject       m_objectDisable     = null;
	public CustomEffectComponent m_effect		= null;
    private GuildManageBuildingSlotData m_data  = null;

    //------------------------------------------------------------------------------------------
	
    void OnDisable()
    {
		// The effect is hidden and destroyed whenever the tile is disabled; UpdateUI is what
		// starts it again.
		if ( null != m_effect )
		{
			m_effect.gameObject.SetActive( false );
			m_effect.Destroy();
		}
    }

    //------------------------------------------------------------------------------------------

    public void SetData( GuildManageBuildingSlotData data )
    {
        m_data = data;
		UpdateUI();
    }

    //------------------------------------------------------------------------------------------

    public void UpdateUI()
    {
        if ( null != m_data )
        {
            // isEnabled is true for six listed types; for any other, such as NONE, the grey
            // overlay shows and neither button appears.
            bool enabledType = isEnabled();
            if ( null != m_texture )
            {
                string texPath = GuildDataManager.Instance.GetBuildingSlotTexturePath( m_data.type );
                string texAlphaPath = GuildDataManager.Instance.GetBuildingSlotTextureAlphaPath( m_data.type );
                // An empty texture path disposes the current texture instead of loading one.
                if ( false == string.IsNullOrEmpty( texPath ) )
                    m_texture.LoadTexture( texPath, texAlphaPath );
                else
                    m_texture.Dispose();
            }
			
			if ( null != m_labelName )
                m_labelName.text = GuildDataManager.Instance.GetBuildingName( m_data.type );
			
			if ( null != m_labelDesc )
				m_labelDesc.text = GetBuildingDesc();

			if ( null != m_buttonLevelUp )
			{
				bool ableButton = false;
				// Level-up needs an enabled type, a level above 0, and the viewer to be guild
				// master according to GuildMain's guild data.
				if ( enabledType == true && 0 < m_data.level && GuildMain.instance.guildData.isGuildMaster() )
				{
					if ( m_data.type == GUILD_BUILDING_TYPE.MONSTER )
					{
						int monster_grade = GuildMain.instance.guildData.monster.grade;
						GuildMonsterGradeData guildMonsterGradeData = GuildDataManager.Instance.GetMonsterGradeData( monster_grade );
						// Example: a current grade whose required_guild_ruby is 500 shows the
						// button with exactly 500 guild ruby and hides it with 499; the current
						// grade must also be below MAX_GUILD_MONSTER_GRADE.
						if ( null != guildMonsterGradeData && guildMonsterGradeData.required_guild_ruby <= FriendManager.instance.myData.guildData.guild_ruby && monster_grade < GuildDataManager.Instance.MAX_GUILD_MONSTER_GRADE )
                        	ableButton = true;						
					}
					else
					{
						GuildBuildingData.LevelData curLevelData = GuildDataManager.Instance.GetBuildingLevelData( m_data.type, m_data.level );
                    	// A next_point of -1 marks the top level; at level 4 the button shows only
                    	// if level 4's next_point is not -1 and level 5 data exists.
                    	if ( null != curLevelData && -1 != curLevelData.next_point )
                    	{
                        	GuildBuildingData.LevelData nextLevelData = GuildDataManager.Instance.GetBuildingLevelData( m_data.type, m_data.level + 1 );
                        	if ( null != nextLevelData )
                            	ableButton = true;
                    	}
					}
				}
				m_buttonLevelUp.gameObject.SetActive( ableButton );
			}
			
            if ( null != m_buttonQuickLink )
                m_buttonQuickLink.gameObject.SetActive( isAbleQuickLink() );

            if ( null != m_objectDisable )
                m_objectDisable.SetActive( ( enabledType == true ) ? ( false ) : ( true ) );
				
			if ( null != m_effect )
			{
				// The effect plays only on the battle building, and only while GuildMain reports
				// the guild battle open.
				if ( m_data.type == GUILD_BUILDING_TYPE.BATTLE && enabledType == true && GuildMain.instance.isOpenGuildBattle == true )
				{
					m_effect.gameObject.SetActive( true );
					m_effect.Play();
				}
				else
				{
					m_effect.gameObject.SetActive( false );
					m_effect.Destroy();
				}
			}
        }
    }

    //------------------------------------------------------------------------------------------

    private string GetBuildingDesc()
    {
    	StringBuilder sb = new StringBuilder( 128 );
			
		if ( m_data != null )
		{
			if ( m_data.type == GUILD_BUILDING_TYPE.MONSTER )
			{
				GuildMonsterData guildMonsterData = GuildMain.instance.guildData.monster;				
				// Joins the grade text, the level through the GUILD116 format, and the monster's
				// character name, separated by spaces.
				sb.Append( CommonUtil.GetCommonCharacterGradeText( guildMonsterData.grade ) ).Append( " " );
				sb.AppendFormat( Localization.Localize("GUILD116"), guildMonsterData.level ).Append( " " );
				sb.Append( CharacterDataManager.GetCharacterName( guildMonsterData.id ) );
			}
			else
			{
				// Level 0 omits the prefix; level 2 with desc "x" produces "LV 2 x".
				if ( 0 < m_data.level )
					sb.AppendFormat( "LV {0} ", m_data.level );	
				if ( string.IsNullOrEmpty( m_data.desc ) == false )
					sb.Append( m_data.desc );
			}
		}
        return sb.ToString();
    }

    private bool isEnabled()
    {
		if ( m_data != null )
		{
			if ( m_data.type == GUILD_BUILDING_TYPE.MANAGEMENT )
				return true;
			else if ( m_data.type == GUILD_BUILDING_TYPE.SHOP )
				return true;
			else if ( m_data.type == GUILD_BUILDING_TYPE.LAB )
				return true;
			else if ( m_data.type == GUILD_BUILDING_TYPE.MONSTER )
				return true;
	        else if ( m_data.type == GUILD_BUILDING_TYPE.BATTLE )
	            return true;
	        else if ( m_data.type == GUILD_BUILDING_TYPE.OCCUPY )
	            return true;
		}
        return false;
    }

    private bool isAbleQuickLink()
    {
        // The shortcut exists only inside the player's own guild and for enabled types other than
        // MANAGEMENT.
        if ( GuildMain.instance.guildData.isMyGuild() && null != m_data && GUILD_BUILDING_TYPE.MANAGEMENT != m_data.type && true == isEnabled() )
            return true;

        return false;
    }

    //------------------------------------------------------------------------------------------

    [NGUIEventHandler]
    private void OnClickLevelUp()
    {
        if ( null != m_data )
        {
            if ( 0 < m_data.level )
            {
                // This permission check reads FriendManager's guild data, whereas the button's
                // visibility used GuildMain's.
                if ( false == FriendManager.instance.myData.guildData.isGuildMaster() )
                {
                    PopupUI.instance.ShowOk( Localization.Localize("GUILD47"), null, string.Empty );
                    return;
                }
				
				if ( m_data.type == GUILD_BUILDING_TYPE.MONSTER )
					AbstractPopupUI<GuildMonsterEvolvePopupUI>.instance.OnShow( gameObject, "UpdateUI" );
				else
				{				
	                GuildBuildingData.LevelData curLevelData = GuildDataManager.Instance.GetBuildingLevelData( m_data.type, m_data.level );
	                // Same level-table rule as the button's visibility, plus GuildManageMain and
	                // its level-up popup must exist.
	                if ( null != curLevelData && -1 != curLevelData.next_point )
	                {
	                    GuildBuildingData.LevelData nextLevelData = GuildDataManager.Instance.GetBuildingLevelData( m_data.type, m_data.level + 1 );
	                    if ( null != nextLevelData && null != GuildManageMain.instance && null != GuildManageMain.instance.popupBuildLevelup )
	                        GuildManageMain.instance.popupBuildLevelup.Show( m_data.type, m_data.level );                    
	                }
				}
            }
        }
    }

    [NGUIEventHandler]
    private void OnClickQuickLink()
    {
        // isAbleQuickLink already requires m_data, so its type can be read below; types without a
        // branch here do nothing.
        if ( true == isAbleQuickLink() )
        {
            if ( m_data.type == GUILD_BUILDING_TYPE.SHOP )                        
                LobbySceneBase.instance.SwitchScene( LobbyScene.GuildShop );
			else if ( m_data.type == GUILD_BUILDING_TYPE.LAB )
                LobbySceneBase.instance.SwitchScene( LobbyScene.GuildLab );
			else if ( m_data.type == GUILD_BUILDING_TYPE.BATTLE )
			{
				// SharedData._isGamemodeGuildBattleBehavior is set to false before the guild
				// battle scene is entered.
				SharedData._isGamemodeGuildBattleBehavior = false;
				LobbySceneBase.instance.SwitchScene( LobbyScene.GuildBattle );
			}
            else if ( m_data.type == GUILD_BUILDING_TYPE.MONSTER )
                LobbySceneBase.instance.SwitchScene( LobbyScene.GuildMonster );
        }
    }
}
