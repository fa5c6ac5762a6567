using UnityEngine;

/// <summary>
/// A row of tab check boxes of which one is checked; GetCheckedID tells which (its radioButtonID,
/// or 0 while none is).
/// </summary>
[AddComponentMenu("Script/UI/CheckBoxTab")]
public class CheckBoxTab : MonoBehaviour
{
	public UICustomCheckbox[] tabs = new UICustomCheckbox[0];

	public int GetCheckedID()
	{
		for (int i = 0; i < tabs.Length; i++)
		{
			if (tabs[i] != null && tabs[i].isChecked)
				return tabs[i].radioButtonID;
		}
		return 0;
	}
}
