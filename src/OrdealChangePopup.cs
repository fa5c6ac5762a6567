/*
 * Confirmation popup built on AbstractPopupUI that shows either a free state or a price, and
 * reports the choice to a receiver by SendMessage. Show loads the singleton if needed. Pressing OK
 * sends the OK method name and then closes, and closing in the base class dispatches the cancel
 * method name, so OK sends both messages when both names are set.
 */
using UnityEngine;

public class OrdealChangePopup : AbstractPopupUI<OrdealChangePopup>
{
    public GameObject freeCash;
    public GameObject notFreeCash;
    public UILabel needCash;
    private string _okMethodName;

    public static void Show(GameObject eventReceiver = null, string okMethodName = "", string cancelMethodName = "", bool isFree = false, int chargePrice = 0 )
    {
        instance.OnShow(eventReceiver, okMethodName, cancelMethodName, isFree, chargePrice);
    }

    private void OnShow(GameObject eventReceiver = null, string okMethodName = "", string cancelMethodName = "", bool isFree = false, int chargePrice = 0 )
    {
        // base.OnShow clears the listener and method name, so the fields are assigned after it.
        base.OnShow();

        eventListener_ = eventReceiver;
        _okMethodName = okMethodName;
        methodName_    = cancelMethodName;

        if(isFree)
        {
            freeCash.SetActive(true);
            notFreeCash.SetActive(false);
        }
        else if(!isFree)
        {
            // The price text is set only in the paid state; in the free state the label keeps
            // whatever text it had.
            needCash.text = chargePrice.ToString();
            freeCash.SetActive(false);
            notFreeCash.SetActive(true);
        }
    }

    private void onClickOk()
    {
        if (null != eventListener_ && !string.IsNullOrEmpty(_okMethodName))
        {
            eventListener_.SendMessage(_okMethodName, SendMessageOptions.DontRequireReceiver);
        }

        OnClose();
    }

    private void onClickCancel()
    {
        OnClose();
    }
}
