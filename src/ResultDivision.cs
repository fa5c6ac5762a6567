/*
 * When the result panel is enabled, it sets up the panel for the current game mode. It shows every
 * result button, then hides the ones that mode does not offer. In LiPin mode it switches to a
 * second background, a raised text backing and a different heading. It then loads the background
 * texture from the level manager's path and fills the two failure labels. All of this happens in
 * OnEnable, so the layout is rebuilt on every activation.
 */
using UnityEngine;

public class ResultDivision : MonoBehaviour {

	/// <summary>
	/// Values index into Buttons, so the inspector order must match; MAX is the count the enable
	/// loop walks.
	/// </summary>
	enum RESULT_BTN {
		GOCHANCELAND = 0,
		RETRY,
		WORLDMAP,
		MANAGE,
		EXIT,
		MAX,
	}
	
	public	GameObject[]	m_bg;
	public	GameObject		m_text_lintbg;
	public	UILabel[]		m_labelsucc;
	public	GameObject[]	Buttons;
	public	BundleTexture	m_textureBG;
	public	UILabel[]		faildmsg;
	
	/// <summary>
	/// Every button is first re-enabled so a button hidden during an earlier activation in another
	/// mode does not stay hidden.
	/// </summary>
	private void	OnEnable()
	{
		for( int i = 0; i < ( int )RESULT_BTN.MAX; ++i )
		{
			if( null != Buttons[i] )
			{
				Buttons[i].SetActive( true );
			}	
		}
		
		// 시공보물의 방과 이벤트 시공보물의 방이면...
		if( SharedData.GetGameMode( -1 ) == GameMode.GoldCrack || SharedData.GetGameMode( -1 ) == GameMode.LiPin )
		{
			// GoldCrack and LiPin hide the go-to-chanceland and world map buttons, chanceland
			// hides retry, world map and manage, and every other mode hides only go-to-chanceland.
			if( null != Buttons[(int)RESULT_BTN.GOCHANCELAND ] )
			{
				Buttons[(int)RESULT_BTN.GOCHANCELAND ].SetActive( false );
			}
			if( null != Buttons[(int)RESULT_BTN.WORLDMAP ] )
			{
				Buttons[(int)RESULT_BTN.WORLDMAP ].SetActive( false );
			}
		}
		else if( SharedData.GetGameMode( -1 ) == GameMode.CHANCELAND )
		{
			if( null != Buttons[(int)RESULT_BTN.RETRY ] )
			{
				Buttons[(int)RESULT_BTN.RETRY ].SetActive( false );
			}
			if( null != Buttons[(int)RESULT_BTN.WORLDMAP ] )
			{
				Buttons[(int)RESULT_BTN.WORLDMAP ].SetActive( false );
			}
			if( null != Buttons[(int)RESULT_BTN.MANAGE ] )
			{
				Buttons[(int)RESULT_BTN.MANAGE ].SetActive( false );
			}
		}
		else
		{
			if( null != Buttons[(int)RESULT_BTN.GOCHANCELAND ] )
			{
				Buttons[(int)RESULT_BTN.GOCHANCELAND ].SetActive( false );
			}			
		}

		// ========================================================================
		// 이벤트 시공의 방이면
		// ========================================================================
		if( SharedData.GetGameMode( -1 ) == GameMode.LiPin )
		{
			// Index 0 is the regular background and index 1 the LiPin one, so at most one is
			// active after this.
			if( null != m_bg[0] )
			{
				m_bg[0].SetActive( false );
			}

			if( null != m_bg[1] )
			{
				m_bg[1].SetActive( true );

			}

			// 패배 이미지를 올림
			CommonUtil.SetLocalPositionY( m_text_lintbg.gameObject, 34.0f );


			m_labelsucc[0].text = Localization.Localize("RESULT_TEXT28");
			m_labelsucc[1].text	= Localization.Localize("RESULT_TEXT28");
		}
		else
		{
			if( null != m_bg[0] )
			{
				m_bg[0].SetActive( true );
			}

			if( null != m_bg[1] )
			{
				m_bg[1].SetActive( false );

			}

			CommonUtil.SetLocalPositionY( m_text_lintbg.gameObject, 0.0f );

			m_labelsucc[0].text = Localization.Localize("RESULT_TEXT1");
			m_labelsucc[1].text	= Localization.Localize("RESULT_TEXT1");
		}

		if( null != m_textureBG )
		{
			System.Text.StringBuilder path = new System.Text.StringBuilder(128);
			// A null or empty path leaves the builder empty, so LoadTexture receives an empty
			// string.
			if( false == string.IsNullOrEmpty(LevelManager.instance.resultPanelImagePath) )
			{
				path.Append(LevelManager.instance.resultPanelImagePath);
			}

			m_textureBG.LoadTexture( path.ToString(), string.Empty );
		}

		// Both failure labels must be assigned; if either is missing, neither text changes.
		if( null != faildmsg[0] && null != faildmsg[1] )
		{
			if( SharedData.GetGameMode( -1 ) == GameMode.CHANCELAND )
			{
				faildmsg[0].text = Localization.Localize("CHANCELAND_FAILSTAGE");
				faildmsg[1].text = Localization.Localize("CHANCELAND_FAILSTAGEINFO");
			}
			else
			{
				faildmsg[0].text = Localization.Localize("RESULT_TEXT5");
				faildmsg[1].text = Localization.Localize("UNDERTEMPLE_UI23");
			}
		}


	}
}
