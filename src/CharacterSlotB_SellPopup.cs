/*
 * Holds each unit's sell state and draws one slot of the sell popup's grid.
 * CharacterSlot_SellPopupData is the grid item, and its Select flag is the selection the popup
 * reads back. A slot redraws on SetData, on click, and on the next Update after update_ is set.
 */
using UnityEngine;

public class CharacterSlot_SellPopupData
{
    public CharacterData Data;
    public bool Select;

    public bool IsPet;
    public PetAttackType PetAType;

    public CharacterSlot_SellPopupData(CharacterData data_, bool select_ = false, bool isPet_ = false, PetAttackType petattchtype_ = PetAttackType.None)
	{
		this.Data = data_;
		this.Select = select_;

        this.IsPet = isPet_;
        this.PetAType = petattchtype_;
	}
}

public class CharacterSlot_SellPopup : CharacterSlotBase, Monster.IEventListener
{
	private CharacterSlot_SellPopupData data;
	public UnityEngine.GameObject selected;
    
    [HideInInspector]
    public bool update_ = false;

    public void SetData(object _data)
    {
		// A non-matching object makes this.data null, and the next line then throws.
		this.data = _data as CharacterSlot_SellPopupData;
		
		base.SetData (this.data.Data);
		
		UpdateUI ();
	}

	void Update ()
	{
		if (update_)
		{
			update_ = false;
			UpdateUI ();
		}
	}

	protected override void UpdateUI ()
	{
		base.UpdateUI ();

        if (this.data.IsPet)
        {
            this.atkTypeIcons.petAttackType = this.data.PetAType;
            // Shows "+3" for enchant level 3 and an empty label at 0.
            if (this.data.Data.enchant_lv > 0)
            {
                this.enchantLabel.text = "+" + this.data.Data.enchant_lv.ToString();
            }
            else
            {
                this.enchantLabel.text = string.Empty;
            }

            this.selected.SetActive(this.data.Select);
        }
        else
		    this.selected.SetActive(this.data.Select);
    }
	
	void OnClick ()
	{
		// Toggles the shared data flag, so the popup's GetSellList sees the change at once.
		this.data.Select = !this.data.Select;
		
		CharacterPetSellPopup.instance.OnActivateCell (this);
	
		UpdateUI ();
	}
}
