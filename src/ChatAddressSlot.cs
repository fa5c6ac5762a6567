/*
 * One row of the address list: SetData stores the recipient's nickname and user number and renders
 * the label, and clicking the row sets the message composer's receiver and closes the popup by
 * sending OnClose to the root.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

[AddComponentMenu("Script/UI/chat/ChatAddressSlot")]
public class ChatAddressSlot : MonoBehaviour {
    public UILabel _nickNameLabel;

	
	private string _nickName;
	private long _usn;
	
	private void SetData(stAddressData a_data)
	{
		_nickName = a_data._nickName;
		_usn = a_data._usn;
		
		// The width is read before the text changes, so the overflow test compares the text
		// against the label's layout width.
		int labelWidth = _nickNameLabel.width;
		
		StringBuilder text = new StringBuilder(100);
        if( false == string.IsNullOrEmpty( a_data._kakaoNickName ) )
        {
            text.Append(a_data._nickName).Append(" (").Append(a_data._kakaoNickName).Append(")");
        }
        else
        {
            text.Append(a_data._nickName);
        }
				
		_nickNameLabel.text = text.ToString();

		if(false == string.IsNullOrEmpty( a_data._kakaoNickName ) ) {
			// If "nick (name)" renders wider than the label, the label is rebuilt with the second
			// name on a new line.
			if (NGUIMath.CalculateRelativeWidgetBounds(_nickNameLabel.transform).size.x > labelWidth)
			{
				text.Length = 0;
				text.Append(a_data._nickName).Append("\n").Append("(").Append(a_data._kakaoNickName).Append(")");
				_nickNameLabel.text = text.ToString();
			}
        }
    }

    [NGUIEventHandler]
    private void Selected()
    {
        AbstractPopupUI<ChatWriteMessage>.instance.RefreshReceiverNick(_nickName);
		
		Transform tm = transform.root;
		if( null != tm )
        {
            // SendMessage calls OnClose on every component of the root object, which closes the
            // popup that owns this row.
            tm.SendMessage( "OnClose" );
        }
    }
}
