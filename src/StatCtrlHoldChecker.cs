using UnityEngine;

/// <summary>
/// A stat stepper button (level or enchant, up or down) of the collection screens: a press steps
/// once, and holding it steps again every REPEAT seconds after a first DELAY. Each step is reported
/// to the listener set with SetDelegate.
/// </summary>
public class StatCtrlHoldChecker : MonoBehaviour
{
	private const float DELAY = 0.5f;
	private const float REPEAT = 0.1f;

	public eHoldCheckerDirect m_direct = eHoldCheckerDirect.UP;
	public eChangeStatType m_type = eChangeStatType.LEVEL;

	private IStatHoldCheckerListener listener_;
	private bool enable_ = true;
	private bool pressed_;
	private float nextTime_;

	public void SetDelegate(IStatHoldCheckerListener listener)
	{
		listener_ = listener;
	}

	public void SetEnable(bool isEnable)
	{
		enable_ = isEnable;
		if (!isEnable)
		{
			pressed_ = false;
		}
		UIButton button = GetComponent<UIButton>();
		if (button != null)
		{
			button.isEnabled = isEnable;
		}
	}

	private void Step()
	{
		if (enable_ && listener_ != null)
		{
			listener_.OnInputEvent(m_direct, m_type);
		}
	}

	void OnPress(bool isPressed)
	{
		pressed_ = isPressed && enable_;
		if (pressed_)
		{
			Step();
			nextTime_ = Time.realtimeSinceStartup + DELAY;
		}
	}

	void Update()
	{
		if (pressed_ && Time.realtimeSinceStartup >= nextTime_)
		{
			Step();
			nextTime_ = Time.realtimeSinceStartup + REPEAT;
		}
	}
}
