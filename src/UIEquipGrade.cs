/*
 * Shows an equipment grade both as a sprite named "GD_" plus a code and as a localized label.
 */
using UnityEngine;

/// <summary>
/// 装備画面用・レアリティ表示。
/// </summary>
[AddComponentMenu("Script/UI/newLobby/common/UIEquipGrade")]
public class UIEquipGrade : MonoBehaviour
{
	public UISprite gradeIcon_;
	public UILabel gradeLabel_;

	public void Init(int grade)
	{
		if ( null != gradeIcon_ )
		{
			gradeIcon_.spriteName = "GD_" + ConvertGradeToSpr(grade);
		}
		
		if ( null != gradeLabel_ )
		{
			gradeLabel_.text = Localization.Localize("GRADE" + CommonUtil.ConvertGradeToString(grade));
		}
	}

	string	ConvertGradeToSpr( int grade )
	{
		// Low grades map by subtracting 4, so grade 6 gives "GD_2". Any grade not listed falls
		// back to "1".
		if ( grade <= 7 )
		{
			return (grade - 4).ToString();
		}
		else if ( grade == 50 )
		{
			return "E";
		}
		else if ( grade == 90 )
		{
			return "EX";
		}
		else if ( grade == 95 )
		{
			return "EX";
		}
		else if ( grade == 99 )
		{
			return "4";
		}
		else if ( grade == 100 )
		{
			return "5";
		}
		else if ( grade == 101 )
		{
			return "6";
		}
		else if ( grade == 103 )
		{
			return "6";
		}
		
		// デフォルトは銅表示にします。
		return "1";
	}
}
