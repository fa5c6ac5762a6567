using UnityEngine;

/// <summary>One panel of the likability event screen (lobby, speech, mission, gift); the main
/// screen shows one at a time and asks the shown one to refresh.</summary>
public class EventLikabilityPanel : MonoBehaviour
{
	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	public virtual void UpdateUI()
	{
	}
}
