using UnityEngine;

/// <summary>
/// The help button of the break-limit screen. It opens the break-limit guide page (_openPageNumber);
/// once the screen has set _openPageNumber_BreakLimit_Beyond (a GuideWindowPageState other than None,
/// for an immortal character's beyond break limit) it opens the immortal beyond break page instead.
/// </summary>
public class GuideButton_BreakLimit : GuideButton
{
	public int _openPageNumber_BreakLimit_Beyond = (int)GuideWindowPageState.None;

	protected override void OnClick()
	{
		if (_openPageNumber_BreakLimit_Beyond != (int)GuideWindowPageState.None)
			GuideCharacter.Show((int)GuideLinkType.IMMORTAL_BEYOND_BREAK);
		else
			GuideCharacter.Show(_openPageNumber);
	}
}
