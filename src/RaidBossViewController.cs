using UnityEngine;

/// <summary>
/// The boss model shown in the raid lobby's boss info popup: the current raid stage's boss, put
/// under the view's root in place of the one shown before.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/BossRaid/RaidBossViewController")]
public class RaidBossViewController : MonoBehaviour
{
	public Transform _bossRoot;

	private GameObject _boss;
	private int _loadedStage = -1;

	public void LoadBoss()
	{
		if (_loadedStage == SharedData.stageIndex && _boss != null)
			return;
		if (_boss != null)
			Destroy(_boss);
		_boss = null;
		_loadedStage = SharedData.stageIndex;

		GameObject res = AssetBundleLoader.Load<GameObject>(string.Format("model/raidboss_{0}.prefab", SharedData.stageIndex));
		if (res == null)
			return;
		_boss = (GameObject)Instantiate(res);
		_boss.transform.SetParent(_bossRoot != null ? _bossRoot : transform, false);
	}
}
