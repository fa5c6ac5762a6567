using UnityEngine;

/// <summary>A popup part of a guild screen (its object shown and hidden in place).</summary>
public class GuildPopupUIBase : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	[NGUIEventHandler]
	public virtual void OnClose()
	{
		gameObject.SetActive(false);
	}
}
