// Replaces the HUD add-on of NGUI (no registry serves it): HUDRoot, which remembers the object
// that floating HUD widgets are put under.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }

	void OnDestroy() { if (go == gameObject) go = null; }
}
