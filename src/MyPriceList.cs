/*
 * Keeps a list of MyPriceItem rows in step with a data list. Surplus rows are destroyed, existing
 * rows are reused with new data, and missing rows are instantiated from the prefab under this
 * transform, stacked vertically. A null list destroys every row.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyPriceListData
{
	public REWARD_TYPE type;

	public int id;

	public MyPriceListData(REWARD_TYPE type, int id)
	{
		this.type = type;
		this.id = id;
	}
}

public class MyPriceList : MonoBehaviour
{
	public GameObject _prefab;

	/// <summary>
	/// Vertical spacing per row; with -33, the third row (j = 2) sits at y = -66.
	/// </summary>
	public float _offset = -33f;

	private List<MyPriceItem> _list = new List<MyPriceItem>();

	public void SetPriceList(List<MyPriceListData> dataList)
	{
		if (dataList == null)
		{
			AllClear();
			return;
		}
		int i = 0;
		while (i < _list.Count)
		{
			// The index is not advanced after a removal because the next row shifts into slot i.
			if (i >= dataList.Count)
			{
				Object.Destroy(_list[i].gameObject);
				_list.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
		for (int j = 0; j < dataList.Count; j++)
		{
			if (_list.Count > j)
			{
				_list[j].SetType(dataList[j]);
				continue;
			}
			GameObject rowObject = Object.Instantiate(_prefab) as GameObject;
			MyPriceItem priceItem = rowObject.GetComponent<MyPriceItem>();
			// A prefab without MyPriceItem is discarded, and that data entry gets no row.
			if (priceItem == null)
			{
				Object.Destroy(rowObject);
				continue;
			}
			rowObject.transform.parent = base.transform;
			rowObject.transform.localPosition = new Vector3(0f, (float)j * _offset);
			rowObject.transform.localScale = Vector3.one;
			priceItem.SetType(dataList[j]);
			_list.Add(priceItem);
		}
	}

	private void AllClear()
	{
		while (_list.Count > 0)
		{
			Object.Destroy(_list[0].gameObject);
			_list.RemoveAt(0);
		}
	}
}
