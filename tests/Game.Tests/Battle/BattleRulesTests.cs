using System.Collections.Generic;
using Xunit;

namespace Battle;

// The rules a battle rests on, on the characters of a running stage (710101: the team's leader,
// atk 120 def 60, against level 1 monsters, atk 60 def 20), held still (control off) while a rule is
// tried.
public class BattleRulesTests
{
	static AI player, mob;

	static void Stage()
	{
		if (GameHost.Scene == "sceneBase" && player != null && player.gameObject.activeInHierarchy && !player.IsDead() && mob != null && !mob.IsDead())
			return;
		GameHost.ToLobby();
		SharedData.stageIndex = 710101;
		LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
		GameHost.Click("ReadyMain/startButton");
		GameHost.RunUntil(() => GameHost.Scene == "sceneBase" && LevelManager.instance != null && LevelManager.instance.isControlEnabled()
			&& LevelManager.instance.GetMonsterAIList().Count == 2 && LevelManager.instance.GetMonsterAIList().TrueForAll(m => m._buffManager != null));
		LevelManager.instance.SetControlEnabled(false);
		player = LevelManager.instance.GetMyPlayerAI();
		mob = LevelManager.instance.GetMonsterAIList()[0];
	}

	// atk * multiplier * 100 / (100 + def), floored, at least 1; a critical adds the hitter's
	// critical damage (half when it has none); a negative multiplier is a flat amount; a hit with
	// no multiplier does nothing.
	[Theory]
	[InlineData(true, 1f, false, 100)]
	[InlineData(true, 1f, true, 150)]
	[InlineData(false, 1f, false, 37)]
	[InlineData(true, -250f, false, 250)]
	[InlineData(true, 0f, false, 0)]
	[InlineData(true, 0.001f, false, 1)]
	public void HitDamageFollowsAttackAndDefence(bool playerHits, float multiplier, bool critical, long damage)
	{
		Stage();
		AI hitter = playerHits ? player : mob, target = playerHits ? mob : player;
		HitData hit = new HitData { damageMul = multiplier, isCritical = critical, atkType = AtkType.None };
		Assert.Equal(damage, target.CalcHitDamage(hit, hitter));
	}

	// An attack buff raises the attack the damage uses by its rate (param 1), a debuff lowers it;
	// both run out after their time.
	[Theory]
	[InlineData(BuffType.Buff_Atk, 0.5f, 180)]
	[InlineData(BuffType.Debuff_Atk, 0.25f, 90)]
	public void AttackBuffChangesAttackUntilItsTimeIsOut(BuffType type, float rate, int attack)
	{
		Stage();
		Assert.Equal(120, player.status.atk);
		player._buffManager.AddBuff(new BuffData { type = type, time = 1f, param1 = rate });
		Assert.Equal(attack, player.status.atk);
		GameHost.RunUntil(() => !player._buffManager.IsExist(type), 5);
		Assert.Equal(120, player.status.atk);
		Assert.Empty(GameHost.exceptions);
	}

	// A used skill with an icon waits out its cooldown (coolTime times the character's cooltime
	// rate); a reduction takes a share of what remains, a share of the whole cooldown and some
	// seconds, and leaves no less than nothing.
	[Theory]
	[InlineData(0.2f, 0.1f, 1f, 20f)]
	[InlineData(0f, 0f, 5f, 25f)]
	[InlineData(0f, 1f, 0f, 0f)]
	public void UsedSkillWaitsOutItsReducedCooldown(float shareOfRemaining, float shareOfCooldown, float seconds, float remaining)
	{
		Stage();
		SkillManager skills = player._skillManager;
		SkillData attack = skills.SkillList[0];
		float coolTime = attack.coolTime;
		UnityEngine.Texture icon = attack.skillIcon;
		attack.coolTime = 30f;
		attack.skillIcon = new UnityEngine.Texture2D(1, 1);
		try
		{
			Assert.True(skills.IsUseable(0));
			Assert.True(skills.UseSkill(0));
			Assert.False(skills.IsUseable(0));
			Assert.Equal(30f * player.cooltimeRate, skills.GetSkillCoolTime(0), 3);
			skills.ReduceCooltime(new[] { 0 }, shareOfRemaining, shareOfCooldown, seconds);
			Assert.Equal(remaining, skills.GetSkillCoolTime(0), 3);
		}
		finally
		{
			attack.coolTime = coolTime;
			attack.skillIcon = icon;
			CooltimeManager.instance.GetMySkillCooltime(player.csn).Clear();
		}
	}

