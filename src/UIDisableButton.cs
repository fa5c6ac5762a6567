/*
 * Disables the UIButton on the same object when it wakes, if there is one.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/UIDisableButton")]
public class UIDisableButton : MonoBehaviour
{
	void Awake()
	{
		UIButton button = base.GetComponent<UIButton> ();

		if (button != null)
		{
			button.isEnabled = false;
		}
	}



}
