/*
 * Rebuilds a grid of stage drop items from a list, then repositions the grid and resets the scroll
 * view; a null list leaves everything as it was, and disabling empties the grid.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/DropList")]
public class DropList : MonoBehaviour
{
	public GameObject prefab;
	public UICustomGrid grid;
	public UIScrollView view;

	public void UpdateList(List<StageDropInfo> list)
	{
		if (null == list)
		{
			return;
		}

		grid.Clear();
		grid.SetDataList(prefab, CommonUtil.GetObjectList<StageDropInfo>(list));
		grid.repositionNow = true;
		view.ResetPosition();
	}

	void OnDisable()
	{
		grid.Clear();
	}
}
