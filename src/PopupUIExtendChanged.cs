using UnityEngine;

/// <summary>The popup that shows the slot count before and after a change (ManageMain.PopupType.ExtendChanged).</summary>
[AddComponentMenu("Script/UI/newLobby/manage/PopupUIExtendChanged")]
public class PopupUIExtendChanged : PopupUIExtend
{
}
