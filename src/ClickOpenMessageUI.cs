/*
 * On click, opens the shared message window, on the tab set in the inspector or with the plain
 * Show when tab is NONE.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/message/ClickOpenMessageUI")]
public class ClickOpenMessageUI : MonoBehaviour
{
	public MESSAGE_TAB tab = MESSAGE_TAB.NONE;

	private void OnClick()
	{
		if (this.tab == MESSAGE_TAB.NONE)
		{
			MessageUI.instance.Show();
		}
		else
		{
			MessageUI.instance.Show(this.tab);
		}
	}
}
