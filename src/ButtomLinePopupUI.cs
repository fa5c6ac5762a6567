/*
 * A confirm/cancel popup built from a ButtomLineItem: a message, a front label with an optional
 * icon, and a back area that shows either text or a live countdown. Show stores the receiver and
 * both callback method names, relabels the buttons when texts are given, then fills the labels
 * according to the back type. OK sends its method name to the receiver and clears the cancel name
 * before closing. Cancel just closes, leaving the cancel name in methodName_ for the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// mImageOffset feeds the front label's alignment offset, and mTimer is read only for the TIME back
/// type.
/// </summary>
public class ButtomLineItem
{
	public string mMsg = string.Empty;
	public string mfront = string.Empty;
	public ButtomLinePopupUI.BUTTOMLINE_BACKTYPE backType = ButtomLinePopupUI.BUTTOMLINE_BACKTYPE.BUTTOMLINE_BACKTYPE_IMAGE;
	public string mBack = string.Empty;
	public string mImageName = string.Empty;
	public float mImageOffset = 7f;
	public TimerData mTimer = null;
}
public class ButtomLinePopupUI : AbstractPopupUI<ButtomLinePopupUI>
{
	public enum BUTTOMLINE_BACKTYPE
	{
		BUTTOMLINE_BACKTYPE_IMAGE,
		BUTTOMLINE_BACKTYPE_TIME,
		BUTTOMLINE_BACKTYPE_END,
	}

	public UIButton _okBtn;
	public UIButton _cancelBtn;
	public UILabel _msg;
	public UILabel _labelFront;
	public UILabel _labelBack;
	public UISprite _SpriteFront;
	string _okMethodName;

	public static void Show(ButtomLineItem data, GameObject eventReceiver = null, string okMethodName = "", string cancelMethodName = "", string btnOkText = "" ,string btnCancelText = "")
	{
		instance.OnShow(data, eventReceiver, okMethodName, cancelMethodName, btnOkText, btnCancelText);
	}

	void OnShow(ButtomLineItem data, GameObject eventReceiver = null, string okMethodName = "", string cancelMethodName = "", string btnOkText = "" ,string btnCancelText = "")
	{
		base.OnShow(null, string.Empty);

		eventListener_ = eventReceiver;
		_okMethodName = okMethodName;
		// The cancel callback goes into the base class's methodName_ rather than into a field of
		// its own.
		methodName_ = cancelMethodName;
		UILabel label = _okBtn.GetComponentInChildren<UILabel>();
		if(!string.IsNullOrEmpty(btnOkText) && label != null)
		{
			label.text = btnOkText;
		}

		label = _cancelBtn.GetComponentInChildren<UILabel>();
		if(!string.IsNullOrEmpty(btnCancelText) && label != null)
		{
			label.text = btnCancelText;
		}

		_msg.text = data.mMsg;
		_labelFront.text = data.mfront;

		if(string.IsNullOrEmpty(data.mImageName))
		{
			// An empty image name hides the icon, and nothing in this method turns it back on.
			_SpriteFront.gameObject.SetActive(false);
		}

		switch(data.backType)
		{
		case BUTTOMLINE_BACKTYPE.BUTTOMLINE_BACKTYPE_IMAGE:
		{
			UIButtonLabelAlign buttonAlign = _labelFront.GetComponent<UIButtonLabelAlign>();
			if( buttonAlign != null)
			{
				buttonAlign._offset = data.mImageOffset;
			}
			_SpriteFront.spriteName = data.mImageName;
			_labelBack.text = data.mBack;
		}
		break;
		
		case BUTTOMLINE_BACKTYPE.BUTTOMLINE_BACKTYPE_TIME:
		{
			// The countdown fills the back label itself, so mBack and the image are not used for
			// this type. BUTTOMLINE_BACKTYPE_END leaves the back label as it was.
			StartCoroutine("TimerRoutine", data.mTimer);
		}
		break;
		}
	}

	void onClickOk()
	{
		if(null != eventListener_
			&& string.IsNullOrEmpty(_okMethodName) == false) {
			eventListener_.SendMessage(_okMethodName, SendMessageOptions.DontRequireReceiver);
		}

		// Clearing methodName_ means the cancel name is no longer set when OnClose runs after an
		// OK.
		methodName_ = string.Empty;
		this.OnClose();
	}

	void onClickCancel()
	{
		OnClose();
	}

	IEnumerator TimerRoutine(TimerData data)
	{
		while(true)
		{
			// UpdateTimerData refreshes the timer passed by ref and returns the seconds left. OK
			// stays disabled until that reaches zero, and then the loop ends.
			int remain = TimerManager.instance.UpdateTimerData(ref data);
			string time = GetTimeString(remain);
			_labelBack.text = time;

			if(remain > 0)
			{
				_okBtn.isEnabled = false;
			}else
			{
				_okBtn.isEnabled = true;
				break;
			}

			yield return new WaitForSeconds(1f);
		}
	}

	public string GetTimeString(int remainTime)
	{
		int hours = remainTime / 3600;

		// Durations over 24 hours use the short text form instead. For example, 90061 s is 25
		// hours.
		if (hours > 24)
			return TimerManager.GetVeryShortKoreanTimeString(remainTime);

		remainTime -= hours * 3600;

		int minutes = remainTime / 60;
		int seconds = remainTime % 60;

		// For example, 3725 s is 1 hour with 125 s left, giving 01:02:05, while 125 s alone gives
		// 02:05.
		if (hours > 0)
			return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
		else
			return string.Format("{0:00}:{1:00}", minutes, seconds);
	}
}
