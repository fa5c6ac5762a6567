using UnityEngine;

/// <summary>The popup that tells which contents the player just unlocked.</summary>
public class UnlockContentPopupUI : AbstractPopupUI<UnlockContentPopupUI>
{
	UNLOCK_CONTENTS contents;
	int value;

	public static void Show(UNLOCK_CONTENTS contents, int value)
	{
		UnlockContentPopupUI popup = instance;
		popup.contents = contents;
		popup.value = value;
		popup.OnShow();
	}
}
