using UnityEngine;

/// <summary>
/// The base stats row of the equipment history description (EquipData.BaseInfo_EquipmentHS text);
/// the description refreshes it when the shown enchant level changes.
/// </summary>
public class WHBaseGroup : MonoBehaviour
{
	public UILabel _desc;
	public BoxCollider2D _collder;

	/// <summary>The collider is recomputed after the text changes so its bounds follow the label.</summary>
	public void SetData(string a_desc)
	{
		_desc.text = a_desc;
		if (_collder != null)
			CommonUtil.RecomputeCollider(ref _collder, transform);
	}
}
