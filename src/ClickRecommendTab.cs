using UnityEngine;

/// <summary>
/// A recommendation tab of the character choice list: a tap tells the list above it which tab was
/// chosen (ClickTab).
/// </summary>
public class ClickRecommendTab : MonoBehaviour
{
	public int tabIndex;
	public CHARACTER_RECOMMEND recommendTab;
	public UICustomCheckbox checkObj;

	void OnClick()
	{
		SendMessageUpwards("ClickTab", this, SendMessageOptions.DontRequireReceiver);
	}
}
