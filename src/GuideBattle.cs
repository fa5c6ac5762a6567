/*
 * Paged guide popup: Show checks the category, labels each page checkbox from localized GUIDE keys
 * and checks the requested page, and GuideBattlePageButton reads CurrentCategory to load page
 * images.
 */
using UnityEngine;
using gu3.Localization;

public class GuideBattle : AbstractPopupUI<GuideBattle>, IEscapeListener
{
	public enum Category
	{
        BattleTeam = 2,
		END = 3,
	}

	public UICustomCheckbox[] _checkBoxPages;

	private Category _currentCategory;
	public static Category CurrentCategory { get { return instance._currentCategory; } }

	public static void Show(Category category, int page)
	{
		instance.OnShow(category, page);
	}

	protected void OnShow(Category category, int page)
	{
        // Only BattleTeam (2) passes, since END is 3; any other value returns before the popup
        // opens.
        if ((int)Category.BattleTeam <= (int)category && (int)category < (int)Category.END)
        {
            _currentCategory = category;
        }
        else
            return;

		base.OnShow();

		UpdateUI(category);

		// page is 1-based: page 1 checks the first checkbox.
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

	// IEscapeListener

	public bool OnEscapeMessage()
	{
		base.OnClose();
		return true;
	}

	void UpdateUI(Category category)
	{
		for (int n = 0; n < _checkBoxPages.Length; n++)
		{
			UILabel label = _checkBoxPages[n].GetComponentInChildren<UILabel>();
			if (null != label)
				label.text = Localization.instance.Get("GUIDE" + (int)_currentCategory + n);
		}
	}

	void OnClickClose()
	{
		base.OnClose();
	}
}
