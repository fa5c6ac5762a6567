/*
 * Hides its GameObject at Start unless the current occupy season type exceeds compareSeason_; e.g.
 * season 3 against 2 stays shown.
 */
using UnityEngine;

/// <summary>
/// バージョンをチェックしてオブジェクトの表示管理
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldVersionChecker")]
public class GuildBattleFieldVersionChecker : MonoBehaviour
{
	// 比較するバージョン
	public int compareSeason_;

	private void Start()
	{
		gameObject.SetActive(FriendManager.instance.occupySeasonData.season_type > compareSeason_);
	}
}
