/*
 * One row of the block list. SetData shows either a downloaded profile image or a character
 * portrait, then the nickname. UnBlock asks for confirmation, and ConfirmUnBlock sends the delete
 * request with the session id and this row's user number. ResponseSendUnBlock then removes the
 * user from SharedData and refreshes both the chat note list and the block list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;
using System;
using System.Linq;
using WWWPacket;

[AddComponentMenu("Script/UI/chat/ChatBlockSlot")]
public class ChatBlockSlot : MonoBehaviour {
    public UITexture _thumbnail;
	public UITexture _gameThumbnail;
    public UILabel _nickname;
	
	private long _usn;
	
	void SetData(stChatBlockList a_dataList)
    {         
		_usn = a_dataList._usn;

		// A profile URL takes priority: the image loads in a coroutine and the character portrait
		// is hidden. Without a URL, the portrait is drawn from the thumbnail id and the enchant
		// level.
		if( !string.IsNullOrEmpty(a_dataList._imgURL) )
        {
            StartCoroutine(LoadProfileImage(a_dataList._imgURL));
			_gameThumbnail.gameObject.SetActive(false);
        }
		else
		{
			CommonUtil.SetCharacterTexture(_gameThumbnail, a_dataList._thumbnail, a_dataList._enchant_lv, false);
		}
		
		int nicknameWidth = _nickname.width;
		_nickname.text = a_dataList._nickname;
    }
	
	IEnumerator LoadProfileImage(string a_imgURL)
	{
		WWW www = new WWW(a_imgURL);
		// Yielding the WWW waits for the download to finish; the texture is applied only when no
		// error came back, so a failed load leaves the previous texture.
		yield return www;

		if(null == www.error)
		{			
			_thumbnail.mainTexture = www.texture;
		} 
	}
	
	[NGUIEventHandler]
	void UnBlock()
    {
		// ConfirmUnBlock on this gameObject is given as the OK callback, and the shown nickname
		// fills the localized prompt.
		PopupUI.instance.ShowOkCancel( string.Format( Localization.Localize( "CHAT129" ), _nickname.text ), gameObject, "ConfirmUnBlock", string.Empty );
	}
	
	void ConfirmUnBlock()
    {
		System.Type packetType = typeof(WWWPacket.NoteBlackDelete);
		StringBuilder cmd = new StringBuilder(100);

		// With sid S and user number 42, this builds noteblockdelete?sid=S&delete_usn=42.
		cmd.Append("noteblockdelete?sid=").Append(FriendManager.instance.myData.sid).Append("&delete_usn=").Append(_usn);	
		WWWUtil.instance.Get(cmd.ToString(), this, packetType, "ResponseSendUnBlock", true,false,true);	
	}
	
	void ResponseSendUnBlock(IJsonPacket a_packet, string a_text, bool a_failed)
	{
		if(a_failed)
        {
            // On failure the response text is shown and local block data is not changed.
            PopupUI.instance.ShowOk(a_text, null, string.Empty);
			return;
		}
		
		WWWPacket.NoteBlackDelete packet = (a_packet as WWWPacket.NoteBlackDelete);

		if( null == packet.detail )
        {
            PopupUI.instance.ShowOk( "packet is null", gameObject, "Cancel" );
		}
		
		// Local data is updated before both refreshes, so the redrawn lists no longer contain this
		// user.
		SharedData.UnBlockUser(_usn);
		ChatUI.instance.RefreshNoteList();
		AbstractPopupUI<ChatBlockList>.instance.RefreshList();
	}
}
