using UnityEngine;

/// <summary>
/// The start of a stage: the ready screen's start button (FriendList.ClickStart) and a result
/// panel's replay (after the friend list update) send it SendStartGame. The team's three slots
/// and its pet become the party of the battle, the mode's start request goes out
/// (CommonUtil.GetStartPacket) and its answer starts the battle (CommonUtil.onSuccessGameStart,
/// which loads the battle scene).
/// </summary>
public class GameStartButton : MonoBehaviour
{
	/// <summary>Set while a start request is on its way, so a second touch sends none.</summary>
	private bool sending_ = false;

	void SendStartGame()
	{
		if (sending_)
			return;
		sending_ = true;

		MyData my = FriendManager.instance.myData;
		SharedData.myCsn = my.csn;
		SharedData.slot[0].set(my.slot2csn);
		SharedData.slot[1].set(my.slot3csn);
		PetData pet = FriendManager.instance.GetMyPetData();
		SharedData.myPetCsn = pet != null ? pet.csn : 0;

		WWWUtil.instance.Get(CommonUtil.GetStartPacket(), gameObject, "OnStartGameSuccess", "OnStartGameFail", true, false, true);
	}

	void OnStartGameSuccess(string text)
	{
		sending_ = false;
		CommonUtil.onSuccessGameStart(text);
	}

	/// <summary>The server's reason is shown as the message's key.</summary>
	void OnStartGameFail(string reason)
	{
		sending_ = false;
		PopupUI.instance.ShowOk(Localization.Localize(reason));
	}
}
