using UnityEngine;

/// <summary>
/// The guide window for characters and equipment, one page a subject. Pages are numbered as
/// GuideLinkType (1 character enchant, 9 beyond, 25 immortal beyond ...); each page is a checkbox of the
/// window's page tabs, so checking it shows that page.
/// </summary>
public class GuideCharacter : AbstractPopupUI<GuideCharacter>, IEscapeListener
{
	public UICustomCheckbox[] _checkBoxPages;

	public static void Show(int page)
	{
		instance.OnShowPage(page);
	}

	protected void OnShowPage(int page)
	{
		base.OnShow();

		// page is 1-based; a page the window does not have leaves the current one shown.
		if (0 < page && page <= _checkBoxPages.Length)
			_checkBoxPages[page - 1].isChecked = true;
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
		base.OnClose();
		return true;
	}

	void OnClickClose()
	{
		base.OnClose();
	}
}
