/*
 * Switches the background music for dialogue entries and later puts back the track that was
 * playing before; that track is kept in a static field shared by all instances.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/MainQuest/MainQuestDialogBGM")]
public class MainQuestDialogBGM : MonoBehaviour
{
	public void Play(MainQuestDialogData data_)
	{
		if(null != data_)
		{
			string path = data_.GetValue("path");

			// 이전 BGM의 AudioClip 저장해두기.

			if(null == MainQuestDialogBGM.prevAudioClip)
			{
				MainQuestDialogBGM.prevAudioClip = AudioManager.GetNowPlayBGM();
			}

			// BGM 설정.

			if(false == string.IsNullOrEmpty(path))
			{
				AudioManager.PlayBGM(path, true);
			}
			else
			{
				AudioManager.StopBGM();
			}
		}
	}


	public void Reset()
	{
		// 퀘스트 다이얼로그 내에서 재생했던 BGM을 다시 원복해주기.

		if(null != MainQuestDialogBGM.prevAudioClip)
		{
			AudioManager.PlayBGM(prevAudioClip, true);
			MainQuestDialogBGM.prevAudioClip = null;
		}
	}


	private static AudioClip prevAudioClip = null;
}
