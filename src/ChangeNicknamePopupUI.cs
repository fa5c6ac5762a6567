/*
 * A nickname-change popup. It validates the typed name locally, asks the server whether the name
 * is taken, shows a before/after confirm view, and then submits the change. The singleton is built
 * from a prefab on first access and cleared on destroy. While the popup is open, it turns off
 * input on the other UI cameras that had it on and restores exactly those on close. Server replies
 * come back by method name through WWWUtil, and errors appear as result codes in one description
 * label, which resets when the input is selected again.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Globalization;

[AddComponentMenu("Script/UI/newLobby/popup/ChangeNicknamePopupUI")]
public class ChangeNicknamePopupUI : MonoBehaviour, IEscapeListener
{
	private static ChangeNicknamePopupUI instance_ = null;
	/// <summary>
	/// The first access loads and instantiates the prefab. Later calls reuse it until OnDestroy
	/// clears instance_.
	/// </summary>
	public static ChangeNicknamePopupUI instance
	{
		get
		{
			if( null == instance_ )
			{
				GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/ChangeNicknamePopupUI.prefab");
				GameObject go = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
				instance_ = go.GetComponent<ChangeNicknamePopupUI>();
			}
			return instance_;
		}
	}
	public UICamera rootCamera;
	public UICamera confirmPopupCamera;
	/// <summary>
	/// Cameras this popup disabled, so that closing re-enables only those.
	/// </summary>
	List<UICamera> cameraList_ = new List<UICamera>();

	string nickname_ = string.Empty;
	public UIInput nicknameInput;
	public UILabel beforeNickname;
	public UILabel afterNickname;
	public UILabel changenickResultdesc;

	// error 체크 - 밑줄 변경
	bool bInputNicknameError = false;

	/// <summary>
	/// The value given to Show, sent as sn with the update request.
	/// </summary>
	long id_;

	void OnDestroy()
	{
		instance_ = null;
	}

	#region IEscapeListener
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return false;
	}
	#endregion

	void Update()
	{
		if(bInputNicknameError)
		{
			// After an error, selecting the input again restores the default text and clears the
			// error flag.
			if(nicknameInput.isSelected)
			{
				ResultChangeNickname(0);
			}
		}
	}
	public static void Show(long id )
	{
		instance.ShowPopup(id);
	}

	void ShowPopup(long id)
	{
		nickname_ = string.Empty;
		id_ = id;

		// Other cameras are blocked before activating, so only this popup and its confirm view
		// take input.
		EnableCollision( false );
		this.gameObject.SetActive( true );

		ResultChangeNickname(0);
	}

	void OnClose()
	{
		// With the confirm view open, closing only hides that view. A second close hides the popup
		// itself.
		if( confirmPopupCamera.gameObject.activeSelf )
		{
			HideConfirmPopup();
			return;
		}
		nicknameInput.value = string.Empty;

		EnableCollision( true );
		this.gameObject.SetActive( false );
	}

	void OnChange()
	{
		// nickname 공백제거(알림테스트) -양끝 공백 제거
		string nick = nicknameInput.value.Trim();
		// A name that is blank after trimming does nothing.
		if (string.IsNullOrEmpty(nick))
			return;

		int nRet = CheckValidNickname(nick);
		if ( nRet == 0 )
		{
			nickname_ = nick;

			string url = "checkexistsnick?sid=";
			url += FriendManager.instance.myData.sid;
			// The name is URI-escaped, and sid comes from FriendManager's myData.
			url += "&nick=" + CommonUtil.EscapeUriString(nickname_);
			WWWUtil.instance.Get( url, this.gameObject, "onCheckNicknameSuccess", "onCheckNicknameFail" );
		}
		else
		{
			bInputNicknameError = true;

			// CheckValidNickname returns negative codes. Negating them gives the positive codes
			// ResultChangeNickname maps, for example -9 becomes 9.
			ResultChangeNickname( -nRet, true);
		}
	}

	void onCheckNicknameSuccess(string param)
	{
		JsonReader reader = new JsonReader(param);
		while(reader.Read())
		{
			// Only the ret property is used. A value of 1 opens the confirm view, and any other
			// value shows code 6, the same as exists-nick.
			if(JsonUtil.IsPropertyName(reader, "ret"))
			{
				int result = JsonUtil.GetValueInt(reader);
				if( result == 1 )
				{
					ShowConfirmPopup();
				}
				else
				{
					ResultChangeNickname( 6, true);
				}
			}
		}
		reader.Close();
	}

	void onCheckNicknameFail(string error)
	{
		// bad-nick maps to code 7. Any other error shows an OK popup that targets LoadTitle on
		// this object.
		if( error == "bad-nick" )
		{
			ResultChangeNickname( 7, true );
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), this.gameObject, "LoadTitle");
		}
	}

	void ShowConfirmPopup()
	{
		// Only rootCamera is blocked here, because ShowPopup already blocked the others.
		rootCamera.EnableCollision( false );

		// The NGUI color tags make the old and new names show in different colors.
		beforeNickname.text = "[C90000]" + FriendManager.instance.myData.nick;
		afterNickname.text = "[2F9D27]" + nickname_;

		confirmPopupCamera.gameObject.SetActive( true );		
	}

	void HideConfirmPopup()
	{
		rootCamera.EnableCollision( true );
		confirmPopupCamera.gameObject.SetActive( false );
	}

	void OnConfirmPopupClose()
	{
		HideConfirmPopup();
	}

	void OnConfirmPopupOK()
	{
		string url = "updatenick?sid=";
		url += FriendManager.instance.myData.sid;
		url += "&sn=" + id_;
		url += "&nick=" + CommonUtil.EscapeUriString(nickname_);
		WWWUtil.instance.Get( url, this.gameObject, "onChangeNicknameSuccess", "onChangeNicknameFail" );
	}

	void onChangeNicknameSuccess(string param)
	{
		// The name is updated in CyraVan and FriendManager, both views close, and chat
		// disconnects. The final OK popup then targets LoadTitle.
		CyraVan.ChangeNickName( FriendManager.instance.myData.nick, nickname_);
		FriendManager.instance.ChangeNickname(nickname_);

		HideConfirmPopup();
		OnClose();

        ChatUI.Disconnect();

		string msg = string.Format(Localization.Localize("CHANGENICK7"), nickname_);
		PopupUI.instance.ShowOk( msg, this.gameObject, "LoadTitle" );
	}

	void onChangeNicknameFail(string error)
	{
		HideConfirmPopup();
		if(error == "exists-nick")
		{
			ResultChangeNickname( 6, true );
		}
		else if( error == "bad-nick" )
		{
			ResultChangeNickname( 7, true );
		}else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), this.gameObject, "LoadTitle");
		}
	}

	int CheckValidNickname(string nickname)
	{
		// 속어 체크
		if( CommonUtil.CheckSlang( nickname ) )
		{
			// Slang returns -7, which shows as code 7, the same message as the server's bad-nick.
			return -7;
		}

		char[] chars = nickname.ToCharArray();
		int byteCount = 0;
		int typeCount = 0;
		// Letters and digits count one unit each. OtherLetter characters (which include Hangul
		// syllables) count two unless listed in TITLE12. Any other character, such as a space or a
		// symbol, returns -8 at once.
		foreach(char c in chars)
		{
			UnicodeCategory type = char.GetUnicodeCategory(c);
			switch(type)
			{
			case UnicodeCategory.DecimalDigitNumber:
			case UnicodeCategory.LowercaseLetter:
			case UnicodeCategory.UppercaseLetter:
				++byteCount;
				++typeCount;
				break;
			case UnicodeCategory.OtherLetter:
				if( CheckKoreanCharacter(c) == false ) // 입력 가능한 한글 조합인지 체크
				{
					return -11;	//조합되지 않은 음절
				}
				byteCount += 2;
				++typeCount;
				break;
			default:
				return -8; //허용되지 않은 특수문자
			}

		}

		// A name needs at least two characters and at most 14 units, and both limits report -9.
		// For example, seven syllables make 14 and pass, while "ab" plus seven syllables make 16
		// and fail.
		if(typeCount < 2)
		{
			return -9;
		}
		if(byteCount > 14)
		{
			return -9;
		}

		return 0;
	}

	bool CheckKoreanCharacter(char c)
	{
		// TITLE12's localized text is used as a list of forbidden characters, and it is looked up
		// again for every character checked.
		string disableKoreanChar = Localization.Localize("TITLE12");
		char[] charArray = disableKoreanChar.ToCharArray();
		foreach(char disableChar in charArray )
		{
			if( c == disableChar )
			{
				return false;
			}
		}
		return true;
	}

	void EnableCollision(bool enable)
	{
		if(enable == false)
		{
			cameraList_.Clear();
			
			// Both of this popup's own cameras are skipped, and only cameras that had collision on
			// are recorded.
			UICamera[] tempCameraArray = FindObjectsOfType(typeof(UICamera)) as UICamera[];
			foreach(UICamera targetCamera in tempCameraArray)
			{
				if(targetCamera == null)
				{
					continue;
				}
				if(targetCamera==confirmPopupCamera)
				{
					continue;
				}
				if(targetCamera==rootCamera)
				{
					continue;
				}
				
				if(targetCamera.IsCollisionEnabled() == true)
				{
					targetCamera.EnableCollision(false);
					cameraList_.Add(targetCamera);
				}
			}
		}
		else
		{
			foreach(UICamera tempCamera in cameraList_)
			{
				if(tempCamera == null)
				{
					continue;
				}
				
				tempCamera.EnableCollision(true);
			}
			cameraList_.Clear();
		}
	}

    void ResultChangeNickname(int nResult, bool bErrorCheck = false)
    {
        // Every call sets the error flag, so a call without bErrorCheck clears it. Code 0 and
        // unknown codes both show CHANGENICK1.
        bInputNicknameError = bErrorCheck;
        switch (nResult)
        {
            case 0: //성공
                {
                    changenickResultdesc.text = Localization.Localize("CHANGENICK1");
                    break;
                }
            case 7:
                {
                    changenickResultdesc.text = Localization.Localize("CHANGENICK2");
                    break;
                }
            case 8:
                {
                    changenickResultdesc.text = Localization.Localize("CHANGENICK3");
                    break;
                }
            case 9:
                {
                    changenickResultdesc.text = Localization.Localize("CHANGENICK4");
                    break;
                }
            case 11:
                {
                    changenickResultdesc.text = Localization.Localize("CHANGENICK5");
                    break;
                }
            case 6:
                {
                    changenickResultdesc.text = Localization.Localize("CHANGENICK6");
                    break;
                }
            default:
                {
                    changenickResultdesc.text = Localization.Localize("CHANGENICK1");
                    break;
                }
        }
    }
}
