using UnityEngine;

/// <summary>
/// The title that plays over a successful mix or exchange: shows the text and replays the
/// title's tweens from their start.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/EnchantSuccessTitleAnimation")]
public class EnchantSuccessTitleAnimation : MonoBehaviour
{
	public UILabel titleLabel_;

	public void Show(string text)
	{
		gameObject.SetActive(true);
		titleLabel_.text = text;
		UITweener[] tweens = GetComponentsInChildren<UITweener>(true);
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].ResetToBeginning();
			tweens[i].Play(true);
		}
	}
}
