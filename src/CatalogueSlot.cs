/*
 * CatalogueSlotData holds the model for one costume slot: a character record, a detail record, a
 * selection flag and a first-slot flag. Its id properties fall back to -1 when there is no detail.
 * CatalogueSlot is the grid item that draws this data. SetData stores the data and raises a flag,
 * and the next Update redraws the slot once. Each slot subscribes to UI_COSTUME_SELECT_SLOT in
 * Awake. A click broadcasts that event with the slot's data, and every listening slot marks itself
 * selected only when the event carries its own data object.
 */
using UnityEngine;

public class CatalogueSlotData
{
	public bool isFirstSlot = false;		//첫번째 슬롯입니다. 첫번째 슬롯인 경우 슬롯을 생성하면서 한번 클릭 동작을 해줍니다.
	public bool isSelect = false;

	public CharacterData cData = null;
	public CatalogueDetailData detail = null;

	/// <summary>
	/// -1 means the slot has no detail; OnClick treats that as nothing to select.
	/// </summary>
	public int costume_Id
	{
		get
		{
			if(detail != null)
			{
				return detail.costume_id;
			}
			return -1;
		}
	}

	public int character_id
	{
		get
		{
			if(detail != null)
			{
				return detail.character_id;
			}
			return -1;
		}
	}
}

[AddComponentMenu("Script/UI/newLobby/costume/shop/CatalogueSlot")]
public class CatalogueSlot : MonoBehaviour
{
	public UISprite selectSprite;
	public UISprite iconSprite;
	public UITexture iconTexture;
	public UILabel nameLabel;
	public UICostumeGrade grade;

	/// <summary>
	/// SetData sets this flag and Update clears it after one redraw, so the UI is rebuilt on the
	/// next frame rather than inside SetData.
	/// </summary>
	bool m_isUpdate = false;

	[HideInInspector]
	public CatalogueSlotData slotData = null;

	public CharacterData cData
	{
		get
		{
			if(slotData != null)
			{
				return slotData.cData;
			}
			return null;
		}
	}

	public CatalogueDetailData detail
	{
		get
		{

			if(slotData != null)
			{
				return slotData.detail;
			}
			return null;
		}
	}

	public bool IsSelect
	{
		get
		{

			if(slotData != null)
			{
				return slotData.isSelect;
			}
			return false;
		}
		set
		{
			if(slotData != null)
			{
				slotData.isSelect = value;
			}
		}
	}

	public int costume_Id
	{
		get
		{

			if(slotData != null && slotData.detail != null)
			{
				return slotData.detail.costume_id;
			}
			return -1;
		}
	}

	public int character_Id
	{
		get
		{
			if(slotData != null && slotData.detail != null)
			{
				return slotData.detail.character_id;
			}
			return -1;
		}
	}

	/// <summary>
	/// The cast throws InvalidCastException for any other type. A null argument passes the cast,
	/// and UpdateUI then logs an error.
	/// </summary>
	public void SetData(object data)
	{
		slotData = (CatalogueSlotData)data;
		m_isUpdate = true;
	}

	void Awake()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject, "OnSelectSlot");
	}

	void OnDestroy()
	{
		// Removal is skipped when no EventManager exists at teardown.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_COSTUME_SELECT_SLOT, gameObject);
		}
	}

	void Update()
	{
		if(m_isUpdate)
		{
			UpdateUI();
			m_isUpdate = false;
		}
	}
	
	void UpdateUI()
	{
		if (slotData != null)
		{
			if(iconTexture != null)
			{
				CommonUtil.SetCharacterTexture(iconTexture, costume_Id, 0, false);
			}

			if(iconSprite != null)
			{
				// The sprite name is the costume id as text, for example 1203 gives "1203"; a slot
				// without detail gives "-1".
				iconSprite.spriteName = costume_Id.ToString();
			}

			if (nameLabel != null)
			{
				nameLabel.text = CharacterDataManager.GetCharacterName(costume_Id, 0);
			}

			if (selectSprite != null)
			{
				selectSprite.gameObject.SetActive(slotData.isSelect);
			}

			if (grade != null && slotData.detail != null)
			{
				grade.Init((CostumeGrade) slotData.detail.grade);
			}

			// The first slot clicks itself after drawing, which broadcasts its selection so one
			// slot starts highlighted. The flag is never cleared here, so each later SetData
			// redraw repeats the click.
			if(slotData.isFirstSlot)
			{
				OnClick();
			}
		}
		else
		{
			Debug.LogError("detail has null.");
		}
	}

	void OnClick()
	{
		// A slot without detail dispatches no selection event.
		if(costume_Id == -1)
		{
			return;
		}

		var evt = new CustomEventObj(CustomEventObj.UI_COSTUME_SELECT_SLOT);
		evt.arguments.Add("data", slotData);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);
	}
	
	//Event
	void OnSelectSlot(CustomEventObj evt)
	{
		var new_slot = (CatalogueSlotData)evt.arguments["data"];
		if (new_slot != null)
		{
			// This is a reference comparison. Only the slot holding the exact data object in the
			// event turns on; every other slot turns off.
			slotData.isSelect = new_slot == slotData;

			selectSprite.gameObject.SetActive(slotData.isSelect);
		}
		else
		{
			Debug.LogError("data has null.");
		}
	}
}
