/*
 * Base class for the round banner: it writes a round number into its first label and plays an
 * optional bundle animation. It also declares empty virtual hooks for the PvP and guild intros,
 * which a subclass fills in. Callers reach the panel through the static instance, so the panel
 * must have woken before use.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/LevelRoundUIPanel")]
public class LevelRoundUIPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no check, so if several panels wake, the last one wins, and it stays null
    /// until one has.
    /// </summary>
    public static LevelRoundUIPanel instance;
    protected virtual void Awake()
    {
        instance = this;
    }

    public void Show(int round)
	{
		// GetComponentInChildren searches this object first and then its children, so the round
		// label must be the first one found.
		UILabel label = GetComponentInChildren<UILabel>();

		label.text = round.ToString();

		BundleAnimation subPrefab = GetComponent<BundleAnimation>();
		// Panels without a BundleAnimation just show the number.
		if (subPrefab != null)
		{
			subPrefab.Play();
		}
	}


	public virtual void Show(string _myProfile, string _myNick, string _myGuildName, string _enemyProfile, string _enemyNick, string _enemyGuildName, 
		int _myChar1, StrategyType _myStrategy1, int _myGrade1, int _myEnchantLv1,
		int _myChar2, StrategyType _myStrategy2, int _myGrade2, int _myEnchantLv2, 
		int _myChar3, StrategyType _myStrategy3, int _myGrade3, int _myEnchantLv3,
		int _enemyChar1, StrategyType _enemyStrategy1, int _enemyGrade1, int _enemyEnchantLv1, 
		int _enemyChar2, StrategyType _enemyStrategy2, int _enemyGrade2, int _enemyEnchantLv2,
		int _enemyChar3, StrategyType _enemyStrategy3, int _enemyGrade3, int _enemyEnchantLv3)
	{}

    public virtual void ShowForGuild(int allyGuildLevel, string allyGuildName, string allyName,
		int enemyGuildLevel, string enemyGuildName, string enemyNick,
		int allyChar1, StrategyType allyStrategy1, int allyGrade1, int allyEnchantLv1,
		int allyChar2, StrategyType allyStrategy2, int allyGrade2, int allyEnchantLv2,
		int allyChar3, StrategyType allyStrategy3, int allyGrade3, int allyEnchantLv3,
		int enemyChar1, StrategyType enemyStrategy1, int enemyGrade1, int enemyEnchantLv1,
		int enemyChar2, StrategyType enemyStrategy2, int enemyGrade2, int enemyEnchantLv2,
		int enemyChar3, StrategyType enemyStrategy3, int enemyGrade3, int enemyEnchantLv3)
        {}


	public virtual void ShowNewPvP(string _myProfile, string _myNick, string _myGuildName, string _enemyProfile, string _enemyNick, string _enemyGuildName)
	{
	}

    public virtual void OffTweener()
    {
    }
}
