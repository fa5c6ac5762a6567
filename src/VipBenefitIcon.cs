using UnityEngine;

/// <summary>
/// 보스전 및 VIP 혜택 보상 아이콘 UI  
/// </summary>
[AddComponentMenu("Script/UI/newLobby/common/VipBenefitIcon")]
public class VipBenefitIcon : MonoBehaviour
{
	/// <summary>
	/// Both the enable and click handlers of this icon perform no action.
	/// </summary>
	void OnEnable()
	{
	}

	void OnClick()
	{
	}

}
