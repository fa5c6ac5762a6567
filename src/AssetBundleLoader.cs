/*
 * Resolves a logical asset path to the bundle that should hold it and loads the asset, falling
 * back to Unity's Resources folder. Load and LoadLightMap share one path: FindAssetBundle picks a
 * static bundle by matching path fragments. Only when it finds none does the AssetBundleManager
 * singleton search its dynamic bundles. If the chosen source yields nothing, LoadFromResources
 * tries the path with its extension stripped. The result is null only when every source tried
 * fails.
 */
using UnityEngine;
using System;
using System.Linq;


//---------------------------------------------------------------------------

public class AssetBundleLoader
{
	/// <summary>
	/// Fixed root prefixes, exposed read-only through the properties below.
	/// </summary>
	private static readonly string		_assetResourceRootPath		= "Assets/Bundle/GameResource/";
	private static readonly string		_lightMapRootPath			= "Assets/BG/unity/";
	private static readonly string		_assetMoviePath				= "movie/";


	public static  string assetResourceRootPath { get{ return _assetResourceRootPath;} }
	public static  string lightMapRootPath { get{ return _lightMapRootPath;} }
	public static  string assetMoviePath { get{ return _assetMoviePath;} }


	//---------------------------------------------------------------------------
	public static T Load<T>(string assetPath) where T : UnityEngine.Object
	{
		T resultObj = null;
		AssetBundleInfo assetBundleInfo = FindAssetBundle (assetPath);

		// A matched static bundle that lacks the asset does not fall through to the dynamic
		// search; the lookup goes straight to Resources.
		if (assetBundleInfo != null) {
			resultObj = assetBundleInfo.LoadAsset<T>(assetPath);
		} else {
			// dynamic bundle에서 해당 에셋을 찾는다.
			resultObj = GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAndLoadAsset<T> (assetPath);
		}

		if (resultObj != null) {
			return resultObj;
		}

		resultObj = LoadFromResources<T> (assetPath);
		if (resultObj != null) {
			return resultObj;
		}

		return resultObj;
	}

	//--------------------------------------------------------------------------
	public static T LoadLightMap<T>(string assetPath) where T : UnityEngine.Object
	{
		// Same lookup order as Load: the static bundle, else the dynamic bundles, then Resources.
		T resultObj = null;
		AssetBundleInfo assetBundleInfo = FindAssetBundle (assetPath);

		if (assetBundleInfo != null) {
			resultObj = assetBundleInfo.LoadAsset<T>(assetPath);
		} else {
			// dynamic bundle에서 해당 에셋을 찾는다.
			resultObj = GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAndLoadAsset<T> (assetPath);
		}

		if (resultObj != null) {
			return resultObj;
		}

		resultObj = LoadFromResources<T> (assetPath);
		if (resultObj != null) {
			return resultObj;
		}

		return resultObj;
	}

	//---------------------------------------------------------------------------

	public static AssetBundleInfo FindAssetBundle(string assetPath)
	{
		// Branch order matters because earlier tests win. sound/bgm/ and sound/voice/ must come
		// before sound/, and ui/character/ paths are kept out of both the UI and character
		// branches.
		if (assetPath.Contains ("ui/") && !assetPath.Contains ("ui/character/")) {
				
			// UI bundles are named from the first path segment: ui/icon/sword.png becomes
			// ui_icon/sword.png, then ui_icon.unity3d. Every ui/ occurrence is replaced, not just
			// the first.
			assetPath = assetPath.Replace("ui/" , "ui_");

			int foundIndex = assetPath.IndexOf ('/');

			// A UI path with no further slash, such as ui/logo.png turned into ui_logo.png, has no
			// segment to name a bundle.
			if (foundIndex < 0) {
				return null;
			}

			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle (assetPath.Substring (0, foundIndex) + ".unity3d", false);

		} else if (assetPath.Contains ("sound/bgm/")) {
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle ("sound_bgm.unity3d", false);
		} else if (assetPath.Contains ("sound/voice/")) {
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle ("sound_voice.unity3d", false);
		} else if (assetPath.Contains ("sound/")) {
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle ("sound.unity3d", false);
		} else if (assetPath.Contains ("Lightmap")) {
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle ("LightMap.unity3d", false);
		} else if (assetPath.Contains ("table/data/")) {
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle ("table.unity3d", false);
		} else if (assetPath.Contains ("text/")) {
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle ("text.unity3d", false);
		} else if (assetPath.StartsWith ("ai/")) {
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle ("ai.unity3d", false);
		} else if (assetPath.Contains ("monster/")) {
			// Monster and character paths both derive their bundle name through
			// GetMonsterBundleName.
			string bundleName = AssetBundleManager.GetMonsterBundleName (assetPath);
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle (bundleName + ".unity3d", false);
		} else if (assetPath.Contains ("character/") && !assetPath.Contains ("ui/character/")) {
			string bundleName = AssetBundleManager.GetMonsterBundleName (assetPath);
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle (bundleName + ".unity3d", false);
		} else if (assetPath.StartsWith ("common/")) {
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle ("common.unity3d", false);
		} else if (assetPath.StartsWith ("effect_new/")) {
			string bundleName = AssetBundleManager.GetEffectBundleName (assetPath);
			return GlobalReferencingMonoBehaviour<AssetBundleManager>.Instance.FindAssetBundle (bundleName + ".unity3d", false);
		} 
		// Paths matching no rule return null, which sends Load to the dynamic-bundle search.
		return null;
	}


	//---------------------------------------------------------------------------

	private static T LoadFromResources<T>(string assetPath) where T : UnityEngine.Object
	{
		string newPath = assetPath;
		// Resources.Load takes paths without extensions, so text/help.txt becomes text/help. The
		// check index > 0 leaves unchanged a name whose only dot is its first character.
		int index = assetPath.LastIndexOf (".");

		if (index > 0) {
			// '.ext'로 끝나는 이름은 '.'을 제거
			newPath = assetPath.Substring (0, index);
		}

		return UnityEngine.Resources.Load (newPath, typeof(T)) as T;
	}
}
