/*
 * Applies pickup effects to the local player's AI: an immediate heal, a level-wide bomb handled by
 * LevelManager, or one of several timed buffs. Each buff method builds a fresh BuffData with a
 * fixed base duration and, where needed, fixed strength parameters. It then adds the player's
 * drop-box bonus time and hands the buff to the player's BuffManager. GetBonusBuffTime reads that
 * bonus from the pre-transformation AI while the player is transformed, and from the current AI
 * otherwise.
 */
using UnityEngine;

public static class DropBuffManager
{
	public static void Heal()
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();
		// Both effect signals fire immediately, with zero delay, before the HP is added.
		playerAi._aniCtrl.SendEffectSignal("bigHeal", 0.0f);
		playerAi._aniCtrl.SendEffectSignal("bigHeal_txt", 0.0f);
		playerAi.AddHP(30, false, true);
	}

	public static void HumanBomb()
	{
		LevelManager.instance.HumanBomb();
	}

	public static void BloodLust(GameObject gameObject)
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		BuffData buffData = new BuffData();
		buffData.type = BuffType.BloodLust;
		// Example: with dropbox_buff_increase_time at 2.5, BloodLust lasts 12.5 seconds.
		buffData.time = 10.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		buffData.SetCaster(gameObject);
		playerAi._buffManager.AddBuff(buffData);
	}

	public static void DoubleScore()
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		// DoubleScore is the only timed buff here that sets no caster.
		BuffData buffData = new BuffData();
		buffData.type = BuffType.DoubleScore;
		buffData.time = 30.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		playerAi._buffManager.AddBuff(buffData);
	}

	public static void Invincible(GameObject gameObject)
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		BuffData buffData = new BuffData();
		buffData.type = BuffType.Invincible_Box;
		buffData.time = 10.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		buffData.SetCaster(gameObject);
		// Both invincibility pickups use the same type and grade 2; they differ only in base
		// duration, 10 seconds here and 4 for the boss version.
		buffData.grade = 2;
		playerAi._buffManager.AddBuff(buffData);
	}

	public static void InvincibleForBoss(GameObject gameObject)
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		BuffData buffData = new BuffData();
		buffData.type = BuffType.Invincible_Box;
		buffData.time = 4.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		buffData.SetCaster(gameObject);
		buffData.grade = 2;
		playerAi._buffManager.AddBuff(buffData);
	}

	public static void MovingSpeedUp(GameObject gameObject)
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		BuffData buffData = new BuffData();
		buffData.type = BuffType.Buff_MoveSpeed;
		buffData.time = 5.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		// The strength goes in param1; how it is applied is up to the code that processes this
		// buff type.
		buffData.param1 = 0.15f;
		buffData.SetCaster(gameObject);
		playerAi._buffManager.AddBuff(buffData);
	}

	public static void CriticalRate(GameObject gameObject)
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		BuffData buffData = new BuffData();
		buffData.type = BuffType.Buff_Critical;
		buffData.time = 5.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		buffData.param1 = 0.20f;
		buffData.SetCaster(gameObject);
		playerAi._buffManager.AddBuff(buffData);
	}

	public static void AttackSpeed(GameObject gameObject)
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		BuffData buffData = new BuffData();
		buffData.type = BuffType.Buff_AtkSpeed;
		buffData.time = 5.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		buffData.param1 = 0.15f;
		buffData.SetCaster(gameObject);
		playerAi._buffManager.AddBuff(buffData);
	}

	public static void AttackPower(GameObject gameObject)
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		BuffData buffData = new BuffData();
		buffData.type = BuffType.Buff_Atk;
		buffData.time = 5.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		buffData.param1 = 0.10f;
		buffData.SetCaster(gameObject);
		playerAi._buffManager.AddBuff(buffData);
	}

	public static void AwakeBuff(GameObject gameObject)
	{
		AI playerAi = LevelManager.instance.GetMyPlayerAI();

		BuffData buffData = new BuffData();
		buffData.type = BuffType.Awake;
		buffData.time = 8.0f + DropBuffManager.GetBonusBuffTime(playerAi);
		// Awake is the only buff here that fills four parameters; their meaning is defined where
		// the Awake buff is processed.
		buffData.param1 = 0.5f;
		buffData.param2 = 0.6f;
		buffData.param3 = 0.4f;
		buffData.param4 = 1f;
		buffData.SetCaster(gameObject);
		playerAi._buffManager.AddBuff(buffData);
	}

	/// <summary>
	/// Returns 0 for a null AI, so callers get only the base duration.
	/// </summary>
	public static float GetBonusBuffTime(AI ai)
	{
		if (null != ai)
		{
			float buffTime = 0.0f;
			// When transformed but previousAI is null, the current status is used instead.
			if (true == ai.IsTransform && null != ai.previousAI)
			{
				buffTime = ai.previousAI.status.dropbox_buff_increase_time;
			}
			else
			{
				buffTime = ai.status.dropbox_buff_increase_time;
			}
			return buffTime;
		}

		return 0.0f;
	}
}
