using UnityEngine;

/// <summary>
/// The grand arena's help popup. Its pages: 1 the arena and defence, 2 attack, 3 the ready page.
/// </summary>
public class ArenaGuide : AbstractPopupUI<ArenaGuide>, IEscapeListener
{
	/// <summary>The help pages, the first for page 1.</summary>
	public GameObject[] _pages;

	public static void Show(int page)
	{
		instance.OnShow();
		instance.SetPage(page);
		LobbySceneBase.AddEscapeUI(instance);
	}

	private void SetPage(int page)
	{
		if (_pages == null)
			return;
		for (int i = 0; i < _pages.Length; i++)
		{
			if (_pages[i] != null)
				_pages[i].SetActive(i == page - 1);
		}
	}

	protected override void OnClose()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		base.OnClose();
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}
}
