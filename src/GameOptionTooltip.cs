/*
 * Shows the localized OPTION text for index as a tooltip. It is placed 10 units below its parent
 * and converted to world space through the grandparent. Press, drag and scroll are forwarded to
 * the parent, so scrolling over the icon still reaches it.
 */
using UnityEngine;
using Monster;

/// <summary>
/// 옵션창 항목 설명 툴팁  
/// </summary>
[AddComponentMenu("Script/UI/newLobby/config/GameOptionTooltip")]
public class GameOptionTooltip : MonoBehaviour {

	void OnClick()
	{
		Vector3 posParent = this.transform.parent.localPosition;
		
		posParent.y -= 10f;
		posParent = this.transform.parent.parent.TransformPoint(posParent);
		
		TooltipUI.Show(Localization.Localize("OPTION" + index), "", posParent.x, posParent.y, 0, TextAnchor.UpperLeft);
	}
	
	public int index;
	
	void OnPress(bool pressed)
	{	
		this.transform.parent.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDrag(Vector2 delta)
	{
		this.transform.parent.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnScroll(float delta)
	{
		this.transform.parent.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
	}
}
