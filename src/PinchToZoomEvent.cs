using UnityEngine;

/// <summary>
/// Turns the per-frame change in pinch distance into SendMessage zoom events on target_. It also
/// switches eventBlockCamera_ off while two fingers are down.
/// </summary>
[AddComponentMenu("Script/Common/PinchToZoomEvent")]
public class PinchToZoomEvent : MonoBehaviour {

	public GameObject target_;
	public string zoomInEvent_;
	public string zoomOutEvent_;

	public UICamera eventBlockCamera_ = null;

	public float eventDelta_ = 1f;

	// Update is called once per frame
	void Update () {

		bool hasBlockCamera = null != eventBlockCamera_;

		// While collision is off, the camera is only switched back on and no pinch is read.
		if( hasBlockCamera && !eventBlockCamera_.IsCollisionEnabled() ) 
		{
			if( !eventBlockCamera_.enabled )
				eventBlockCamera_.enabled = true;
			return;		
		}

		float deltaMagnitudeDiff = 0.0f;

		// Only the first two touches are used, and unlike PinchToZoom there is no Moved check.
		if (Input.touchCount >= 2)
		{
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
            
            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
            
            // Find the difference in the distances between each frame.
            deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

			Debug.Log(">>>>>>>> PinchToZoom :" + deltaMagnitudeDiff);

			// 이펙트 부하로 인해 줌아웃 되지 않는 문제가 있어
			// 줌인 / 줌아웃 처리가 되는 동안 화면상의 이펙트를 처리하지 않도록 함.
			if( hasBlockCamera && true == eventBlockCamera_.enabled ) 
			{
				eventBlockCamera_.enabled = false;
				Debug.Log(">>>>>>>> eventBlockCamera_.enabled :" + eventBlockCamera_.enabled);
			}
		}
		else
		{
			if( hasBlockCamera && !eventBlockCamera_.enabled ) 
			{
				eventBlockCamera_.enabled = true;
				Debug.Log(">>>>>>>> eventBlockCamera_.enabled :" + eventBlockCamera_.enabled);
			}
		}

		// Fingers closing gives a positive value and zoomOutEvent_. The event fires every frame
		// the change reaches eventDelta_. Example: a value of 3 with eventDelta_ 1 fires.
		if (deltaMagnitudeDiff > 0)
		{
			if (deltaMagnitudeDiff >= eventDelta_ && null != target_) 
			{
				target_.SendMessage(zoomOutEvent_, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (deltaMagnitudeDiff < 0)
		{
			if (deltaMagnitudeDiff <= -eventDelta_ && null != target_) 
			{
				target_.SendMessage(zoomInEvent_, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
