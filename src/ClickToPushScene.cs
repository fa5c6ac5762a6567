/*
 * Empty component registered in the add-component menu; it adds no behaviour.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ClickToPushScene")]
public class ClickToPushScene : MonoBehaviour {
}
