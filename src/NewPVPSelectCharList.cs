using UnityEngine;

/// <summary>
/// The PvP team screen's list of the player's characters to pick from; the team tutorial touches
/// its first entry.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/pvp/NewPVPSelectCharList")]
public class NewPVPSelectCharList : MonoBehaviour
{
	public static NewPVPSelectCharList instance;

	public UICustomGrid _grid;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>The slot of the list's entry at index, or null.</summary>
	public MyCharacterSlot GetItem(int index)
	{
		if (_grid == null || index < 0 || index >= _grid.GetItemCount())
			return null;
		GameObject item = _grid.GetItem(index);
		return item == null ? null : item.GetComponent<MyCharacterSlot>();
	}
}
