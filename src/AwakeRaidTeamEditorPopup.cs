/// <summary>
/// The awakening raid team editor that the raid lobby opens (OnClickTeamEdit): two teams of three
/// characters (places 0-2 and 3-5, as the lobby's team tabs read them) and a pet. See
/// TeamEditorPopupBase.
/// </summary>
[UnityEngine.AddComponentMenu("Script/UI/newLobby/bossraid/AwakeRaidTeamEditorPopup")]
public class AwakeRaidTeamEditorPopup : TeamEditorPopupBase<AwakeRaidTeamEditorPopup>
{
	protected override int SlotCount { get { return 6; } }
}
