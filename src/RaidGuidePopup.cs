/*
 * Each time the popup is shown, only the first checkbox is checked, and each time it is hidden,
 * only the second is. Every escape message returns false.
 */
using UnityEngine;

public class RaidGuidePopup : MonoBehaviour , IEscapeListener
{
	public UICustomCheckbox[] checkBox;

	void OnEnable()
	{
		for(int i = 0, cnt = checkBox.Length; i < cnt; ++i)
			checkBox[i].isChecked = i == 0? true: false;
	}

	void OnDisable()
	{
		for(int i = 0, cnt = checkBox.Length; i < cnt; ++i)
			checkBox[i].isChecked = i == 1? true: false;
	}

	public bool OnEscapeMessage()
	{
		return false;
	}
}
