using UnityEngine;

/// <summary>
/// One costume of the costume list: the costume's portrait (the character's own look for the
/// default slot), its grade, and marks for owned, worn, new and limited. A tap selects it
/// (UI_COSTUME_SELECT_SLOT with the slot's data), and every slot highlights the selected one.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/costume/CostumeChangeSlot")]
public class CostumeChangeSlot : MonoBehaviour
{
	public UITexture iconTexture;
	public UILabel nameLabel;
	public UICostumeGrade grade;
	public GameObject selectObject;
	public GameObject ownedObject;
	public GameObject wearObject;
	public GameObject newObject;
	public GameObject limitedObject;
	public GameObject lockObject;

	private CostumeChangeSlotData data_;

	public CostumeChangeSlotData data { get { return data_; } }

	void Awake()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject, "OnSelectSlot");
	}

	void OnDestroy()
	{
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject);
	}

	/// <summary>
	/// wearedCostumeId is the costume the character wears now; isDefault marks the character's own
	/// look (costume 0), and isOwnedCharacter whether the player has the character at all.
	/// </summary>
	public void SetData(int character, int wearedCostumeId, CostumeChangeSlotData data, bool isDefault, bool isOwnedCharacter, CostumeList list)
	{
		data_ = data;
		int shown = isDefault ? character : data.costume_id;

		if (null != iconTexture)
			CommonUtil.SetCharacterTexture(iconTexture, shown, 0, false);
		if (null != nameLabel)
			nameLabel.text = CharacterDataManager.GetCharacterName(shown, 0);
		if (null != grade)
			grade.Init(isDefault ? CostumeGrade.None : (CostumeGrade)data.grade);

		bool owned = isDefault ? isOwnedCharacter : data.owned_yn;
		if (null != ownedObject)
			ownedObject.SetActive(owned);
		if (null != wearObject)
			wearObject.SetActive(isOwnedCharacter && data.costume_id == wearedCostumeId);
		if (null != newObject)
			newObject.SetActive(!isDefault && data.isNew);
		if (null != limitedObject)
			limitedObject.SetActive(!isDefault && data.isLimited);
		if (null != lockObject)
			lockObject.SetActive(!owned);
		if (null != selectObject)
			selectObject.SetActive(null != list && list.SelectedCostumeData == data);
	}

	void OnClick()
	{
		if (null == data_)
			return;

		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_COSTUME_SELECT_SLOT);
		evt.arguments.Add("data", data_);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
	}

	void OnSelectSlot(CustomEventObj evt)
	{
		if (null != selectObject)
			selectObject.SetActive(evt.arguments["data"] == data_);
	}
}
