/*
 * Plays a success or failure effect at the end of an enchant, waits _endDelaySec seconds, then
 * hides its own GameObject and reports completion. ShowWithResultFlag stores the callback and
 * event, reads the "success" argument to pick an effect component, and starts the delay coroutine.
 * When the delay ends, SendMessage calls the stored callback with the cached event, or, when none
 * is stored, sends _eventMethodName to _finishEventReciver. A separate path instantiates a finish
 * effect prefab under _effectAnchor, and OnDestroy removes that clone.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/UI/newLobby/enchant/EnchantEffectEventReceiver")]
public class EnchantEffectEventReceiver : MonoBehaviour
{
	public delegate void OnFinishFunc( CustomEventObj evt);
	public Object	_prefabFinishEffect;
	public string	_prefabFinishEffectPath;
	public GameObject _effectAnchor;
	public GameObject _finishEventReciver;
	public string _eventMethodName;
	public float _endDelaySec = 1.0f;

	public CustomEffectComponent	_succEffectComp;
	public CustomEffectComponent	_failEffectComp;		
	
	GameObject				m_cloneEffectObj;
	OnFinishFunc			_finishEvtFunc;
	CustomEventObj			_cacheEvt;
	
	public string eventMethodName { get { return _eventMethodName; } set { _eventMethodName = value; } }

	public void SendMessage()
	{
		gameObject.SetActive( false );

		if( _finishEvtFunc != null )
		{
			_finishEvtFunc(_cacheEvt );
		}
		else
		{
			_finishEventReciver.SendMessage(_eventMethodName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ShowWithResultFlag( OnFinishFunc func, CustomEventObj evt )
	{
		// A null callback or event starts nothing, so no effect plays and no completion is
		// reported.
		if( func != null && evt != null)
		{
			_finishEvtFunc = func;

			_cacheEvt = evt;
			bool bSucc = false;
			// A missing "success" key counts as failure; a present value must be a bool for the
			// cast.
			if (evt != null && evt.arguments.Contains( "success" ))
				bSucc = (bool) evt.arguments["success"];

			if( null != _prefabFinishEffect )
			{
				_prefabFinishEffect = null;
			}

			if( bSucc )
				onFinishEnchantingEffect( _succEffectComp );
			else
				onFinishEnchantingEffect( _failEffectComp );
		}
	}

	void OnDestroy()
	{
		if( null != m_cloneEffectObj )
		{
			Destroy( m_cloneEffectObj );
		}
	}

	void onFinishEnchantingEffect()
	{
		if( _prefabFinishEffect == null && string.IsNullOrEmpty( _prefabFinishEffectPath ) == false )
		{
			_prefabFinishEffect = AssetBundleLoader.Load<GameObject>( _prefabFinishEffectPath );
		}

		if( _prefabFinishEffect != null )
		{
			if( null != m_cloneEffectObj )
			{
				Destroy( m_cloneEffectObj );
			}

			m_cloneEffectObj = Instantiate( _prefabFinishEffect ) as GameObject;
			// The clone takes the layer of this object's parent so that it renders with the same
			// camera.
			NGUITools.SetLayer( m_cloneEffectObj, transform.parent.gameObject.layer );
			m_cloneEffectObj.transform.parent = _effectAnchor.transform;
			m_cloneEffectObj.transform.localPosition = Vector3.zero;
			m_cloneEffectObj.transform.localRotation = Quaternion.identity;
			m_cloneEffectObj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		}

		StartCoroutine( coroutineRunEnchant(null ) );
	}

	void onFinishEnchantingEffect( CustomEffectComponent comp )
	{
		if( null != comp )
		{
			comp.gameObject.SetActive( true );
			comp.Play();
		}

		// A null component is allowed; completion is still reported after the delay.
		StartCoroutine( coroutineRunEnchant( comp ) );
	}

	IEnumerator coroutineRunEnchant( CustomEffectComponent comp )
	{
		yield return new WaitForSeconds( _endDelaySec );
		
		SendMessage();
		
		if( null != comp )
		{
			// The effect is stopped and hidden only after completion has been reported.
			comp.Destroy();
			
			comp.gameObject.SetActive( false );
		}
	}
}
