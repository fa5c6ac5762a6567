using UnityEngine;

namespace CharacterCombo
{
	/// <summary>The combos of a character model; equipment may replace them (SetData).</summary>
	public class ComboList : MonoBehaviour
	{
		public ComboData[] data;

		public void SetData(ComboData[] newData)
		{
			if (newData != null)
				data = newData;
		}
	}
}
