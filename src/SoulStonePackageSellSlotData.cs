/*
 * Holds one soul stone for a sell-grid slot, together with its checked state and the receiver and
 * method name that are called back on toggle.
 */
using UnityEngine;

public class SoulStonePackageSellSlotData {
	public SoulStoneItem item;
	public GameObject receiver;
	public string method = string.Empty;
	public bool isChecked;

    public SoulStonePackageSellSlotData(SoulStoneItem item_, GameObject receiver_ = null, string method_ = "", bool isChecked_ = false)
	{
		item = item_;
		receiver = receiver_;
		method = method_;
		isChecked = isChecked_;
	}
}
