/*
 * On click, shows the localized LOBBY29 tooltip at the parent's local position shifted by 107 and
 * -20, converted to world space through the grandparent.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/ShowFriendPointTip")]
public class ShowFriendPointTip : MonoBehaviour
{
	void OnClick()
	{
		Vector3 showPoint = transform.parent.localPosition;
		showPoint.x += 107;
		showPoint.y -= 20;
		showPoint = transform.parent.parent.TransformPoint(showPoint);
		
		TooltipUI.Show(Localization.Localize("LOBBY29"), string.Empty, showPoint.x, showPoint.y);
	}
}
