/*
 * Modal lobby popup that shows a character, a name, a message and optional reward panels, then
 * routes the player to a mission, a quest or a caller-supplied action. Show drains the queued
 * mission ids in SharedData.missionShortcut_, keeps the lowest-ranked one by GetOrder and builds a
 * mission shortcut; the other Show variants fill the same widgets through SetUI from a quest,
 * plain text or a MissionControlShortcutData entry. Every Show path first turns off input on the
 * other UI cameras through EnableCollision, and Hide turns it back on. Hide also removes any
 * custom prefab and fires the stored close callback. Button handlers pick among the stored
 * callbacks and the default scene jumps, and then always end in Hide.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu( "Script/UI/newLobby/popup/MissionControlShortcutPopupUI" )]
public class MissionControlShortcutPopupUI : MonoBehaviour, IEscapeListener
{
	public delegate void close_call_back();
	public delegate void goto_call_back(int category, int mission_id);

	public UICamera				rootCamera;
	public UILabel				nameLabel;
	public UILabel				descLabel;
	/// <summary>
	/// Indexed by CHARACTER_IMG; SetUI and Show switch every entry off before any one is switched
	/// back on.
	/// </summary>
	public GameObject[]			characterIMG;
	public UICharacterCutMain	m_characterCut;

	public GameObject			m_quickButton;
	public GameObject			m_linkButton;
	public GameObject			m_cancelButton;

	public QuestRewardUI		m_rewardUI;
	public GameObject			_prefabRoot;
	public GameObject			_helpButton;

	/// <summary>
	/// UI cameras whose collision this popup turned off, so that EnableCollision(true) turns back
	/// on only those cameras.
	/// </summary>
	private List<UICamera>		mCamList = new List<UICamera> ();
	private MissionData			mMissionData;
	private QuestData			mQuestData;
	/// <summary>
	/// Invoked by Hide each time the popup closes. Hide does not clear it, so handlers that must
	/// not trigger it set it to null before they call Hide.
	/// </summary>
	private close_call_back		call_close;
	private close_call_back		call_link;
	private close_call_back		call_clickClose;
	/// <summary>
	/// Set only by Show; ClickGotoMission uses it in place of CommonUtil.GotoMissionScene.
	/// </summary>
	private goto_call_back		call_click_goto;
	private GameObject			_prefabObject;
	private MissionControlShortcutData.ShortcutData mShortcutData;

	private enum CHARACTER_IMG
	{
		PRAN_TRANING ,
		MISSION ,
		EVENT_ARBOR_DAY ,
	}

	/// <summary>
	/// Ranks for GetOrder, where the lower value wins. Daily and weekly missions linked to a quest
	/// take 0 plus the quest idx, or 100 plus the idx when the mission clears the quest, so a quest
	/// with idx 5 ranks 5 or 105.
	/// </summary>
	private enum SORT_ORDER
	{
		ORDER_QUEST = 0,
		ORDER_QUEST_CLEAR = 100,
		ORDER_GROW_HELP_MISSION = 101 ,
		ORDER_GROW_PACKAGE = 102 ,
		ORDER_EVENT_PUZZLE = 103 ,
		ORDER_EVENT_LUCKYBAG = 104 ,
		ORDER_EVENT_LIKABILITY = 105 ,
		ORDER_WEEKLY = 106 ,
		ORDER_DAILY = 107 ,
		ORDER_EVENT_BINGO = 108 ,
		ORDER_EVENT = 109 ,
		ORDER_RUNNING_CHALLENGE = 110 ,
		ORDER_MAX = 999  ,
	}

	private static MissionControlShortcutPopupUI instance_;

	public static MissionControlShortcutPopupUI instance
	{
		// On first access, reuses a component already in the scene or instantiates the bundled
		// prefab, then deactivates it, so the popup stays hidden until a Show method runs.
		get
		{
			if (null == instance_)
			{
				instance_ = FindObjectOfType(typeof(MissionControlShortcutPopupUI)) as MissionControlShortcutPopupUI;

				if (null == instance_)
				{
					GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/MissionControlShortcutPopupUI.prefab");
					GameObject instanceObj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
					instance_ = instanceObj.GetComponent<MissionControlShortcutPopupUI> ();
				}

				instance_.gameObject.SetActive(false);
			}

			return instance_;
		}
	}

	/// <summary>
	/// Reads only the cached field, so calling it never creates the popup.
	/// </summary>
	public static bool IsShow()
	{
		return (null != instance_ && instance_.gameObject.activeSelf);
	}

	/// <summary>
	/// Needs at least one queued id that MissionManager resolves. If none resolves, input is
	/// restored and the popup stays hidden. The queue is cleared whether or not anything was found.
	/// </summary>
	public void Show( goto_call_back goto_func = null )
	{
		if( !ExceptionShowPopup() )
		{
			return ;
		}
		
		EnableCollision(false);

		MissionData data = null;

		// Each resolved mission goes through SetData, so after the loop mMissionData holds the
		// lowest-ranked one.
		for( int i=0;i < SharedData.missionShortcut_.Count;i++ )
		{
			data = MissionManager.GetMissionData( SharedData.missionShortcut_[i] );

			if( data == null )
			{
				continue;
			}

			SetData(data);
		}

		SharedData.missionShortcut_.Clear();

		if( null == mMissionData )
		{
			EnableCollision(true);
			return ;
		}

		for (int i=0, cnt = characterIMG.Length; i < cnt; ++i)
			characterIMG[i].SetActive(false);

		if( null != m_characterCut )
		{
			m_characterCut.gameObject.SetActive( false );
		}

		// The reward panel stays off on this path. UpdateUI then sets the labels and activates the
		// popup.
		m_rewardUI.SetAcitve( false );
		UpdateUI();

		LobbySceneBase.AddEscapeUI(this);
		// Cleared after UpdateUI has run, so the close, link and click-close callbacks that SetUI
		// stores are dropped and only goto_func is kept.
		call_close = null;
		call_link = null;
		call_clickClose = null;
		
		call_click_goto = goto_func;
	}

	/// <summary>
	/// call_func fills SetUI's link_call_func parameter, so it shows the link button and is stored
	/// as the link callback, not the close callback.
	/// </summary>
	public void ShowWithText(int charIdx, string name, string desc, close_call_back call_func = null)
	{
		EnableCollision(false);
		SetUI(charIdx, name, desc, call_func);
	}

	/// <summary>
	/// The reward panel and the prefab are set up after SetUI because SetUI hides the reward panel.
	/// </summary>
	public void ShowWithRewardUI(MissionControlShortcutData.SHORTCUT_TYPE type, close_call_back link_call_func = null ,close_call_back call_func = null, bool a_useHelpButton = false)
	{
		mShortcutData = MissionControlShortcutData.GetData(type);
		EnableCollision(false);
		SetUI(mShortcutData.charidx, mShortcutData.nameText, mShortcutData.descText, link_call_func, call_func, a_useHelpButton);
		m_rewardUI.ShowByUIData ( mShortcutData );
		CreateCustomPrefab();
	}

	/// <summary>
	/// Puts the entry's prefab under _prefabRoot, switched to that root's layer, with unit scale,
	/// no rotation and the local position stored in the prefab asset. It logs and returns without
	/// building anything when the entry has no prefab, when no root is set or when loading or
	/// instantiating fails.
	/// </summary>
	void CreateCustomPrefab()
	{
		if(mShortcutData == null || mShortcutData.prefab.IsNullOrEmpty())
		{
			MonoBehaviour.print("[MissionControlShortcutPopupUI] ShortcutData prefab 설정 없이 사용할수 없습니다.");
			return; 
		}

		if(_prefabRoot == null)
		{
			Debug.LogError("[MissionControlShortcutPopupUI] prefabRoot 지정이 필요 합니다.");
			return; 
		}

		GameObject loadObject = AssetBundleLoader.Load<GameObject>(mShortcutData.prefabFileName);

		if(loadObject == null)
		{
			Debug.LogError("[MissionControlShortcutPopupUI] 프리팹 생성 실패 : " + mShortcutData.prefabFileName);
			return; 
		}

		_prefabObject = GameObject.Instantiate(loadObject) as GameObject;

		if(_prefabObject == null)
		{
			Debug.LogError("[MissionControlShortcutPopupUI] 프리팹 오브젝트 생성 실패 : " + mShortcutData.prefabFileName);
			return; 
		}

		Vector3 loadLocalPosition = loadObject.transform.localPosition;

		// 레이어 설정.
		_prefabObject.transform.parent = _prefabRoot.transform;
		CommonUtil.ChangeLayer(_prefabObject, _prefabRoot.layer); 
		_prefabObject.transform.localScale = Vector3.one;
		_prefabObject.transform.localRotation = Quaternion.identity;
		_prefabObject.transform.localPosition = loadLocalPosition;
	}

	public void ShowOpenQuest( QuestData quest, string desc )
	{
		ShowOpenQuest( quest, desc, false );
	}

	/// <summary>
	/// SetUI receives call_func in its link slot, so the fields are set again afterwards: the link
	/// button appears unless isGuide is true, call_func becomes the close callback and the link
	/// callback is cleared.
	/// </summary>
	public void ShowOpenQuest( QuestData quest, string desc,  bool isGuide, close_call_back call_func = null)
	{
		if (null == quest)
		{
			Debug.LogError("quest has null.");
			return;
		}
		
		EnableCollision(false);

		SetUI(quest.char_img_idx, quest.CharacterName, desc, call_func);
		m_linkButton.SetActive( !isGuide );
		m_rewardUI.Show( quest );

		mQuestData = quest;
		call_close = call_func;
		call_link = null;
		call_clickClose = null;
	}

	/// <summary>
	/// The link button is shown only when link_func is given; close_func ends up as the close
	/// callback, not as the link callback.
	/// </summary>
	public void ShowAlertQuest(int char_img_idx, string name, string desc, close_call_back link_func, close_call_back close_func = null)
	{
		EnableCollision(false);
		SetUI(char_img_idx, name, desc, close_func);
				
		m_linkButton.SetActive(null != link_func);
		call_close = close_func;
		call_link = link_func;
	}
	
	/// <summary>
	/// Keeps whichever mission ranks lower by GetOrder; because the test is &gt;=, a tie goes to
	/// the newer mission. Example: a daily quest mission with idx 3 (rank 3) beats an event mission
	/// (rank 109).
	/// </summary>
	public void SetData( MissionData data )
	{
		if( null == mMissionData )
		{
			mMissionData = data;
		}
		else
		{
			if (GetOrder(mMissionData) >= GetOrder(data))
				mMissionData = data;
		}
	}
	
	/// <summary>
	/// The early return makes a second Hide do nothing, so call_close cannot fire twice for a
	/// single showing.
	/// </summary>
	public void Hide()
	{
		if (false == gameObject.activeSelf)
			return;

        if (_prefabRoot && _prefabObject)
        {
            Destroy(_prefabObject);
        }

        EnableCollision(true);
		
		gameObject.SetActive (false);
		// Cleared so that the next Show starts its ranking from the first queued mission.
		mMissionData = null;
		
		LobbySceneBase.RemoveEscapeUI(this);
		
		if (null != call_close)
		{
			call_close.Invoke();
		}

		call_clickClose = null;
	}
	
	/// <summary>
	/// Returning false while the dungeon tutorial plays leaves the popup open and reports the
	/// escape as not handled.
	/// </summary>
	public bool OnEscapeMessage()
	{
		if (FriendManager.instance.IsTutorialPlaying(TUTORIAL_STEP.DUNGEON))
		{
			return false;
		}
		
		Hide();
		return true;
	}

	public void SetClickCloseFunction( close_call_back func )
	{
		call_clickClose = func;
	}
	
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}
	
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	void OnDestroy()
	{
		Destroy(gameObject);
		instance_ = null;
	}

	/// <summary>
	/// Shared setup for every Show path. It clears the mission queue, hides the character images,
	/// the quick, help and reward widgets, shows the character cut, sets the labels, activates the
	/// popup and replaces all three stored callbacks. Anything a caller changes afterwards must
	/// therefore come after this call.
	/// </summary>
	private void SetUI(int charIdx, string name, string desc, close_call_back link_call_func = null ,close_call_back call_func = null, bool a_useHelpButton = false)
	{
		SharedData.missionShortcut_.Clear();

		for (int i=0, cnt = characterIMG.Length; i < cnt; ++i)
			characterIMG[i].SetActive(false);
		
		m_quickButton.SetActive(false);
		// The link button appears only when a link callback is passed.
		m_linkButton.SetActive( !(null == link_call_func) );
		_helpButton.SetActive(false);
		m_rewardUI.SetAcitve( false );

		if( null != m_characterCut )
		{
			m_characterCut.gameObject.SetActive( false );
			m_characterCut.ShowCharacter( charIdx );
			m_characterCut.gameObject.SetActive(true);
		}

		nameLabel.text = name;
		descLabel.text = desc;

		gameObject.SetActive (true);

		_helpButton.SetActive(a_useHelpButton);

		call_close = call_func;
		call_link = link_call_func;
		call_clickClose = null;
	}

	private bool ExceptionShowPopup()
	{
		return CommonUtil.ExceptionShowMissionClearPopup();
	}

	/// <summary>
	/// Assumes mMissionData is set. A linked quest that is not a new comeback mission supplies the
	/// character and a speech string formatted with the mission title. Otherwise category 29 gets
	/// localized text and character cut 30, and any other category gets the generic mission image.
	/// </summary>
	private void UpdateUI()
	{
		QuestData data = mMissionData.GetQuestData();
		
		if (data != null && !data.IsNewCombackMission)
		{
			string str = string.Format( data.ClearLinkSpeech, mMissionData.title );

			// SetUI gets call_close in its link slot, but the link button is hidden again at the
			// end of this method.
			SetUI( data.char_img_idx, data.CharacterName, str, call_close );
		}
		else
		{
			string desc = string.Empty;
			
			if (mMissionData.category == 29) //이벤트 미션
			{
				desc = string.Format( Localization.Localize( "MISSION_CONTROL_SHORTCUT20" ), mMissionData.title );
				m_characterCut.ShowCharacter(30);
				m_characterCut.gameObject.SetActive(true);
				nameLabel.SetText( Localization.Localize( "MISSION_CONTROL_SHORTCUT21" ) );
			}
			else					//일반 미션
			{
				desc = string.Format( Localization.Localize( "MISSION_CONTROL_SHORTCUT2" ), mMissionData.title );
				characterIMG[(int)CHARACTER_IMG.MISSION].SetActive(true);
				nameLabel.SetText( Localization.Localize( "MISSION_CONTROL_SHORTCUT4" ) );
			}
			
			descLabel.SetText( desc );
			_helpButton.SetActive( false );
		}
		
		m_quickButton.SetActive(true);
		m_linkButton.SetActive(false);

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Daily and weekly missions rank by their linked quest idx, or 0 when no quest is found. Each
	/// other listed category maps to a fixed rank, and unknown categories rank 999, so they lose to
	/// everything else.
	/// </summary>
	private int GetOrder( MissionData data )
	{
		int index = 0;
		QuestData questData = null;
		
		switch (data.category)
		{
		case (int)MissionCategory.DAILY_MISSION:
		case (int)MissionCategory.WEEKLY_MISSION:
			
			questData = QuestListManager.instance.GetQuestDataWithMissionID( data.id );
			
			if (questData != null)
			{
				if (questData.clear_mission_id == data.id)
				{
					index = (int)SORT_ORDER.ORDER_QUEST_CLEAR + questData.idx;
				}
				else
				{
					index = (int)SORT_ORDER.ORDER_QUEST + questData.idx;
				}
			}
			return index;

		case (int)MissionCategory.GROW_HELP_MISSION_ONGOING:
			return (int)SORT_ORDER.ORDER_GROW_HELP_MISSION;

		case (int)MissionCategory.GROW_PACKAGE:
			return (int)SORT_ORDER.ORDER_GROW_PACKAGE;
			
		case (int)MissionCategory.EVENT_PUZZLE:
			return (int)SORT_ORDER.ORDER_EVENT_PUZZLE;

		case (int)MissionCategory.EVENT_LUCKYBAG:
			return (int)SORT_ORDER.ORDER_EVENT_LUCKYBAG;
			
		case (int)MissionCategory.EVENT_LIKABILITY:
			return (int)SORT_ORDER.ORDER_EVENT_LIKABILITY;
			
		case (int)MissionCategory.WEEKLY:
			return (int)SORT_ORDER.ORDER_WEEKLY;
			
		case (int)MissionCategory.DAILY:
			return (int)SORT_ORDER.ORDER_DAILY;
			
		case (int)MissionCategory.EVENT_BINGO:
			return (int)SORT_ORDER.ORDER_EVENT_BINGO;
			
		case (int)MissionCategory.EVENT:
			return (int)SORT_ORDER.ORDER_EVENT;
			
		case (int)MissionCategory.RUNNING_CHALLENGE:
			return (int)SORT_ORDER.ORDER_RUNNING_CHALLENGE;
			
		default:
			return (int)SORT_ORDER.ORDER_MAX;
		}
	}


	/// <summary>
	/// Call it with false and then with true. Disabling clears the list and records only the
	/// cameras that still have collision on, so a second disable before the enable records none of
	/// the cameras the first call turned off.
	/// </summary>
	private void EnableCollision(bool enable)
	{
		if (false == enable)
		{
			mCamList.Clear();
			UICamera[] cams = FindObjectsOfType(typeof(UICamera)) as UICamera[];
			for (int i = 0; i < cams.Length; ++i)
			{
				if (cams[i] == rootCamera)
					continue;
				
				if (cams[i].IsCollisionEnabled())
				{
					cams[i].EnableCollision(false);
					mCamList.Add(cams[i]);
				}
			}
		}
		else
		{
			for( int i=0;i < mCamList.Count;i++ )
			{
				if (null == mCamList[i] )
				{
					continue;
				}
				
				mCamList[i].EnableCollision(true);
			}
		}
	}
	
	/// <summary>
	/// Either route ends in Hide, so call_close still fires after the jump.
	/// </summary>
	private void ClickGotoMission()
	{
		if (null != call_click_goto)
		{
			call_click_goto.Invoke( mMissionData.category, mMissionData.id );
			Hide();
		}
		else
		{
			CommonUtil.GotoMissionScene( mMissionData.category, mMissionData.id );
			Hide();
		}
	}
	
	/// <summary>
	/// When a link callback exists, Hide runs after it while call_close is still set, so the close
	/// callback fires as well. Without one, the stored quest is selected and the quest screen is
	/// refreshed or opened, and call_close is cleared first so it does not fire.
	/// </summary>
	private void OnClickLinkQuest()
	{
		if (null != call_link)
		{
			call_link.Invoke();
			Hide();
			call_link = null;
			call_close = null;
			return;
		}
		
		if (null != mQuestData)
		{
			FriendManager.instance.myData.selectQuestData = mQuestData;
			
			//이미 퀘스트씬이라면
			if (LobbyScene.Quest == LobbySceneBase.GetCurrentScene())
			{
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj(CustomEventObj.REFRESH_QUEST_UI) );
			}
			else
			{
				LobbySceneBase.instance.SwitchScene(LobbyScene.Quest );
			}
		}
		else
		{
			Debug.LogError( "quest_ has null." );
		}
		
		call_close = null;
		Hide();
	}
	
	[NGUIEventHandler]
	void ClickClose()
	{
		if( null != call_clickClose )
		{
			call_clickClose.Invoke();
			call_clickClose = null;
		}
		
		Hide();
	}

	[System.Serializable]
	public class QuestRewardUI
	{
		public GameObject	gameObject;

		// 기본값.
		public UILabel		questTitle;
		public UILabel		questDescLabel;

		// 단일 Texture 일때.
		public UITexture	rewardTexture;
		public UILabel		titleLabel;	
		public UILabel		descLabel;	

		// 두개 Texture 일때.
		public UITexture	playRewardTexture;	
		public UILabel		playTitleLabel;	
		public UILabel		playDescLabel;	
		
		public UITexture	clearRewardTexture;	
		public UILabel		clearTitleLabel;	
		public UILabel		clearDescLabel;	

		public void SetAcitve(bool isActive)
		{
			gameObject.SetActive (isActive);
		}

		// 기존 QuestData 사용시 호출.
		public void Show( QuestData data )
		{
			if( data == null)
			{
				gameObject.SetActive (false);
				Debug.LogError("data has null.");
				return ;
			}

			if( string.IsNullOrEmpty( data.open_rwd_icon0 ) && string.IsNullOrEmpty( data.open_rwd_icon1 ) )
			{
				gameObject.SetActive (false);
				return ;
			}

			gameObject.SetActive (true);

			questTitle.text = string.Format( Localization.Localize( "QUEST13" ), data.QuestName );

			// 두개짜리 텍스쳐로 진행 하자.
			SetTexture( ref playRewardTexture, "ui/shopItem/" + data.open_rwd_icon0 + ".png" );
			SetTexture( ref clearRewardTexture, "ui/shopItem/" + data.open_rwd_icon1 + ".png" );

			playTitleLabel.text = data.PlayRewardTitle;
			playDescLabel.text = data.PlayRewardDesc;

			clearTitleLabel.text = data.ClearRewardTitle;
			clearDescLabel.text = data.ClearRewardDesc;

			playDescLabel.gameObject.SetActive(true);
			clearDescLabel.gameObject.SetActive(true);
			questDescLabel.gameObject.SetActive (false);

			rewardTexture.gameObject.SetActive (false);
			titleLabel.gameObject.SetActive (false);
			descLabel.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// Handles only one or two texture entries. Any other count logs an error and hides the
		/// panel. The quest description is shown only when every entry's desc is empty; otherwise
		/// each entry's descText is used.
		/// </summary>
		public void ShowByUIData( MissionControlShortcutData.ShortcutData data )
		{
			if (data == null)
			{
				gameObject.SetActive(false);
				return;
			}
			
			if (data.textureInfo.IsNullOrEmpty())
			{
				gameObject.SetActive (false);
				return ;
			}

			gameObject.SetActive(true);

			questTitle.text = data.questTitleText;
			
			if(data.textureInfo.Count == 1)
			{
				rewardTexture.gameObject.SetActive(true);
				titleLabel.gameObject.SetActive(true);
				playRewardTexture.gameObject.SetActive(false);
				playTitleLabel.gameObject.SetActive(false);
				playDescLabel.gameObject.SetActive(false);
				clearRewardTexture.gameObject.SetActive(false);
				clearTitleLabel.gameObject.SetActive(false);
				clearDescLabel.gameObject.SetActive(false);
				
				SetTexture(ref rewardTexture, data.textureInfo[0].path);
				titleLabel.text = data.textureInfo[0].titleText;
				
				if (data.textureInfo[0].desc.IsNullOrEmpty())
				{
					descLabel.gameObject.SetActive(false);
					questDescLabel.gameObject.SetActive(true);
					questDescLabel.text = data.questDescText;
				}
				else	
				{
					descLabel.gameObject.SetActive(true);
					questDescLabel.gameObject.SetActive(false);
					descLabel.text = data.textureInfo[0].descText; 
				}
			}
			else if (data.textureInfo.Count == 2)
			{
				rewardTexture.gameObject.SetActive(false);
				titleLabel.gameObject.SetActive(false);
				descLabel.gameObject.SetActive(false);
				playRewardTexture.gameObject.SetActive(true);
				playTitleLabel.gameObject.SetActive(true);
				clearRewardTexture.gameObject.SetActive(true);
				clearTitleLabel.gameObject.SetActive(true);
				
				SetTexture(ref playRewardTexture, data.textureInfo[0].path);
				SetTexture(ref clearRewardTexture, data.textureInfo[1].path);
				
				playTitleLabel.text = data.textureInfo[0].titleText;
				clearTitleLabel.text = data.textureInfo[1].titleText;
				
				if (data.textureInfo[0].desc.IsNullOrEmpty() && data.textureInfo[1].desc.IsNullOrEmpty())
				{
					playDescLabel.gameObject.SetActive(false);
					clearDescLabel.gameObject.SetActive(false);
					questDescLabel.gameObject.SetActive(true);
					questDescLabel.text = data.questDescText;	
				}
				else
				{
					playDescLabel.gameObject.SetActive(true);
					clearDescLabel.gameObject.SetActive(true);
					questDescLabel.gameObject.SetActive(false);
					
					playDescLabel.text = data.textureInfo[0].descText;
					clearDescLabel.text = data.textureInfo[1].descText;
				}
			}
			else
			{
				Debug.LogError("[MissionControlShortcutPopupUI] ShortcutData TextureInfo 정보는 현재 2개까지 지원함.");
				gameObject.SetActive( false );
				return ;
			}
		}
		
		/// <summary>
		/// The widget is hidden first and shown again only when the texture loads. Its scale
		/// becomes the texture's pixel size times the rate from
		/// CommonUtil.GetReduceRateWithVector3; for example, 200x100 with a rate of 0.5 gives
		/// 100x50.
		/// </summary>
		void SetTexture( ref UITexture texture, string iconPath )
		{
			texture.cachedGameObject.SetActive (false);

			if (false == string.IsNullOrEmpty(iconPath))
			{
				Texture tex = AssetBundleLoader.Load<Texture>( iconPath );
				
				if (null != tex)
				{
					texture.cachedGameObject.SetActive(true);
					
					texture.mainTexture = tex;
					texture.alphaTexture = AssetBundleLoader.Load<Texture>( CommonUtil.GetAlphaTexturePath( iconPath ) );
					
					Vector3 size = new Vector3( (float)tex.width, (float)tex.height, 1f );
					float rate = CommonUtil.GetReduceRateWithVector3( size, texture.cachedTransform.localScale );
					size.x = size.x * rate;
					size.y = size.y * rate;
					texture.transform.localScale = size;
				}
			}
		}
	}
}
