using System.Text;
using UnityEngine;

/// <summary>
/// The recommended soul stone sets (text/data/soulStoneRecommend.txt): for each entry, the sets it
/// builds and the stones, by socket, that make them.
/// </summary>
public class SoulStoneRecommendPopup : AbstractPopupUI<SoulStoneRecommendPopup>, IEscapeListener
{
	public UILabel recommendLabel_;

	private bool shown_;

	void OnEnable() { LobbySceneBase.AddEscapeUI(this); }
	void OnDisable() { LobbySceneBase.RemoveEscapeUI(this); }

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	public void Show()
	{
		OnShow();
		shown_ = true;

		SoulStoneDataManager manager = SoulStoneDataManager.Instance;
		StringBuilder sb = new StringBuilder(256);
		SoulStoneRecommendData[] list = SoulStoneDataManager.GetRecommnedData();
		for (int i = 0; i < list.Length; i++)
		{
			if (sb.Length > 0)
				sb.Append("\n\n");
			int[] setIds = list[i].setIds ?? new int[0];
			for (int j = 0; j < setIds.Length; j++)
			{
				SoulStoneSetData set = manager.GetSetData(setIds[j]);
				if (set == null)
					continue;
				if (j > 0)
					sb.Append(" + ");
				sb.Append(set.name);
			}
			int[] stones = list[i].stoneid ?? new int[0];
			for (int j = 0; j < stones.Length; j++)
			{
				SoulStoneData stone = SoulStoneDataManager.GetData(stones[j]);
				if (stone != null)
					sb.AppendFormat("\n{0} ({1})", stone.name, stone.slot_direction);
			}
		}
		recommendLabel_.text = sb.ToString();
	}

	/// <summary>Hides the popup, giving input back only when Show took it.</summary>
	public void Close()
	{
		if (shown_)
			HidePopup();
		else
			gameObject.SetActive(false);
		shown_ = false;
	}

	protected override void OnClose()
	{
		shown_ = false;
		base.OnClose();
	}
}
