/*
 * Shows, as slot prefabs in a grid, the player's owned materials that the current enchant target
 * equipment links to. It rebuilds on Start and on each later enable, clears on disable, and does
 * nothing unless EnchantMain is in PriraVioEquipment or LegendEquipment mode. Entries are sorted
 * by main type, then by sub type for halidoms and scrolls, and each slot gets its data through
 * MaterialEquipmentSlot.SetData.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/EnchantMaterials/EnchantMaterialList")]
public class EnchantMaterialList: MonoBehaviour
{
    public GameObject m_prefab;
    public UIGrid m_grid;
    /// <summary>
    /// Keeps OnEnable from building before Start, which does the first build itself.
    /// </summary>
    private bool isStarted_ = false;

    void Start()
    {
        isStarted_ = true;
        UpdateList();
    }

    void OnEnable()
    {
        if(!isStarted_)
        {
            return;
        }
        UpdateList();
    }

    void OnDisable()
    {
        m_grid.Clear();
    }

    public void UpdateList()
    {
        // In other modes the grid is left as it is, not cleared.
        if(EnchantMain.instance.mode != EnchantMain.EnchantMode.PriraVioEquipment && EnchantMain.instance.mode != EnchantMain.EnchantMode.LegendEquipment){ return;}

        m_grid.ClearImmediate();

        InventoryData equip = EnchantMain.instance.targetEquipmentData;
        // IDs linked to the target equipment; each is looked up in the player's material list, and
        // IDs the player doesn't own are dropped.
        int[] a_list = equip.data.m_linkMatID;
        if(a_list == null)
            return;

        List<object> newList = new List<object>();
        for( int i=0; i<a_list.Length; ++i )
        {
            int matID = a_list[i];
            EnchantMaterialData matData = FriendManager.instance.myData.MaterialList.Find(x => x.ItemID == matID);
            if(matData != null)
            {
                newList.Add(matData);
            }
        }

        // Ascending main type; halidoms and scrolls then compare by sub type, other ties return 0,
        // and because List.Sort is not stable those ties can come out in any order.
        newList.Sort(delegate(object a_lValue, object a_rValue)
        {
            EnchantMaterialData l = a_lValue as EnchantMaterialData;
            EnchantMaterialData r = a_rValue as EnchantMaterialData;
            if((int)l.materialData.MainType != (int)r.materialData.MainType) return ((int)l.materialData.MainType).CompareTo((int)r.materialData.MainType);
            else if(l.materialData.MainType == EnchantMaterialMainType.eMMT_HALIDOM) return ((int)l.materialData.SubType).CompareTo((int)r.materialData.SubType);
            else if(l.materialData.MainType == EnchantMaterialMainType.eMMT_NC_SCROLL) return ((int)l.materialData.SubType).CompareTo((int)r.materialData.SubType);
            else return 0;
        });

        for(int i = 0; i < newList.Count; i++)
        {
            EnchantMaterialData data = newList[i] as EnchantMaterialData;
            if(data != null)
            {
                if(data != null && equip != null)
                {
                    GameObject slotObject = Instantiate(m_prefab) as GameObject;
                    slotObject.transform.parent = m_grid.transform;
                    slotObject.transform.localPosition = Vector3.zero;
                    slotObject.transform.localScale = Vector3.one;
                    slotObject.GetComponent<MaterialEquipmentSlot>().SetData(data);
                }
            }
        }

        // The grid lays out the new children, then the scroll view on this object is reset to its
        // start.
        m_grid.repositionNow = true;
        UIScrollView scrollView = gameObject.GetComponent<UIScrollView>();
        scrollView.ResetPosition();
    }
}
