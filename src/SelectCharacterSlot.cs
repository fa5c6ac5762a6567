/*
 * One selectable character in GachaSelect's grid: SetData stores the character ID, owner and
 * recommend type, then draws icon, grade, name and markers. A click reports the ID to the owner
 * and broadcasts RefreshUI to every slot under the same parent, so only the chosen one shows its
 * cursor.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/GachaSelect/SelectCharacterSlot")]
public class SelectCharacterSlot : MonoBehaviour
{
	public UITexture _textureCharacter;
	public UIAtkTypeIcons _iconAttackType;
	public UIImageGauge _imgGuageGrade;
	public UILabel _labelName;
	public GameObject _level30Ribbon;

	public GameObject _objSelectedCursor;
	public GameObject _objRecommend;

	/// <summary>
	/// Character ID; 0 means SetData hasn't been called, and OnEnable skips refreshing then.
	/// </summary>
	int _data;
	
	GachaSelect _uiGachaSelect;

	CHARACTER_RECOMMEND _recommendType = CHARACTER_RECOMMEND.DUNGEON;

	public void SetData(int data, GachaSelect uiGachaSelect, CHARACTER_RECOMMEND type = CHARACTER_RECOMMEND.DUNGEON)
	{
		_data = data;
		_uiGachaSelect = uiGachaSelect;
		_recommendType = type;

		UpdateUI();
	}

	public bool GetRecommend()
	{
		// Evaluated on every call, so sorting and the marker follow the recommend type last given
		// to SetData.
		return CharacterDataManager.CheckRecommendMode(_data, _recommendType);
	}

	public int GetID()
	{
		return _data;
	}

	void OnEnable()
	{
		if (_data == 0)
			return;

		RefreshUI();
	}

	void Awake()
	{
		_objSelectedCursor.SetActive(false);
	}

	void OnClick()
	{
		_uiGachaSelect.SetSelectedCharacter(_data);
		// The selection is set first so each slot's RefreshUI compares against the new ID.
		transform.parent.BroadcastMessage("RefreshUI");
		AudioManager.PlaySFX("click_01", 0);
	}

	void UpdateUI()
	{
		int characterID = _data;
		CharacterAttackType attackType = CharacterDataManager.GetCharacterAttackType(characterID);
		string name = CharacterDataManager.GetCharacterName(characterID);
		if (null != _level30Ribbon)
			_level30Ribbon.SetActive(CharacterDataManager.IsHistoryMaxLv(characterID));

		CommonUtil.SetCharacterTexture(_textureCharacter, characterID);
		_iconAttackType.attackType = attackType;
		_imgGuageGrade.SetCountForCharacterGrade(characterID);
		_labelName.text = name;

        if (_objRecommend != null)
            _objRecommend.SetActive(GetRecommend());
    }

	void RefreshUI()
	{
		// Without an owner, or before any selection, the cursor is left as it is (hidden since
		// Awake).
		if (_uiGachaSelect == null)
			return;

		if (_uiGachaSelect.SelectedCharacterID == 0)
			return;

		_objSelectedCursor.SetActive(_uiGachaSelect.SelectedCharacterID == _data);
	}
}
