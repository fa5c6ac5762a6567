/*
 * Holds a local position set in the inspector; Awake does nothing.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/MoveObjectWithOnOff")]
public class MoveObjectWithOnOff : MonoBehaviour
{
	public Vector3 _moveLocalPosition;

	private void Awake()
	{
	}
}
