using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The notice that slides in when missions are achieved: the achieved missions' titles, one after
/// another, each for a few seconds. It lives on its own object (ui/MissionAlarmUI.prefab) across
/// scenes.
/// </summary>
public class MissionAlarmUI : MonoBehaviour
{
	private const float SHOW_SECONDS = 2.5f;

	public UILabel titleLabel;

	private static MissionAlarmUI s_instance;
	private readonly Queue<int> mQueue = new Queue<int>();

	public static void Show(List<int> missionIds)
	{
		if (s_instance == null)
		{
			GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/MissionAlarmUI.prefab");
			if (prefab == null)
				return;
			GameObject go = Instantiate(prefab) as GameObject;
			DontDestroyOnLoad(go);
			s_instance = go.GetComponent<MissionAlarmUI>();
			if (s_instance == null)
				return;
		}
		bool idle = s_instance.mQueue.Count == 0;
		foreach (int id in missionIds)
			s_instance.mQueue.Enqueue(id);
		if (idle)
		{
			s_instance.gameObject.SetActive(true);
			s_instance.StartCoroutine(s_instance.ShowRoutine());
		}
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	private IEnumerator ShowRoutine()
	{
		while (mQueue.Count > 0)
		{
			MissionData data = MissionManager.GetMissionData(mQueue.Peek());
			if (data != null)
			{
				if (titleLabel != null)
					titleLabel.text = data.title;
				AudioManager.PlaySFX("mission_complete", 0f, false);
				yield return new WaitForSeconds(SHOW_SECONDS);
			}
			mQueue.Dequeue();
		}
		gameObject.SetActive(false);
	}
}
