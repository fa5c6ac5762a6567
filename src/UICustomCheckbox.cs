using UnityEngine;

/// <summary>
/// A check box that the game's screens use for tabs and options. A click flips it; boxes that share
/// a radioButtonRoot form a radio group, where checking one unchecks the others and a click cannot
/// uncheck the one that is on, unless that box's optionCanBeNone is set. radioButtonID tells the boxes of a group apart. Every change of state
/// after Start is sent as functionName(bool) to eventReceiver (to this box's own object when none is
/// set), with current pointing at the box meanwhile. Setting isChecked before Start only sets the
/// state the box starts in, and sends nothing.
/// </summary>
[AddComponentMenu("NGUI/Interaction/UICustomCheckbox")]
public class UICustomCheckbox : MonoBehaviour
{
	/// <summary>The box whose change is being sent, or null.</summary>
	public static UICustomCheckbox current;

	/// <summary>Shown (alpha 1) while checked, hidden (alpha 0) otherwise.</summary>
	public UISprite checkSprite;
	[HideInInspector] public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked;
	[HideInInspector] public Transform radioButtonRoot;
	public int radioButtonID;
	/// <summary>A radio box that a click also unchecks, leaving its group with none checked.</summary>
	public bool optionCanBeNone;

	private bool checked_;
	private bool started_;

	public bool isChecked
	{
		get { return started_ ? checked_ : startsChecked; }
		set { Set(value); }
	}

	/// <summary>True once Start has run (the box then reports its changes).</summary>
	public bool IsStart()
	{
		return started_;
	}

	private void Start()
	{
		started_ = true;
		checked_ = !startsChecked;
		// Applies the starting state (and unchecks the rest of a radio group) with the usual notice.
		Set(startsChecked);
	}

	private void OnClick()
	{
		if (!enabled)
			return;
		// A checked radio box stays checked when clicked, unless it may leave none checked.
		if (null != radioButtonRoot && isChecked && !optionCanBeNone)
			return;
		isChecked = !isChecked;
	}

	private void Set(bool state)
	{
		if (!started_)
		{
			startsChecked = state;
			ShowState(state);
			return;
		}

		if (checked_ == state)
			return;

		if (state && null != radioButtonRoot)
		{
			foreach (UICustomCheckbox other in radioButtonRoot.GetComponentsInChildren<UICustomCheckbox>(true))
			{
				if (other != this && other.radioButtonRoot == radioButtonRoot)
					other.Set(false);
			}
		}

		checked_ = state;
		ShowState(state);

		UICustomCheckbox prev = current;
		current = this;
		GameObject receiver = null != eventReceiver ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName))
			receiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
		current = prev;
	}

	private void ShowState(bool state)
	{
		if (null != checkSprite)
			checkSprite.alpha = state ? 1f : 0f;
	}
}
