using UnityEngine;

/// <summary>
/// The page marks under a rolling list: one mark a page (copies of the first child), the current
/// one lit.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/lobby/Banner/RollingBannerPageController")]
public class RollingBannerPageController : MonoBehaviour
{
	public UIToggle _prefabPage;
	public UIGrid _grid;

	private int _pageCount;
	private int _page;

	public int pageCount { get { return _pageCount; } }
	public int page { get { return _page; } }

	public void Initialize(int count)
	{
		_pageCount = count;
		if (null != _grid && null != _prefabPage)
		{
			Transform parent = _grid.transform;
			for (int i = parent.childCount; i < count; ++i)
			{
				GameObject mark = NGUITools.AddChild(_grid.gameObject, _prefabPage.gameObject);
				mark.name = string.Format("page_{0:00}", i);
			}
			for (int i = 0; i < parent.childCount; ++i)
				parent.GetChild(i).gameObject.SetActive(i < count && count > 1);
			_grid.Reposition();
		}
		SetPage(1);
	}

	/// <summary>Lights the mark of page (from 1).</summary>
	public void SetPage(int page)
	{
		_page = page;
		if (null == _grid)
			return;
		Transform parent = _grid.transform;
		for (int i = 0; i < parent.childCount; ++i)
		{
			UIToggle toggle = parent.GetChild(i).GetComponent<UIToggle>();
			if (null != toggle)
				toggle.value = (i == page - 1);
		}
	}
}
