using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The "where to get it" panel of the history screens: the stages that drop a character or pet
/// (sCharacterData.stage_list), as the grid entries of the gain-place popups (eWeaponGainType.STAGE_TYPE,
/// stage). It is a panel of the screen that holds it, shown by Show and hidden by Close.
/// </summary>
public class QuickStageUI : MonoBehaviour
{
	public GameObject _prefab;
	public UICustomGrid _grid;
	/// <summary>Shown when no stage drops the character.</summary>
	public UILabel _noneGainPlace;

	/// <summary>Lists the stages of the character (or, with isPet, of the pet) and shows the panel.</summary>
	public void Show(int characterId, bool isPet = false)
	{
		gameObject.SetActive(true);
		List<object> list = new List<object>();
		sCharacterData data = CharacterDataManager.GetCharacterData(characterId);
		if (data != null && data.stage_list != null)
		{
			foreach (int stage in data.stage_list)
				list.Add(new KeyValuePair<eWeaponGainType, int>(eWeaponGainType.STAGE_TYPE, stage));
		}
		_grid.SetDataList(_prefab, list);
		if (_noneGainPlace != null)
			_noneGainPlace.gameObject.SetActive(list.Count == 0);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
