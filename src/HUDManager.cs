using UnityEngine;

/// <summary>
/// The battle HUD. The adventure HUD shows the controlled character's portrait (player) with its
/// HP, level and awakening effect. HUDManager_pvp overrides the slot methods for both sides of a
/// match; here they have no slots to update.
/// </summary>
public class HUDManager : MonoBehaviour
{
	public static HUDManager instance;

	public PlayerImage player;

	protected virtual void Awake()
	{
		instance = this;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public virtual void Restart()
	{
		if (player != null)
			player.InitBuffIcon();
	}

	public virtual void UpdateHP(long hp, long maxhp)
	{
		if (player != null)
			player.UpdateHP(hp, maxhp);
	}

	public virtual void UpdateLevel(int level)
	{
		if (player != null)
			player.SetLevel(level);
	}

	/// <summary>Shows the controlled character; imageId is its skin or character id.</summary>
	public virtual void SetMyPlayerImage(int imageId, int enchantLv, long csn, bool isTransform)
	{
		if (player != null)
			player.SetPlayerImage(imageId, csn, string.Empty, enchantLv);
	}

	public virtual void HidePlayerImages(bool hide)
	{
		if (player != null)
			player.gameObject.SetActive(!hide);
	}

	public virtual void SetBeyondEffect(bool isOn, int index = 0)
	{
		if (player != null)
			player.SetBeyondState(isOn);
	}

	public virtual void ResetMyHUD() { }
	public virtual void ResetEnemyHUD() { }
	/// <summary>
	/// Shows the party's controlled character on the portrait, as HUDManager_pvp shows each of its
	/// slots (picture, level, strategy and enchant marks).
	/// </summary>
	public virtual void SetPlayerImages()
	{
		AI ai = LevelManager.instance.GetMyPlayerAI();
		if (ai != null)
			ShowCharacter(ai.csn);
	}

	public virtual void SetPlayerImagesForTower() { }
	public virtual void SetCharacterSkillIcon(int characterId, long csn, CharacterData character, bool isEnemy, int index) { }
	public virtual void UpdatePvPHP(int index, long hp, long maxhp) { }
	public virtual void UpdateEnemyHP(int index, long hp, long maxhp) { }
	public virtual void UpdatePvPCooltime(int index, int skillindex, float delta) { }
	public virtual void UpdateEnemyCooltime(int index, int skillindex, float delta) { }
	public virtual void PvPLockSkill(int index, int skillindex, bool bLock) { }
	public virtual void EnemyLockSkill(int index, int skillindex, bool bLock) { }
	public virtual void SetEnemyBeyondEffect(bool isOn, int index) { }
	public virtual void ResetPvpCooltime(int index) { }
	public virtual void ResetEnemyCooltime(int index) { }
	public virtual void SetPlayerBuffIcon(PassiveSkillData data, long csn, int skillIndex, int index, Transform parentTransfrom) { }
	public virtual void SetEnemyBuffIcon(PassiveSkillData data, long csn, int skillIndex, int index, Transform parentTransfrom) { }
	public virtual void InitPlayerBuffIcons() { }
	public virtual void InitEnemyBuffIcons() { }
	public virtual void SetAwChangePlayer(int nextIndex, int dieIndex) { }
	public virtual void SetAwPlayerReServe(int reserveIndex) { }
	/// <summary>The portrait turns to the party's index-th character (from 0), which the control passes to.</summary>
	public virtual void SetChangePlayerImg(int index)
	{
		ShowCharacter(LevelManager.instance.GetPlayerAIList()[index].csn);
	}

	public virtual void ResetGuildOccupySummonHUD(short index) { }
	public virtual void SummonChatacterCoolTime() { }

	void ShowCharacter(long csn)
	{
		CharacterData character = FriendManager.instance.GetMyCharacterData(csn);
		if (player == null || character == null)
			return;
		player.SetPlayerImage(character.skinIdx != 0 ? character.skinIdx : character.character, csn, character.skillChange, character.enchant_lv);
		player.SetLevel(character.level);
		player.SetStrategy(character.strategyType);
		player.SetEnchantLevel(character);
		player.SetDarkEnchantThumb(character.characterClass, character.grade, character.enchant_lv);
	}
}
