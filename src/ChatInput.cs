/*
 * Handles the chat text boxes. OnSubmit takes the text from the UIInput that raised the submit,
 * strips NGUI symbols and emoji, and sends any non-empty result through ChatUI.SendChat with the
 * "CO" tag, then clears and deselects the field. OnSubmitChannel does the same for channelInput,
 * but joins a numbered channel through chatclient instead.
 */
using UnityEngine;

#region NGUI Composition Manger information

// 클래스 : ChatInput
// 데이터 :
// UI : UIInput channelInput
// 함수 : void OnSubmit()
// 함수 : void OnSubmitChannel()

#endregion

[AddComponentMenu("NGUI/Examples/Chat Input")]
[RequireComponent(typeof(UIInput))]
public class ChatInput : MonoBehaviour
{
    /// <summary>
    /// Optional; when it is null, OnSubmitChannel does nothing.
    /// </summary>
    public ChatClient   chatclient;             // 서버에서는 chatclient인데 Unity 클라이언트는 ChatUI를 호출
    public UIInput      channelInput;           // 채널 입력
    public bool         fillWithDummyData = false;

    private void Start()
    {
    }

    void Update ()
    {
	}

    public void OnSubmit()
    {        
        // UIInput.current is whichever input fired the submit event, not necessarily channelInput.
        string s = NGUIText.StripSymbols(UIInput.current.value).WithoutEmoji();

        // If the text is empty after stripping, nothing is sent and the field keeps its contents.
        if (!string.IsNullOrEmpty(s))
        {
            ChatUI.SendChat("CO", s);
            UIInput.current.value = string.Empty;
            UIInput.current.isSelected = false;
        }
    }

    void OnSubmitChannel()
    {
        if (chatclient != null)
        {
            string s = NGUIText.StripSymbols(channelInput.value);

            if(!string.IsNullOrEmpty(s))
            {
                // The stripped text only gates the call; the number is parsed from the unstripped
                // channelInput.value.
                chatclient.SendJoinChannel(int.Parse(channelInput.value), false);

                channelInput.value = string.Empty;
                channelInput.isSelected = false;
            }
        }        
    }
}
