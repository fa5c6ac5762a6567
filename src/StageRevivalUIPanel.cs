using UnityEngine;

/// <summary>
/// The panel that opens when the playing character falls: for revivalTime seconds the player may
/// pay cash to fight on (each revival costs revivalCash more than the one before, at most
/// maxRevival times a stage; short of it, the game's SHOP3 message); declining or letting the time run
/// out ends the stage as a failure.
/// The cash spent is what the stage reports as continue cash.
/// </summary>
public class StageRevivalUIPanel : MonoBehaviour
{
	public UILabel timeLabel;
	public UILabel cashLabel;
	public float revivalTime = 10f;
	public int revivalCash = 10;
	public int maxRevival = 3;

	private int count_;
	private int totalCash_;
	private float remain_;
	private bool showing_;

	public int GetTotalCash()
	{
		return totalCash_;
	}

	public bool isShowRevival()
	{
		return showing_;
	}

	public void Restart()
	{
		count_ = 0;
		totalCash_ = 0;
		Hide();
	}

	int Cost()
	{
		return revivalCash * (count_ + 1);
	}

	/// <summary>Opens the countdown; false when no revival is left (the stage then fails).</summary>
	public bool SetTime()
	{
		if (count_ >= maxRevival || SharedData.IsPvPMode())
			return false;
		remain_ = revivalTime;
		showing_ = true;
		gameObject.SetActive(true);
		if (cashLabel != null)
			cashLabel.text = Cost().ToString();
		ShowTime();
		return true;
	}

	void ShowTime()
	{
		if (timeLabel != null)
			timeLabel.text = Mathf.CeilToInt(Mathf.Max(remain_, 0f)).ToString();
	}

	void Hide()
	{
		showing_ = false;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (!showing_)
			return;
		remain_ -= Time.unscaledDeltaTime;
		ShowTime();
		if (remain_ <= 0f)
			OnClickCancel();
	}

	/// <summary>Pays for a revival: the playing character stands up again with full hp.</summary>
	[NGUIEventHandler]
	public void OnClickRevival()
	{
		if (!showing_)
			return;
		int cost = Cost();
		MyData my = FriendManager.instance.myData;
		if (my.cash < cost)
		{
			// Short of the cash: the game's message; the countdown goes on.
			PopupUI.instance.ShowOk(Localization.Localize("SHOP3"));
			return;
		}
		my.cash -= cost;
		totalCash_ += cost;
		++count_;
		Hide();
		AI ai = LevelManager.instance.GetMyPlayerAI();
		if (ai != null)
			ai.SetRevival();
		LevelManager.instance.OnRevival(true);
	}

	[NGUIEventHandler]
	public void OnClickCancel()
	{
		if (!showing_)
			return;
		Hide();
		LevelManager.instance.OnRevival(false);
	}
}
