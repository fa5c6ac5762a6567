using UnityEngine;

/// <summary>
/// One row of the grand arena ranking list (ArenaRankListPage): rank and nick of a player; a touch
/// asks the page to show that player's team.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaAttackSlot")]
public class ArenaAttackSlot : MonoBehaviour
{
	public UILabel _rankLabel;
	public UILabel _nickLabel;
	public GameObject _selectObj;

	private ArenaUserRankData _data;

	/// <summary>Given by the grid (SendMessage "SetData").</summary>
	void SetData(ArenaUserRankData data)
	{
		_data = data;
		if (_rankLabel != null)
			_rankLabel.text = data.rank.ToString();
		if (_nickLabel != null)
			_nickLabel.text = data.nick;
		SelectSlot(false);
	}

	public ArenaUserRankData GetData()
	{
		return _data;
	}

	public void SelectSlot(bool select)
	{
		if (_selectObj != null)
			_selectObj.SetActive(select);
	}

	[NGUIEventHandler]
	void OnClick()
	{
		if (_data == null)
			return;
		ArenaRankListPage page = NGUITools.FindInParents<ArenaRankListPage>(gameObject);
		if (page != null)
			page.CallTargetInfo(_data);
	}
}
