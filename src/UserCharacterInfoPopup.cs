using UnityEngine;

/// <summary>
/// The details of one character of another player, or of the player's own character seen from a team
/// screen: the character info view (MyCharacterInfo) in a popup of its own, with the buttons that the
/// access type allows. applyData and usn name whose character it is (the owner's guild entry and user
/// number; 0 for a character of the shown user screen). Closing it sends Event_UI_CharacterInfo_Close.
/// </summary>
public class UserCharacterInfoPopup : AbstractPopupUI<UserCharacterInfoPopup>, IEscapeListener
{
	public MyCharacterInfo characterInfo;

	private CharacterInfoManage.AccessType mAccessType = CharacterInfoManage.AccessType.UserInfo;
	private GuildApplyData mOwnerApplyData;
	private long mOwnerUsn;

	public static void Show(CharacterData data, GuildApplyData applyData = null, long usn = 0L)
	{
		instance.OnShowCharacter(data, applyData, usn);
	}

	private void OnShowCharacter(CharacterData data, GuildApplyData applyData, long usn)
	{
		mOwnerApplyData = applyData;
		mOwnerUsn = usn;

		base.OnShow();

		if (null == characterInfo)
			characterInfo = GetComponentInChildren<MyCharacterInfo>();
		characterInfo.data = data;
		characterInfo.SetAccessType(mAccessType);
		characterInfo.SetUpdate_ = true;
	}

	public void SetAccessType(CharacterInfoManage.AccessType accessType)
	{
		mAccessType = accessType;
		if (null != characterInfo)
			characterInfo.SetAccessType(accessType);
	}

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
		OnClickClose();
		return true;
	}

	void OnClickClose()
	{
		mOwnerApplyData = null;
		mOwnerUsn = 0L;
		base.OnClose();
		Monster.EventManager.SendEvent(GlobalEvents.Event_UI_CharacterInfo_Close);
	}
}
