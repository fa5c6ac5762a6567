/*
 * Each time the object is enabled, sets this object's local x to 0 and keeps y and z.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/shop/UtilTabLabel")]
public class UtilTabLabel : MonoBehaviour {
	void OnEnable () {

		Vector3 posit = gameObject.transform.localPosition;
		posit.x = 0f;
		gameObject.transform.localPosition = posit;
	}
}
