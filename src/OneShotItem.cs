/*
 * Marks an item icon as one-shot through a flag that is never cleared here once set, and lets
 * callers destroy the icon's whole GameObject.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/OneShotItem")]
public class OneShotItem : MonoBehaviour{

    private bool _isOneShotItem;
    public bool isOneshotItem { get { return _isOneShotItem; } }

    public void SetOneShotItem()
    {
        _isOneShotItem = true;
    }

    public void IconDestroy()
    {
        Destroy(gameObject);
    }
}
