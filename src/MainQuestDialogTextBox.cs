/*
 * Shows the dialogue text box for DIALOG entries. Play writes the names and text but keeps them
 * hidden, then chooses one of three paths. It fades the background in and reveals the labels when
 * the fade ends, or fades the background out and hides it, or reveals the labels at once if the
 * box is already visible. The collider is enabled only once the text shows, and a click disables
 * it.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/MainQuest/MainQuestDialogTextBox")]
public class MainQuestDialogTextBox : MonoBehaviour
{
	public UISprite m_spriteBackground;
	public UILabel m_labelNameLeft;
	public UILabel m_labelNameRight;
	public UILabel m_labelText;
	public BoxCollider2D m_collider;

	private TweenAlpha m_tween = null;
	/// <summary>
	/// The fade duration persists across entries: a time key changes it for every later entry until
	/// Reset puts it back to 0.5.
	/// </summary>
	private float m_tweenDurationTime = 0.5f;


	private void
	Awake()
	{
		if(null != this.m_spriteBackground)
		{
			this.m_tween = this.m_spriteBackground.gameObject.GetComponent<TweenAlpha>();
		}
	}


	public void Reset()
	{
		this.m_tweenDurationTime = 0.5f;

		if(null != this.m_tween)
		{
			this.m_tween.enabled = false;
			this.m_tween.eventReceiver = null;
			this.m_tween.callWhenFinished = string.Empty;
			this.m_tween.ResetToBeginning();
		}

		if(null != this.m_spriteBackground)
		{
			this.m_spriteBackground.gameObject.SetActive(false);
		}

		if(null != this.m_labelNameLeft)
		{
			this.m_labelNameLeft.gameObject.SetActive(false);
		}

		if(null != this.m_labelNameRight)
		{
			this.m_labelNameRight.gameObject.SetActive(false);
		}

		if(null != this.m_labelText)
		{
			this.m_labelText.gameObject.SetActive(false);
		}

		if(null != this.m_collider)
		{
			this.m_collider.enabled = false;
		}
	}


	public void Play(MainQuestDialogData data_)
	{
		if(null != data_)
		{
			// All labels are hidden first; one of the branches below decides when, or whether,
			// they appear.
			if(null != this.m_labelNameLeft)
			{
				this.m_labelNameLeft.text = data_.GetValue("name_left");
				this.m_labelNameLeft.gameObject.SetActive(false);
			}

			if(null != this.m_labelNameRight)
			{
				this.m_labelNameRight.text = data_.GetValue("name_right");
				this.m_labelNameRight.gameObject.SetActive(false);
			}

			if(null != this.m_labelText)
			{
				this.m_labelText.text = data_.GetValue("text");
				this.m_labelText.gameObject.SetActive(false);
			}

			if(true == data_.IsContainsKey("time"))
			{
				this.m_tweenDurationTime = data_.GetValueFloat("time");
			}

			// Hiding applies only with hide set to 1 and only when the box is already visible; a
			// hidden box always fades in instead.
			bool hide = (true == data_.IsContainsKey("hide") && (data_.GetValueInt("hide") == 1)) ? true : false;


			// The background is inactive here when the box is hidden, so fade it in, then call
			// OnFinishTweenShow through the tween's callback.
			if(false == NGUITools.GetActive(this.m_spriteBackground.gameObject))
			{
				this.m_spriteBackground.gameObject.SetActive(true);

				this.m_tween.from = 0.0f;
				this.m_tween.to = 1.0f;
				this.m_tween.duration = this.m_tweenDurationTime;
				this.m_tween.ResetToBeginning();
				this.m_tween.eventReceiver = this.gameObject;
				this.m_tween.callWhenFinished = "OnFinishTweenShow";
				this.m_tween.Play(true);
			}
			else if(true == hide)
			{
				this.m_tween.from = 1.0f;
				this.m_tween.to = 0.0f;
				this.m_tween.duration = this.m_tweenDurationTime;
				this.m_tween.ResetToBeginning();
				this.m_tween.eventReceiver = this.gameObject;
				this.m_tween.callWhenFinished = "OnFinishTweenHide";
				this.m_tween.Play(true);
			}
			else
			{
				// The box is already visible, so the new text shows without a fade; a name label
				// shows only when its name is not empty.
				if(null != this.m_labelNameLeft)
				{
					this.m_labelNameLeft.gameObject.SetActive((string.IsNullOrEmpty(this.m_labelNameLeft.text) == false) ? true : false);
				}

				if(null != this.m_labelNameRight)
				{
					this.m_labelNameRight.gameObject.SetActive((string.IsNullOrEmpty(this.m_labelNameRight.text) == false) ? true : false);
				}

				if(null != this.m_labelText)
				{
					this.m_labelText.gameObject.SetActive(true);

					if(null != this.m_collider)
					{
						this.m_collider.enabled = true;
					}
				}
			}
		}
	}


	/// <summary>
	/// Runs when the fade-in ends. It shows the same labels as the immediate branch of Play and
	/// enables the collider so the text can be tapped.
	/// </summary>
	private void OnFinishTweenShow(UITweener tween_)
	{
		if(null != this.m_labelNameLeft)
		{
			this.m_labelNameLeft.gameObject.SetActive((string.IsNullOrEmpty(this.m_labelNameLeft.text) == false) ? true : false);
		}

		if(null != this.m_labelNameRight)
		{
			this.m_labelNameRight.gameObject.SetActive((string.IsNullOrEmpty(this.m_labelNameRight.text) == false) ? true : false);
		}

		if(null != this.m_labelText)
		{
			this.m_labelText.gameObject.SetActive(true);

			if(null != this.m_collider)
			{
				this.m_collider.enabled = true;
			}
		}
	}


	private void OnFinishTweenHide(UITweener tween_)
	{
		this.m_spriteBackground.gameObject.SetActive(false);
	}


	[NGUIEventHandler]
	private void OnClickTextBoxCollider()
	{
		// Disabling the collider blocks further taps until the next entry's text is shown and
		// enables it again.
		if(null != this.m_collider)
		{
			this.m_collider.enabled = false;
		}
	}
}
