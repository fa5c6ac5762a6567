/*
 * A button used either for a channel group or for a single channel, chosen by bGroupButton.
 * SetData stores the number and sets the label. A click sends the group or channel to ChatUI, and
 * group clicks also broadcast UI_UPDATE_CHAT_GROUP_SELECT so ChatChannelGroupList moves its
 * marker. Press, drag and scroll events are passed on to the parent.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/chat/ChatChannelSlot")]
public class ChatChannelSlot : MonoBehaviour {
    const int CHANNEL_GROUP_UNIT = 100;

	public UILabel label;
	public bool bGroupButton = false;
	
	private int _number = 0;
    /// <summary>
    /// Cleared after the first Update, so the highlight check runs once per slot.
    /// </summary>
    private bool _bUpdate = true;

	void Awake()
	{
	}

	void Update()
    {
        if( false == _bUpdate )
        {
            return;
        }
        
        // On its first frame, the current group's button announces itself, which puts the marker
        // on it without a click.
        if(bGroupButton && ChatUI.instance.IsCurChannelGroup(_number) )
        {
			CustomEventObj evnt = new CustomEventObj(CustomEventObj.UI_UPDATE_CHAT_GROUP_SELECT);
			evnt.arguments.Add("transform", transform);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evnt);
        }

        _bUpdate = false;
	}

	private void SetData(int number)
	{
		_number = number;

		bool isActvate_ClickBtn = true;
        if ( bGroupButton )
        {
            // Same clipping as in ChatChannelSelect: group 2 with a server maximum of 250 shows
            // 201 to 250.
            int minIdx = CHANNEL_GROUP_UNIT * _number + 1 < ServerInfo.GetMinChatServerIdx() ? ServerInfo.GetMinChatServerIdx() : CHANNEL_GROUP_UNIT * _number + 1;
			int maxIdx = CHANNEL_GROUP_UNIT * (_number + 1) > ServerInfo.GetMaxChatServerIdx() ? ServerInfo.GetMaxChatServerIdx() : CHANNEL_GROUP_UNIT * (_number + 1);
			label.text = string.Format(Localization.Localize("CHAT19"), minIdx, maxIdx);
		}
		else
		{
			// The button of the channel the user is already on is disabled.
			isActvate_ClickBtn = !ChatUI.instance.IsCurChannel(_number);
			label.text = _number.ToString();
		}

		//현재 사용하고 있는 채널이면 버튼을 disable시켜 준다.
		UIButton button = transform.GetComponent<UIButton>();
		if (button)
		{
			button.isEnabled = isActvate_ClickBtn;
		}
	}
	
	void OnClick()
    {
        if (bGroupButton == true)
        {
            ChatUI.instance.SetChannelGroup(_number);
			
			CustomEventObj evnt = new CustomEventObj(CustomEventObj.UI_UPDATE_CHAT_GROUP_SELECT);
			evnt.arguments.Add("transform", transform);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evnt);
		}
        else
        {
            ChatUI.instance.SetChannel(_number); 
        }
	}
	
	void OnPress( bool pressed )
	{
		// DontRequireReceiver means no error is raised when the parent has no handler.
		transform.parent.SendMessage( "OnPress", pressed, SendMessageOptions.DontRequireReceiver  );
	}
	
	void OnDrag(Vector2 delta)
    {
		transform.parent.SendMessage( "OnDrag", delta, SendMessageOptions.DontRequireReceiver  );
	}

	void OnScroll(float delta)
	{
		transform.parent.SendMessage( "OnScroll", delta, SendMessageOptions.DontRequireReceiver  );
	}	
}
