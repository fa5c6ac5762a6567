/*
 * Shows a full-screen reward or NPC popup through one shared scene instance, which the instance
 * property finds or loads and starts hidden. Each Show method first calls ShowPanel to switch on
 * one panel from panelList and fills labels. It then activates rootCamera and calls
 * EnableCollision(false), so every other UICamera stops taking input while the popup is up. The
 * receiver and method name stored by the Show call are shared state that Hide uses: closing
 * restores those cameras, hides rootCamera and sends the stored method name to the receiver.
 * Character-cut text comes from a JSON asset that is loaded into _charcutdata on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/popup/FullPopupUI")]
public class FullPopupUI : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// Values index panelList, so their order must match the panels assigned in that array; MAX is
	/// only the array length.
	/// </summary>
	private enum POPUP_TYPE
	{
		NORMAL = 0,
		ONE_YEAR,
		CHARCTERCUT,
		MUCH_REWARD,
		MAX,
	}

	/// <summary>
	/// Number of rows in the many-reward grid; it is also the stride used to spread short reward
	/// lists over every other slot.
	/// </summary>
	private const int MUCHREWARD_LINE_MAX = 2;


	public UICamera rootCamera;

	public GameObject[] objSprites;

	public UILabel rewardLabel;
	public RewardIcon rewardSprite;
	public UILabel rewardTip;
	public GameObject oneYear2ndStep;

	// npc
	public UILabel title;
	public UILabel desc;
	public UILabel btnLabel;
	public UICharacterCutMain characterCut;
	public UIButton _helpButton;
	public GameObject _prefabRoot;

	// muchReward
	public Transform centerTf;
	public List<MuchRewardSlot> muchRewardSlot;
	public UILabel rewardCount;
	public UILabel muchRewardMsg;

	/// <summary>
	/// Cached by the instance property and cleared in OnDestroy, so a destroyed popup is looked up
	/// or loaded again on the next access.
	/// </summary>
	private static FullPopupUI _instance;


	public UIPanel[] panelList = new UIPanel[(int)POPUP_TYPE.MAX];
	/// <summary>
	/// Slots per row, used by SetCenterPosition to work out the horizontal offset.
	/// </summary>
	private readonly int muchRewardMaxOfLine = 10;
	/// <summary>
	/// Reward count at which the many-reward layout switches from spaced placement to packed
	/// two-row placement.
	/// </summary>
	private readonly int moreTwoLine = 8;

	/// <summary>
	/// Cameras whose collision EnableCollision(false) switched off, kept so EnableCollision(true)
	/// turns back on exactly those.
	/// </summary>
	private List<UICamera> _cameraList = new List<UICamera>();
	/// <summary>
	/// _eventReceiver and _okMethodName are set by the Show calls and read by Hide to notify the
	/// caller when the popup closes.
	/// </summary>
	private GameObject _eventReceiver;
	private string _okMethodName;
	/// <summary>
	/// The single instantiated extra prefab for character cuts; it is destroyed and replaced when
	/// another cut brings its own prefab.
	/// </summary>
	private GameObject _prefabObject;

	/// <summary>
	/// Escape closes through Hide, which still notifies the stored receiver; returning true reports
	/// the key as handled.
	/// </summary>
	public bool OnEscapeMessage()
	{
		Hide();
		return true;
	}

	private void OnDestroy()
	{
		_instance = null;
	}
	
	// init popup panel.
	private void Init()
	{
		// clear
		System.Array.ForEach(panelList, arg =>
		{
			arg.gameObject.SetActive (false);
		});
		
		// The one-year second step stays hidden until OnEffectFinished turns it on.
		oneYear2ndStep.SetActive(false);
	}

	// type에 따른 popup show.
	private void ShowPanel(POPUP_TYPE type)
	{
		Init ();

		// Guards the index, so a type beyond the panels assigned in the array shows no panel
		// instead of throwing.
		if(type < (POPUP_TYPE)panelList.Length)
		{
			panelList[(int)type].gameObject.SetActive(true);
		}

		// Reward slots are cleared on every panel switch; only SetRewardDataInMuchPopup fills them
		// again.
		for(int n = 0; n < muchRewardSlot.Count; ++n)
			muchRewardSlot[ n ].gameObject.SetActive( false );
	}
	
	// 작은 팝업 보여줌. (단품, 서버 메세지). 
	public void ShowRewardPopup(REWARD_TYPE type, int count, int id, GameObject eventReceiver, string okMethodName, bool isMsg = false, string subData = "")
	{
		ShowRewardPopupByMessage(type, count, id, string.Empty, eventReceiver, okMethodName, isMsg, subData);
	}
	
	public void ShowRewardPopupMuch(List<RewardData> rewardlist, GameObject eventReceiver = null, string okMethodName = "", bool isMissionAllRcv = false, int missionCnt = 0)
	{		
		// Checked before activation so collision is switched off only on a fresh open. Scanning
		// again while open would find the other cameras already disabled and empty the restore
		// list.
		bool wasOpen = rootCamera.gameObject.activeSelf;
		rootCamera.gameObject.SetActive(true);
		
		_eventReceiver = eventReceiver;
		_okMethodName = okMethodName;
		
		ShowPanel( POPUP_TYPE.MUCH_REWARD );
		SetRewardDataInMuchPopup( rewardlist );

		if ( rewardlist.Count > 0 )
			centerTf.localPosition = SetCenterPosition( rewardlist.Count, (rewardlist.Count >= moreTwoLine ) );

		if( null != rewardCount )
        {
			// A mission bulk receive shows missionCnt under its own key; otherwise the count shown
			// is the number of rewards.
			string name = (isMissionAllRcv ? "MISSION42" : "ORDEAL_MAP_8");
			int cnt = isMissionAllRcv ? missionCnt : rewardlist.Count;
            rewardCount.text = string.Format(Localization.Localize(name), cnt);
		}

		if( null != muchRewardMsg )
        {
			string name = (isMissionAllRcv ? "MISSION41" : "MISSION40");
            muchRewardMsg.text = string.Format(Localization.Localize(name));
		}

		AudioManager.PlaySFX("item_lottery_get");
		if(!wasOpen)
			EnableCollision(false);
	}

	public void ShowRewardPopupMuch( List<RewardItemData> rewardList, GameObject eventReceiver = null, string okMethodName = "", bool isMissionAllRcv = false, int missionCnt = 0 )
	{
		List<RewardData> convertList = new List<RewardData>();
		if( rewardList != null )
		{
			for ( int n = 0; n < rewardList.Count; ++n )
			{
				// Each item becomes a RewardData built from its key, id and value, and the whole
				// list goes to the RewardData overload.
				RewardData rd = new RewardData( rewardList[n].Key, rewardList[n].Id, rewardList[n].Value, null );
				
				if ( null != rd && null != convertList )
					convertList.Add( rd );
			}			
		}		

		ShowRewardPopupMuch( convertList, eventReceiver, okMethodName, isMissionAllRcv, missionCnt );
	}

	public void ShowRewardPopupByMessage(REWARD_TYPE type, int count, int id, string message, GameObject eventReceiver, string okMethodName, bool isMsg, string subData = "")
	{
		// popup panel Ui 초기화 및 keyType에 따른 sprite Active
        ShowPanel(POPUP_TYPE.NORMAL);

		if(null != rewardTip)
		{
			StringBuilder tipMessage = new StringBuilder(256);
		
			// Tip rules: OX quiz boxes use REWARDDESC10 and force the count shown to 2, and the
			// vote mission uses REWARDDESC14. Types outside the coin, cash, lucky bag and
			// anniversary coin group use REWARDDESC10, while that group gets REWARDDESC10 only
			// when isMsg is true.
			if(type == REWARD_TYPE.OX_QUIZ_BOX_RIGHT || type == REWARD_TYPE.OX_QUIZ_BOX_WRONG)
			{
				tipMessage.Append(Localization.Localize("REWARDDESC10"));
				count = 2;
			}
			else if(type == REWARD_TYPE.VOTE_EVENT_MISSION)
			{
				tipMessage.Append(Localization.Localize("REWARDDESC14"));
			}
            else if (!(type == REWARD_TYPE.COIN ||
                     type == REWARD_TYPE.CASH ||
                     type == REWARD_TYPE.EVENT_LUCKY_BAG_HARD ||
                     type == REWARD_TYPE.EVENT_LUCKY_BAG_NORMAL ||
                     type == REWARD_TYPE.EVENT_LUCKY_BAG_EASY ||
                     type == REWARD_TYPE.ANNIVERSARY_COIN))
			{
				tipMessage.Append(Localization.Localize("REWARDDESC10"));
			}
			else if(isMsg)
			{
				tipMessage.Append(Localization.Localize("REWARDDESC10"));
			}

			// A server message goes first and is joined to any tip by a newline; for example,
			// message Hi with tip T becomes Hi, a newline, then T.
			if(!string.IsNullOrEmpty(message))
			{
				if(!string.IsNullOrEmpty(tipMessage.ToString()))
					tipMessage.Insert(0, "\n");
				tipMessage.Insert(0, message);
			}
			
			if(!string.IsNullOrEmpty(tipMessage.ToString()))
			{
                // Proof of hero rewards never show the tip, even when text was built.
                if (type == REWARD_TYPE.PROOF_OF_HERO)
				{
					rewardTip.gameObject.SetActive(false);
				}
				else
				{
					rewardTip.text = tipMessage.ToString();
					rewardTip.gameObject.SetActive(true);
				}
			}
			else
			{
				rewardTip.gameObject.SetActive(false);
			}
		}
		
		// Sub data is mapped for the reward type before it is passed to both the icon and the
		// reward text.
		rewardSprite.ShowSpriteIconWithTooltipData(type, id, count, TextAnchor.UpperRight, false, CommonUtil.GetRewardSubDataWithType((int)type, subData));

		// 팝업 uiCamera show 및 reward data를 속성에 file set.
		ShowPopup(CommonUtil.GetRewardText(type, id, count, CommonUtil.GetRewardSubDataWithType((int)type, subData)), 0f, eventReceiver, okMethodName);

		AudioManager.PlaySFX("item_lottery_get");
	}
	
	// 원년 100pt 보상
	public void ShowRewardPopupByOneYear(GameObject eventReceiver, string okMethodName)
	{
		// Shows the one-year panel with an empty label; its second step appears only after
		// OnEffectFinished.
		ShowPanel(POPUP_TYPE.ONE_YEAR);
		ShowPopup(string.Empty, 0f, eventReceiver, okMethodName);

		AudioManager.PlaySFX("item_lottery_get");
	}

	// NPC컷씬 단일
	public void ShowCharacterCutPopup(GameObject eventReceiver, int characterCutIndex, string _title, string _message, string _btnLabel, string okMethodName)
	{
		ShowPanel(POPUP_TYPE.CHARCTERCUT);
		// Collision is switched off while rootCamera is still inactive, so this happens only on a
		// fresh open and before the camera turns on.
		if(!rootCamera.gameObject.activeSelf)
			EnableCollision(false);
		rootCamera.gameObject.SetActive(true);
		LobbySceneBase.AddEscapeUI( this );

		_eventReceiver = eventReceiver;
		_okMethodName = okMethodName;
		
		if(null != title)
			title.text = _title;
		
		if(null != desc)
			desc.text = _message;
		
		if(null != btnLabel)
			btnLabel.text = _btnLabel;

		characterCut.ShowCharacter(characterCutIndex);
	}

	// NPC컷씬 공용
	public void ShowcharacterCutPopup( GameObject a_eventReceiver, string a_methodName, int a_id, string a_btnLabel )
	{
		// Character-cut data is loaded lazily on the first call, while the dictionary is still
		// empty.
		if ( _charcutdata.Count <= 0 )
			LoadCharacterCutData();
		
		ShowPanel(POPUP_TYPE.CHARCTERCUT);
		if(!rootCamera.gameObject.activeSelf)
			EnableCollision(false);
		rootCamera.gameObject.SetActive(true);
		LobbySceneBase.AddEscapeUI( this );
		
		_eventReceiver = a_eventReceiver;
		_okMethodName = a_methodName;
		
		CharacterCutData charcutdata = new CharacterCutData();

		// An unknown id leaves the panel shown with whatever text it last had.
		if ( _charcutdata.TryGetValue( a_id, out charcutdata ) )
		{
			if(null != title)
				title.text = charcutdata.name;
			
			if(null != desc)
				desc.text = charcutdata.text;
			
			if(null != btnLabel)
				btnLabel.text = a_btnLabel;

			characterCut.ShowCommonCharacterCut(charcutdata.npcImage);

			if ( ! string.IsNullOrEmpty( charcutdata.prefab ) )
			{
				// The prefab name from the data is loaded from the ui folder as a .prefab asset.
				string	str = string.Format("ui/{0}.prefab",charcutdata.prefab);
				GameObject prefab = AssetBundleLoader.Load<GameObject> ( str );
								
				if ( prefab != null )
				{	
					if ( _prefabObject != null )
						Object.Destroy( _prefabObject );

					_prefabObject = Object.Instantiate(prefab) as GameObject;
					
					if ( _prefabObject != null )
					{
						// Local position is read from the source prefab first. Assigning parent
						// keeps world position, so scale, rotation and position are reset
						// afterwards to sit relative to _prefabRoot.
						Vector3 localpos = prefab.transform.localPosition;

						_prefabObject.transform.parent = _prefabRoot.transform;

						CommonUtil.ChangeLayer (_prefabObject, instance._prefabRoot.layer);

						_prefabObject.transform.localScale = Vector3.one;
						_prefabObject.transform.localRotation = Quaternion.identity;
						_prefabObject.transform.localPosition = localpos;
					}
					else
					{
						Debug.LogError ("obj has null.");
					}
				}

				// The guide button is updated only for entries that name a prefab; its page number
				// is passed to the GuideButton component.
				_helpButton.gameObject.SetActive(charcutdata.useGuideButton);

				if(charcutdata.useGuideButton)
				{
					GuideButton btn = _helpButton.GetComponent<GuideButton>();
					btn._openPageNumber = charcutdata.guidePageNum;
				}
			}
		}
	}

	/// <summary>
	/// Returns the scene popup, or instantiates it from ui/FullPopupUI.prefab when none exists. A
	/// newly found or created instance has rootCamera hidden so it starts closed.
	/// </summary>
	public static FullPopupUI instance
	{
		get
		{
         	// 만약 isntance가 없다면
            if(_instance == null)
            {
            	//Scene에서 FullPopupUI라는 클래스의 인스턴스를 찾는다.
                _instance = FindObjectOfType(typeof(FullPopupUI)) as FullPopupUI;
 
				// 있으면 리턴, 만약 없다면
                if (_instance == null)
                {
                	// game object resources.loading 
					GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/FullPopupUI.prefab");
					
					// obuject를 instantiate 후 fullPopupUi 변환.
					GameObject newObject    = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
					_instance = newObject.GetComponent<FullPopupUI>();
				}
				
				_instance.rootCamera.gameObject.SetActive(false);
			}

			return _instance;
		}
	}
	
	/// <summary>
	/// Does nothing if the popup is already open, so a second call keeps the first caller's
	/// receiver, method and label text.
	/// </summary>
	private void ShowPopup(string msg, float okXPos, GameObject eventReceiver, string okMethodName)
	{
		if(rootCamera.gameObject.activeSelf)
			return;
		
		EnableCollision(false);
		rootCamera.gameObject.SetActive(true);
		LobbySceneBase.AddEscapeUI( this );

		_eventReceiver = eventReceiver;

		SetLabel(msg);
		_okMethodName = okMethodName;
	}

	/// <summary>
	/// Also removes the popup from the escape list, which Hide alone does not do.
	/// </summary>
	public void HidePopup()
	{
		if(!rootCamera.gameObject.activeSelf)
			return;
		
		Hide();
		LobbySceneBase.RemoveEscapeUI( this );
	}

	public void Hide()
	{
		// The early return stops Hide from notifying the receiver again or restoring cameras when
		// the popup is already closed.
		if(!rootCamera.gameObject.activeSelf)
		{
			return;
		}

		for(int n = 0; n < muchRewardSlot.Count; ++n)
			muchRewardSlot[ n ].gameObject.SetActive( false );

		// Cameras are restored before rootCamera goes off, and the receiver is notified last,
		// after the popup is closed.
		EnableCollision(true);
		rootCamera.gameObject.SetActive(false);
		
		// The label pivot goes back to Center for the next show.
		if(null != rewardLabel)
			rewardLabel.pivot = UIWidget.Pivot.Center;
		
		if(null != _eventReceiver)
			_eventReceiver.SendMessage(_okMethodName, SendMessageOptions.DontRequireReceiver);
	}

	private void SetLabel(string msg)
	{
		if(null != rewardLabel)
			rewardLabel.text = msg;
	}
	
	///UI카메라 설정을 일시적으로 조절
	private void EnableCollision(bool enable)
	{
		//꺼짐
		if(enable == false)
		{
			//기존 카메라리스트 클리어
			_cameraList.Clear();
			
			//활성중인 카메라중
			UICamera[] cameras = FindObjectsOfType(typeof(UICamera)) as UICamera[];
			foreach(UICamera camera in cameras)
			{
				//널이면 패스
				if(null == camera)
					continue;
				//지금 켜진놈이면 패스
				if(camera == rootCamera)
					continue;
				//충돌중인 카메라일 경우 리스트에 저장
				if(camera.IsCollisionEnabled())
				{
					// Only cameras that were taking input are disabled and recorded, so restoring
					// never turns on a camera that was already off.
					camera.EnableCollision(false);
					_cameraList.Add(camera);
				}
			}
		}
		//팝업 꺼짐
		else
		{
			foreach(UICamera camera in _cameraList)
			{
				if(null != camera)
					camera.EnableCollision(true);
			}
		}
	}

	private void SetRewardDataInMuchPopup( List<RewardData> rewardlist )
	{
		// Below moreTwoLine rewards, item n goes to slot n*2; for example, 3 rewards fill slots 0,
		// 2 and 4. From 8 rewards up, they fill slots 0 to n-1. Indexes past the slot list are
		// skipped.
		for(int n = 0; n < rewardlist.Count; ++n)
		{
			int dataIdx = n;
			if(rewardlist.Count < moreTwoLine)
				dataIdx *= MUCHREWARD_LINE_MAX;
			
			if(muchRewardSlot.Count > dataIdx)
			{
				MuchRewardSlot slot = muchRewardSlot[ dataIdx ];
				if( null != slot )
					slot.SetData( rewardlist[ n ] );
			}
		}
	}

	//보여줄 rewardData 갯수에 따라 센터 좌표를 준다.
	private Vector3 SetCenterPosition( int rewardCount, bool isTwoLine )
	{
		//두줄이면 2
		int reward_line = (isTwoLine == true ? MUCHREWARD_LINE_MAX : 1);
		
		// Worked numbers: 3 rewards on one row give counttwoline 0, x = 315 - 35*2 = 245 and y =
		// -35. 10 rewards on two rows give counttwoline 5, x = 315 - 35*4 = 175 and y = 0.
		int counttwoline = ( reward_line >= MUCHREWARD_LINE_MAX ? rewardCount / reward_line : 0 );

		float xpos = Mathf.Floor( ( muchRewardMaxOfLine - 1 ) * 35 - 35 * ( rewardCount - counttwoline - 1 ) );
		float ypos = (reward_line - MUCHREWARD_LINE_MAX) * 35f;

		return new Vector3( xpos, ypos, 0f );
	}

	//UI Button Event Handler
	[NGUIEventHandler]
	void onPressOk()
	{
		// The OK button closes through HidePopup, which also leaves the escape list.
		HidePopup();
	}

	private void OnAnimationEvent(AnimationEvent e)
	{
		// Forwards an animation event to this object by calling the method named by its string
		// parameter.
		SendMessage(e.stringParameter, SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnEffectFinished()
	{
		// Reveals the one-year second step; Init hides it again on the next show.
		oneYear2ndStep.SetActive(true);
	}

	//로컬 npc data load
	private void LoadCharacterCutData()
	{
		// Reads a JSON array of objects token by token. An object start makes a new entry, known
		// property names fill it, and the object end stores it by id. Dictionary.Add throws if two
		// entries share an id.
		TextAsset txtLoad	= AssetBundleLoader.Load<TextAsset>("text/data/CharacterCutScene.txt");
		
		CharacterCutData tempData = null;

		JsonReader reader = new JsonReader(txtLoad.text);
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))
			{
			}
			else if (JsonUtil.IsArrayEndToken(reader))
			{
				continue;
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				tempData	= new CharacterCutData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				_charcutdata.Add( tempData.id, tempData );
			}
			else if (JsonUtil.IsPropertyName(reader, "id"))
			{
				tempData.id = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "npc_image"))
			{
				tempData.npcImage = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "name"))
			{
				tempData.name = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "text"))
			{
				tempData.text = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "prefab"))
			{
				tempData.prefab = JsonUtil.GetValue(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "guidButton"))
			{
				tempData.useGuideButton = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "pageNum"))
			{
				tempData.guidePageNum = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();
	}
	
	Dictionary< int, CharacterCutData > _charcutdata = new Dictionary< int, CharacterCutData >(5);
}
