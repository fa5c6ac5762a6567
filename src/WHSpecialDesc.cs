/*
 * Sets a label's text, then has CommonUtil.RecomputeCollider recompute the collider against this
 * transform.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/WeaponHistory/WHSpecialDesc")]
public class WHSpecialDesc : MonoBehaviour
{
	public UILabel _desc;
	public BoxCollider2D _collder;

	void SetData(string a_desc)
	{
		_desc.text = a_desc;
		CommonUtil.RecomputeCollider(ref _collder, transform);
	}
}
