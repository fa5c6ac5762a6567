/// <summary>
/// The boss raid team editor that the raid lobby opens (OnClickTeamEdit): three characters and a
/// pet. See TeamEditorPopupBase.
/// </summary>
[UnityEngine.AddComponentMenu("Script/UI/newLobby/bossraid/TeamEditorPopup")]
public class TeamEditorPopup : TeamEditorPopupBase<TeamEditorPopup>
{
	protected override int SlotCount { get { return 3; } }
}
