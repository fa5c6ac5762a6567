/*
 * Passes null to LevelManager.SetCameraAI when clicked.
 */
using NaClass;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/ClickResetCamera")]
public class ClickResetCamera : MonoBehaviour
{
	void OnClick()
	{
		LevelManager.instance.SetCameraAI(null);
	}
}
