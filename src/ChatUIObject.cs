/*
 * Defines serializable groups of chat UI widget references that are set in the inspector, with
 * small show/hide helpers. ChatUIObject toggles a chat panel and its input, NewMarkGroup shows or
 * hides a new-item count badge, and ChatNoteRefersh only holds references.
 */
using UnityEngine;

[System.Serializable]
public class ChatUIObject
{
	public UILabel			labelTitle;
	public GameObject 		_chatObject;
	public ChatList			_chatList;
	public GameObject		_input;

	/// <summary>
	/// Only the title and the chat object are toggled here; _input has its own method, and
	/// _chatList is never touched.
	/// </summary>
	public void SetActive(bool isActive)
	{
		if (labelTitle != null) labelTitle.gameObject.SetActive(isActive);
		if (_chatObject != null) _chatObject.SetActive(isActive);
	}
	
	public void SetActiveInput(bool a_isActive)
	{
		if(null != _input)
		{
			_input.SetActive(a_isActive);
		}
	}

	public ChatList chatList { get { return _chatList; } }
}

[System.Serializable]
public class NewMarkGroup
{
	public UILabel			_count;	// 새글 수
	public GameObject		_gameObject;

	/// <summary>
	/// A count of zero or less hides the badge without clearing the label, while a count of 3
	/// writes "3" and shows it.
	/// </summary>
	public void SetCount(int a_count)
	{
		if(0 < a_count)
		{
			_count.text = a_count.ToString();
			_gameObject.SetActive(true);
		}
		else
		{
			_gameObject.SetActive(false);
		}
	}
}

[System.Serializable]
public class ChatNoteRefersh
{
	public UIButton		_btn;
	public UILabel		_label;
	public UISprite		_icon;
	public BoxCollider2D	_collider;
}
