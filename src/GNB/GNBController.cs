/*
 * Global navigation bar. It listens for GNB_OnClickButton and shows the lobby menu object for the
 * pressed type, where an index in _gameObjMenu equals a LobbyMainMenu value. Each frame it shows
 * or hides the main buttons by scene, hides the whole container in some scenes, and clears the
 * toggles on a primary mouse press except during the main quest tutorial. OpenMenu lets other code
 * raise the same event as a button press.
 */
using UnityEngine;
using Monster;

namespace GNB
{
	[AddComponentMenu("Script/UI/newLobby/GNB/GNBController")]
	public class GNBController : MonoBehaviour, IEventListener
	{
		/// <summary>
		/// Set in Awake, so the last controller to wake wins.
		/// </summary>
		public static GNBController instance;
		public GameObject[] _gameObjMenu;
		public UIWidget _uiWidgetContainer;

		public GameObject mainButtons;
		public UIToggle[] _toggleButton;

		private GNBButtonType _currType;
		public GNBButtonType currType{ get{ return _currType; } }
		
		private bool _isLocked = false;
		void Awake()
		{
			instance = this;
			// The listener is called by method name with the button type that was sent.
			Monster.EventManager.AddEventListener( GlobalEvents.GNB_OnClickButton, this, "OnClickButton" );
			
			if( null != _uiWidgetContainer )
				_uiWidgetContainer.enabled = false;
			
			// Starts with the Lobby menu object shown.
			SwitchMenu( GNBButtonType.Home );
		}


		private void OnDestroy()
		{
			Monster.EventManager.RemoveEventListener( this );
		}

		// Use this for initialization
		void Start() 
		{
			// _isLocked starts false, so this call goes through and activates mainButtons.
			SetHide( true );
		}
		
		// Update is called once per frame
		void Update () 
		{
			CheckCurrentScene();

			if(Input.GetMouseButtonDown(0))
			{
				// During the main quest tutorial, presses leave the toggles as they are.
				if(FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.MAIN_QUEST))
					return;

				if(_toggleButton != null)
				{
					for(int i =0, iMax = _toggleButton.Length; i < iMax; ++i)
					{
						if(null != _toggleButton[i])
							_toggleButton[i].Set(false, true);
					}
				}
			}			
		}
		
		public static void OpenMenu( LobbyMainMenu menu )
		{
			switch( menu )
			{
			case LobbyMainMenu.Notice:
				Monster.EventManager.SendEvent( GlobalEvents.GNB_OnClickButton, true, GNBButtonType.Notice );
				break;
			case LobbyMainMenu.Battle:
				Monster.EventManager.SendEvent( GlobalEvents.GNB_OnClickButton, true, GNBButtonType.Battle );
				break;
			case LobbyMainMenu.Challenge:
				Monster.EventManager.SendEvent( GlobalEvents.GNB_OnClickButton, true, GNBButtonType.Challenge );
				break;
			case LobbyMainMenu.Event:
				Monster.EventManager.SendEvent( GlobalEvents.GNB_OnClickButton, true, GNBButtonType.Event );
				break;
			}
		}
		
		public LobbyMainMenu GetActiveType()
		{
			// Returns the first active menu's index as a LobbyMainMenu, or None when none is
			// active or the array is empty.
			for( int i = 0; i < _gameObjMenu.Length; i++ )
			{
				if( _gameObjMenu[i] != null )
				{
					if( _gameObjMenu[i].activeSelf )
						return (LobbyMainMenu)i;
				}
			}
			return LobbyMainMenu.None;
		}
		
		void OnClickButton( GNBButtonType pressedButtonType )
		{
			_currType = pressedButtonType;
			SwitchMenu( pressedButtonType );
			
			// Runs for every pressed type, Config included, even though Config only opens the
			// config panel.
			LobbySceneBase.instance.SwitchLobbyWithClear( );
		}
		
		void SetActive( bool active )
		{
			if( _uiWidgetContainer != null )
				_uiWidgetContainer.gameObject.SetActive( active );			
		}
		
		/// <summary>
		/// Passing true activates mainButtons. The early return skips redundant SetActive calls,
		/// since this runs every frame.
		/// </summary>
		void SetHide( bool doLock )
		{
			if( _isLocked == doLock )
				return;
			_isLocked = doLock;

			if(null != mainButtons)
				mainButtons.SetActive(_isLocked);
		}
		
		void CheckCurrentScene()
		{
			if( LobbySceneBase.IsCurrentScene( LobbyScene.Main ) )
				SetHide(true);
			else
				SetHide(false);
			
			// These scenes hide the whole bar, and every other scene shows it again.
			if( LobbySceneBase.IsCurrentScene( LobbyScene.Enchant ) ||
				LobbySceneBase.IsCurrentScene( LobbyScene.PetEnchant ) ||
				LobbySceneBase.IsCurrentScene( LobbyScene.Raid ) ||
				LobbySceneBase.IsCurrentScene( LobbyScene.GuildBattleField ) )
			{
				if( _uiWidgetContainer != null )
					_uiWidgetContainer.cachedGameObject.SetActive( false );
			}
			else
			{
				if( _uiWidgetContainer != null )
					_uiWidgetContainer.cachedGameObject.SetActive( true );
			}
			
		}
		
		void SwitchMenu( GNBButtonType pressedButtonType )
		{
			switch( pressedButtonType )
			{
			case GNBButtonType.Home:
				ActiveMenu( LobbyMainMenu.Lobby );
				break;
			case GNBButtonType.Notice:
				ActiveMenu( LobbyMainMenu.Notice );
				break;
			case GNBButtonType.Battle:
				ActiveMenu( LobbyMainMenu.Battle );
				break;
			case GNBButtonType.Challenge:
				ActiveMenu( LobbyMainMenu.Challenge );
				break;
			case GNBButtonType.Event:
				ActiveMenu( LobbyMainMenu.Event );
				break;
			case GNBButtonType.Config:
				ConfigUI.instance.Show ();
				break;
			}
		}
		
		/// <summary>
		/// Activates only the object whose index equals the menu value and hides the rest, then
		/// clears any pending abstract popup.
		/// </summary>
		void ActiveMenu( LobbyMainMenu menu )
		{
			for( int i = 0; i < _gameObjMenu.Length; i++ )
			{
				if( _gameObjMenu[i] != null )
				   _gameObjMenu[i].SetActive( i == (int)menu );
			}
			
			SharedData.ClearAbstractPopup();
		}
	}
}
