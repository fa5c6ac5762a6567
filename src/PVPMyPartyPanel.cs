/*
 * Refreshes the party's character slots and pet slot, deferring the work to Update through the
 * update_ flag so it runs once per frame at most. Enabling, Start and the party-changed event
 * (which calls OnEnable by name) only set the flag. Disabling clears every slot.
 */
using UnityEngine;
using Monster;
using MemberVariableChangedEvent;

[AddComponentMenu("Script/UI/newLobby/ready/PVPMyPartyPanel")]
public class PVPMyPartyPanel : MonoBehaviour, Monster.IEventListener
{
    public PVPMyCharacterSlot[] myCharacterSlots;
    public PVPMyPetSlot myPetSlot;

    bool update_ = false;

    void OnEnable()
    {
        update_ = true;
    }

    void OnDisable()
    {
        for (int i = 0; i < myCharacterSlots.Length; ++i)
        {
            myCharacterSlots[i].ClearUI();
        }
        if (null != myPetSlot)
        {
            myPetSlot.ClearUI();
        }
    }

    void Start()
    {
        // The event is bound to OnEnable by name, so a party change simply sets the refresh flag.
        Monster.EventManager.AddEventListener(global::GlobalEvents.UI_PARTY_CHANGED, this, "OnEnable", true);

        update_ = true;
    }

    void OnDestroy()
    {
        Monster.EventManager.RemoveEventListener(this);
    }

    /// <summary>
    /// Several triggers in one frame collapse into a single UpdateUI call in the next Update.
    /// </summary>
    void Update()
    {
        if (update_ == true)
        {
            this.UpdateUI();
            update_ = false;
        }
    }

    void UpdateUI()
    {
        for (int i = 0; i < myCharacterSlots.Length; ++i)
        {
            myCharacterSlots[i].UpdateUI();
        }
        if (null != myPetSlot)
        {
            myPetSlot.UpdateUI();
        }
    }
}
