using UnityEngine;

/// <summary>The emblem of a PvP league grade (sprite emblem_N, hidden for no grade).</summary>
public class EmblemIcon : MonoBehaviour
{
	public UISprite emblemSprite;
	public UILabel gradeLabel;

	public void SetData(E_PVPGRADE grade)
	{
		bool show = grade != E_PVPGRADE.E_PG_NONE;
		if (emblemSprite != null)
		{
			emblemSprite.gameObject.SetActive(show);
			emblemSprite.spriteName = "emblem_" + (int)grade;
		}
		if (gradeLabel != null)
			gradeLabel.text = show ? Localization.Localize("PVP_GRADE_" + (int)grade) : string.Empty;
	}
}
