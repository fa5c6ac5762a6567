using UnityEngine;

/// <summary>
/// The slot expansion popup of the manage screen (ManageMain.PopupType.Extend): a title, a message,
/// the slot count now and after, and the price. OK and Cancel call the receivers the opener set.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/PopupUIExtend")]
public class PopupUIExtend : MonoBehaviour
{
	public delegate void OnClickEventReciver();

	public UILabel labelTitle;
	public UILabel labelMessage;
	public UILabel labelLeft;
	public UILabel labelRight;
	public UILabel labelCost;
	public UILabel labelValue;

	public OnClickEventReciver OnEventReceiverClickOK;
	public OnClickEventReciver OnEventReceiverClickCancel;

	public string Title { set { SetText(labelTitle, value); } }
	public string Message { set { SetText(labelMessage, value); } }
	public int L_Value { set { SetText(labelLeft, value.ToString()); } }
	public int R_Value { set { SetText(labelRight, value.ToString()); } }
	public int Cost { set { SetText(labelCost, string.Format("{0:#,##0}", value)); } }
	public int Value { set { SetText(labelValue, value.ToString()); } }

	private static void SetText(UILabel label, string text)
	{
		if (null != label)
			label.text = text;
	}

	[NGUIEventHandler]
	void OnClickOK()
	{
		if (null != OnEventReceiverClickOK)
			OnEventReceiverClickOK();
	}

	[NGUIEventHandler]
	void OnClickCancel()
	{
		if (null != OnEventReceiverClickCancel)
			OnEventReceiverClickCancel();
	}
}
