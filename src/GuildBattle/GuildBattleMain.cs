/*
 * Stores itself as the static instance, registers its GameObject with the lobby as the GuildBattle
 * UI and starts hidden. Enabling it plays the guild battle BGM, and destroying it clears the
 * instance.
 */
using UnityEngine;

namespace GuildBattle
{
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleMain")]
	public class GuildBattleMain : MonoBehaviour
	{
		public static GuildBattleMain _instance = null;
		public static GuildBattleMain instance
		{
			get { return _instance; }
		}

		void Awake()
		{
			_instance = this;
			gameObject.SetActive(false);

			if (LobbySceneBase.instance != null)
			{
				LobbySceneBase.instance.AddUI(LobbyScene.GuildBattle, gameObject);
			}
		}

		void OnEnable()
		{
			// The name check avoids restarting the track when it is already playing.
			if (!AudioManager.IsPlayingBGM(BgmManager.GetBgmName(BgmManager.BgmIndex.GuildBattle)))
				AudioManager.PlayBGM(BgmManager.GetBgmClip(BgmManager.BgmIndex.GuildBattle), true);
		}

		void OnDestroy()
		{
			_instance = null;
		}
	}
}
