/*
 * Relays a click on the lucky box to another object through SendMessage, using "OnClick" unless
 * another event name is set. Open hides every effect below _parentTM except one on _parentTM
 * itself.
 */
using UnityEngine;

namespace ShopGachaPresentation
{
    [AddComponentMenu("Script/UI/newLobby/shop/UIShopGachaLuckyBox")]
    public class UIShopGachaLuckyBox : MonoBehaviour
    {
        public Transform _parentTM;
        public GameObject _clickEventReciever; //; click event reciever
        public string _eventName = string.Empty; //; click event name -> if empty, "OnClick"

        /// <summary>
        /// With DontRequireReceiver, a receiver that has no such method causes no error.
        /// </summary>
        void OnClick()
        {
            if (_clickEventReciever != null)
            {
                if (string.IsNullOrEmpty(_eventName))
                    _clickEventReciever.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                else
                    _clickEventReciever.SendMessage(_eventName, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void Open()
        {
            // Hides effects below _parentTM, leaving an effect on _parentTM itself active.
            InActiveChildsEffect(_parentTM);
        }

        private void InActiveChildsEffect(Transform parent)
        {
            NcEffectBehaviour[] childEffects = _parentTM.GetComponentsInChildren<NcEffectBehaviour>();
            for (int i = 0; i < childEffects.Length; i++)
            {
                if (childEffects[i].transform != _parentTM)
                    childEffects[i].gameObject.SetActive(false);
            }
        }
    }
}
