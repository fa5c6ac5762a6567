/*
 * Pop-up panel that assigns a battle strategy to one character. SetData shows it beside the chosen
 * slot. Each strategy button stores its StrategyType on the character and sends the set-slot
 * event. ClickClose then releases the slot and hides the panel.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/grandarena/StrategySelectPanel")]
public class StrategySelectPanel : MonoBehaviour {

    public GameObject settingManager;

    public ArenaCharacterSlot cSlot;
    public GameObject slotObj;

    CharacterData cData;

    public void SetData(CharacterData data, Vector2 pos)
    {
        this.gameObject.SetActive(true);

        cData = data;
        cSlot.SetData(data, true);
        slotObj.transform.position = pos;
        // After snapping to the given world position, the slot is moved 25 right and 5 up in local
        // space, with z set to 0.
        slotObj.transform.localPosition = new Vector3( slotObj.transform.localPosition.x + 25, slotObj.transform.localPosition.y + 5, 0);
    }

    void ClickAttackMax()
    {
        cData.strategyType = StrategyType.ATTACK_MAX;
        // The event is sent before ClickClose, which sets cData to null.
        Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_SetCharacterSlot, true, cData, false);

        ClickClose();
    }

    void ClickAttackMin()
    {
        cData.strategyType = StrategyType.ATTACK_MIN;
        Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_SetCharacterSlot, true, cData, false);

        ClickClose();
    }

    void ClickDefenseMax()
    {
        cData.strategyType = StrategyType.DEFENSE_MAX;
        Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_SetCharacterSlot, true, cData, false);

        ClickClose();
    }

    void ClickDefenseMin()
    {
        cData.strategyType = StrategyType.DEFENSE_MIN;
        Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_SetCharacterSlot, true, cData, false);

        ClickClose();
    }

    void ClickClose()
    {
        // Sent without options, so settingManager must have an UnSelectSlot receiver.
        settingManager.SendMessage("UnSelectSlot");
        cSlot.RemoveData();
        cData = null;
        this.gameObject.SetActive(false);
    }
}
