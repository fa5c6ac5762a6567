using UnityEngine;

/// <summary>
/// The grade of the guild monster as a row of stars (one per grade); hidden for grade 0.
/// </summary>
[AddComponentMenu("Script/UI/Guild/UIGuildMonsterGrade")]
public class UIGuildMonsterGrade : MonoBehaviour
{
	public UIImageGauge _gradeGauge;

	public void Init(int grade)
	{
		gameObject.SetActive(grade > 0);
		if (grade > 0 && null != _gradeGauge)
			_gradeGauge.SetCount(grade);
	}
}
