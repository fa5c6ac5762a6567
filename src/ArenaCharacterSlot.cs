using UnityEngine;

/// <summary>
/// A character slot of the grand arena's team pages (nine a team: three squads of three). On the
/// attack and defence set-up pages a touch opens the character list for the slot.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaCharacterSlot")]
public class ArenaCharacterSlot : MonoBehaviour
{
	public UILabel enchantLabel = null;
	public UILabel levelLabel = null;
	public UITexture _texture = null;
	public UIImageGauge gradeGauge = null;
	public GameObject baseSlot = null;
	public GameObject emptySlot = null;
	public GameObject hideSlot = null;
	public GameObject addBtn = null;
	public GameObject selectObj = null;
	public GameObject editModeObj = null;

	/// <summary>The slot's place in the team, 0 to 8 (squad * 3 + position); -1 takes no touch.</summary>
	public int idx = -1;

	private bool _viewInfo = false;
	private CharacterData data_ = null;

	public CharacterData data
	{
		get { return data_; }
	}

	/// <summary>-1 for an empty slot.</summary>
	public long csn
	{
		get { return data_ == null ? -1 : data_.csn; }
	}

	/// <summary>Keeps a copy of the character; null or no character empties the slot.</summary>
	public void SetData(CharacterData data, bool viewInfo)
	{
		if (null != addBtn)
			addBtn.SetActive(false);

		if (data == null || data.character == 0)
		{
			EmptySlot();
			return;
		}

		data_ = (CharacterData)data.Clone();
		_viewInfo = viewInfo;
		ShowState(true, false, false);
		UpdateUI();
	}

	/// <summary>Empties the slot; on the set-up pages its add button shows again.</summary>
	public void EmptySlot()
	{
		data_ = null;
		if (null != addBtn && ArenaMain.instance != null
			&& (ArenaMain.instance._state == ArenaMain.ArenaPage.AttackPage || ArenaMain.instance._state == ArenaMain.ArenaPage.DefencePage))
			addBtn.SetActive(true);
		ShowState(false, false, true);
	}

	public void RemoveData()
	{
		data_ = null;
		ShowState(false, false, true);
	}

	/// <summary>Hides the character (a hidden defence deck) and keeps its data.</summary>
	public void HideData()
	{
		ShowState(false, true, false);
	}

	private void ShowState(bool filled, bool hidden, bool empty)
	{
		if (null != baseSlot) baseSlot.SetActive(filled);
		if (null != hideSlot) hideSlot.SetActive(hidden);
		if (null != emptySlot) emptySlot.SetActive(empty);
	}

	private void UpdateUI()
	{
		if (null != _texture)
			CommonUtil.SetCharacterTexture(_texture, data_.character, data_.enchant_lv, false);
		if (null != gradeGauge)
			gradeGauge.SetCountForCharacterGrade(data_.character, 1.0f);
		if (null != levelLabel)
			levelLabel.text = "Lv." + data_.level;
		if (null != enchantLabel)
			enchantLabel.text = 0 < data_.enchant_lv ? "+" + data_.enchant_lv : string.Empty;
	}

	[NGUIEventHandler]
	void OnClick()
	{
		if (ArenaMain.instance == null || idx == -1)
			return;
		if (ArenaMain.instance._state == ArenaMain.ArenaPage.AttackPage || ArenaMain.instance._state == ArenaMain.ArenaPage.DefencePage)
		{
			Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_OpenCharacterListSlot, true, idx / 3, idx % 3);
			OnSelect(true);
		}
	}

	public void OnSelect(bool enable)
	{
		if (selectObj)
			selectObj.SetActive(enable);
	}

	public void OnEdit(bool enable)
	{
		if (editModeObj)
			editModeObj.SetActive(enable && data_ != null);
	}
}
