/*
 * Shakes a target transform by random offsets around its starting position for a set time, then
 * returns it to that position. Both Play and Reset stop any shake in progress.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/UI/newLobby/MainQuest/MainQuestDialogScShake")]
public class MainQuestDialogScShake : MonoBehaviour
{
	public Transform m_targetTransForm;

	private Vector3 m_originalPos = Vector3.zero;


	private void Awake()
	{
		if(null != this.m_targetTransForm)
		{
			// The position at load time is the rest point that every shake offsets from and
			// restores.
			this.m_originalPos = this.m_targetTransForm.localPosition;
		}
	}


	public void Reset()
	{
		this.StopAllCoroutines();

		if(null != m_targetTransForm)
		{
			this.m_targetTransForm.localPosition = this.m_originalPos;
		}
	}


	public void Play(MainQuestDialogData data_)
	{
		this.StopAllCoroutines();

		if(null != data_)
		{
			float time = data_.GetValueFloat("time");

			if(0.0f < time)
			{
				// A time of zero or less only stops the current shake, leaving the target wherever
				// the stopped shake last moved it.
				this.StartCoroutine(this.Shake(time, data_.GetValueFloat("amount")));
			}
		}
	}


	private IEnumerator Shake(float duration_, float amount_)
	{
		if(null != this.m_targetTransForm)
		{
			float endTime = Time.time + duration_;

			// Each frame moves the target to a random point within a sphere of radius amount
			// around the rest point; for example, amount 5 moves it at most 5 units away.
			while(Time.time < endTime)
			{
				this.m_targetTransForm.localPosition = this.m_originalPos + Random.insideUnitSphere * amount_;

				duration_ -= Time.deltaTime;

				yield return null;
			}

			this.m_targetTransForm.localPosition = this.m_originalPos;
		}
	}
}
