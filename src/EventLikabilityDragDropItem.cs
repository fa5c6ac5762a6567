using UnityEngine;

/// <summary>A gift of the likability event that is dragged onto the character (EventLikabilityPanelGift.OnDrop).</summary>
public class EventLikabilityDragDropItem : MonoBehaviour
{
	public enum TYPE
	{
		NONE = 0,
		NORMAL = 1,
		SPECIAL = 2,
	}

	/// <summary>Sent to the server as the gift's chocolate_type.</summary>
	public TYPE type = TYPE.NORMAL;
}
