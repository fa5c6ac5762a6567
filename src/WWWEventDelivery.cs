/*
 * Creates a throwaway GameObject that holds a success callback and a failure callback and forwards
 * one string result to the matching one. The two static strings name the private handlers, so
 * other code can reach them by method name. Whichever handler runs schedules destruction of the
 * object 0.1 seconds later.
 */
using UnityEngine;

[AddComponentMenu("Script/Util/WWWEventDelivery")]
public class WWWEventDelivery : MonoBehaviour 
{    
	public static readonly string OnSuccessEventName = "onSuccess";
	public static readonly string OnFailedEventName = "onFailed";

    public delegate void WWWUtilEventDelegateFunc(string data);
    private WWWUtilEventDelegateFunc _onSuccessEvent = null;
    private WWWUtilEventDelegateFunc _onFailedEvent = null;

    public WWWUtilEventDelegateFunc onSuccessEventFunc
    {
        get { return _onSuccessEvent; }
        set { _onSuccessEvent = value; }
    } // property onSuccessEventFunc

    public WWWUtilEventDelegateFunc onFailedEventFunc
    {
        get { return _onFailedEvent; }
        set { _onFailedEvent = value; }
    } // property onFailedEventFunc

    static public WWWEventDelivery CreateObject()
    {
        return CreateObject(null, null);
    }
    
    static public WWWEventDelivery CreateObject(WWWUtilEventDelegateFunc successEventFunc, WWWUtilEventDelegateFunc failedEventFunc)
    {
        var newGameObject = new GameObject(typeof(WWWEventDelivery).ToString());

        var delivery = newGameObject.AddComponent<WWWEventDelivery>();
        delivery._onSuccessEvent = successEventFunc;
        delivery._onFailedEvent = failedEventFunc;
        
        return delivery;
    }
    
    private void onSuccess(string data)
    {
        // A missing callback is just skipped, and the object is destroyed either way.
        if (_onSuccessEvent != null)
        {
            _onSuccessEvent(data);
        }
        
        Destroy(gameObject, 0.1f);
    }
    
    private void onFailed(string reason)
    {
        if (_onFailedEvent != null)
        {
            _onFailedEvent(reason);
        }
        
        Destroy(gameObject, 0.1f);        
    }


} // class WWWEventDelivery
