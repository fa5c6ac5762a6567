/*
 * Plays sound effects, voices and background music through NGUI and two AudioSources, one for BGM
 * and one for a looping effect. Both are added lazily to the global instance's GameObject. The
 * volume properties store the level and push it onto those sources. Effect playback reads
 * NGUITools.soundVolume, which sfxVolume sets, and skips playing when that is zero or less.
 * Delayed playback runs through a coroutine on Instance. Clips named by string come from
 * AudioClipCache or, for BGM, from AssetBundleLoader.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : GlobalReferencingMonoBehaviour<AudioManager>
{
	static float bgmVolume_ = 0;
	public static float bgmVolume
	{
		get { return bgmVolume_; }
		set
		{
			// A source created later takes this value when PlayBGM starts a new clip.
			bgmVolume_ = value;
			// Applies the volume to the BGM AudioSource, if any.
			AudioSource bgm = bgmSource_;
			if (null != bgm)
			{
				bgm.volume = value;
			}
		}
	}

	static float sfxVolume_ = 0;
	public static float sfxVolume
	{
		get { return sfxVolume_; }
		set
		{
			sfxVolume_ = value;
			// The effect methods read NGUITools.soundVolume rather than sfxVolume_, so this
			// assignment is what they follow.
			NGUITools.soundVolume = value;

			if (null != sfxLoopSource_)
			{
				sfxLoopSource_.volume = value;
			}
		}
	}


	#region SFX

	public static void PlaySFX(AudioSource audioSource, AudioClip audioClip)
	{
		if (null == audioSource)
		{
			return;
		}

		if (null == audioClip)
		{
			return;
		}

		if (NGUITools.soundVolume <= 0f)
		{
			return;
		}

		audioSource.PlayOneShot(audioClip, NGUITools.soundVolume);
	}

	public static void PlaySFX(AudioSource audioSource, string audioName)
	{
		if (null == audioSource)
		{
			return;
		}

		if (string.IsNullOrEmpty(audioName))
		{
			return;
		}

		if (NGUITools.soundVolume <= 0f)
		{
			return;
		}

		AudioClip audioClip = AudioClipCache.GetAudioClip(audioName);

		audioSource.PlayOneShot(audioClip, NGUITools.soundVolume);
	}

	public static void PlaySFX(AudioSource audioSource)
	{
		if (null == audioSource)
		{
			return;
		}

		if (NGUITools.soundVolume <= 0f)
		{
			return;
		}

		// Plays the source's own clip at the current effect volume.
		audioSource.volume = NGUITools.soundVolume;
		audioSource.Play();
	}

	public static void PlaySFX(AudioClip audioClip)
	{
		NGUITools.PlaySound(audioClip);
	}

	public static void PlayVoice(AudioClip audioClip)
	{
		NGUITools.PlaySound(audioClip);
	}

	private static AudioSource sfxLoopSource_;

	public static void PlayVoice(string audioName, float delay = 0f)
	{
		if (0 < delay)
		{
			// The coroutine is started by name, so the string must match PlaySFXRoutine. After the
			// delay it plays through PlaySFX, which uses NGUITools.PlaySound just as PlayVoice
			// does.
			Instance.StartCoroutine("PlaySFXRoutine", new KeyValuePair<string, float>(audioName, delay));
		}
		else
		{
			AudioClip audioClip = AudioClipCache.GetAudioClip(audioName);
			PlayVoice(audioClip);
		}
	}

	public static void PlaySFX(string audioName, float delay = 0f, bool loop = false)
	{
		if (0 < delay)
		{
			Instance.StartCoroutine("PlaySFXRoutine", new KeyValuePair<string, float>(audioName, delay));
		}
		else
		{
			AudioClip audioClip = AudioClipCache.GetAudioClip(audioName);
			PlaySFX(audioClip);
		}
	}

	System.Collections.IEnumerator PlaySFXRoutine(KeyValuePair<string, float> pair)
	{
		yield return new WaitForSeconds(pair.Value);
		// Calls PlaySFX with the default delay of 0, so it plays at once instead of starting
		// another coroutine.
		PlaySFX(pair.Key);
	}

	#endregion

	#region BGM

	private static AudioSource bgmSource_;

	public static void PlayBGM(string audioName, bool loop = true)
	{
		AudioClip audioClip = AssetBundleLoader.Load<AudioClip>("sound/bgm/" + audioName + ".ogg");
		PlayBGM(audioClip, loop);
	}

	public static void PlayBGM(AudioClip audioClip, bool loop = true)
	{
		if (null == audioClip)
		{
			return;
		}

		if (null == bgmSource_)
		{
			bgmSource_ = Instance.gameObject.AddComponent<AudioSource>();
		}

		// The same clip is resumed if stopped, keeping its old loop and volume settings, instead
		// of being restarted.
		if (bgmSource_.clip == audioClip) {
			if (!bgmSource_.isPlaying) {
				bgmSource_.Play();
			}
			return;
		}

		bgmSource_.loop = loop;
		bgmSource_.volume = bgmVolume;

		bgmSource_.Stop();
		bgmSource_.clip = audioClip;
		bgmSource_.Play();
	}
	
	
	public static void PlaySFXLoop(string audioName)
	{			
		if (NGUITools.soundVolume <= 0f)
		{
			return;
		}

		AudioClip audioClip = AudioClipCache.GetAudioClip(audioName);
		if (null == audioClip)
		{
			return;
		}

		if (null == sfxLoopSource_)
		{
			// A separate source, so a looping effect can play alongside the BGM.
			sfxLoopSource_ = Instance.gameObject.AddComponent<AudioSource>();
		}

		if (sfxLoopSource_.clip == audioClip) {
			if (!sfxLoopSource_.isPlaying) {
				sfxLoopSource_.Play();
			}
			return;
		}

		sfxLoopSource_.loop = true;
		sfxLoopSource_.volume = NGUITools.soundVolume;

		sfxLoopSource_.Stop();
		sfxLoopSource_.clip = audioClip;
		sfxLoopSource_.Play();
	}

	public static void StopBGM()
	{
		if (null != bgmSource_)
		{
			bgmSource_.Stop();
		}
	}

	public static void StopSFXLoop()
	{
		if (null != sfxLoopSource_)
		{
			sfxLoopSource_.Stop();
		}
	}

	#endregion

	public static bool IsPlayingBGM(string bgmName)
	{
		AudioClip nowPlayBGM = GetNowPlayBGM();
		if (nowPlayBGM != null)
		{
			return (nowPlayBGM.name.Equals(bgmName));
		}

		return false;
	}

	public static AudioClip GetNowPlayBGM()
	{
		// Returns null when the BGM source is missing or not playing, so IsPlayingBGM is false for
		// a stopped track.
		if (bgmSource_ != null && bgmSource_.isPlaying)
		{
			return bgmSource_.clip;
		}

		return null;
	}
}
