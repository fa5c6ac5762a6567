/*
 * Drives the two dialogue portraits from CHARACTER entries. An entry picks the left or right
 * texture, can load an image, set a rotation, and fade or set its alpha. With the active key, it
 * highlights the speaker: the speaker goes white and scales up, and the other visible portrait
 * goes gray and returns to normal size. Reset returns both portraits to white, unit scale,
 * unloaded, hidden and tween-free.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/MainQuest/MainQuestDialogCharacter")]
public class MainQuestDialogCharacter : MonoBehaviour
{
	public UIWidget m_widgetRoot;
	public BundleTexture m_textureLeft;
	public BundleTexture m_textureRight;
	/// <summary>
	/// Duration in seconds of the scale tween used when the speaker changes.
	/// </summary>
	public float m_activeTime = 0.05f;


	public void Reset()
	{
		if(null != this.m_textureLeft)
		{
			this.m_textureLeft.transform.localScale = Vector3.one;

			if(null != this.m_textureLeft.uiTexture)
			{
				this.m_textureLeft.uiTexture.color = Color.white;
			}

			this.m_textureLeft.Dispose();
			this.m_textureLeft.gameObject.SetActive(false);

			CommonUtil.ClearTweens(this.m_textureLeft.gameObject);
		}

		if(null != this.m_textureRight)
		{
			this.m_textureRight.transform.localScale = Vector3.one;

			if(null != this.m_textureRight.uiTexture)
			{
				this.m_textureRight.uiTexture.color = Color.white;
			}

			this.m_textureRight.Dispose();
			this.m_textureRight.gameObject.SetActive(false);

			CommonUtil.ClearTweens(this.m_textureRight.gameObject);
		}
	}

	
	public void Play(MainQuestDialogData data_)
	{
		if(null != data_ && null != this.m_widgetRoot)
		{
			int idx = data_.GetValueInt("idx");
			// Only idx 1 selects the left portrait; any other value, including 0, selects the
			// right.
			bool isLeft = (idx == 1) ? true : false;

			BundleTexture texture = (true == isLeft) ? this.m_textureLeft : this.m_textureRight;

			if(null != texture)
			{
				texture.gameObject.SetActive(true);

				string filePath = data_.GetValue("path");

				if(false == string.IsNullOrEmpty(filePath))
				{
					string path = "ui/mainquest/"+filePath+".png";
					string alphaPath = CommonUtil.GetAlphaTexturePath(path);

					// The image comes from ui/mainquest/<path>.png, with the alpha texture path
					// derived from it, and loading it resets scale, tint and tweens.
					texture.LoadTexture(path, alphaPath);

					texture.transform.localScale = Vector3.one;

					if(null != texture.uiTexture)
					{
						texture.uiTexture.color = Color.white;
					}

					CommonUtil.ClearTweens(texture.gameObject);
				}

				// The time value sets how long the alpha fade takes; it does not affect the
				// highlight tween.
				float duration = data_.GetValueFloat("time");

				if(true == data_.IsContainsKey("rotate"))
				{
					Vector3 rotate = data_.GetValueVector3("rotate");

					texture.transform.localEulerAngles = rotate;
				}

				if(true == data_.IsContainsKey("alpha"))
				{
					float to = data_.GetValueFloat("alpha");

					// A positive time fades from the current alpha to the target value; otherwise
					// the tweens are cleared and the alpha is set at once.
					if(0.0f < duration)
					{
						TweenAlpha tween = texture.gameObject.GetComponent<TweenAlpha>();
						if(null == tween)
						{
							tween = texture.gameObject.AddComponent<TweenAlpha>();
						}
						tween.from = texture.uiTexture.alpha;
						tween.to = to;
						tween.duration = duration;
						tween.ResetToBeginning();
						tween.Play(true);
					}
					else
					{
						CommonUtil.ClearTweens(texture.gameObject);
						texture.uiTexture.alpha = to;
					}
				}
			}

			// The speaker is chosen by idx, not by the value of active. For example, with idx 1
			// the left portrait turns white and scales to 1.1 over m_activeTime, while the right
			// turns gray and scales back to 1.
			if(true == data_.IsContainsKey("active"))
			{
				bool isActive = (data_.GetValueInt("active") == 1) ? true : false;

				if(null != this.m_textureLeft)
				{
					if(null != this.m_textureLeft.uiTexture)
					{
						// A portrait whose alpha is 0.002 or less is treated as hidden and
						// skipped, so it is neither tinted nor scaled.
						if(this.m_textureLeft.uiTexture.color.a > 0.002f)
						{
							this.m_textureLeft.uiTexture.color = (true == isLeft) ? Color.white : Color.gray;

							Vector3 scale = (true == isLeft) ? new Vector3(1.1f, 1.1f, 1.0f) : Vector3.one;

							TweenScale tween = this.m_textureLeft.gameObject.GetComponent<TweenScale>();
							if(null == tween)
							{
								tween = this.m_textureLeft.gameObject.AddComponent<TweenScale>();
							}
							tween.from = this.m_textureLeft.transform.localScale;
							tween.to = scale;
							tween.duration = this.m_activeTime;
							tween.ResetToBeginning();
							tween.Play(true);
						}
					}
				}

				if(null != this.m_textureRight)
				{
					if(null != this.m_textureRight.uiTexture)
					{
						if(this.m_textureRight.uiTexture.color.a > 0.002f)
						{
							this.m_textureRight.uiTexture.color = (false == isLeft) ? Color.white : Color.gray;

							Vector3 scale = (false == isLeft) ? new Vector3(1.1f, 1.1f, 1.0f) : Vector3.one;

							TweenScale tween = this.m_textureRight.gameObject.GetComponent<TweenScale>();
							if(null == tween)
							{
								tween = this.m_textureRight.gameObject.AddComponent<TweenScale>();
							}
							tween.from = this.m_textureRight.transform.localScale;
							tween.to = scale;
							tween.duration = this.m_activeTime;
							tween.ResetToBeginning();
							tween.Play(true);
						}
					}
				}
			}
		}
	}
}
