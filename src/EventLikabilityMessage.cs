/*
 * Shows a balloon message that hides when any mouse or touch press happens while it is active, and
 * can also hide itself after a given lifetime. SetMessage activates it and restarts the timeout
 * coroutine, so only the latest call's lifetime counts.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------------------------------------------------
/// <summary>
/// イベント用バルーンメッセージクラス
/// </summary>
//-----------------------------------------------------------------------------
[AddComponentMenu("Script/UI/newLobby/Event/EventLikabilityMessage")]
public class EventLikabilityMessage : MonoBehaviour
{
	public UILabel		m_labelMessage	= null;

	//-----------------------------------------------------------------------------
	void OnDisable()
	{
		// The coroutine was started by its name, so it must also be stopped by name.
		StopCoroutine("TimeoutRoutine");
	}

	//-----------------------------------------------------------------------------
	void Update()
	{
		if( NGUITools.GetActive(gameObject) )
		{
			if( Input.GetMouseButtonDown(0) )
			{
				// どこかを押したら消える
				gameObject.SetActive(false);
			}
		}
	}

	//-----------------------------------------------------------------------------
	public void SetMessage( string text, float lifeTime )
	{
		StopCoroutine("TimeoutRoutine");

		gameObject.SetActive( true );

		// Null or empty text keeps the label's previous text.
		if( null != m_labelMessage &&
			!string.IsNullOrEmpty( text ) )
		{
			m_labelMessage.text = text;
		}

		// A lifetime of zero or less keeps the balloon until it is tapped.
		if( 0.0f < lifeTime )
		{
			StartCoroutine( "TimeoutRoutine", lifeTime );
		}
	}
	//-----------------------------------------------------------------------------
	private IEnumerator TimeoutRoutine( float lifeTime )
	{
		yield return new WaitForSeconds( lifeTime );
		gameObject.SetActive( false );
	}
}
