using UnityEngine;

/// <summary>The bonus dice number shown on the chance-land finish spot.</summary>
public class ChanceLandEndBonus : MonoBehaviour
{
	public UILabel numberLabel;

	public void SetNumber(int number)
	{
		if (numberLabel != null)
			numberLabel.text = number.ToString();
	}
}
