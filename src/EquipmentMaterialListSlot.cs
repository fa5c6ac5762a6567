/*
 * One selectable material slot in the enchant material grid. SetData binds a material ID and sets
 * the radio checkbox from the panel's current selection. Toggles are broadcast as a slot check
 * event carrying mat_id and active, and every subscribed slot unchecks itself when another
 * material is named, then refreshes its owned count.
 */
using Monster;
using System.Collections;

[UnityEngine.AddComponentMenu("Script/UI/newLobby/enchant/EquipmentMaterialListSlot")]
public class EquipmentMaterialListSlot : UnityEngine.MonoBehaviour, IEventListener {
    public UICustomCheckbox m_checkBox;
    public UITexture m_texture;
    public UILabel m_countLabel;

    private EquipmentMaterialListData m_matData;
    private MaterialData m_data;
    /// <summary>
    /// Defers UpdateUI to the next Update after SetData.
    /// </summary>
    private bool m_needUpdate = false;
    private bool m_sendMessage = false;

    //========================================================
    #region Mono

    void Awake() {
        EventManager.AddEventListener(GlobalEvents.EVENT_ENCHANT_MATERIAL_SLOT_CHECK, this, "OnCheck");
    }

    void OnDestroy() {
        if (TManager<Monster.EventManager>.IsCreate()) {
            EventManager.RemoveEventListener(this);
        }
    }
    void Update() {
        if (m_needUpdate) {
            UpdateUI();
            m_needUpdate = false;
        }
    }
    #endregion
    //========================================================
    #region Func
    public void SetData(EquipmentMaterialListData data) {
        // m_sendMessage stays false while SetData sets isChecked, so that change is not broadcast
        // as a user toggle.
        m_sendMessage = false;
        if (data == null) {
            return;
        }

        m_matData = data;

        m_data = EnchantMaterialDataManager.instance.GetEnchantMaterialData(data.m_id);
        m_needUpdate = true;

        // Slots sharing a parent form one radio group, with the material ID as each button's ID.
        m_checkBox.radioButtonRoot = transform.parent;
        m_checkBox.radioButtonID = data.m_id;
        m_checkBox.isChecked = m_matData.m_id == m_matData.m_root.selectEnchantItemId;

        m_sendMessage = true;
    }

    public int GetMatID() {
        if (m_data != null) {
            return m_data.ItemID;
        }
        return 0;
    }

    void UpdateUI() {
        if (m_data != null) {
            CommonUtil.SetExtendEquipTexture(m_texture, m_data.ItemIconPath);
            // Shows how many of this material the player currently owns.
            m_countLabel.text = FriendManager.instance.myData.GetMaterialQty(m_data.ItemID).ToString();
        }
    }

    void OnActivate(bool active) {
        if(!m_sendMessage) {
            return;
        }

        // The event is sent only while an event manager instance exists.
        if (EventManager.Instance != null) {
            var toggleData = new Hashtable();
            toggleData.Add("mat_id", GetMatID());
            toggleData.Add("active", active);
            EventManager.SendEvent(GlobalEvents.EVENT_ENCHANT_MATERIAL_SLOT_CHECK, true, toggleData);
        }
    }
    #endregion
    //========================================================
    #region Event
    void OnCheck(Hashtable hashTable) {
        // Slots without material data ignore events.
        if(0 == GetMatID()) {
            return;
        }

        if (hashTable.ContainsKey("mat_id") && hashTable.ContainsKey("active") && (int)hashTable[("mat_id")] != GetMatID()) {
            m_checkBox.isChecked = false;
        } 
        UpdateUI();
    }
    #endregion
}
