using UnityEngine;

/// <summary>
/// The answer to a full equipment inventory: asks whether to go and make room; on OK it calls
/// methodName on eventListener and opens the management screen, where equipment is sold.
/// </summary>
public class EquipmentSell
{
	private static EquipmentSell instance_;

	public static EquipmentSell instance
	{
		get
		{
			if (null == instance_)
				instance_ = new EquipmentSell();
			return instance_;
		}
	}

	public void ShowShop(string message, GameObject eventListener, string methodName)
	{
		PopupUI.instance.ShowOkCancel(message, delegate
		{
			if (null != eventListener && !string.IsNullOrEmpty(methodName))
				eventListener.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			LobbySceneBase.instance.SwitchScene(LobbyScene.Manage);
		});
	}
}
