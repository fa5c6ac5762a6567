// Replaces NGUI (the Unity UI library, no registry serves it): UIRoot, the top of a UI tree that
// sets the virtual screen height the layout is written for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	/// <summary>Height in UI units of the whole screen.</summary>
	public int activeHeight { get { return manualHeight; } }
}
