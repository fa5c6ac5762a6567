using UnityEngine;

/// <summary>
/// The HP bar over a character: uiSlider shows the HP, uiPerviousSlider the HP of the form the
/// character transformed from; the warning shows at low HP.
/// </summary>
public class HPBar : MonoBehaviour
{
	public UISlider uiSlider;
	public UISlider uiPerviousSlider;
	public GameObject warningObject;

	GameObject popup_;

	/// <summary>Keeps the loaded bar prefab the bar was made from.</summary>
	public void Init(GameObject popup)
	{
		popup_ = popup;
	}

	public void SetHP(long hp, long maxhp)
	{
		if (uiSlider != null)
			uiSlider.value = maxhp > 0 ? Mathf.Clamp01((float)hp / maxhp) : 0f;
	}

	public void SetPreviousHP(long hp, long maxhp)
	{
		if (uiPerviousSlider != null)
			uiPerviousSlider.value = maxhp > 0 ? Mathf.Clamp01((float)hp / maxhp) : 0f;
	}

	public void ShowWarning(bool show)
	{
		if (warningObject != null)
			warningObject.SetActive(show);
	}

	/// <summary>Follows the character when the frame loop does not move the bar.</summary>
	public void ManualUpdate()
	{
		if (transform.parent != null)
			transform.position = transform.parent.position;
	}
}
