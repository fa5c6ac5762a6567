using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Where a character can be had: the stages that drop it (sCharacterData.stage_list), as the same
/// grid entries the equipment gain-place popup uses (eWeaponGainType.STAGE_TYPE, stage). A chosen
/// stage is opened (GotoStage) after the opener's close listener runs.
/// </summary>
public class CharacterGainPlacePopup : AbstractPopupUI<CharacterGainPlacePopup>, IEscapeListener
{
	public GameObject _prefab;
	public UICustomGrid _grid;
	/// <summary>Shown when no stage drops the character.</summary>
	public UILabel _noneGainPlace;

	private System.Action _onCloseListener;

	public static void Show(int characterId, System.Action onCloseListener = null)
	{
		instance.ShowList(characterId, onCloseListener);
	}

	private void ShowList(int characterId, System.Action onCloseListener)
	{
		OnShow();
		_onCloseListener = onCloseListener;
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

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public void GotoStage(int stage)
	{
		CommonUtil.QuickLink(QUICK_LINK_TYPE.STAGE_NORMAL, stage);
		if (_onCloseListener != null)
			_onCloseListener();
		OnClose();
	}
}
