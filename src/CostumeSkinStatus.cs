/*
 * Shows a skin's name, grade and HP, attack and defence bonuses, plus an optional owned-grade
 * label. SetSkinIndex stores the index and grade and redraws the panel, hiding it for index 0.
 * SetOwnState changes only the owned label.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/costume/CostumeSkinStatus")]
public class CostumeSkinStatus : MonoBehaviour {

	public UILabel Label_name;
	public UICostumeGrade grade;
	public UILabel Label_hp;
	public UILabel Label_atk;
	public UILabel Label_def;
	public UILabel Label_own;

	int skinIndex = 0;
	int skinGrade = 0;

	void Awake()
	{
		grade.Init(CostumeGrade.None);
		if(Label_own != null)
		{
			Label_own.gameObject.SetActive(false);
			Label_own.text = string.Empty;
		}
	}

	public void SetSkinIndex(int index, int grade)
	{
		skinIndex = index;
		skinGrade = grade;
		UpdateUI();
	}

	public void SetOwnState(bool isOwn, int grade)
	{
		if(Label_own != null)
		{
			Label_own.gameObject.SetActive(isOwn);
			Label_own.text = isOwn ? string.Format(Localization.Localize("COSTUME11"), CommonUtil.GetCostumeGradeText(grade, false, false)) : string.Empty;
		}
	}

	void UpdateUI()
	{
		// An index of 0 means there is no skin, so the panel hides and keeps its old labels.
		if(skinIndex == 0)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		float hp = CharacterDataManager.GetCharacterSkinHP(skinGrade, CharacterType.Player);
		float atk = CharacterDataManager.GetCharacterSkinAtk(skinGrade, CharacterType.Player);
		float def = CharacterDataManager.GetCharacterSkinDef(skinGrade, CharacterType.Player);

		// Positive values get a leading plus, so 12 shows "+12". Zero and negatives use the plain
		// format, so 0 shows "0" and -3 shows "-3".
		Label_hp.text = string.Format(hp > 0 ? "{0:+#}" : "{0}", hp);
		Label_atk.text = string.Format(atk > 0 ? "{0:+#}" : "{0}", atk);
		Label_def.text = string.Format(def > 0 ? "{0:+#}" : "{0}", def);
		Label_name.text = CharacterDataManager.GetCharacterName(skinIndex, 0);

		grade.Init((CostumeGrade) skinGrade);
	}
}
