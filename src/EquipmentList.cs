/*
 * Lists one character's equipment from the shared inventory in a UICustomGrid, filtered by the
 * selected tab and sorted, with that character's worn items placed at the front or the back.
 * Setters and event handlers mostly raise the update_ flag, and Update rebuilds the count label,
 * the slot icon and the grid at most once per frame. OnEnable raises the flag and OnDisable clears
 * the grid, so each showing starts from a fresh list. An inventory-change event swaps the grid's
 * data at once instead. Slot components read the character id back through GetCsn on their parent.
 */
using System.Collections.Generic;
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentList")]
public class EquipmentList : MonoBehaviour, Monster.IEventListener
{
  public UnityEngine.GameObject prefab;
  public UILabel countLabel;
  public UnityEngine.GameObject buttonExtend;

  public UISprite changeItemSpr;

  private int setItemId_;
  public int setItemId
  {
    get { return setItemId_; }
    set { setItemId_ = value; }
  }

  public enum TAB_CATEGORY
  {
    ALL = 1,
    WEAPON,
    ARMOR,
    NECKLACE,
    RING,
    ORB,
  }

  /// <summary>
  /// Stored as an int but always cast back to TAB_CATEGORY before filtering; starts on ALL.
  /// </summary>
  private int m_selectedTabCategory = (int)TAB_CATEGORY.ALL;
  public int selectedTabCategory
  {
    get { return m_selectedTabCategory; }
    // Like the other setters, this only marks the list dirty, so changing several settings in one
    // frame causes a single rebuild.
    set { m_selectedTabCategory = value; update_ = true; }
  }

  private bool sort_ = true;
  /// <summary>
  /// When true, the comparator puts higher grades first, then ascending main and sub category,
  /// higher enchant level, higher item_id and ascending isn; false reverses every key.
  /// </summary>
  public bool tabSort
  {
    get { return sort_; }
    set { sort_ = value; update_ = true; }
  }

  private long csn_;
  private bool m_isEquiped;
  /// <summary>
  /// True puts the character's worn items ahead of the sorted list; false appends them after it.
  /// </summary>
  public bool isEquiped
  {
    get { return m_isEquiped; }
    set { m_isEquiped = value; update_ = true; }
  }

  /// <summary>
  /// Dirty flag read and cleared by Update.
  /// </summary>
  private bool update_;
  private bool isHighGradeSort_;
  private UICustomGrid grid_;

  private void Awake()
  {
    // The grid must sit on this same GameObject; every list operation goes through it.
    grid_ = gameObject.GetComponent<UICustomGrid>();
  }

  // Use this for initialization
  private void Start()
  {
    // Registrations by GameObject and method name; OnDestroy removes them by the same GameObject.
    GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(
      CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT, gameObject, "UpdateCount");
    GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(
      CustomEventObj.UI_UPDATE, gameObject, "OnUpdateUI");

    Monster.EventManager.AddEventListener(GlobalEvents.UI_Update_ItemLockState, this, "OnUpdateLockedItem");
  }

  private void OnDestroy()
  {
    // Removal runs only when the manager instance exists.
    if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated()) {
      GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(
      CustomEventObj.UI_UPDATE_INVENTORY_SLOT_COUNT, gameObject);
      GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(
      CustomEventObj.UI_UPDATE, gameObject);
    }


