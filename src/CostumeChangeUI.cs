using UnityEngine;

/// <summary>
/// The costume list as a popup (outside the management screen, where the character info screen
/// holds the list itself): a background by the character's grade and the CostumeList, which asks
/// it to hide again.
/// </summary>
public class CostumeChangeUI : AbstractPopupUI<CostumeChangeUI>, IEscapeListener
{
	public CostumeList costumeList;
	public LobbyCharacterView characterView;

	/// <summary>Opens the list for data (owned: the player has the character).</summary>
	public static void Show(CharacterData data, bool owned, GameObject eventListener = null, string methodName = "")
	{
		instance.OnShow(eventListener, methodName);
		LobbySceneBase.AddEscapeUI(instance);
		instance.costumeList.ShowCharacterInfo(data, owned, true, true);
	}

	public void SetCharacterBg(CharacterData data)
	{
		if (null != characterView && null != data)
			characterView.SetCharacterBackgroundImageByGrade(data.grade);
	}

	public void OnHide()
	{
		OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnHide();
		return true;
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}
}
