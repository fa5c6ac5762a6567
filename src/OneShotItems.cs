/*
 * Resets every slot in _oneShotItems by calling each one's ResetOnBack.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ready/OneShotItems")]
public class OneShotItems : MonoBehaviour
{
    public OneShotItemSlot[] _oneShotItems;

    public void ResetAll()
    {
        for (int i = 0; i < _oneShotItems.Length; i++)
        {
            _oneShotItems[i].ResetOnBack();
        }
    }
}
