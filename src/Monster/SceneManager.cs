using UnityEngine;

namespace Monster
{
	/// <summary>
	/// Changes the game's Unity scene ("lobby_main", "sceneBase", "sceneBase_pve", ...) by name and
	/// tells whether a change is still under way.
	/// </summary>
	public static class SceneManager
	{
		private static AsyncOperation loading_;
		private static string syncScene_;

		/// <summary>
		/// Loads sceneName in place of the current scene. With async the scene loads in the background
		/// (LoadSceneAsync); otherwise it is loaded at the end of this frame (LoadScene).
		/// </summary>
		public static void ChangeScene(string sceneName, bool async = false)
		{
			if (async)
			{
				syncScene_ = null;
				loading_ = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
			}
			else
			{
				loading_ = null;
				syncScene_ = sceneName;
				UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
			}
		}

		/// <summary>
		/// True from ChangeScene until the new scene is the active one.
		/// </summary>
		public static bool IsLoading()
		{
			if (null != loading_)
			{
				if (!loading_.isDone)
					return true;
				loading_ = null;
			}

			if (null != syncScene_)
			{
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != syncScene_)
					return true;
				syncScene_ = null;
			}

			return false;
		}
	}
}
