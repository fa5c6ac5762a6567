/*
 * A popup for the PVP reward reply. It shows the previous rank and rating, shows the first reward
 * when a reward is flagged, and copies coin, cash and friendship from the reply into the player
 * data. Show records whether it was opened on lobby entry, and closing then toggles the lobby
 * state. It registers for escape handling while enabled, and escape closes it.
 */
using UnityEngine;

public class silverStarRewardPopup : AbstractPopupUI<silverStarRewardPopup>, IEscapeListener
{
	public UILabel rankLabel;
	public UILabel scoreLabel;
	public battleReward _battleReward;
	public GameObject rewardGroup;

	private bool lobbyEnter_;

	public void SetData(WWWPacket.SilverStarReward a_data)
	{
		rankLabel.text = a_data.detail.pvpInfo.prev_rank_no.ToString();
		scoreLabel.text = a_data.detail.pvpInfo.prev_rating.ToString();

		// When is_reward is 1, the first reward is shown; more than one reward also marks an
		// unread message.
		if (a_data.detail.is_reward == 1)
		{
			rewardGroup.SetActive(true);
			_battleReward.SetData(a_data.detail.rewards.Count > 0 ? a_data.detail.rewards[0].reward1 : null, true);
			if (a_data.detail.rewards.Count > 1)
				FriendManager.instance.SetUnreadMessage(1);
		}
		else
			rewardGroup.SetActive(false);

		// The gain is taken before cash is overwritten: 1200 in the reply against 1000 held gives
		// 200.
		int addCrystal = a_data.detail.cash - FriendManager.instance.myData.cash;
		int prevCrystal = FriendManager.instance.myData.cash;

		FriendManager.instance.myData.coin = a_data.detail.coin;
		FriendManager.instance.myData.cash = a_data.detail.cash;
		FriendManager.instance.myData.friendship = a_data.detail.friendship_pnt;

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_GAME_MODE_REFRESH_POINT));
		// Logs the gain, the new total, the previous total and the previous rank number.
		CyraVan.PVPSilverStarReward(addCrystal, FriendManager.instance.myData.cash, prevCrystal, a_data.detail.pvpInfo.prev_rank_no);
	}

	public static void Show(bool lobbyEnter)
	{
		instance.OnShow(lobbyEnter);
	}

	private void OnShow(bool lobbyEnter)
	{
		lobbyEnter_ = lobbyEnter;
		base.OnShow(null, string.Empty);
	}

	protected override void OnClose()
	{
		base.OnClose();
		if(lobbyEnter_)
			LobbyMainNew.instance.ToggleChangeState();
	}



	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}


}
