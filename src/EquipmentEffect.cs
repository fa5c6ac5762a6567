using UnityEngine;

/// <summary>
/// The grade effect behind a piece of equipment shown as a reward: one effect object a grade
/// (normal, high, rare, ancient, legendary, beyond, in that order); Init turns on the one of the
/// item's grade and the others off.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/equipment/EquipmentEffect")]
public class EquipmentEffect : MonoBehaviour
{
	private static readonly EquipGrade[] Grades =
	{
		EquipGrade.E_EG_NORMAL, EquipGrade.E_EG_HIGH, EquipGrade.E_EG_RARE,
		EquipGrade.E_EG_ANCIENT, EquipGrade.E_EG_LEGENDARY, EquipGrade.E_EG_LEGENDARY_BEYOND,
	};

	public GameObject[] gradeEffects;

	public void Init(int itemId)
	{
		EquipData data = EquipDataManager.GetEquipData(itemId);
		int index = null != data ? System.Array.IndexOf(Grades, data.grade) : -1;
		if (null == gradeEffects)
			return;
		for (int i = 0; i < gradeEffects.Length; ++i)
		{
			if (null != gradeEffects[i])
				gradeEffects[i].SetActive(i == index);
		}
	}
}
