/*
 * Plays sound effects named in animation signals, choosing each clip by id and by whether the
 * owning unit's AI is a player, a mob or either. OnSignal matches each comma-separated id against
 * every SoundData entry. It loads a clip on first use, caches it in that entry, then plays it
 * through the AudioSource fetched in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SoundData : ICopyTo
{
	public string id;
	public string audioName;
	public EffectPlayType playType;

	[HideInInspector]
	public AudioClip audioClip_ = null;

	public SoundData() {
	}

	public void CopyTo(ref object effectData) {
		SoundData tmp = effectData as SoundData;

		if (tmp != null) {
			CopyTo(ref tmp);
		}
	}

	/// <summary>
	/// Copies only the configured fields; the cached clip is left behind, so the copy loads its own
	/// clip on first play.
	/// </summary>
	public void CopyTo(ref SoundData soundData) {
		soundData.id = id;
		soundData.audioName = audioName;
		soundData.playType = playType;
	}
}

[AddComponentMenu("Script/Animation/SoundController")]
public class SoundController : MonoBehaviour {

	public List<SoundData> soundList = null;
	private AI ai_ = null;
	private AudioSource audioSource_ = null;
	public List<SoundData> SoundList { get { return soundList; } }

	// Use this for initialization
	void Start () {
		audioSource_ = gameObject.GetComponent<AudioSource> ();
	}

	public void OnSignal(string signalParam)
	{
		if (SoundList.Count == 0) {
			return;
		}

		string[] stringSplit = new string[]{","}; 

		// Empty pieces are dropped, so "hit,,succ_a" yields two ids, and an id repeated in the
		// signal plays its sound once per repetition.
		string[] idList = signalParam.Split(stringSplit,System.StringSplitOptions.RemoveEmptyEntries); 

		for(int i = 0 ;  i < idList.Length ; ++i)
		{
			for( int j = 0 ; j < SoundList.Count ; ++j)
			{
				SoundData data = SoundList [j];

				if (data == null) {
					continue;
				}

				if (idList[i] == data.id && CheckPlayType(data.playType)) {
					if (null == data.audioClip_) {
						// Ids containing succ load their clip from under voice/.
						if (data.id.Contains ("succ")) {
							data.audioClip_ = AudioClipCache.GetAudioClip ("voice/" + data.audioName);
						} else {
							data.audioClip_ = AudioClipCache.GetAudioClip (data.audioName);
						}
					}

					AudioManager.PlaySFX (audioSource_, data.audioClip_);
				}
			}
		}
	}
		
	bool CheckPlayType(EffectPlayType playType) {
		if (null == ai_) {
			// Looked up once from the parent's Unit component and then cached, so this object must
			// sit directly under that unit.
			ai_ = gameObject.transform.parent.gameObject.GetComponent<Unit> ().AI;
		}
		switch (playType) {
		// Play types other than the three listed play for any unit.
		default:
			return true;
		case EffectPlayType.Player:
			return ai_.IsPlayer ();
		case EffectPlayType.Mob:
			return ai_.IsMob ();
		case EffectPlayType.PlayerAndMob:
			return ai_.IsCharacter ();
		}
	}
}
