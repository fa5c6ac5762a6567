using UnityEngine;

/// <summary>The boss's introduction in a stage's scene animation: its picture and name.</summary>
public class InGameBossInfoUI : MonoBehaviour
{
	public UITexture bossTexture;
	public UILabel nameLabel;

	public void SetData(int character)
	{
		ActiveObject(true);
		if (bossTexture != null)
			CommonUtil.SetCharacterTexture(bossTexture, character);
		if (nameLabel != null)
			nameLabel.text = CharacterDataManager.GetCharacterName(character);
	}

	public void ActiveObject(bool active)
	{
		gameObject.SetActive(active);
	}
}
