// Replaces NGUI (the Unity UI library, no registry serves it): UIInput, a text field. It keeps its
// text, shows it (or the default text) in its label, and runs onChange when the text changes and
// onSubmit on Submit(). The start program types by setting value and calling Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onChange or onSubmit delegates are running.</summary>
	public static UIInput current;

	/// <summary>The input that has the focus.</summary>
	static UIInput selection;

	public UILabel label;
	public int characterLimit;
	public Color activeTextColor = Color.white;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	string mDefaultText;
	Color mDefaultColor = Color.white;
	bool mLabelRead;

	void ReadLabel()
	{
		if (mLabelRead || label == null) return;
		mLabelRead = true;
		if (mDefaultText == null) mDefaultText = label.text;
		mDefaultColor = label.color;
	}

	/// <summary>Text shown in the label while the input is empty and not selected.</summary>
	public string defaultText
	{
		get { ReadLabel(); return mDefaultText ?? ""; }
		set { ReadLabel(); mDefaultText = value; UpdateLabel(); }
	}

	public Color defaultColor
	{
		get { ReadLabel(); return mDefaultColor; }
		set { ReadLabel(); mDefaultColor = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) { UpdateLabel(); return; }
			mValue = v;
			UpdateLabel();
			UIInput prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (selection == this) UICamera.selectedObject = null;
		}
	}

	void Start() { UpdateLabel(); }

	void OnSelect(bool isSelected)
	{
		if (isSelected) selection = this;
		else if (selection == this) selection = null;
		UpdateLabel();
	}

	void OnDisable()
	{
		if (selection == this) UICamera.selectedObject = null;
	}

	/// <summary>Sends the text: runs onSubmit, or sends OnSubmit to this object's scripts when there is none.</summary>
	public void Submit()
	{
		UIInput prev = current;
		current = this;
		try
		{
			if (EventDelegate.IsValid(onSubmit)) EventDelegate.Execute(onSubmit);
			else gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
		}
		finally { current = prev; }
	}

	void UpdateLabel()
	{
		if (label == null) return;
		ReadLabel();
		if (string.IsNullOrEmpty(mValue) && !isSelected)
		{
			label.text = mDefaultText ?? "";
			label.color = mDefaultColor;
		}
		else
		{
			label.text = mValue;
			label.color = activeTextColor;
		}
	}
}
