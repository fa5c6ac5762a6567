using UnityEngine;

/// <summary>
/// One set bonus the character's stones have reached, on the soul stone screen: the theme icon,
/// the set name and its effects.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/soulStoneSetDataSlot")]
public class soulStoneSetDataSlot : MonoBehaviour
{
	public UISprite iconSprite_;
	public UILabel nameLabel_;
	public UILabel descLabel_;

	public void SetData(SoulStoneSetData data)
	{
		gameObject.SetActive(true);
		iconSprite_.spriteName = data.icon;
		nameLabel_.text = data.name;
		if (EquipAbilityType.NONE != data.type_2nd)
		{
			descLabel_.text = string.Format("{0} / {1}", SoulStoneData.Desc(data.type_1st, data.value_1st), SoulStoneData.Desc(data.type_2nd, data.value_2nd));
		}
		else
		{
			descLabel_.text = SoulStoneData.Desc(data.type_1st, data.value_1st);
		}
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}
}
