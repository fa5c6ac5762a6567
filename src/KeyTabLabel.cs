/*
 * Sets the object's local x position to zero each time it is enabled, keeping y and z as they
 * were.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/shop/KeyTabLabel")]
public class KeyTabLabel : MonoBehaviour
{
	void OnEnable ()
	{
		Vector3 pos = gameObject.transform.localPosition;
		pos.x = 0;
		gameObject.transform.localPosition = pos;
	}
}
