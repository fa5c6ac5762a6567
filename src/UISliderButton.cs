/*
 * On click, adds _addValue to the linked slider's value; does nothing without a slider.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[AddComponentMenu("Script/UI/newLobby/config/UISliderButton")]
public class UISliderButton : MonoBehaviour {

	public UISlider _slider;

	public float _addValue;

	void OnClick ()
	{
		if (_slider == null)
		{
			return;
		}

		_slider.value += _addValue;
    }
}