	// A skill that turns while it moves walks each of its move segments once, at that segment's
	// speed: 6 a second over its first 3 frames, then 3 a second over its listed segment (frames 3
	// to 15), 1.8 in all (up to 2.1 when each wait ends a frame late, as game time grows), while a
	// 90 degree turn runs over its first 6 frames; sharing one segment counter with the turn, the
	// moves went about 4. The fight runs (control on) for the moves, for 28 frames, within the 30 of
	// the skill's animation.
	[Fact]
	public void SkillThatTurnsWalksEachMoveSegmentOnce()
	{
		Stage();
		SkillManager skills = player._skillManager;
		SkillData attack = skills.SkillList[0];
		OptionableSkillMoveData second = (OptionableSkillMoveData)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(OptionableSkillMoveData));
		second.moveSpeed = 3f;
		second.moveStartFrame = 3;
		second.moveEndFrame = 15;
		attack.moveSpeed = 6f;
		attack.moveEndFrame = 3;
		attack.moveInfoList.Add(second);
		attack.rotateType = SkillRotateType.RotateAngleValue;
		attack.rotateAngle = 90f;
		attack.rotateEndFrame = 6;
		float path = 0f;
		try
		{
			Assert.True(skills.UseSkill(0));
			LevelManager.instance.SetControlEnabled(true);
			for (int frame = 0; frame < 28; ++frame)
			{
				UnityEngine.Vector3 at = player.transform.position;
				GameHost.Frames(1);
				path += UnityEngine.Vector3.Distance(at, player.transform.position);
			}
		}
		finally
		{
			LevelManager.instance.SetControlEnabled(false);
			attack.moveSpeed = 0f;
			attack.moveEndFrame = 0;
			attack.moveInfoList.Clear();
			attack.rotateType = SkillRotateType.None;
			attack.rotateAngle = 0f;
			attack.rotateEndFrame = 0;
		}
		Assert.InRange(path, 1.45f, 2.15f);
		Assert.Empty(GameHost.exceptions);
	}

	// Two passives with a hit effect that fire in the same frame each leave their effect (keyed by
	// the time it spawned).
	[Fact]
	public void PassivesFiringInOneFrameEachLeaveTheirHitEffect()
	{
		Stage();
		SkillManager skills = player._skillManager;
		int first = skills.PassiveSkillList.Count, had = skills.hitEffList.Count;
		for (int i = 0; i < 2; ++i)
			skills.PassiveSkillList.Add(new PassiveSkillData { normalHit = new HitData(), criticalHit = new HitData(), buffData = new BuffData2(), buffData2 = new BuffData2(),
				hitPrefab = new UnityEngine.GameObject("passiveHit") });
		try
		{
			skills.ActivatePassiveSkill(first, mob);
			skills.ActivatePassiveSkill(first + 1, mob);
			Assert.Equal(had + 2, skills.hitEffList.Count);
		}
		finally
		{
			skills.PassiveSkillList.RemoveRange(first, 2);
		}
	}

	// A heal over time applied again while it runs heals once a tick (10% of the max HP here), not
	// once for each time it was applied.
	[Fact]
	public void HealAppliedAgainHealsOnceATick()
	{
		Stage();
		long max = player.status.maxhp, tenth = max / 10;
		try
		{
			player.UpdateHP(tenth);
			for (int i = 0; i < 2; ++i)
				player._buffManager.AddBuff(new BuffData { type = BuffType.Heal, time = 5f, tick = 1f, param1 = 10f, isPassiveBuff = true });
			long healed = player.status.hp;
			Assert.Equal(3 * tenth, healed);
			GameHost.RunUntil(() => player.status.hp != healed, 5);
			GameHost.Frames(5);
			Assert.Equal(4 * tenth, player.status.hp);
		}
		finally
		{
			player._buffManager.RemoveBuff(BuffType.Heal);
			player.UpdateHP(max);
		}
	}

	// A character that enters the hit state while a fight is recorded leaves a hit in the record
	// (not a dodge), and a hit is told apart from a move by its first byte.
	[Fact]
	public void HitStateIsRecordedAsAHit()
	{
		Stage();
		byte[] hit, dodge, move, record;
		try
		{
			SharedData.recordMode = RecordMode.Record;
			PvPLogRecorder.Begin();
			PvPLogRecorder.Hit(1f, mob.pvpIndex);
			hit = Record();
			PvPLogRecorder.Begin();
			PvPLogRecorder.Dodge(1f, mob.pvpIndex);
			dodge = Record();
			PvPLogRecorder.Begin();
			PvPLogRecorder.Move(1f, mob.pvpIndex, UnityEngine.Vector3.one);
			move = Record();
			PvPLogRecorder.Begin();
			mob.GotoHitState();
			record = Record();
		}
		finally
		{
			PvPLogRecorder.End();
			SharedData.recordMode = RecordMode.Normal;
		}
		Assert.NotEqual(move[0], hit[0]);
		Assert.NotEqual(dodge[0], hit[0]);
		Assert.NotEmpty(record);
		Assert.Equal(hit[0], record[0]);
	}

	// The recorded events, as GetLogData zips them.
	internal static byte[] Record()
	{
		using var zip = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(new System.IO.MemoryStream(PvPLogRecorder.GetLogData()));
		zip.GetNextEntry();
		using var events = new System.IO.MemoryStream();
		zip.CopyTo(events);
		return events.ToArray();
	}
}
