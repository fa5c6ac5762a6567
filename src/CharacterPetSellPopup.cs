/*
 * Lists the player's sellable characters or pets in a grid, lets the player select them one at a
 * time or by grade checkboxes, and sends one bulk sell request to the server. Show stores the tab
 * and sort order on the singleton instance and opens the popup. Enabling the popup starts
 * InitCellList, which filters, sorts and fills the grid, then restores the grade checkboxes from
 * bitmasks saved on the player data. Slot clicks and checkbox toggles set the Select flag on the
 * grid's data items, and GetSellList reads those flags back. A sale runs OnTouchOk, an optional
 * warning, a confirmation, SendPackageSell, then the success or error handler, and both handlers
 * end by rebuilding the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class CharacterPetSellPopup : AbstractPopupUI<CharacterPetSellPopup>, IEscapeListener
{
	/// <summary>
	/// Scrolled back to the start after every grid rebuild.
	/// </summary>
	public UIScrollView scroolview;
	public UICustomGrid grid;

	public GameObject character_prefab;
	public GameObject pet_prefab;
	
	public UIButton sellbtn;
	public UILabel sellcount;
	
	/// <summary>
	/// Box index i stands for bit 2^i in the saved grade masks; on the pet tab only the first four
	/// boxes are shown.
	/// </summary>
	public UICustomCheckbox[] checkBoxes;
	public UILabel infolabel;
	/// <summary>
	/// True sorts with CommonUtil.SortByGrade(l, r); false swaps the arguments to reverse the
	/// order.
	/// </summary>
	private bool isGradeSort_ = true;
	/// <summary>
	/// Total price set by OnTouchOk and shown in the warning and confirmation texts; cleared once
	/// the final confirmation text is built.
	/// </summary>
	private int sellPrice;
    /// <summary>
    /// Chooses characters or pets for filtering, prefab, checkbox mask, request URL and response
    /// and error handling; the code reads it as instance.tab.
    /// </summary>
    private ManageMain.MANAGE_TAB tab;
	
	public static void Show (ManageMain.MANAGE_TAB tab, bool bSort)
	{
		// Stored on the singleton instance because the coroutine and handlers read tab and sort
		// order from there.
		instance.isGradeSort_ = bSort;
         instance.tab = tab;
		instance.OnShow (null, string.Empty);

        if (tab == ManageMain.MANAGE_TAB.CHARACTER)
        {
            // Any tab other than CHARACTER gets the pet info text.
            instance.infolabel.text = Localization.Localize("COMMON163");
        }
        else
        {
            instance.infolabel.text = Localization.Localize("COMMON164");
        }
	}
	
	#region IEscapeListener implementation
	public bool OnEscapeMessage ()
	{
		// Escape closes the popup the same way the close button does.
		OnTouchClose ();
		return true;
	}
	#endregion
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		// Also takes this popup off the lobby's escape list.
		OnDisable ();
	}
	
	void OnEnable ()
	{
        // Started by name with a 0.01 second delay; Refresh starts the rebuild the same way.
        StartCoroutine("InitCellList", 0.01f);
		// Lets escape reach OnEscapeMessage while the popup is enabled; OnDisable removes it
		// again.
		LobbySceneBase.AddEscapeUI (this);
	}
	
	void OnDisable ()
	{
		LobbySceneBase.RemoveEscapeUI (this);
	}
	
	IEnumerator InitCellList (float delay = 0f)
    {
    	yield return new WaitForSeconds (delay);
		
		// Cleared on every rebuild, so sold units disappear and each new item starts with Select
		// false.
		grid.Clear ();
		
		List<object> dataList = new List<object> ();

        // A tab other than CHARACTER or PET leaves the grid empty.
        switch (CharacterPetSellPopup.instance.tab)
        {
            case ManageMain.MANAGE_TAB.CHARACTER:
                List<CharacterData> listSell = new List<CharacterData>();
                listSell = this.GetCharacterSell();
                listSell.Sort((l, r) => this.SortByGrade(l, r)); 
                for (int i = 0; i < listSell.Count; ++i)
                {
                    dataList.Add(new CharacterSlot_SellPopupData(listSell[i], false));
                }
                this.grid.SetDataList(character_prefab, dataList);
                break;

            case  ManageMain.MANAGE_TAB.PET:
                List<PetData> listPetSell = new List<PetData>();
                listPetSell = GetPetSell();
                // PetData is passed where CharacterData is expected, so one grade comparer and one
                // slot data type serve both tabs.
                listPetSell.Sort((l, r) => this.SortByGrade(l, r)); 
                for(int i = 0; i < listPetSell.Count; ++i)
                {
                    // Pet entries set IsPet and carry their attack type, so the slot draws the pet
                    // icon and the enchant label.
                    dataList.Add(new CharacterSlot_SellPopupData(listPetSell[i], false, true, listPetSell[i].petAttackType));
                }
                this.grid.SetDataList(pet_prefab, dataList);
                break; 
        }		
		grid.repositionNow = true;
		this.scroolview.ResetPosition();
		
        // Every new item is unselected here, so the button ends up disabled and the count shows 0.
        this.sellbtn.isEnabled = false;
        this.SetSellButtonEnable();
		// Restores the grade checkboxes from the saved masks and applies them to the freshly built
		// items.
		CheckPackageGrade ();
	}
	
	/// <summary>
	/// Hides and unchecks every box, then shows the boxes for the current tab and checks box i when
	/// bit 2^i is set in the saved mask. For example, a mask of 6 (binary 110) checks boxes 1 and
	/// 2.
	/// </summary>
	void CheckPackageGrade ()
	{
		for (int i = 0; i < checkBoxes.Length; ++i) {
			checkBoxes[i].gameObject.SetActive(false);
			checkBoxes[i].isChecked = false;
		}
		
		if (instance.tab == ManageMain.MANAGE_TAB.PET)
		{
			for (int i = 0; i < checkBoxes.Length; ++i) {
				if (i < 4) {
					checkBoxes[i].gameObject.SetActive(true);
					// Mathf.Pow returns a float; the int cast gives 1, 2, 4, 8 for i = 0..3.
					int myGrade = (int)Mathf.Pow (2, i);
					
					if ((FriendManager.instance.myData.all_sell_pet_grades & myGrade) != 0) {
						checkBoxes[i].isChecked = true;
					}
				} 
			}
		}
		else
		{
			for (int i = 0; i < checkBoxes.Length; ++i) {
				checkBoxes[i].gameObject.SetActive(true);
				int myGrade = (int)Mathf.Pow (2, i);
				
				if ((FriendManager.instance.myData.all_sell_character_grades & myGrade) != 0) {
					checkBoxes[i].isChecked = true;
				}
			}
		}

		// Pushes the restored box states onto the grid items' Select flags.
		CheckGradeBox ();
	}
	
	/// <summary>
	/// GetSellList returns null when nothing is selected, so null disables the button and shows a
	/// count of 0.
	/// </summary>
	void SetSellButtonEnable ()
	{
		List<CharacterSlot_SellPopupData> sellList = GetSellList ();

		if (sellbtn != null)
		{
			sellbtn.isEnabled = sellList != null;
		}
		
		if (sellcount != null)
		{
			int sellCount = 0;
			
		    if (sellList != null)
                sellCount = sellList.Count;

			sellcount.text = sellCount.ToString ();
		}
	}

	void Refresh ()
	{
        StartCoroutine("InitCellList", 0.01f);
	}

	int SortByGrade (CharacterData l, CharacterData r)
	{
		if (instance.isGradeSort_)
		{
			return CommonUtil.SortByGrade (l, r);
		}
		else
		{
			return CommonUtil.SortByGrade (r, l);
		}
	}
	
	/// <summary>
	/// Keeps only characters that are unlocked, not beyond, not guardian, immortal or training
	/// class, not in use, free of locked equipment, not an enchant or break-limit id, and without a
	/// locked equipped soul stone.
	/// </summary>
	List<CharacterData> GetCharacterSell ()
	{
		List<CharacterData> ret = FriendManager.instance.myData.character_list.FindAll (data => {
			if (data.locked) return false;
			
			if (data.isBeyondCharacter) return false;
			if (data.characterClass == CHARACTER_CLASS.GUARDIAN || data.characterClass == CHARACTER_CLASS.IMMORTAL || data.isTrainingCharacter) return false;
			if (CommonUtil.IsUsingCharacter (data) || CommonUtil.CheckUsingCharacter (data)) return false;
			if (data.IsEquipItemLock ()) return false;
			if (CommonUtil.IsEnchantCharacterID (data.character) || CommonUtil.IsBreakLimitMobID (data.character)) return false;
			// A single equipped, locked soul stone in any slot excludes the character.
			for (int series = 0; series < data.GetEpuipedSoulStoneCount (); ++series) {
				SoulStoneItem soulstone = data.GetEpuipedSoulStoneItem (series);
				if (soulstone != null && soulstone.equipped && soulstone.isLock) {
					return false;
				}
			}
			return true;
		});
		return ret;
	}
	
    List<PetData> GetPetSell()
    {
        List<PetData> ret = FriendManager.instance.myData.pet_list.FindAll(data =>
        {
            if (data.locked) return false;
            if (CommonUtil.CheckUsingPet(data)) return false;
            // Depends on the declared order of PET_RARE_GRADE: RARE and every grade ordered above
            // it are excluded.
            if (data.rare_grade >= PET_RARE_GRADE.RARE) return false;
            return true;
        });
        return ret;
    }
	
	/// <summary>
	/// Returns null both when there is no grid and when nothing is selected, never an empty list,
	/// so callers only test for null.
	/// </summary>
	List<CharacterSlot_SellPopupData> GetSellList ()
	{
		if (grid == null) {
			return null;
		}

		List<CharacterSlot_SellPopupData> sellList = new List<CharacterSlot_SellPopupData>();
		
		// Reads the grid's data items, which hold Select, rather than the slot components.
		for (int i = 0; i < grid.GetItemCount(); ++i) {
			CharacterSlot_SellPopupData data = grid.GetItemObject(i) as CharacterSlot_SellPopupData;

			if (data != null && data.Select) {
				sellList.Add (data);
			}
		}

		if (sellList.Count == 0) return null;
		return sellList;
	}
	
	/// <summary>
	/// Uses each box's radioButtonID as a grade. A checked box selects every item of that grade,
	/// and an unchecked box deselects them, which overrides manual picks of that grade. If two
	/// boxes share a grade, the later box wins.
	/// </summary>
	void CheckGradeBox ()
	{
		for (int i = 0; i < checkBoxes.Length; ++i) {
			
			int myGrade = checkBoxes[i].radioButtonID;
			
			if (checkBoxes[i].isChecked) {
				SetCheckSell (myGrade, true);
			} else {
				SetCheckSell (myGrade, false);
			}
		}
		
	}

	/// <summary>
	/// Sets Select on matching items and marks every slot dirty, so CharacterSlot_SellPopup.Update
	/// redraws it on its next frame.
	/// </summary>
	void SetCheckSell (int grade, bool isCheck)
	{
		if (grid != null) {
			for (int i = 0; i < grid.GetItemCount(); ++i) {
				CharacterSlot_SellPopupData data = grid.GetItemObject(i) as CharacterSlot_SellPopupData;

				if (data != null && data.Data.grade == grade) {
					data.Select = isCheck;
				}

				GameObject item = grid.GetItem(i);
				if (null != item) {
					CharacterSlot_SellPopup slot = item.GetComponent<CharacterSlot_SellPopup>();
					if (null != slot) {
						slot.update_ = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sums the price of each selected item and flags a high grade at 6 or more for characters and
	/// at 4 or more for pets. For example, characters priced 100 and 250 with grades 5 and 6 give
	/// 350 with the flag set.
	/// </summary>
	int GetSellPrice (out bool isHaveHighGrade)
	{
		int price = 0;
		isHaveHighGrade = false;
		
		List<CharacterSlot_SellPopupData> sellList = GetSellList();
		
		if (sellList != null)
		{
			for (int i = 0; i < sellList.Count; ++i)
			{
				price += sellList[i].Data.price;
				// Once the flag is set, later items only add to the price.
				if (!isHaveHighGrade)
				{
                    // _6성 이상은 예외처리 해줘야함.
                    if (tab == ManageMain.MANAGE_TAB.CHARACTER)
                    {
                        if (sellList[i].Data.grade >= 6)
                        {
                            isHaveHighGrade = true;
                        }
                    }
                    else
                    {
                        if (sellList[i].Data.grade >= 4)
                        {
                            isHaveHighGrade = true;
                        }
                    }
				}
			}
		}
		return price;
	}
	
	/// <summary>
	/// Formats LOBBY107, or LOBBY109 for pets, with the total price; OK invokes SendPackageSell by
	/// name on this gameObject.
	/// </summary>
	void ShowSellPopup ()
	{
        string msg = "LOBBY107";
        if (CharacterPetSellPopup.instance.tab == ManageMain.MANAGE_TAB.PET)
            msg = "LOBBY109";
		string text = string.Format (Localization.Localize (msg), sellPrice);
		PopupUI.instance.ShowOkCancel (text, gameObject, "SendPackageSell", string.Empty);
		// Reset after the text holds the price; OnTouchOk recomputes it for the next sale.
		sellPrice = 0;

	}

	/// <summary>
	/// OK leads to ShowSellPopup, so a high-grade sale needs two confirmations; sellPrice is left
	/// as is because the next popup still shows it.
	/// </summary>
	void ShowSellWarningPopup ()
	{
        string msg = "LOBBY108";
        if (CharacterPetSellPopup.instance.tab == ManageMain.MANAGE_TAB.PET)
            msg = "LOBBY110";
		string text = string.Format (Localization.Localize (msg), sellPrice);
		PopupUI.instance.ShowOkCancel (text, gameObject, "ShowSellPopup", string.Empty);

	}

	#region About UI Event
	/// <summary>
	/// Does nothing when no item is selected.
	/// </summary>
	void OnTouchOk ()
	{
		List<CharacterSlot_SellPopupData> sellList = GetSellList();
		
		if (sellList != null)
		{
			bool bHighGrade = false;
			sellPrice = GetSellPrice(out bHighGrade);
			
			if (bHighGrade)
			{
				ShowSellWarningPopup ();
			}
			else
			{
				ShowSellPopup ();
			}
		}
		
	}

	void OnTouchClose ()
	{
		OnClose ();
	}
	
	/// <summary>
	/// A checkbox toggle reapplies every box to the items, then updates the button and count.
	/// </summary>
	void OnActivate (bool isChecked)
	{
		CheckGradeBox ();
        SetSellButtonEnable();
	}
	
	/// <summary>
	/// Called by a slot's OnClick after it has toggled its own Select flag.
	/// </summary>
	public void OnActivateCell(CharacterSlot_SellPopup sender)
	{
		if (sender != null)
		{
			SetSellButtonEnable ();
		}
		
		return;
	}
	#endregion

	void SendPackageSell ()
	{
		// Selection is read again because it may have changed while the confirmation was open.
		List<CharacterSlot_SellPopupData> sellList = GetSellList();
		
		if (sellList == null)
		{
			Debug.LogError ("sellList has null.");
			return;
		}

		if (sellList.Count == 0)
		{
			Debug.LogError ("sellList has empty.");
			return;
		}

		StringBuilder sb = new StringBuilder();

        switch (CharacterPetSellPopup.instance.tab)
        {
            case ManageMain.MANAGE_TAB.CHARACTER:
		        // The saved mask is rebuilt from the current boxes before the request is sent, so
		        // it persists even if the sale fails. For example, boxes 0 and 3 checked give 1 |
		        // 8 = 9.
		        FriendManager.instance.myData.all_sell_character_grades = 0;
		        for (int i = 0; i < checkBoxes.Length; ++i) {
			        if (checkBoxes[i].isChecked) {
				        int myGrade = (int)Mathf.Pow (2, i);
				        FriendManager.instance.myData.all_sell_character_grades |= myGrade;
			        }
		        }

                sb.Append("sellcharactermultiple?sid=");
                sb.Append(FriendManager.instance.myData.sid);
                sb.Append("&src_csns=");
                break;
            case ManageMain.MANAGE_TAB.PET:
                FriendManager.instance.myData.all_sell_pet_grades = 0;
                for (int i = 0; i < checkBoxes.Length; ++i)
                {
                    if (checkBoxes[i].isChecked)
                    {
                        int myGrade = (int)Mathf.Pow(2, i);
                        FriendManager.instance.myData.all_sell_pet_grades |= myGrade;
                    }
                }
                
                sb.Append("sellpetmultiple?sid=");
		        sb.Append(FriendManager.instance.myData.sid);
                sb.Append("&src_pet_nos=");
                break;
        }
		// Appends serials separated by commas, for example "&src_csns=101,205".
		for (int i = 0; i < sellList.Count; ++i)
		{
			if (i != 0)
			{
				sb.Append (",");
			}

			CharacterSlot_SellPopupData data = sellList[i];
			// Pets are sent by their csn field too.
			sb.Append (data.Data.csn);
		}

		// The reply is routed by method name to onSuccessPackageSell or onErrorPackageSell.
		WWWUtil.instance.Get (sb.ToString (), gameObject, "onSuccessPackageSell", "onErrorPackageSell");
	}
	
	/// <summary>
	/// Walks the JSON token stream. Each serial in success_list is recorded and removed from local
	/// data, each in fail_list is only logged, and coin and president data are updated. The
	/// collected list is then handed on, UI events fire, and the grid is rebuilt.
	/// </summary>
	void onSuccessPackageSell (string text)
	{
		JsonReader reader = new JsonReader (text);
		
		List<CyraVan.SimpleItemData> allSellList = new List<CyraVan.SimpleItemData>();
		List<CyraVan.SimpleItemData2> allSellList_pet = new List<CyraVan.SimpleItemData2>();

		long csn = 0;
		
		while (reader.Read())
		{
			if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "success_list"))
				{
					// Reads array elements up to the array end; the array start token is skipped.
					while (reader.Read()) {
						if (JsonUtil.IsArrayEndToken(reader)) {
							break;
						}
						
						if (JsonUtil.IsArrayStartToken(reader)) {
							continue;
						}
						
						csn = JsonUtil.GetValueLong(reader);

                        switch (CharacterPetSellPopup.instance.tab)
                        {
                            case ManageMain.MANAGE_TAB.CHARACTER:
						        // A serial of 0 is skipped.
						        if (csn != 0)
						        {
						            CyraVan.SimpleItemData simpleData;
						            simpleData = new CyraVan.SimpleItemData();
						            // Grade and id are read before RemoveMyCharacter, which drops
						            // the local entry.
						            CharacterData characterdata = FriendManager.instance.GetMyCharacterData (csn);
						            simpleData._grade = characterdata.grade;
						            simpleData._sn = csn;
						            simpleData._id = characterdata.character;
						            FriendManager.instance.RemoveMyCharacter (csn);
						            allSellList.Add (simpleData);
						        }
						        break;
                            case ManageMain.MANAGE_TAB.PET:
                                if (csn != 0)
                                {
                                    CyraVan.SimpleItemData2 simpleData_pet;
                                    simpleData_pet = new CyraVan.SimpleItemData2();
                                    // Pet data is likewise read before RemoveMyPet.
                                    PetData pdata = FriendManager.instance.GetMyPetData(csn);
                                    simpleData_pet._sn = csn;
                                    simpleData_pet._grade = pdata.grade;
                                    simpleData_pet._id = pdata.character;
                                    simpleData_pet._rare = (int)pdata.rare_grade;
                                    FriendManager.instance.RemoveMyPet(csn);
                                    allSellList_pet.Add(simpleData_pet);
                                }
                                break;
                        }
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "fail_list"))
				{
					while (reader.Read()) {
						if (JsonUtil.IsArrayEndToken(reader)) {
							break;
						}
						
						if (JsonUtil.IsArrayStartToken(reader)) {
							continue;
						}
						
						csn = JsonUtil.GetValueLong(reader);
						
						Debug.LogWarning ("csn :" + csn + " ===== all sell fail list.");
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "coin"))
				{
					FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);
				}
                else if (JsonUtil.IsPropertyName(reader, "president"))
                {
                    FriendManager.instance.ParsePresidentData(reader, true);
                }
			}
		}
		
		reader.Close ();
        switch (CharacterPetSellPopup.instance.tab)
        {
            case ManageMain.MANAGE_TAB.CHARACTER:
                CyraVan.AllSell(allSellList);
                break;
            case ManageMain.MANAGE_TAB.PET:
                CyraVan.AllPetSell(allSellList_pet);
                break;
        }
        
		// Tells other UI to refresh its data and inventory slot counts before the grid here is
		// rebuilt.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT));
		AudioManager.PlaySFX ("sale");
		Refresh ();
	}
	
	/// <summary>
	/// Maps each known server error code for the current tab to a localized message. An unknown
	/// code is logged and shown with ERROR4, whose OK calls LoadTitle on this gameObject. The grid
	/// is rebuilt in every case, which clears the selection.
	/// </summary>
	void onErrorPackageSell (string error)
	{
        switch (CharacterPetSellPopup.instance.tab)
        {
            case ManageMain.MANAGE_TAB.CHARACTER:
                 if (error == "character-in-party")
		        {
			        PopupUI.instance.ShowOk (Localization.Localize ("ERROR17"));
		        }
		        else if (error == "character-in-arena-defense")
		        {
			        PopupUI.instance.ShowOk (Localization.Localize ("ERROR136"));
		        }
		        else if (error == "character-in-pvp-deck")
		        {
			        PopupUI.instance.ShowOk (Localization.Localize ("ERROR169"));
		        }
		        else if (error == "character-in-capture-deck")
		        {
			        PopupUI.instance.ShowOk (Localization.Localize ("ERROR212"));
		        }
		        else if (error == "character-in-raid-deck")
		        {
			        PopupUI.instance.ShowOk (Localization.Localize ("LOBBY_BOSSRAID_ERROR1"));
		        }
				else if (error == "character-in-gb-deck")
				{
					PopupUI.instance.ShowOk (Localization.Localize ("ERROR232"));
				}
				else if (error == "not-exists-character")
		        {
			        PopupUI.instance.ShowOk (Localization.Localize ("BREAKLIMITERROR04"));
		        }
				else if (error == "locked-character")
				{
					PopupUI.instance.ShowOk (Localization.Localize ("ERROR196"));
				}
				else if (error == "locked-item-or-stored-item")
				{
					PopupUI.instance.ShowOk (Localization.Localize ("ERROR271"));
				}
				else if (error == "locked-soulstone")
				{
					PopupUI.instance.ShowOk (Localization.Localize ("ERROR197"));
				}
		        else if (error == "character-in-deck")
		        {
			        // Shares ERROR17 with character-in-party.
			        PopupUI.instance.ShowOk (Localization.Localize ("ERROR17"));
		        }
				else if(error == "beyond-character")
				{
					PopupUI.instance.ShowOk (Localization.Localize("ERROR243"));
				}
				else if( error == "max-coin")
				{

					PopupUI.instance.ShowOk(Localization.Localize("ERROR256"));
				}
		        else
		        {
			        Debug.LogError ("response fail : " + error);
			        PopupUI.instance.ShowOk (string.Format (Localization.Localize ("ERROR4"), error), gameObject, "LoadTitle");
		        }
                break;

            case ManageMain.MANAGE_TAB.PET:
                if (error == "locked-pet")
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR227"));
                }
                else if (error == "euipped-pet")
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR228"));
                }
                else if (error == "not-exists-pet")
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR216"));
                }
                else if( error == "rare_grade_rare")
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR229"));
                }
                else if (error == "rare_grade_unique")
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR230"));
                }
                else if (error.Equals("pet-in-party"))
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR239"));
                }
                else if (error.Equals("pet-in-arena-defense"))
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR233"));
                }
                else if (error.Equals("pet-in-pvp-deck"))
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR234"));
                }
                else if (error.Equals("pet-in-capture-deck"))
                {
                    PopupUI.instance.ShowOk(Localization.Localize("ERROR235"));
                }
				else if (error.Equals("pet-in-gb-deck"))
				{
					PopupUI.instance.ShowOk(Localization.Localize("ERROR240"));
				}
				else if (error.Equals("max-coin"))
				{
					PopupUI.instance.ShowOk(Localization.Localize("ERROR256"));
				}
                else
                {
                    Debug.LogError("response fail : " + error);
                    PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
                }
                break;
        }
		
        Refresh();
	}
}
