/*
 * Shows a costume grade as an icon sprite and a text label, and hides itself for grade 0. Each
 * part is set only if its reference is assigned.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/costume/UICostumeGrade")]
public class UICostumeGrade : MonoBehaviour {

	public UISprite _gradeIcon;
	public UILabel _gradeLabel;

	public void Init(CostumeGrade grade)
	{
		if(grade != 0)
		{
			gameObject.SetActive(true);
			if(_gradeIcon != null)
			{
				_gradeIcon.spriteName = SelectSpriteByCostumeGrade(grade);
			}

			if(_gradeLabel != null)
			{
				_gradeLabel.text = CommonUtil.SelectCostumeGradeText(grade);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	string SelectSpriteByCostumeGrade(CostumeGrade grade)
	{
		string texStr = string.Empty;
		switch(grade)
		{
		case CostumeGrade.Normal:
			// Sprite names are "GD_" plus a suffix. For the first three grades the suffix is the
			// enum's integer minus 4; Legendary and Beyond use "4" and "5"; any other grade leaves
			// the suffix empty.
			texStr = ((int)CostumeGrade.Normal - 4).ToString();
			break;
		case CostumeGrade.High:
			texStr = ((int)CostumeGrade.High - 4).ToString();
			break;
		case CostumeGrade.Rare:
			texStr = ((int)CostumeGrade.Rare - 4).ToString();
			break;
		case CostumeGrade.Legendary:
			texStr = "4";
			break;
		case CostumeGrade.Beyond:
			texStr = "5";
			break;
		}
		return string.Format("GD_{0}", texStr);
	}
}
