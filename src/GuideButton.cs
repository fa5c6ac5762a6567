using UnityEngine;

/// <summary>
/// A help button of a character or equipment screen: a click opens the character guide window
/// (GuideCharacter) at _openPageNumber, a GuideLinkType number that the screen sets for its current mode.
/// </summary>
public class GuideButton : MonoBehaviour
{
	public int _openPageNumber;

	protected virtual void OnClick()
	{
		GuideCharacter.Show(_openPageNumber);
	}
}