    Monster.EventManager.RemoveEventListener(this);
  }

  /// <summary>
  /// Setting the character also pushes the id into EnchantMain when one exists; the bool cast is
  /// Unity's object check, which is false for destroyed objects.
  /// </summary>
  public void SetCsn(long csn)
  {
    csn_ = csn;
    update_ = true;
    if ((bool)EnchantMain.instance)
    {
      EnchantMain.instance.CSN = csn_;
    }
  }

  public long GetCsn()
  {
    return csn_;
  }

  // Update is called once per frame
  private void Update()
  {
    // Rebuild order: labels and slot icon first, then the grid; the flag is cleared afterwards.
    if (update_)
    {
      UpdateUI();
      UpdateList();

      update_ = false;
    }
  }

  private void OnEnable()
  {
    update_ = true;
  }

  private void OnDisable()
  {
    // The grid is emptied while hidden; OnEnable marks it dirty so it is filled again.
    grid_.Clear();
  }

  private void UpdateUI()
  {
    UpdateCount();

    // Without character data for this id the slot sprite keeps its previous image.
    CharacterData characdterData = FriendManager.instance.GetMyCharacterData(csn_);
    if (characdterData != null)
    {
      // The sprite name comes from the slot number, e.g. itemSlotNo 2 gives "icon_slot2".
      CommonUtil.SetSprite(changeItemSpr, string.Format("icon_slot{0}", characdterData.itemSlotNo), 1.0f );
    }
  }


  private void OnGradeSort()
  {
    isHighGradeSort_ = !isHighGradeSort_;
    update_ = true;
  }

  private void OnUpdate()
  {
    update_ = true;
  }

  void OnUpdateUI(CustomEventObj evt)
  {
    // A null event or a missing key counts as false and leads to a full rebuild on the next frame;
    // true swaps the data in place right away.
    var onInventoryChange = (evt != null && evt.arguments.ContainsKey("onInventoryChange") ? (bool)evt.arguments["onInventoryChange"] : false);

    if (onInventoryChange)
    {
      OnUpdateChange();
    }
    else
    {
      OnUpdate();
    }
  }

  private void UpdateCount()
  {
    // The LOBBY26 format receives the current count and the maximum; the extend button shows only
    // while the inventory can still be expanded.
    countLabel.text = string.Format(Localization.Localize("LOBBY26"), FriendManager.instance.GetInventoryCount(), FriendManager.instance.myData.inventory_equipment_info.max_count);
    if( buttonExtend != null ) {
      if( FriendManager.instance.myData.inventory_equipment_info.IsAbleExpand() ) {
        buttonExtend.SetActive( true );
      }
      else {
        buttonExtend.SetActive( false );
      }
    }
  }

  /// <summary>
  /// ALL accepts everything; WEAPON, ARMOR and ORB check only the main category. NECKLACE and RING
  /// need an accessory main category plus a matching plain, raid, event or character-bound sub
  /// category. Any other tab value returns false.
  /// </summary>
  bool CheckCategory(TAB_CATEGORY tabCategory, E_MAIN_CATE a_mainCate, E_SUB_CATE a_subCate, E_SUB_EVENT_CATE a_eventSubCate)
  {
    if (tabCategory == TAB_CATEGORY.ALL)
    {
      return true;
    }
    else if (tabCategory == TAB_CATEGORY.WEAPON)
    {
      if (a_mainCate == E_MAIN_CATE.eMC_WEAPON)
      {
        return true;
      }
    }
    else if (tabCategory == TAB_CATEGORY.ARMOR)
    {
      if (a_mainCate == E_MAIN_CATE.eMC_ARMOR)
      {
        return true;
      }
    }
    else if (tabCategory == TAB_CATEGORY.NECKLACE)
    {
      if (a_mainCate == E_MAIN_CATE.eMC_ACC)
      {
        if (a_subCate == E_SUB_CATE.eSC_NECKLACE)
        {
          return true;
        }
        else if(a_subCate == E_SUB_CATE.eSC_ACC_RAID && a_eventSubCate == E_SUB_EVENT_CATE.eSEC_NECKLACE){
          return true;
        }
        else if(a_subCate == E_SUB_CATE.eSC_ACC_EVENT &&
                 (a_eventSubCate == E_SUB_EVENT_CATE.eSEC_NECKLACE||
                 a_eventSubCate == E_SUB_EVENT_CATE.eSEC_NC_NECKLACE)){
          return true;
        }
        else if(a_subCate == E_SUB_CATE.eSC_CHAR_NECKLACE ||
                a_subCate == E_SUB_CATE.eSC_RAID_NECKLACE){
          return true;
        }
      }
    }
    else if (tabCategory == TAB_CATEGORY.RING)
    {
      if (a_mainCate == E_MAIN_CATE.eMC_ACC)
      {
        if (a_subCate == E_SUB_CATE.eSC_RING)
        {
          return true;
        } else if(a_subCate == E_SUB_CATE.eSC_ACC_RAID && a_eventSubCate == E_SUB_EVENT_CATE.eSEC_RING){
          return true;
        }
        else if(a_subCate == E_SUB_CATE.eSC_ACC_EVENT &&
                 (a_eventSubCate == E_SUB_EVENT_CATE.eSEC_RING||
                 a_eventSubCate == E_SUB_EVENT_CATE.eSEC_NC_RING)){
          return true;
        }
        else if(a_subCate == E_SUB_CATE.eSC_CHAR_RING ||
                a_subCate == E_SUB_CATE.eSC_RAID_RING){
          return true;
        }
      }
    }
    else if (tabCategory == TAB_CATEGORY.ORB)
    {
      if (a_mainCate == E_MAIN_CATE.eMC_ORB)
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Returns null when the id has no character data, and that null goes straight to the grid.
  /// </summary>
  private List<object> GetSortedList()
  {
    CharacterData charData = FriendManager.instance.GetMyCharacterData(csn_);
    if (charData != null)
    {
      List<InventoryData> list = FriendManager.instance.myData.inventory_list;
      List<object> objectList = new List<object>();
      for (int index = 0; index < list.Count; ++index)
      {
        InventoryData inventoryData = list[index];
        // Items equipped by anyone are skipped here; only this character's worn items are added
        // back later.
        if (inventoryData != null && !inventoryData.equipped)
        {
          // Character-bound equipment is shown only to the character it is bound to.
          if (inventoryData.data.isCharacterEquipment && inventoryData.data.limitCharID != charData.character)
          {
            continue;
          }
          if (CheckCategory((TAB_CATEGORY)selectedTabCategory, inventoryData.data.mainCate, inventoryData.data.subCate, inventoryData.data.subEventCate))
          {
            objectList.Add(inventoryData);
          }
        }
      }
      // Example with sort_ true: grades 3 and 5 give 5 first; with equal grades and categories,
      // enchant +7 comes before +2.
      objectList.Sort(delegate(object l_value, object r_value)
      {
        InventoryData leftItem = l_value as InventoryData;
        InventoryData rightItem = r_value as InventoryData;

        if (leftItem.data.grade < rightItem.data.grade)
        {
          return (this.sort_ == true ? 1 : -1);
        }
        else if (leftItem.data.grade > rightItem.data.grade)
        {
          return (this.sort_ == true ? -1 : 1);
        }

        if (leftItem.data.mainCate < rightItem.data.mainCate)
        {
          return (this.sort_ == true ? -1 : 1);
        }
        else if (leftItem.data.mainCate > rightItem.data.mainCate)
        {
          return (this.sort_ == true ? 1 : -1);
        }

        if (leftItem.data.subCate < rightItem.data.subCate)
        {
          return (this.sort_ == true ? -1 : 1);
        }
        else if (leftItem.data.subCate > rightItem.data.subCate)
        {
          return (this.sort_ == true ? 1 : -1);
        }

        if (leftItem.enchant_lv < rightItem.enchant_lv)
        {
          return (this.sort_ == true ? 1 : -1);
        }
        else if (leftItem.enchant_lv > rightItem.enchant_lv)
        {
          return (this.sort_ == true ? -1 : 1);
        }

        if (leftItem.item_id < rightItem.item_id)
        {
          return (this.sort_ == true ? 1 : -1);
        }
        else if (leftItem.item_id > rightItem.item_id)
        {
          return (this.sort_ == true ? -1 : 1);
        }

        if (leftItem.isn < rightItem.isn)
        {
          return (this.sort_ == true ? -1 : 1);
        }
        else if (leftItem.isn > rightItem.isn)
        {
          return (this.sort_ == true ? 1 : -1);
        }

        return 0;
      });
      // Worn item ids in slot order: weapon, armor, necklace, ring, orb.
      var equipedItems = new[] { charData.weapon_isn, charData.armor_isn, charData.necklace_isn, charData.ring_isn, charData.orb_isn };
      if (isEquiped)
      {
        // Walking backwards while inserting at index 0 keeps the slot order at the front: orb is
        // inserted first and weapon last, so weapon leads.
        for (int index = equipedItems.Length - 1; index >= 0; --index)
        {
          // Worn items bypass the sort and the character-bound check but still obey the tab
          // filter; ids with no inventory entry are skipped.
          var inventoryData =  list.Find(e => e.isn == equipedItems[index]);
          if (inventoryData == null) continue;

          if (CheckCategory((TAB_CATEGORY)selectedTabCategory, inventoryData.data.mainCate, inventoryData.data.subCate, inventoryData.data.subEventCate))
          {
            objectList.Insert(0, inventoryData);
          }
        }
      }
      else
      {
        // Appended after the sorted items, in weapon-to-orb order.
        for (int index = 0; index < equipedItems.Length; ++index)
        {
          var inventoryData =  list.Find(e => e.isn == equipedItems[index]);
          if (inventoryData == null) continue;

          if (CheckCategory((TAB_CATEGORY)selectedTabCategory, inventoryData.data.mainCate, inventoryData.data.subCate, inventoryData.data.subEventCate))
          {
            objectList.Add(inventoryData);
          }
        }
      }
      return objectList;
    }

    return null;
  }

  private void UpdateList()
  {
    grid_.SetDataList(prefab, GetSortedList());
    grid_.repositionNow = true;

    // After the data is replaced, the scroll view is reset to its start.
    UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    scrollView.ResetPosition();
    // A pending selection from ManageMain is scrolled into view once, then cleared to 0 so later
    // rebuilds don't jump there again.
    if (null != ManageMain.instance && 0 < ManageMain.instance.selectedEquipmentISN)
    {
      // The index is negative when the item isn't in the list, for example when the current tab
      // filters it out.
      int selectedItemObjectIdx = grid_.FindItemObjectIdx(data=>(data as InventoryData).isn == ManageMain.instance.selectedEquipmentISN);
      if (0 <= selectedItemObjectIdx)
      {
        grid_.ShowItem(selectedItemObjectIdx);
      }
      ManageMain.instance.selectedEquipmentISN = 0L;
    }
  }

  private void OnUpdateLockedItem(long isn, bool locked)
  {
    // Scans the grid objects and redraws only the first slot whose isn matches.
    for(int objectIndex = 0, end = grid_.GetItemCount(); objectIndex < end; ++objectIndex)
    {
      GameObject itemObject = grid_.GetItem(objectIndex);
      if (null != itemObject)
      {
        EquipmentListSlot_equip item = itemObject.GetComponent<EquipmentListSlot_equip>();
        if (null != item && item.isn == isn)
        {
          item.UpdateUI();
          break;
        }
      }
    }
  }

  /// <summary>
  /// Replaces the grid's data without resetting the scroll position or handling a pending
  /// selection.
  /// </summary>
  private void OnUpdateChange()
  {
    grid_.ChangeDataList(GetSortedList());
    UpdateCount();
  }

  /// <summary>
  /// Removes one slot object without rebuilding or re-sorting the rest.
  /// </summary>
  private void UpdateListBySell(GameObject obj)
  {
    grid_.DeleteItem(obj);
    UpdateCount();
  }

  /// <summary>
  /// Sends the "SendEquip" message to the first grid item.
  /// </summary>
  private void EquipFirst()
  {
    grid_.GetItem(0).SendMessage("SendEquip");
  }
}
