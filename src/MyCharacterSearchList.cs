using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character search of the management screen: the player's characters whose name holds the
/// typed text, listed as character slots (a tap selects the character, as in the main list).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/MyCharacterSearchList")]
public class MyCharacterSearchList : MonoBehaviour
{
	public UIInput input_;
	public UICustomGrid grid_;
	public GameObject slotPrefab_;
	public GameObject emptyObj_;

	void OnEnable()
	{
		SharedData.isCharacterSearchPopup = true;
	}

	void OnDisable()
	{
		SharedData.isCharacterSearchPopup = false;
	}

	/// <summary>The search button of the management screen's search popup.</summary>
	public void SearchButtonClickFromManage()
	{
		string text = input_.value.Trim();
		List<CharacterData> found = new List<CharacterData>();
		if (text.Length > 0)
		{
			List<CharacterData> mine = FriendManager.instance.myData.character_list;
			for (int i = 0; i < mine.Count; i++)
			{
				if (mine[i].name.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0)
					found.Add(mine[i]);
			}
		}
		grid_.Clear();
		grid_.SetDataList(slotPrefab_, found);
		grid_.Reposition();
		emptyObj_.SetActive(found.Count == 0);
	}
}
