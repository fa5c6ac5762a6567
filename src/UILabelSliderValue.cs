/*
 * Shows a slider's 0–1 value on this label as a whole number in the _minValue–_maxValue range;
 * e.g. 0.5 with the 0–100 defaults shows 50. Without a slider, the object deactivates itself in
 * Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[AddComponentMenu("Script/UI/newLobby/config/UILabelSliderValue")]
public class UILabelSliderValue : MonoBehaviour {

	public UISlider _slider;

	public float _minValue = 0;
	public float _maxValue = 100;
	UILabel _label;

	void Awake() 
	{
		if (_slider == null)
		{
			this.gameObject.SetActive(false);
			return;
		}

		EventDelegate.Add(_slider.onChange, OnChangedValue);

		_label = GetComponent<UILabel>();
	}

	void OnChangedValue()
	{
		float tValue = _slider.value;
		float tValue2 = Mathf.Lerp(_minValue, _maxValue, tValue);
		int tIntValue = Mathf.RoundToInt(tValue2);
		_label.text = string.Format("{0}", tIntValue);
	}
   

}
