/*
 * Draws a full-screen texture whose alpha is tweened for fades. It is driven by SCREEN_FADE
 * entries and by the dialog's section transitions, and the one TweenAlpha is reused across calls.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/MainQuest/MainQuestDialogScFade")]
public class MainQuestDialogScFade : MonoBehaviour
{
	public BundleTexture m_texture;

	private TweenAlpha m_tween = null;


	private void Awake()
	{
		if(null != this.m_texture)
		{
			// Reuses a TweenAlpha already placed on the texture; Play adds one only if none
			// exists.
			this.m_tween = this.m_texture.gameObject.GetComponent<TweenAlpha>();
		}
	}


	public void Reset()
	{
		this.StopAllCoroutines();

		if(null != this.m_texture)
		{
			this.m_texture.Dispose();
			this.m_texture.gameObject.SetActive(false);
		}

		if(null != this.m_tween)
		{
			this.m_tween.enabled = false;
			this.m_tween.ResetToBeginning();
		}
	}


	public void Play(MainQuestDialogData data_)
	{
		if(null != data_)
		{
			this.Play(data_.GetValue("path"), data_.GetValueFloat("from"), data_.GetValueFloat("to"), data_.GetValueFloat("time"), data_.GetValueFloat("delay"));
		}
	}


	public void Play(string fileName_, float from_, float to_, float duration_, float delay_=0.0f)
	{
		if(null != this.m_texture)
		{
			if(false == string.IsNullOrEmpty(fileName_))
			{
				string path = "ui/bg/"+fileName_+".png";
				this.m_texture.LoadTexture(path);
				this.m_texture.uiTexture.alpha = 1.0f;
			}

			// A duration of zero or less only loads the image, without activating the texture or
			// starting a tween. For example, from 1, to 0, time 1 fades a visible texture out over
			// one second after the delay.
			if(0.0f < duration_)
			{
				this.m_texture.gameObject.SetActive(true);

				if(null == this.m_tween)
				{
					this.m_tween = this.m_texture.gameObject.AddComponent<TweenAlpha>();
				}

				this.m_tween.from = from_;
				this.m_tween.to = to_;
				this.m_tween.delay = delay_;
				this.m_tween.duration = duration_;
				this.m_tween.ResetToBeginning();
				this.m_tween.Play(true);
			}
		}
	}
}
