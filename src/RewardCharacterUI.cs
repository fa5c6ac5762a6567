using System.Collections;
using UnityEngine;

/// <summary>
/// The popup for a character the player has just been given (a history book reward, a character
/// select ticket, a reselect): the reward popup (RewardItemUI) with the character's picture and name.
/// eventListener's methodName runs when it closes.
/// </summary>
public static class RewardCharacterUI
{
	/// <summary>option is the reward popup's option table; the character picture needs none of it.</summary>
	public static void Show(int characterId, string title, GameObject eventListener = null, string methodName = "", string desc = "", Hashtable option = null)
	{
		ShowCharacter(characterId, 0, title, eventListener, methodName, desc);
	}

	/// <summary>The character taken in exchange by a reselect ticket.</summary>
	public static void ShowCharacterReSelect(int characterId, string title, GameObject eventListener = null, string methodName = "")
	{
		ShowCharacter(characterId, 0, title, eventListener, methodName, string.Empty);
	}

	/// <summary>The character chosen with a select ticket of the reward kind, at its enchant level.</summary>
	public static void ShowCharacterSelect(REWARD_TYPE rewardType, int characterId, string title, int enchantLv)
	{
		ShowCharacter(characterId, enchantLv, title, null, string.Empty, Localization.Localize("REWARDNAME" + (int)rewardType));
	}

	private static void ShowCharacter(int characterId, int enchantLv, string title, GameObject eventListener, string methodName, string desc)
	{
		// Character pictures are keyed by id and share one alpha mask, e.g. "ui/character/2005.png".
		Texture iconTexture = AssetBundleLoader.Load<Texture>("ui/character/" + characterId + ".png");
		Texture alphaTexture = AssetBundleLoader.Load<Texture>("ui/character/alpha.png");
		string name = CharacterDataManager.GetCharacterName(characterId, enchantLv);
		RewardItemUI.Show(title, iconTexture, alphaTexture, name, eventListener, methodName, desc);
	}
}
