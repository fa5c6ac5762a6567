/*
 * Plays a mission's scripted dialogue as a series of steps, each a list of entries that set the
 * background, portraits, text box, music, sound, effect, shake or screen fade. Show loads the
 * mission's data and enters a transition state. Every advance goes through a flag that Update
 * turns into one PlayNext call. That call either walks the fade transition, plays the next step of
 * the current section, or, on closing, requests the reward and hides the object. Steps move on
 * through an AUTO_NEXT timer, a text box tap or the skip button. When a section runs out, the play
 * type picks what follows: the mission popup, the end section, or closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/MainQuest/MainQuestDialog")]
public class MainQuestDialog : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// START plays only the start section, REWARD plays only the end section and requests the
	/// reward when it closes, and REPLAY plays start then end.
	/// </summary>
	public enum PLAY_TYPE
	{
		START,
		REWARD,
		REPLAY,
	}

	/// <summary>
	/// TRANS is the fade between sections; while in it, m_transState holds the state it lands in
	/// (START, END or CLOSE).
	/// </summary>
	public enum STATE
	{
		NONE = -1,
		START,
		END,
		TRANS,
		CLOSE,
	}


	public BundleTexture m_textureBG;
	public MainQuestDialogBGM m_bgm;
	public MainQuestDialogCharacter m_character;
	public MainQuestDialogTextBox m_textBox;
	public MainQuestDialogScFade m_screenFade;
	public MainQuestDialogScShake m_screenShake;

	public CustomEffectComponent m_effect;

	public UIButton m_buttonSkip;

	private int m_missionId = 0;
	private MainQuestDialogDataList m_dataList = null;
	private PLAY_TYPE m_playType = PLAY_TYPE.START;
	private STATE m_state = STATE.NONE;
	private STATE m_transState = STATE.NONE;
	/// <summary>
	/// Index of the step within the current section or transition; it is set to -1 so that the
	/// increment in PlayNext lands on 0.
	/// </summary>
	private int m_step = 0;
	/// <summary>
	/// Written by PlayAutoNext just before the coroutine starts, and read by IAutoNextRoutine.
	/// </summary>
	private float m_autoNextDelay = 0.0f;

	/// <summary>
	/// Advancing is deferred to Update, so a step that ends a section (Play calling Close or
	/// SetTransState) never runs PlayNext inside its own call.
	/// </summary>
	private bool m_needPlayNextUpdate = false;


	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}


	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);

		// Clears the data and scene, so a dialog hidden mid-sequence starts fresh on its next
		// Show.
		this.Clear();
	}


	private void Update()
	{
		if(this.m_needPlayNextUpdate == true)
		{
			this.m_needPlayNextUpdate = false;

			this.PlayNext();
		}
	}


	public bool OnEscapeMessage()
	{
		return false;
	}


	public void Show(int missionId_, PLAY_TYPE type_ = PLAY_TYPE.START)
	{
		this.gameObject.SetActive(true);

		// Clear runs after activation and before the new data is assigned, so nothing left from a
		// previous mission stays on screen or in the fields.
		this.Clear();

		this.m_missionId = missionId_;
		this.m_playType = type_;
		this.m_dataList = MainQuestDataManager.instance.GetDialogData(missionId_);

		// REWARD goes straight to the end section; START and REPLAY begin with the start section.
		this.SetTransState((type_ == PLAY_TYPE.REWARD) ? STATE.END : STATE.START);
	}


	public void Close()
	{
		this.SetTransState(STATE.CLOSE);
	}


	private void SetTransState(STATE state_)
	{
		// Step -1 plus the flag means the next Update runs PlayTrans(0).
		this.m_state = STATE.TRANS;
		this.m_transState = state_;
		this.m_step = -1;

		this.SetNeedPlayNextUpdate();
	}


	public void SetNeedPlayNextUpdate()
	{
		this.m_needPlayNextUpdate = true;
	}


	/// <summary>
	/// Unlike Reset, this also resets the screen fade. Transition step 1 calls Reset while the
	/// black fade covers the screen, so that fade must not be cleared there.
	/// </summary>
	private void Clear()
	{
		this.m_missionId = 0;
		this.m_dataList = null;
		this.m_playType = PLAY_TYPE.START;
		this.m_step = -1;
		this.m_state = STATE.NONE;
		this.m_transState = STATE.NONE;

		if(null != this.m_screenFade)
		{
			this.m_screenFade.Reset();
		}

		this.Reset();
	}


	private void Reset()
	{
		if(null != this.m_textureBG)
		{
			this.m_textureBG.Dispose();
			this.m_textureBG.gameObject.SetActive(false);
		}

		if(null != this.m_bgm)
		{
			this.m_bgm.Reset();
		}

		if(null != this.m_character)
		{
			this.m_character.Reset();
		}

		if(null != this.m_textBox)
		{
			this.m_textBox.Reset();
		}

		if(null != this.m_screenShake)
		{
			this.m_screenShake.Reset();
		}

		// Destroys the spawned effect and blanks its bundle path and prefab, so the next
		// PlayEffect loads only what its entry names.
		if(null != this.m_effect)
		{
			this.m_effect.gameObject.SetActive(false);
			this.m_effect.Destroy();
			this.m_effect.prefabBundlePath = string.Empty;
			this.m_effect.prefab = null;
		}
	}


	/// <summary>
	/// PlayTrans uses this only to test for any content at all; REPLAY adds both sections, and
	/// missing data gives 0.
	/// </summary>
	private int GetStepCount()
	{
		if(null != this.m_dataList)
		{
			if(this.m_playType == PLAY_TYPE.START)
			{
				return this.m_dataList.start.Count;
			}
			else if(this.m_playType == PLAY_TYPE.REWARD)
			{
				return this.m_dataList.end.Count;
			}
			else if(this.m_playType == PLAY_TYPE.REPLAY)
			{
				return (this.m_dataList.start.Count + this.m_dataList.end.Count);
			}
		}

		return 0;
	}


	private void PlayNext()
	{
		// For the START and END states this moves to the next index in the section; for TRANS it
		// is the transition's own step counter.
		++this.m_step;

		if(this.m_state == STATE.TRANS)
		{
			this.PlayTrans(this.m_step);

			if(null != this.m_buttonSkip)
			{
				this.m_buttonSkip.gameObject.SetActive(false);
			}
		}
		else if(this.m_state == STATE.CLOSE)
		{
			// Only REWARD requests the reward; deactivating the object then triggers OnDisable,
			// which clears all state.
			if(this.m_playType == PLAY_TYPE.REWARD)
			{
				MainQuestMain.instance.RequestMainQuestMissionReward(this.m_missionId);
			}

			this.gameObject.SetActive(false);
		}
		else
		{
			if(null != this.m_buttonSkip)
			{
				this.m_buttonSkip.gameObject.SetActive(true);
			}

			this.Play(this.m_step);
		}
	}


	/// <summary>
	/// With content, the transition runs in three steps. Step 0 fades black in over 1 second and
	/// waits 1 second. Step 1 clears the scene, fades back out and moves on next frame, or after 1
	/// second when closing. Step 2 lands in m_transState. With no content, it lands at once.
	/// </summary>
	private void PlayTrans(int step_)
	{
		int count = this.GetStepCount();

		if(0 < count)
		{
			if(step_ == 0)
			{
				if(null != this.m_screenFade)
				{
					this.m_screenFade.Play("Black_16by16", 0.0f, 1.0f, 1.0f);
				}

				this.PlayAutoNext(1.0f);
				return;
			}
			else if(step_ == 1)
			{
				this.Reset();

				if(null != this.m_screenFade)
				{
					this.m_screenFade.Play("Black_16by16", 1.0f, 0.0f, 1.0f);
				}

				if(this.m_transState == STATE.CLOSE)
				{
					this.PlayAutoNext(1.0f);
				}
				else
				{
					this.SetNeedPlayNextUpdate();
				}
				return;
			}
		}

		// Switching to the target state with step -1 makes the next PlayNext play index 0 of the
		// new section, or, for CLOSE, finish the dialog.
		this.m_state = this.m_transState;
		this.m_step = -1;

		this.SetNeedPlayNextUpdate();
	}


	private void Play(int step_)
	{
		List<MainQuestDialogData> dataList = null;

		if(null != this.m_dataList)
		{
			// Only the list of the current state is read; an index past the end gives null, which
			// marks the section as finished.
			if(this.m_state == STATE.START && 0 <= step_ && this.m_dataList.start.Count > step_)
			{
				dataList = this.m_dataList.start[step_];
			}

			if(this.m_state == STATE.END && 0 <= step_ && this.m_dataList.end.Count > step_)
			{
				dataList = this.m_dataList.end[step_];
			}
		}

		// When the section is finished: START shows the mission popup and stays on the last scene;
		// REWARD closes; REPLAY moves from start to end, then closes.
		if(this.m_playType == PLAY_TYPE.START)
		{
			if(null == dataList)
			{
				MainQuestMain.instance.ShowMissionPopup(this.m_missionId);
			}
		}
		else if(this.m_playType == PLAY_TYPE.REWARD)
		{
			if(null == dataList)
			{
				this.Close();
			}
		}
		else if(this.m_playType == PLAY_TYPE.REPLAY)
		{
			if(null == dataList)
			{
				if(this.m_state == STATE.START)
				{
					this.SetTransState(STATE.END);
				}
				else
				{
					this.Close();
				}
			}
		}

		// Entries apply in list order, so when two entries of the same kind share a step, the
		// later one wins; a null entry or an unknown type is skipped.
		if(null != dataList)
		{
			for(int i = 0; i < dataList.Count; ++i)
			{
				if(null != dataList[i])
				{
					if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.BACKGROUND)
					{
						this.PlayBackground(dataList[i]);
					}
					else if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.CHARACTER)
					{
						if(null != this.m_character)
						{
							this.m_character.Play(dataList[i]);
						}
					}
					else if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.DIALOG)
					{
						if(null != this.m_textBox)
						{
							this.m_textBox.Play(dataList[i]);
						}
					}
					else if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.AUTO_NEXT)
					{
						this.PlayAutoNext(dataList[i]);
					}
					else if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.EFFECT)
					{
						this.PlayEffect(dataList[i]);
					}
					else if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.BGM)
					{
						if(null != this.m_bgm)
						{
							this.m_bgm.Play(dataList[i]);
						}
					}
					else if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.SFX)
					{
						this.PlaySFX(dataList[i]);
					}
					else if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.SCREEN_SHAKE)
					{
						if(null != this.m_screenShake)
						{
							this.m_screenShake.Play(dataList[i]);
						}
					}
					else if(dataList[i].dataType == MainQuestDialogData.DATA_TYPE.SCREEN_FADE)
					{
						if(null != this.m_screenFade)
						{
							this.m_screenFade.Play(dataList[i]);
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// Loads ui/bg/&lt;path&gt;.png and resets its tint to white; an empty path keeps the current
	/// texture.
	/// </summary>
	private void PlayBackground(MainQuestDialogData data_)
	{
		if(null != data_ && null != this.m_textureBG)
		{
			string filePath = data_.GetValue("path");

			if(false == string.IsNullOrEmpty(filePath))
			{
				string path = "ui/bg/"+filePath+".png";

				this.m_textureBG.LoadTexture(path);

				if(null != this.m_textureBG.uiTexture)
				{
					this.m_textureBG.uiTexture.color = Color.white;
				}
			}

			// The color key is applied after the path, so an entry with both shows the new texture
			// tinted by the parsed 24-bit color.
			if(true == data_.IsContainsKey("color"))
			{
				string strColor = data_.GetValue("color");

				if(false == string.IsNullOrEmpty(strColor))
				{
					Color color = NGUIText.ParseColor24(strColor, 0);

					if(null != this.m_textureBG.uiTexture)
					{
						this.m_textureBG.uiTexture.color = color;
					}
				}
			}
		}
	}


	private void PlayAutoNext(MainQuestDialogData data_)
	{
		if(null != data_)
		{
			this.PlayAutoNext(data_.GetValueFloat("delay"));
		}
	}


	/// <summary>
	/// Stopping by name first keeps only one timer pending, so a later AUTO_NEXT replaces an
	/// earlier delay instead of adding a second advance.
	/// </summary>
	private void PlayAutoNext(float delay_)
	{
		this.m_autoNextDelay = delay_;

		this.StopCoroutine("IAutoNextRoutine");
		this.StartCoroutine("IAutoNextRoutine");
	}


	private IEnumerator IAutoNextRoutine()
	{
		// A delay of zero or less sets the flag without waiting.
		if(0.0f < this.m_autoNextDelay)
		{
			yield return new WaitForSeconds(this.m_autoNextDelay);
		}

		this.SetNeedPlayNextUpdate();
	}


	private void PlaySFX(MainQuestDialogData data_)
	{
		if(null != data_)
		{
			string path = data_.GetValue("path");

			if(false == string.IsNullOrEmpty(path))
			{
				AudioManager.PlaySFX(path);
			}
		}
	}


	private void PlayEffect(MainQuestDialogData data_)
	{
		if(null != data_)
		{
			string path = data_.GetValue("path");

			if(false == string.IsNullOrEmpty(path))
			{
				if(null != this.m_effect)
				{
					this.m_effect.prefabBundlePath = path;
					this.m_effect.prefab = null;

					if(data_.IsContainsKey("pos"))
					{
						Vector3 pos = data_.GetValueVector3("pos");

						this.m_effect.transform.localPosition = pos;
					}

					if(data_.IsContainsKey("delay"))
					{
						this.m_effect.delay = data_.GetValueFloat("delay");
					}

					this.m_effect.gameObject.SetActive(true);

					this.m_effect.Play();
				}
			}
		}
	}


	[NGUIEventHandler]
	private void OnClickSkip()
	{
		// Skip moves to the last index so that the increment in PlayNext runs past the end. For
		// example, with 5 start steps, m_step becomes 4, PlayNext makes it 5, Play finds no list,
		// and the end-of-section rule applies. Skip does nothing during a transition.
		if(this.m_state == STATE.START || this.m_state == STATE.END)
		{
			if(null != this.m_dataList)
			{
				if(this.m_state == STATE.START)
				{
					this.m_step = (this.m_dataList.start.Count - 1);
				}
				else if(this.m_state == STATE.END)
				{
					this.m_step = (this.m_dataList.end.Count - 1);
				}
			}

			this.StopCoroutine("IAutoNextRoutine");

			this.SetNeedPlayNextUpdate();
		}
	}


	[NGUIEventHandler]
	private void OnClickTextBoxCollider()
	{
		// A tap advances one step and cancels any pending auto-advance, so the same step is not
		// advanced twice.
		if(this.m_state == STATE.START || this.m_state == STATE.END)
		{
			this.StopCoroutine("IAutoNextRoutine");

			this.SetNeedPlayNextUpdate();
		}
	}
}
