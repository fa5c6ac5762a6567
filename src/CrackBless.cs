using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The crack bless screen: the characters and groups the master offers on the left (CrackCharSlot),
/// the ones picked on the right (CrackBlessSlot), at most the player's crack bless count of them. OK
/// sends the picks (CrackBlessDataManager.RequestUseCrackBless); picking none is refused with a
/// message.
/// </summary>
public class CrackBless : AbstractPopupUI<CrackBless>
{
	public UICustomGrid leftGrid;
	public GameObject leftPrefab;
	public UICustomGrid rightGrid;
	public GameObject rightPrefab;
	public UILabel labelCount;

	private long messageSN_;
	private int maxCount_;
	private readonly List<CrackBlessTarget> selected_ = new List<CrackBlessTarget>();

	/// <summary>Opens the screen for a crack bless of a message (0 for none) letting pick count targets (0: the player's count).</summary>
	public void Show(long messageSN, int count)
	{
		messageSN_ = messageSN;
		maxCount_ = count > 0 ? count : FriendManager.instance.myData.crackBlessCount;
		selected_.Clear();
		selected_.AddRange(FriendManager.instance.myData.crackBlessTargets);
		OnShow(null, string.Empty);
		if (null != leftGrid)
		{
			leftGrid.Clear();
			leftGrid.SetDataList(leftPrefab, new List<object>(CrackBlessDataManager.instance.masterData.ToArray()));
			leftGrid.repositionNow = true;
		}
		UpdateRight();
	}

	public bool isSelectedCharID(CrackBlessTarget target)
	{
		return target != null && selected_.Exists(t => t.type == target.type && t.id == target.id);
	}

	public void AddRightGrid(CrackBlessTarget target)
	{
		if (target == null || isSelectedCharID(target))
			return;
		if (selected_.Count >= maxCount_)
		{
			PopupUI.instance.ShowOk(Localization.Localize("CRACK_BLESS_MAX"));
			return;
		}
		selected_.Add(new CrackBlessTarget(target.type, target.id));
		UpdateRight();
	}

	public void DeleteRightGrid(CrackBlessTarget target)
	{
		if (target == null)
			return;
		selected_.RemoveAll(t => t.type == target.type && t.id == target.id);
		UpdateRight();
	}

	private void UpdateRight()
	{
		if (null != rightGrid)
		{
			rightGrid.Clear();
			rightGrid.SetDataList(rightPrefab, new List<object>(selected_.ToArray()));
			rightGrid.repositionNow = true;
		}
		if (null != labelCount)
			labelCount.text = string.Format("{0}/{1}", selected_.Count, maxCount_);
	}

	[NGUIEventHandler]
	void OnClickOk()
	{
		if (selected_.Count == 0)
		{
			PopupUI.instance.ShowOk(Localization.Localize("CRACK_BLESS_NOT_SELECT"));
			return;
		}
		CrackBlessDataManager.instance.RequestUseCrackBless(messageSN_, new List<CrackBlessTarget>(selected_));
		OnClose();
	}

	[NGUIEventHandler]
	void OnClickCancel()
	{
		OnClose();
	}
}
