/// <summary>A question or notice to the player, answered through the game's message box (PopupUI): with hasCancel, OK calls okMethodName on target.</summary>
public static class InformationPopupUI
{
	public static void ShowPopup(string message, bool hasCancel, UnityEngine.GameObject target, string okMethodName)
	{
		if (hasCancel)
		{
			PopupUI.instance.ShowOkCancel(message, target, okMethodName);
		}
		else
		{
			PopupUI.instance.ShowOk(message, target, okMethodName);
		}
	}
}
