using UnityEngine;

/// <summary>
/// Holds the sprites and labels for one duel info row.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/DualInfoListSlot")]
public class DualInfoListSlot : MonoBehaviour 
{
	public UISprite stateSpr;		// 상태
	public UISprite resultSpr;		// 승패
	public UISprite upDownSpr;		// 승급 승점 상태
	public UILabel rankingLabel;	// 랭킹 라벨
	public UILabel lastTimeLabel;	// 쿨타임 라벨
	public UILabel infoLabel;		// 승점 디파인 라벨
	
	private void SetSlot()
	{
	}
	
	private void UpdateUI()
	{
	}
}
