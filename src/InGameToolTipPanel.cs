using System.Collections;
using UnityEngine;

/// <summary>The tip a stage shows at its start (chaos, event defence), for showTime seconds.</summary>
public class InGameToolTipPanel : MonoBehaviour
{
	public UILabel textLabel;
	public float showTime = 5f;

	public void Show(string tooltip)
	{
		if (textLabel != null)
			textLabel.text = tooltip;
		gameObject.SetActive(true);
		StopCoroutine("HideLater");
		StartCoroutine("HideLater");
	}

	IEnumerator HideLater()
	{
		yield return new WaitForSeconds(showTime);
		gameObject.SetActive(false);
	}
}
