/*
 * Spawns an effect prefab as a child of this object, either at once or after a delay, and wires
 * animation events on it to a listener target. Play either runs PlayEffect directly or restarts
 * the delayed coroutine. PlayEffect clears earlier children and the last instance, loads the
 * prefab from a bundle path when none is assigned, then instantiates, places and activates it and
 * starts its particle system. RegistEvent then adds the configured events to its Animation clips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UIEffectEvent
{
	public float time;
	public string functionName;
	public string clipName;

}

/// <summary>
/// u i effect player.
/// </summary>
[AddComponentMenu("Script/Util/UIEffectPlayer")]
public class UIEffectPlayer : MonoBehaviour 
{
	public GameObject prefab;
	public string prefabBundlePath;
	
	public bool autoPlay;
	public float delay;
	public List<UIEffectEvent> eventList = new List<UIEffectEvent>();
	public GameObject eventListenerTarget;

	GameObject createdObject;
	
	void Start () 
	{
		if ( autoPlay == true )
		{
			Play();
		}
	}
	
	public void Play()
	{
		if ( delay > 0.0f )
		{
			// Stopping the coroutine by name first means a repeated Play restarts the delay
			// instead of queuing a second effect.
			StopCoroutine("PlayRoutine");
			StartCoroutine("PlayRoutine");
		}
		else
		{
			PlayEffect();
		}
	}
	
	IEnumerator PlayRoutine()
	{
		yield return new WaitForSeconds(delay);

		PlayEffect();
	}
	
	public void Destroy()
	{
		if ( createdObject != null )
		{
			GameObject.Destroy(createdObject);
			
			createdObject = null;
		}
	}
	
	void PlayEffect()
	{
		NgObject.RemoveAllChildObject(gameObject);
		
		if (createdObject != null)
		{
			Destroy();
		}		
			
		// The loaded prefab is kept in the field, so later plays skip the bundle load.
		if ( prefab == null && !string.IsNullOrEmpty(prefabBundlePath) )
		{
			prefab = AssetBundleLoader.Load<GameObject>(prefabBundlePath);
		}
		
		if (prefab != null)
		{
			createdObject = GameObject.Instantiate(prefab) as GameObject;

			// texture proload
			NcEffectBehaviour.PreloadTexture(createdObject);
			
			// set attribute
			createdObject.transform.parent = gameObject.transform;
			createdObject.transform.localPosition = Vector3.zero;
			// The instance keeps the prefab's own rotation, now applied relative to this object.
			createdObject.transform.localRotation = prefab.transform.rotation;
			createdObject.transform.localScale = Vector3.one;
			NgObject.ChangeLayerWithChild( createdObject, gameObject.layer );
			
			
			// active
			NgObject.SetActiveRecursively(createdObject, true);
			
			// play
			ParticleSystem ps = createdObject.particleSystem;
			if (ps != null)
			{
				ps.Play();
			}
			
			Animation ani = createdObject.GetComponent<Animation>();
            RegistEvent(ani);
		}
	}
	
	bool HasEvent(AnimationClip clip, float time, string param)
	{
		foreach (AnimationEvent ev in clip.events)
		{
			// Matching on the stored time and string parameter keeps an entry from being added
			// again when the clip already carries it from an earlier play.
			if (ev.functionName == "OnAnimationEvent" && ev.time == time && ev.stringParameter == param)
			{
				return true;
			}
		}
		return false;
	}
	
	void RegistEvent(Animation ani)
	{
		// Events are registered only when the instance has an Animation, a UIEffectEventListener
		// sits on that same object and a target is set. If any is missing, nothing is added.
		if (null == ani)
		{
			return;
		}
		
		UIEffectEventListener eventListener = ani.gameObject.GetComponent<UIEffectEventListener>();
		if (null == eventListener)
		{
			return;
		}
		
		if (null == eventListenerTarget)
		{
			return;
		}
		
		eventListener.SetEventTarget(eventListenerTarget);
		
		for ( int i = 0; i < eventList.Count; i++ )
		{
			UIEffectEvent e = eventList[i];
			AnimationClip clip = ani.GetClip(e.clipName);
			if (null != clip && !HasEvent(clip, e.time, e.functionName))
			{
				AnimationEvent func = new AnimationEvent();
				func.time = e.time;
				func.functionName = "OnAnimationEvent";
				func.floatParameter = 0.0f;
				func.intParameter 	= 0;
				// Every added event calls OnAnimationEvent, and the configured function name
				// travels as its string parameter.
				func.stringParameter = e.functionName;
				func.messageOptions = SendMessageOptions.DontRequireReceiver;
				clip.AddEvent(func);				
			}
		}
	}
}
