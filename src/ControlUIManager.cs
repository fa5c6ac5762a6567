using UnityEngine;

/// <summary>
/// The touch controls of a battle: the virtual pad (shown when the options choose pad control,
/// GameConfig.IsVirtualPad == 1) which screens hide while they take the input.
/// </summary>
public class ControlUIManager : MonoBehaviour
{
	public static ControlUIManager instance;

	public GameObject virtualPad;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	bool PadChosen()
	{
		return Monster.TManager<GameConfig>.Instance.IsVirtualPad == 1;
	}

	/// <summary>Shows the pad if the options choose it, and tells the level how the player steers.</summary>
	public void EnableVirtualPad()
	{
		bool pad = PadChosen();
		if (LevelManager.instance != null)
			LevelManager.instance.IsVirtualPad = pad;
		ShowVirtualPad(pad);
	}

	public void HideVirtualPad()
	{
		ShowVirtualPad(false);
	}

	public void ShowVirtualPad(bool show)
	{
		if (virtualPad != null)
			virtualPad.SetActive(show && PadChosen());
	}
}
