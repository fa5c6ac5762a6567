/*
 * Holds one JSON-packet callback on its own GameObject. CreateObject builds the object and stores
 * the delegate. The private handler named by onResponseJsonPacketFuncName forwards the packet,
 * text and failure flag to it, then destroys the object 0.1 seconds later.
 */
using UnityEngine;

public class WWWEventDeliveryJsonPacket : MonoBehaviour 
{    
	public static readonly string onResponseJsonPacketFuncName = "onResponseJsonPacket";

	public delegate void WWWUtilEventDelegateJsonPacketFunc(IJsonPacket packet, string text, bool failed);
	private WWWUtilEventDelegateJsonPacketFunc _onResponseJsonPacketFunc = null;

	public WWWUtilEventDelegateJsonPacketFunc onResponseJsonPacketFunc
	{
		get { return _onResponseJsonPacketFunc; }
		set { _onResponseJsonPacketFunc = value; }
	} // property onResponseJsonPacketFunc

    
	static public WWWEventDeliveryJsonPacket CreateObject(WWWUtilEventDelegateJsonPacketFunc eventFunc)
    {
        var newGameObject = new GameObject(typeof(WWWEventDeliveryJsonPacket).ToString());

        var delivery = newGameObject.AddComponent<WWWEventDeliveryJsonPacket>();
        delivery._onResponseJsonPacketFunc = eventFunc;

        return delivery;
    }
    
	private void onResponseJsonPacket(IJsonPacket packet, string text, bool failed)
    {
        // With no callback set the response is dropped, but the object is still destroyed.
        if (_onResponseJsonPacketFunc != null)
        {
            _onResponseJsonPacketFunc(packet, text, failed);
        }
        
        Destroy(gameObject, 0.1f);
    }
}
