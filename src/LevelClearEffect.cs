/*
 * Base for the start effect that plays before a result panel appears. Play activates the object
 * and runs the subclass's PlayRoutine with the listener; Restart stops the effect and hides the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using LitJson;
using NewResult;

public abstract class LevelClearEffect : MonoBehaviour
{
	public CustomEffectComponent	m_customEffect	= null;

	public GameObject rootObject;

	public void Restart()
	{
		m_customEffect.Stop();
		gameObject.SetActive(false);
	}

	public void Play(ILevelResultListener listener)
	{
		// The object is activated first because Unity cannot start a coroutine on an inactive
		// object.
		gameObject.SetActive(true);
		StartCoroutine(PlayRoutine(listener));
	}

	abstract protected IEnumerator PlayRoutine(ILevelResultListener listener);
}
