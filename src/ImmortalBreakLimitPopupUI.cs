using UnityEngine;

/// <summary>
/// Shown when an immortal character's limit break reaches one of the levels that unlock more of
/// it (enchanting, the skill upgrade, the leader skill): the character's name and, of the three
/// notices the popup holds, the one of the level reached.
/// </summary>
public class ImmortalBreakLimitPopupUI : AbstractPopupUI<ImmortalBreakLimitPopupUI>, IEscapeListener
{
	public UILabel nameLabel_;
	public GameObject enchantUnlock_;
	public GameObject skillUpgradeUnlock_;
	public GameObject leaderSkillUnlock_;

	void OnEnable() { LobbySceneBase.AddEscapeUI(this); }
	void OnDisable() { LobbySceneBase.RemoveEscapeUI(this); }

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>The listener's method is called once the popup closes.</summary>
	public void OnShow(CharacterData data, GameObject eventListener, string methodName)
	{
		OnShow(eventListener, methodName);

		nameLabel_.text = data.name;
		enchantUnlock_.SetActive(data.maxLevel == CommonConst.IMMORTAL_CHARACTER_ENCHANT_UNLOCK);
		skillUpgradeUnlock_.SetActive(data.maxLevel == CommonConst.IMMORTAL_CHARACTER_SKILLUPGRADE_UNLOCK);
		leaderSkillUnlock_.SetActive(data.maxLevel == CommonConst.IMMORTAL_CHARACTER_LEADERSKILL_UNLOCK);
	}
}
