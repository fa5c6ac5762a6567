using UnityEngine;

/// <summary>
/// Holds two inspector flags. This component itself does nothing with them.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/common/ActiveObjectWithOnOff")]
public class ActiveObjectWithOnOff : MonoBehaviour {

	// 쿠폰 버튼 사용여부 체크 (현재는 외부 프로모션이 없어 쿠폰버튼은 사용 불가지만, 차후 쿠폰 버튼 활성화 필요할 수 있음)
	public bool _checkEnabledCoupon = true;
	public bool _checkEnabledFriendMenu = true;
	
	void Awake()
	{
	}
}
