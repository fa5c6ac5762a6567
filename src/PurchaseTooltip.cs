/*
 * On click, shows the SHOP27 tooltip below and left of the parent, and passes press, drag and
 * scroll events up to the parent.
 */
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/shop/PurchaseTooltip")]
public class PurchaseTooltip : MonoBehaviour {

	void OnClick()
	{
		Vector3 pos = transform.parent.localPosition;
		pos.y -= 10f;
		pos.x -= 200f;
		// The offset is applied in the parent's local space, then converted to world space through
		// the grandparent.
		pos = transform.parent.parent.TransformPoint(pos);
		TooltipUI.Show(string.Empty, Localization.Localize("SHOP27"), pos.x, pos.y, 0f, TextAnchor.UpperLeft, 0f, true);
	}

	void OnPress(bool pressed)
	{
		transform.parent.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDrag(Vector2 delta)
	{
		transform.parent.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnScroll(float delta)
	{
		transform.parent.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
	}
}
