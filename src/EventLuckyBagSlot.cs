using UnityEngine;

/// <summary>
/// A lucky bag kind of the lucky bag event: its picture and how many the player holds. Open opens
/// one bag, Open all every bag of the kind (getluckybageventreward); with none held it says so.
/// </summary>
public class EventLuckyBagSlot : MonoBehaviour
{
	public EVENT_LUCKYBAG_TYPE type = EVENT_LUCKYBAG_TYPE.NONE;
	/// <summary>The bag's picture, also shown by the reward popup.</summary>
	public Texture texture;
	public UILabel countLabel;

	private int mCount;

	public void SetData(int count)
	{
		mCount = count;
		if (countLabel != null)
			countLabel.text = string.Format("x{0:#,###0}", Mathf.Max(count, 0));
	}

	[NGUIEventHandler]
	private void OnClickOpen()
	{
		Open(false);
	}

	[NGUIEventHandler]
	private void OnClickOpenAll()
	{
		Open(true);
	}

	private void Open(bool all)
	{
		if (mCount <= 0)
		{
			PopupUI.instance.ShowOk(Localization.Localize("EVENT_LUCKYBAG_EMPTY"), null, string.Empty);
			return;
		}
		if (EventLuckyBagMain.instance != null)
			EventLuckyBagMain.instance.RequestRewardLuckyBag(type, all);
	}
}
