/*
 * Caches AnimationClip assets by path in a dictionary on the single global instance. On a miss,
 * GetAnimationClip loads synchronously through AssetBundleLoader. AsyncLoadClip loads through a
 * coroutine instead, attaches animation signals, caches the clip and adds it to a given Animation
 * component. AddAnimationClip seeds the cache from elsewhere. All of these read and write the same
 * Instance dictionary, so a clip stored one way is found by the others.
 */
using System.Collections.Generic;

public class AnimationClipCache : GlobalReferencingMonoBehaviour<AnimationClipCache>
{
	/// <summary>
	/// Keyed by the path passed in, not by the clip's own name; nothing here removes entries.
	/// </summary>
	Dictionary<string, UnityEngine.AnimationClip> animationCache_ =
		new Dictionary<string, UnityEngine.AnimationClip>();
	
	public static UnityEngine.AnimationClip GetAnimationClip(string key)
	{
		if(Instance.animationCache_.ContainsKey(key))
		{
			return Instance.animationCache_[key];
		}

		UnityEngine.AnimationClip clip = AssetBundleLoader.Load<UnityEngine.AnimationClip>(key);

		// Null results are not cached, so a missing clip is looked up again on every call.
		if(null != clip)
			Instance.animationCache_[key] = clip;
		
		return clip;
	}
	
	public static void AddAnimationClip(string key, UnityEngine.AnimationClip clip)
	{
		if(null == clip)
			return;
		// The first clip stored under a key wins; later ones are ignored.
		if(!Instance.animationCache_.ContainsKey(key))
			Instance.animationCache_[key] = clip;
	}
		
	public void AsyncLoadClip(string path, List<AnimationSignalData> signals, UnityEngine.Animation animation)
	{
		// An already cached path adds the cached clip to the given Animation and returns here.
		if(Instance.animationCache_.ContainsKey(path))
		{
			UnityEngine.AnimationClip cached = Instance.animationCache_[path];
			// Clips are registered on the Animation under clip.name, and an existing entry of that
			// name is left alone. Signals are not applied on this path.
			if(null == animation[cached.name])
				animation.AddClip(cached, cached.name);
			 return;
		}
		StartCoroutine(LoadClipRoutine(path, signals, animation));
	}
		
	System.Collections.IEnumerator LoadClipRoutine(string path, List<AnimationSignalData>  signalList, UnityEngine.Animation animation)
	{
		UnityEngine.AnimationClip clip = null;

		AssetBundleInfo ABInfo = AssetBundleLoader.FindAssetBundle(path);
		if (ABInfo != null) {
			UnityEngine.AssetBundleRequest rq = ABInfo.assetBundle.LoadAsync(path, typeof(UnityEngine.Object));

			yield return rq;

			// 데이터반입완료후로드
			if (rq != null && null != rq.asset) {
				// The as cast gives null when the asset is not an AnimationClip, which skips
				// everything below.
				clip = rq.asset as UnityEngine.AnimationClip;
				UnityEngine.Debug.Log("!!!!!!!!  rq.asset load success !!!!!!!!! : " + path);
			} else {
				UnityEngine.Debug.LogError("!!!!!!!!  rq.asset has null !!!!!!!!!");
			}
		}

		// If the Animation already holds a clip of this name, the loaded clip is neither cached
		// nor added.
		if(null != clip && null == animation[clip.name])
		{
			if(null != signalList)
			{
				for (int i = 0; i < signalList.Count; ++i)
				{
					AnimationSignalUtil.instance.AddSignals(clip, signalList[i]);
				}
				// Signals are applied once, on first load, before the clip reaches the cache.
				AnimationSignalUtil.instance.SignalAdded(clip);
			}

			// add cache
			if(!Instance.animationCache_.ContainsKey(path))
			{
				Instance.animationCache_[path] = clip;
			}

			animation.AddClip(clip, clip.name);
		}

		yield return 0;
	}
}
