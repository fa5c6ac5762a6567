using UnityEngine;

/// <summary>The popup that tells the new slot count after an expansion (ManageMain.PopupType.ExtendResult).</summary>
[AddComponentMenu("Script/UI/newLobby/manage/PopupUIExtendResult")]
public class PopupUIExtendResult : PopupUIExtend
{
}
