/*
 * Relays input messages from this object: clicks go to the immediate parent, while press, drag and
 * scroll go three levels up. The hierarchy depth must therefore stay fixed, and
 * DontRequireReceiver tolerates targets without a handler.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/history/HistoryMonsterSlotButton")]
public class HistoryMonsterSlotButton : MonoBehaviour
{
    void OnClick()
    {
        transform.parent.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    void OnPress(bool pressed)
    {
        transform.parent.parent.parent.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
    }

    void OnDrag(Vector2 delta)
    {
        transform.parent.parent.parent.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
    }

    void OnScroll(float delta)
    {
        transform.parent.parent.parent.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);
    }
}
