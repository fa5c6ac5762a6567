/*
 * Opens and closes a static guide popup by toggling its GameObject.
 */
using UnityEngine;

public class ChanceLandPopupGuide : MonoBehaviour {

	public void Show()
	{
		gameObject.SetActive(true);
	}

	[NGUIEventHandler]
	private void OnClickToClose()
	{
		gameObject.SetActive(false);
	}
}
