using UnityEngine;

/// <summary>
/// The intro camera of the shadow and silver star PvP modes: the PVPCharacterView move, which
/// OnStart sets back to its start each time the intro begins.
/// </summary>
public class NewPvPCharacterCam : PVPCharacterView
{
	public void OnStart()
	{
		SetCameraPosition();
	}
}
