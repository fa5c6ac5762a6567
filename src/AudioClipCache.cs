/*
 * Caches AudioClips by name, loading each one on first request from "sound/<name>.ogg" through
 * AssetBundleLoader.
 */
using System.Collections.Generic;

public class AudioClipCache : GlobalReferencingMonoBehaviour_Destroyable<AudioClipCache>
{
	Dictionary<string, UnityEngine.AudioClip> audioCache_ =
		new Dictionary<string, UnityEngine.AudioClip>();
	
	public static UnityEngine.AudioClip GetAudioClip(string audioName)
	{
		if(Instance.audioCache_.ContainsKey(audioName))
		{
			 return Instance.audioCache_[audioName];
		}

		// Example: "click" loads "sound/click.ogg". The result is cached even when null, so a
		// missing clip is not looked up again.
		UnityEngine.AudioClip ac = AssetBundleLoader.Load<UnityEngine.AudioClip>("sound/" + audioName + ".ogg");
		Instance.audioCache_[audioName] = ac;
		return ac;
	}
}
