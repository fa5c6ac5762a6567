/*
 * Turns taps and horizontal swipes on this object into SendMessage calls to a target object, with
 * a sound. A release whose total drag exceeds swipeMag counts as a swipe. A click with a smaller
 * drag counts as a tap. Each sends its configured method name, and an empty name sends nothing.
 */
using UnityEngine;

/// <summary>
/// スワイプメッセージ
/// </summary>
[AddComponentMenu("Script/UI/newLobby/common/UISwipeMessage")]
public class UISwipeMessage : MonoBehaviour
{
	/// <summary>
	/// 送信対象
	/// </summary>
	public GameObject targetObject;

	/// <summary>
	/// 操作操作音
	/// </summary>
	public AudioClip audioClip;

	/// <summary>
	/// クリック
	/// </summary>
	public string clickFuncionName = string.Empty;

	/// <summary>
	/// 左スワイプ
	/// </summary>
	public string leftFunctionName = string.Empty;

	/// <summary>
	/// 右スワイプ
	/// </summary>
	public string rightFunctionName = string.Empty;

	/// <summary>
	/// スワイプ判定閾値
	/// </summary>
	public float swipeMag = 10f;

	void OnClick()
	{
		//  クリック
		if (UICamera.currentTouch == null)
		{
			return;
		}

		// A drag exactly equal to swipeMag counts as neither a tap nor a swipe.
		if (UICamera.currentTouch.totalDelta.magnitude < swipeMag)
		{
			// クリックとみなす
			Send(clickFuncionName);
		}
	}

	//	メッセージ送信.
	private void Send(string function)
	{
		if(!string.IsNullOrEmpty(function))
		{
			// 他のSoundは止める.
			NGUITools.StopSound();
			NGUITools.PlaySound(audioClip);
			// targetObject must be assigned. The receiver does not need to have the method.
			targetObject.SendMessage(function,SendMessageOptions.DontRequireReceiver);
		}
	}

	//===========================================================================

	void OnPress(bool isPressed)
	{
		//  離した
		if( !isPressed )
		{
			//  スワイプとみなす
			if( UICamera.currentTouch.totalDelta.magnitude > swipeMag ) {
				
				if ( UICamera.currentTouch.totalDelta.x < 0 )
				{
					// A leftward drag (negative x) sends the right-swipe name and a rightward drag
					// sends the left one. A purely vertical swipe sends nothing.
					Send(rightFunctionName);
				}
				else if ( UICamera.currentTouch.totalDelta.x > 0 )
				{
					Send(leftFunctionName);
				}
			}
		}
	}

}
