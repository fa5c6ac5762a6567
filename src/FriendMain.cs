/*
 * Root of the friend screen. It registers itself, hidden, with LobbySceneBase under
 * LobbyScene.Friend. On each enable it restores the tab from curFriendDuel and broadcasts the
 * current tab. It drives the MAKEFRIEND tutorial by adding a scripted friend named by FRIEND41,
 * opening tabs, sending messages to that friend's slot, and removing the friend at the end.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/friend/FriendMain")]
public class FriendMain : MonoBehaviour
{
	public Transform tutorialTopPointTrans;
	public MyFriendList			friendList;
	void Awake()
	{
		// Starts inactive until the lobby shows it.
		gameObject.SetActive(false);
		if(null != LobbySceneBase.instance)
		{
			LobbySceneBase.instance.AddUI(LobbyScene.Friend, gameObject);
		}
	}
	
	
	
	void Start()
	{
		if(FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.MAKEFRIEND) == false)
		{
			FriendManager.instance.SetTutorialPlay(TUTORIAL_STEP.MAKEFRIEND);
			TutorialUI.Show(CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.MAKEFRIEND), gameObject);
		}
	}

	void OnEnable()
	{
		if( FriendManager.instance.curFriendDuel != -1 )
		{
			// Values 1 to 4 pick both the checkbox named "Checkbox"+id and the matching
			// FRIEND_TAB. The value is then reset to -1 so it applies only once.
			OpenTab(FriendManager.instance.curFriendDuel);
			switch (FriendManager.instance.curFriendDuel)
			{
			case 1:
				MyFriendList.curTab = FRIEND_TAB.KAKAOFRIEND;
				break;
			case 2:
				MyFriendList.curTab = FRIEND_TAB.INVITE;
				break;
			case 3:
				MyFriendList.curTab = FRIEND_TAB.FRIEND;
				break;
			case 4:
				MyFriendList.curTab = FRIEND_TAB.REQUESTED;
				break;
			} 
			FriendManager.instance.curFriendDuel = -1;
		}
		// Dispatched on every enable with MyFriendList.curTab, whether or not the tab changed.
		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_OPEN_FRIEND_TAB);
		evt.arguments.Add("param", MyFriendList.curTab);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
	}

	void OnBack()
	{
		// DontRequireReceiver keeps this from failing when no OnBack handler exists.
		friendList.SendMessage("OnBack", SendMessageOptions.DontRequireReceiver);
		FriendManager.instance.curFriendDuel = -1;
	}
	#region Tutorial
	
	void OnStepStart(TutorialData data)
	{
		if(data.step == ConstTutorialStep.TS_FRIEND_TOP_POINT)
		{
			if (tutorialTopPointTrans != null)
			{
				Vector3 pos = tutorialTopPointTrans.position;
				// Moves the arrow 0.05 world units to the right of the anchor.
				pos.x += 0.05f;
				MoveArrowToPos(pos);
			}
			return;
		}
	}
	
	void OnStepEnd(TutorialData data)
	{
		if(data.step == CommonUtil.GetTutorialStepOfStart(TUTORIAL_STEP.MAKEFRIEND))
		{
			// The start step adds the scripted friend, so later steps can find its slot.
			TuTorialSetGMData();
		}
		else if(data.step == (int)TUTORIAL_STEP.FRIEND_TUTORIAL_FIND_MYFRIEND_DESC)
		{
			OpenTab(4);
		}
		else if(data.step == (int)TUTORIAL_STEP.FRIEND_TUTORIAL_FIND_REQ_ACCEPT_Z_DESC)
		{
			TutorialMsg("onSuccessAccept");
		}
		else if(data.step == ConstTutorialStep.TS_FRIEND_TAB_GAME)
		{
			OpenTab(3);
		}
		else if(data.step == ConstTutorialStep.TS_FRIEND_SEND_POINT)
		{
			TutorialMsg("onTutorialSend");
		}
		else if(data.step == (int)TUTORIAL_STEP.FRIEND_TUTORIAL_FIND_INVITE_Z_DESC)
		{
			OpenTab(2);
		}
		else if(data.step == (int)TUTORIAL_STEP.FRIEND_TUTORIAL_FIND_FRIEND_Z_CLICK)
		{
			// The last step reports the tutorial end, tells the scripted slot to run
			// onSuccessDelete, and then removes that friend from the list.
			FriendManager.instance.SendTutorialEnd(TUTORIAL_STEP.MAKEFRIEND, gameObject, "onSuccessTutorial");
			TutorialMsg("onSuccessDelete");
			TuTorialRemoveFriend();
		}
	}
	

	/**
	@brief	지정한 인덱스를 선택한다 (radio button)
	@param[in]	id		인덱스
	*/
	void OpenTab(int id)
	{
		UICustomCheckbox[] buttons = gameObject.GetComponentsInChildren<UICustomCheckbox>();
		foreach(UICustomCheckbox tab in buttons)
		{
			// Acts like a radio group: only the child checkbox named "Checkbox"+id is checked, and
			// all others are cleared.
			if (tab.name == "Checkbox" + id)
			{
				tab.isChecked = true;
			}
			else
			{
				tab.isChecked = false;
			}
		}
	}
	
	void TutorialMsg(string method)
	{
		MyFriendListSlot[] buttons = gameObject.GetComponentsInChildren<MyFriendListSlot>();
		foreach(MyFriendListSlot tab in buttons)
		{
			// Only the first slot whose name label equals the localized FRIEND41 text receives the
			// message.
			if(tab.NameLabel.text == Localization.Localize("FRIEND41"))
			{
				tab.gameObject.BroadcastMessage(method);
				break;
			}
		}
	}

	void TuTorialSetGMData()
	{
		UserData userData = new UserData();
		userData.character = 1015;
		userData.login_timer.remainTime = 60.0f;
		// The scripted entry shows up as a new, non-Kakao friend request.
		userData.buddystate = FRIEND_STATE.REQUESTED;
		userData.isKakaoFriend = false;
		userData.nick = Localization.Localize("FRIEND41");
		userData.isNew = true;
		FriendManager.instance.AddFriend(userData);
	}

	void onSuccessTutorial(string text)
	{
		TutorialUI.SetTutorialEnd(TUTORIAL_STEP.MAKEFRIEND, text);
		CyraVan.TutorialReward(TUTORIAL_STEP.MAKEFRIEND,null,null,null);
	}

	void TuTorialRemoveFriend()
	{
		UserData[] uDatas = FriendManager.instance.GetFriendList();
		foreach(UserData uData in uDatas)
		{
			if(uData.nick == Localization.Localize("FRIEND41"))
			{
				FriendManager.instance.RemoveFriend(uData);
				break;
			}
		}
	}
	
	void MoveArrowToPos(Vector3 pos)
	{
		Vector3 temp = pos;
		// Converts the world position into viewport coordinates of the camera found for layer 10
		// before placing the tutorial arrow.
		Camera temp_camera = NGUITools.FindCameraForLayer(10);
		temp = temp_camera.WorldToViewportPoint(temp);
		TutorialUI.SetArrowPosition(temp);
	}
	#endregion
}
