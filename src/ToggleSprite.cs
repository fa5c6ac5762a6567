using UnityEngine;

/// <summary>
/// A UISprite that switches between the pictures listed in spriteNames (e.g. open and locked
/// padlock) by index.
/// </summary>
[RequireComponent(typeof(UISprite))]
[AddComponentMenu("Script/UI/Common/ToggleSprite")]
public class ToggleSprite : MonoBehaviour
{
	public string[] spriteNames = new string[0];

	/// <summary>
	/// Shows spriteNames[index]; an index out of the list changes nothing.
	/// </summary>
	public void ChangeSprite(int index)
	{
		if (index < 0 || index >= spriteNames.Length)
			return;
		GetComponent<UISprite>().spriteName = spriteNames[index];
	}
}
