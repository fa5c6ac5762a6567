/*
 * A popup that shows a localized title and description from the keys passed to Show and resets its
 * scroll view each time. It registers for the escape key while enabled and closes when escape
 * arrives.
 */
using UnityEngine;


public class CharacterDetailInfomationPopup : AbstractPopupUI<CharacterDetailInfomationPopup>, IEscapeListener {
	public UILabel	m_titleLabel;
	public UILabel	m_descLabel;
	public UIScrollView		m_scrView;

	private string m_title;
	private string m_desc;
	
	#region IEscapeListener
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI( this );
	}
	
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI( this );
	}
	
	public bool OnEscapeMessage()
	{
		OnClose();
		// This returns true after closing, whereas ChangeNicknamePopupUI returns false.
		return true;
	}
	#endregion
	
	public static void Show(string title, string desc)
	{
		instance.OnShow(title, desc);
	}
	

	void OnShow(string title, string desc)
	{
		base.OnShow(null, string.Empty);
		
		m_title = title;
		m_desc = desc;
		
		UpdateUI();
	}

	void UpdateUI()
	{
		if (m_titleLabel != null)
		{
			// m_title and m_desc are localization keys, not display text.
			m_titleLabel.text = Localization.Localize(m_title);
		}
		if (m_descLabel != null)
		{
			m_descLabel.text = Localization.Localize(m_desc);
		}

		m_scrView.ResetPosition();
	}
	
	protected override void OnClose() {
		base.OnClose();
	}
}
