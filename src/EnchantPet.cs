/*
 * Hosts the pet enchant screen: it registers itself as the single instance and as the lobby's
 * PetEnchant UI, then rebuilds its contents lazily. Enabling the object or calling SetNeedUpdateUI
 * raises a flag that Update consumes at most once per frame. UpdateUI uses Mode as an index to
 * pick one EnchantPetUI from m_enchantUI, gives it TargetData and filters m_materialList through
 * that panel's MaterialCondition. Material-selection queries and GNB clicks are passed on to the
 * same chosen panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnchantPet : MonoBehaviour, Monster.IEventListener
{
    /// <summary>
    /// Values are cast to int and used as the index into m_enchantUI and, plus one, as the title
    /// key suffix, so the enum order must match the list order.
    /// </summary>
    public enum EnchantMode
    {
        None = -1,
		Enchant = 0,	// PetEnchantUI
		Evolve,
		Enchant_Unique,
		Evolve_RareGrade,
		Awake, // PetAwakeUI
    }

    private static EnchantPet m_instance = null;
    public static EnchantPet instance
    {
        get { return m_instance; }
    }

    public EnchantMode Mode = EnchantMode.None;
    public PetData TargetData;
    public EnchantPetMaterialList m_materialList;

    public List<EnchantPetUI> m_enchantUI = new List<EnchantPetUI>();
    private EnchantPetUI m_currnetEnchantUI = null;

    /// <summary>
    /// Coalesces requests: any number of SetNeedUpdateUI calls in one frame lead to a single
    /// UpdateUI in the next Update.
    /// </summary>
    private bool m_isNeedUpdateUI = false;

    public void SetNeedUpdateUI() { m_isNeedUpdateUI = true; }

    #region MonoBehaviour functions

    private void Awake()
    {
        m_instance = this;
        gameObject.SetActive(false);
        LobbySceneBase.instance.AddUI(LobbyScene.PetEnchant, gameObject);
    }
    private void OnDestroy()
    {
        m_instance = null;
    }
    private void Start()
    {
        // The handler is named by a string, so renaming OnClickGNBButton must be matched here.
        Monster.EventManager.AddEventListener(GlobalEvents.GNB_OnClickButton, this, "OnClickGNBButton");
    }

    void OnEnable()
    {
        SetNeedUpdateUI();
    }
    private void OnDisable()
	{
	}
	private void Update()
    {
        if(m_isNeedUpdateUI)
        {
            m_isNeedUpdateUI = false;
            UpdateUI();
        }
	}
    #endregion

    #region Liftcycle functions

    private void UpdateUI()
    {
        // With no target nothing changes, not even the title, and the flag is already cleared, so
        // another SetNeedUpdateUI is needed once TargetData is set.
        if(TargetData == null)
        {
            return;
        }
        m_currnetEnchantUI = null;

        CustomEventObj eventObj = new CustomEventObj("UI_TITLE");
        // Example: Mode Evolve (1) gives key LOBBYENCHANTEPET_TITLE2; None (-1) gives TITLE0 and
        // matches no index, so SetData and the list update are skipped.
        eventObj.arguments.Add("title", Localization.Localize(string.Format("LOBBYENCHANTEPET_TITLE{0}", (int)Mode + 1)));
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);

        if (m_enchantUI != null)
        {
            for (int i = 0; i < m_enchantUI.Count; ++i)
            {
                if (null != m_enchantUI[i])
                {
                    m_enchantUI[i].Clear();
                    // Every panel is cleared, but only the non-matching ones are hidden; the
                    // matching panel's active state is left as it is.
                    if ((int)Mode == i)
                    {
                        m_currnetEnchantUI = m_enchantUI[i];
                    }
                    else
                    {
                        m_enchantUI[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        if (null != m_materialList && null != m_currnetEnchantUI)
        {
            m_currnetEnchantUI.SetData(TargetData);
            m_materialList.UpdateList(m_currnetEnchantUI.MaterialCondition);
        }
    }

    public bool isSelectedMaterial(long csn)
    {
        if(null != m_currnetEnchantUI)
        {
            return m_currnetEnchantUI.isSelectedMaterial(csn);
        }
        return false;
    }

    private void OnClickGNBButton(GNB.GNBButtonType pressedButtonType)
    {
        // The button type is ignored, so any GNB button clears the current panel.
        this.OnBack();
    }

    private void OnBack()
    {
        if (null != m_currnetEnchantUI)
        {
            m_currnetEnchantUI.Clear();
        }
    }
    #endregion
}

/// <summary>
/// nextPet, materials and matData start as new objects; target stays null until it is assigned.
/// </summary>
public class PetAwakeData
{
    public PetData target;
    public PetData nextPet = new PetData();
    public System.Collections.Generic.List<PetData> materials = new System.Collections.Generic.List<PetData>();
    public PetEvolveMaterialData matData = new PetEvolveMaterialData();
}
