/*
 * Drives the guild management panel. It fills labels, grade sprites and the management buttons
 * from GuildMain.instance.guildData, and redraws them when UI_GUILD_UPDATE fires or the object is
 * enabled. The click handlers check their conditions and then open the rename or level-up popup,
 * the options UI, or a confirmation before a breakguild request. That request chains callbacks by
 * method name: SendGuildDestroy, then onSuccessGuildDestroy or onFailedGuildDestroy, then
 * onSuccessRefresh. Button rights are applied by index, so btnObject must follow the order of
 * eTYPE_MANAGEBTN.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/GuildManageManage")]
public class GuildManageManage : MonoBehaviour
{

	public UILabel labelName;//길드 이름
	public UISprite sprGrade;//길드 등급
	public UILabel labelMasterName;//길드마스터 이름
	public UILabel labelRank;//랭킹
	public UILabel labelScore;//보유 명성치 
	public UILabel labelMember;//맴버 수
	public UIInput inputName;//길드이름 변경 Input
	public UISprite sprNextGrade;//다음 길드 등급
	public UILabel labelNextScore;//다음 길드 등급에 필요한 명성치
	public GameObject objLevelUp;//길드 레벨업 버튼 활성화 비활성화
	public UILabel labelGoal;//길드 목표
	public UILabel labelJoin;//가입방식
	public UILabel labelSeartch;//검색 허용여부
	/// <summary>
	/// Indexed with eTYPE_MANAGEBTN values, so the inspector order must be: rename, level up,
	/// option change, destroy.
	/// </summary>
	public UIButton[] btnObject;//관리메뉴

	public GuildPopupUIChangeName popupChangeName;
	public GuildPopupUILevelup popupLevelup;

	private enum eTYPE_MANAGEBTN
	{
		eMANAGEBTN_NAMECHANGE = 0,//이름변경
		eMANAGEBTN_LEVELUP,//등급업
		eMANAGEBTN_OPTIONCHANGE,//옵션변경
		eMANAGEBTN_DESTROY,//삭제
		eMANAGEBTN_END
	}


	private void Start()
	{
		// The listener is given the method name as a string, so it must keep matching UpdateUI.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILD_UPDATE, this.gameObject, "UpdateUI");

	}

	void OnDestroy()
	{
		// Removal runs only when an EventManager exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_GUILD_UPDATE, this.gameObject);
		}
	}

	void OnEnable()
	{
		// Both popups are closed first, so reopening the panel starts with no popup left open.
		popupChangeName.OnClose();
		popupLevelup.OnClose();

		UpdateUI();
	}

	void UpdateUI()
	{

		GuildData guildData = GuildMain.instance.guildData;

		labelName.text = guildData.name;
		// Sprite names are built from the level: level 3 gives "grade_3s", and the next-grade
		// sprite below gives "grade_4a".
		sprGrade.spriteName = string.Format("grade_{0}s", guildData.level);
        sprGrade.MakePixelPerfect();
		labelMasterName.text = guildData.master_name;
		labelRank.text = guildData.rank.ToString();
		// The format groups digits: 1234567 prints as "1,234,567", and 0 still prints "0".
		labelScore.text = string.Format("{0:#,###0}", guildData.point);
		labelMember.text = string.Format("{0}/{1}", guildData.numOfMember, CommonData.GetMaxGuildMemberByGuildLevel(guildData.level));

		// A needPoint of 0 keeps the level-up button hidden in the check below.
		int needPoint = CommonData.GetNeedPointToLevelUpGuild((guildData.level + 1));
		labelNextScore.text = string.Format("{0}", needPoint);

		// This max-level test reads FriendManager's copy of the guild data, not guildData used
		// elsewhere here; at max level the next-grade sprite name is cleared.
		if (FriendManager.instance.myData.guildData.level >= CommonConst.MaxGuildLevel)
		{
			sprNextGrade.spriteName = string.Empty;
		}
		else
		{
			sprNextGrade.spriteName = string.Format("grade_{0}a", guildData.level + 1);
		}

		CommonUtil.SetSprite(sprNextGrade, sprNextGrade.spriteName, 0.6f);

		//레벨업 버튼 비활성화.
		bool bLevelup = false;
		// For example, needPoint 5000 with 5200 points shows the button; 4999 points, or a
		// needPoint of 0, hides it.
		if (needPoint != 0 && guildData.point >= needPoint)
		{
			bLevelup = true;
		}
		else
		{
			bLevelup = false;
		}

		objLevelUp.SetActive(bLevelup);


		//관리메뉴
		if (guildData.isMasterGrade)//길드 마스터는 다 사용할 수 있습니다.
		{
			for (int i = 0; i < btnObject.Length; i++)
			{
				btnObject[i].isEnabled = true;
			}
		}
		else
		{
			// Non-masters start with every button disabled, and sub-masters then regain only
			// option change.
			for (int i = 0; i < btnObject.Length; i++)
			{
				btnObject[i].isEnabled = false;
			}

			if (guildData.isSubMasterGrade)
			{
				btnObject[(int)eTYPE_MANAGEBTN.eMANAGEBTN_OPTIONCHANGE].isEnabled = true;
			}
		}

		// This runs after the grade branches, so for any manager grade, masters included, the
		// level-up button follows bLevelup and can be turned off again.
		if (guildData.isManagerGrade)
		{
			btnObject[(int)eTYPE_MANAGEBTN.eMANAGEBTN_LEVELUP].isEnabled = bLevelup;
		}

		if (guildData.isMasterGrade)
		{
			inputName.enabled = true;
		}
		else
		{
			inputName.enabled = false;
		}

		// A goal outside 0–3 leaves the label's previous text in place.
		switch (guildData.guild_goals)
		{
			case 0:
				labelGoal.text = Localization.LocalizeStatic("GUILDCONFIG24");
				break;
			case 1:
				labelGoal.text = Localization.LocalizeStatic("GUILDCONFIG2");
				break;
			case 2:
				labelGoal.text = Localization.LocalizeStatic("GUILDCONFIG3");
				break;
			case 3:
				labelGoal.text = Localization.LocalizeStatic("GUILDCONFIG4");
				break;
		}

		// A value of 0 picks one text and any other value the second; the search flag below works
		// the same way.
		if (guildData.join_enable == 0)
		{
			labelJoin.text = Localization.LocalizeStatic("GUILDCONFIG21");
		}
		else
		{
			labelJoin.text = Localization.LocalizeStatic("GUILDCONFIG22");
		}

		if (guildData.search_enable == 0)
		{
			labelSeartch.text = Localization.LocalizeStatic("GUILDCONFIG17");
		}
		else
		{
			labelSeartch.text = Localization.LocalizeStatic("GUILDCONFIG18");
		}



	}

	void OnClickChangeGuildName()
	{
		//길드 이름 변경
		string guildName = inputName.value.Trim( );

		// A name that is empty after trimming is refused before any other check.
		if (string.IsNullOrEmpty(guildName))
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD82"));
			return;
		}

		// The exact current name is refused with its own message, before the nickname rules run.
		if (string.Compare(GuildMain.instance.guildData.name, guildName) == 0)
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD7"));
			return;
		}

		// A result of 0 means valid. Each ErrorCheckNickname code gets its own message, and any
		// other code falls back to the same message as an empty name.
		int returnMessage = CommonUtil.CheckValidNickname(guildName, CommonData.nameGuildMin, CommonData.nameGuildMax);

		if (returnMessage == 0)
		{
			// The trimmed name goes to the confirmation popup, and the input is cleared.
			popupChangeName.Show(inputName.value.Trim( ));
			inputName.value = string.Empty;
		}
		else if (returnMessage == (int)ErrorCheckNickname.LENGTH_ERROR)
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD83"));
		}
		else if (returnMessage == (int)ErrorCheckNickname.VALUE_ERROR)
		{
			PopupUI.instance.ShowOk(Localization.Localize("TITLE8"));
		}
		else if (returnMessage == (int)ErrorCheckNickname.FILTER_ERROR)
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD84"));
		}
		else
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD82"));
		}

	}


	void OnClickGuildLevelUp()
	{
		//길드 등급업
		//명성치 조건 되는지 확인 버튼 자체 비활성화 되어 있음
		//길드가 최대 등급인지 아닌지 확인
		if (GuildMain.instance.guildData.level >= CommonConst.MaxGuildLevel)
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD43"));
			return;
		}

		popupLevelup.Show();
	}

	void OnClickChangeGuildOption()
	{
		//옵션변경
		GuildOptionConfigUI.Show();
	}

	/// <summary>
	/// The confirmation popup is given this object and the method name SendGuildDestroy to call
	/// back.
	/// </summary>
	void OnClickGuildDestroy()
	{
		//삭제
		InformationPopupUI.ShowPopup(string.Format(Localization.Localize("GUILD20"), GuildMain.instance.guildData.name), true, this.gameObject, "SendGuildDestroy");
	}

	void SendGuildDestroy()
	{
		// Builds "breakguild?sid=<sid>&gid=<gid>"; WWWUtil reports back through the two method
		// names.
		System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
		sb.Append("breakguild?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&gid=").Append(GuildMain.instance.guildData.gid);

		WWWUtil.instance.Get(sb.ToString(), this.gameObject, "onSuccessGuildDestroy", "onFailedGuildDestroy");
	}

	void onSuccessGuildDestroy(string data)
	{
		// Local guild state is dropped before the refresh request, and myData gets an empty
		// GuildData; onSuccessRefresh then shows the result and asks for MoveToLobby.
		CyraVan.BreakGuild();
		FriendManager.instance.myData.guildData = new GuildData();

		GlobalReferencingMonoBehaviour_Destroyable<UserDataUpdateUtil>.Instance.SendRefreshGuildState(gameObject, "onSuccessRefresh");
	}

	void onSuccessRefresh()
	{
		PopupUI.instance.ShowOk(Localization.Localize("GUILD18"), this.gameObject, "MoveToLobby");
	}


	/// <summary>
	/// Known server reasons map to localized messages. "guild-no-not-exists" passes a null target
	/// with MoveToLobbyStateAlram. Other reasons go to OnFailCommonError, and the raw reason is
	/// shown only when that returns false.
	/// </summary>
	void onFailedGuildDestroy(string reason)
	{
		if (reason == "not-guild-master")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD47"));
		}
		else if (reason == "no-gid")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD46"));
		}
		else if (reason == "guild-status-error")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD48"));
		}
		else if (reason == "exist-guild-member")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD21"));
		}
		else if (reason == "re-apply-days-error")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD44"));
		}
		else if (reason == "no-result")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD66"));
		}
		else if (reason == "guild-battle-enter")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD67"));
		}
		else if (reason == "in-guildbattle")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD76"));
		}
		else if (reason == "permission-denied")
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD93"));
		}
		else if (reason == "guild-no-not-exists")
		{
			PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram");
		}	
		else if (GuildBattleFieldDataManager.OnFailCommonError(reason) == true)
		{
			Debug.Log(string.Format("OnFailCommonError : {0}", reason));
		}
		else
		{
			PopupUI.instance.ShowOk(reason);
		}
	}
}
