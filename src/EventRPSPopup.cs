/*
 * Shows the cached coin count at once, then replaces it with the status reply. A play request goes
 * out only when the coins held cover the price. The play reply sets the new coin count, the
 * server's hand, the result text and any reward popup. mPlaying blocks further plays while a
 * request is out and is cleared by every reply or failure.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// The rock-paper-scissors event: one round costs CommonData.eventRPSPrice anniversary coins; the
/// server plays the other hand (eventrpsplay) and gives the round's reward. The coins held are
/// shown from the status (eventrpsstatus) fetched on opening.
/// </summary>
public class EventRPSPopup : AbstractPopupUI<EventRPSPopup>, IEscapeListener
{
	/// <summary>
	/// These values are sent as select, 1 to 3.
	/// </summary>
	public enum HAND
	{
		ROCK = 1,
		PAPER = 2,
		SCISSORS = 3,
	}

	public UILabel coinLabel;
	public UILabel priceLabel;
	public UILabel resultLabel;
	public UISprite enemyHandSprite;

	private bool mPlaying;

	public override void OnShow(GameObject eventListener = null, string methodName = "")
	{
		base.OnShow(eventListener, methodName);
		mPlaying = false;
		if (resultLabel != null)
			resultLabel.text = string.Empty;
		UpdateUI();
		StringBuilder sb = new StringBuilder(64);
		sb.Append("eventrpsstatus?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessStatus", "OnFail", true, false, true);
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	private void UpdateUI()
	{
		if (coinLabel != null)
			coinLabel.text = string.Format("{0:#,###0}", FriendManager.instance.myData.anniversary_coin);
		if (priceLabel != null)
			priceLabel.text = string.Format("{0:#,###0}", CommonData.eventRPSPrice);
	}

	private void OnSuccessStatus(string text)
	{
		LitJson.JsonData detail = Detail(text);
		if (detail != null && detail.ContainsKey("anniversary_coin"))
			FriendManager.instance.myData.anniversary_coin = Int(detail, "anniversary_coin");
		UpdateUI();
	}

	[NGUIEventHandler]
	private void OnClickRock() { Play(HAND.ROCK); }

	[NGUIEventHandler]
	private void OnClickPaper() { Play(HAND.PAPER); }

	[NGUIEventHandler]
	private void OnClickScissors() { Play(HAND.SCISSORS); }

	private void Play(HAND hand)
	{
		if (mPlaying)
			return;
		// The coin check is local and nothing is deducted here; the count changes only when a
		// reply carries anniversary_coin.
		if (FriendManager.instance.myData.anniversary_coin < CommonData.eventRPSPrice)
		{
			// 재화가 부족합니다
			PopupUI.instance.ShowOk(Localization.Localize("SHOP1"), null, string.Empty);
			return;
		}
		mPlaying = true;
		StringBuilder sb = new StringBuilder(64);
		sb.Append("eventrpsplay?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&select=").Append((int)hand);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessPlay", "OnFail", true, false, true);
	}

	/// <summary>detail: result (0 lose, 1 draw, 2 win), the server's hand, the coins left and the
	/// reward (msg_type, msg_value, qty).</summary>
	private void OnSuccessPlay(string text)
	{
		mPlaying = false;
		LitJson.JsonData detail = Detail(text);
		// A reply without a detail object changes nothing on screen; mPlaying is already cleared,
		// so another play is possible.
		if (detail == null)
			return;
		int result = Int(detail, "result");
		if (detail.ContainsKey("anniversary_coin"))
			FriendManager.instance.myData.anniversary_coin = Int(detail, "anniversary_coin");
		if (enemyHandSprite != null)
			enemyHandSprite.spriteName = "rps_" + Int(detail, "enemy_select");
		if (resultLabel != null)
			resultLabel.text = Localization.Localize("EVENT_RPS_RESULT_" + result);
		UpdateUI();

		// With no reward object the type stays NONE, so CyraVan.EventRPSPlay still receives the
		// round but no reward popup opens.
		REWARD_TYPE type = REWARD_TYPE.NONE;
		int value = 0;
		int qty = 0;
		if (detail.ContainsKey("reward") && detail["reward"].IsObject)
		{
			LitJson.JsonData reward = detail["reward"];
			type = (REWARD_TYPE)Int(reward, "msg_type");
			value = Int(reward, "msg_value");
			qty = Int(reward, "qty");
		}
		CyraVan.EventRPSPlay(result, type, value, qty);
		if (type != REWARD_TYPE.NONE)
		{
			CommonUtil.UpdateNewIconByReward(type);
			FullPopupUI.instance.ShowRewardPopup(type, qty, value, null, string.Empty);
		}
	}

	private void OnFail(string text)
	{
		mPlaying = false;
		// not-open-event refreshes the event menu data, shows ERROR181 and closes; other reasons
		// go into the ERROR0 text.
		if (text == "not-open-event")
		{
			EventMenu.EventMenuDataList.instance.RefreshData(null, true);
			PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), null, string.Empty);
			OnClose();
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text), null, string.Empty);
		}
	}

	private static LitJson.JsonData Detail(string text)
	{
		LitJson.JsonData root = LitJson.JsonMapper.ToObject(text);
		// Null unless both the root and its detail are objects.
		return root.IsObject && root.ContainsKey("detail") && root["detail"].IsObject ? root["detail"] : null;
	}

	private static int Int(LitJson.JsonData data, string key)
	{
		// 0 for a missing key or for a value that is not a JSON int.
		return data.ContainsKey(key) && data[key].IsInt ? (int)data[key] : 0;
	}
}
