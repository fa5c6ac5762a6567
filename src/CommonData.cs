using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// Game-wide settings that the server sends in the "common_data" object of the version reply
/// (TitleMain hands that object to ParseData): prices, shop item numbers, limits, stage numbers,
/// switches. Each key of the object sets the field of the same name (case ignored); a key of no
/// field is skipped. A few fields are not server settings but values the game shares while it runs
/// (continueCash, DieMobPos, ExchangeisinProgress, IsRecordAudioPermission).
/// </summary>
public static class CommonData
{
	#region switches
	public static bool ActiveBattleLog;
	public static bool IsChrismasEvent;
	public static bool IsIgnoreBackgroundPause;
	public static bool IsLoadAsyncAni;
	public static bool IsUseMovableCheck;
	public static bool Is_check_connected_status;
	public static bool UseBinaryObject;
	public static bool isCrackAutoReplayEnable;
	public static bool using_fusion_wishlist;
	#endregion

	#region state shared while the game runs
	/// <summary>Cash price of continuing a stage, from the game start reply.</summary>
	public static int continueCash;
	/// <summary>Where the last monster died, for placing the next regen point.</summary>
	public static Vector3 DieMobPos;
	public static bool ExchangeisinProgress;
	public static bool IsRecordAudioPermission;

	/// <summary>The clear reward notices (SharedData.clearRewardNoticeType), as the result screens name them.</summary>
	public static class ClearReward
	{
		public const ClearRewardNoticeType None = ClearRewardNoticeType.None;
	}
	#endregion

	#region guild battle field
	public static int BattleFieldBehaviorAI;
	public static int BattleFieldBehaviorUser;
	public static int BattleFieldBehaviorChargePoint;
	public static int BattleFieldBehaviorChargeTime;
	public static float BattleFieldHpChargeRate;
	public static int BattleFieldHpChargeTime;
	public static int GuildBattleFieldMaxInviteCnt;
	#endregion

	#region prices and costs
	public static int BeyondAdventurePrice;
	public static int BeyondGuardianPrice;
	public static int BeyondImmortalPrice;
	public static int BeyondImmortalSubPrice;
	public static int changeGuildNameCost;
	public static int chargeTempleKeyPrice;
	public static int CostChangeMixEvent;
	public static int costRetryMix;
	public static int CostUnlockOrbSlot;
	public static int CrackDungeonDefaultCost;
	public static int CrackNormalDungeonDefaultCost;
	public static int eventRPSPrice;
	public static int EquipEnchantLuckyChamBonus;
	public static int HighLevelGold;
	public static int MaxGoldAmount;
	#endregion

	#region shop item numbers
	public static int AutoEnchantCharSN;
	public static int CrackBlessItemSN;
	public static int DailyBuyFeatherSn;
	public static int DailyBuyPackageSn;
	public static int EventDiceItemSN;
	public static int MonthlyAdvBoostItemDiscountSN;
	public static int MonthlyAdvBoostItemSN;
	public static int SpecialBaseGachaSN;
	public static int SpecialFreeGachaSN;
	#endregion

	#region characters excluded from fusion, by class
	public static int BorderLineFusionableExceptionChar;
	public static int DestructionFusionableExceptionChar;
	public static int NatureFusionableExceptionChar;
	public static int OrientalFusionableExceptionChar;
	#endregion

	#region stages and missions
	public static int ChrismasEventStageIndex;
	public static int SummerEventStageIndex;
	public static int FirstDespairStageIndex;
	public static int FirstDungeonStageIndex;
	public static int LastDungeonNormalStageIndex;
	public static int LastQuestIndex;
	public static int OrdealBonus_stage;
	public static int StageindexByDailyProductPopup;
	public static int UndertempleStageIndex;
	public static int UndertempleHardStageIndex;
	public static int MonthlyMagicalMissionID_MIN;
	public static int MonthlyMagicalMissionID_MAX;
	public static int WeeklyCountMissionID;
	#endregion

	#region events
	public static int ChristmasDungeonCoinValue;
	public static int ChristmasDungeonNormalCoinValue;
	public static int ChristmasDungeonHardCoinValue;
	public static int ChristmasDungeonLimitCoin;
	public static int EventLikabilityGiftNormalReward;
	public static int EventLikabilityGiftSpceialReward;
	public static int EventLikabilityMissionReward;
	public static int EventLikabilityRewardMax;
	#endregion

	#region limits and cool times (seconds)
	public static int dormantUserCooltime;
	public static int friendBattleCooltime;
	public static int sendvalentineMsgCooltime;
	public static int guildBoardCharsMax;
	public static int guildBoardContentMax;
	public static int guildBoardReplyMax;
	public static int guildBoardTitleMax;
	public static int guildIntroCharsMax;
	public static int guildJoinInviteMax;
	public static int guildJoinRequestMax;
	public static int nameGuildMin;
	public static int nameGuildMax;
	public static int defaultGuildRaidTotalChargeCount;
	public static int defaultGuildRaidUseChargeCount;
	public static int LimitBossRaidPauseCount;
	public static int LimitBossRaidSleepTime;
	public static int MessageReadAllCount;
	public static int NpcIndex;
	public static int OrientalChangeModelGap;
	public static int RemainTransactionCheckCount;
	public static int VerifyTransactionCheckCount;
	#endregion

	#region tables by level (index = level)
	public static int[] MaxGuildMemberByGuildLevel = new int[0];
	public static int[] NeedPointToLevelUpGuild = new int[0];
	public static int[] RandomLevelUpCash = new int[0];
	#endregion

	private static int ByLevel(int[] table, int level)
	{
		if (table == null || table.Length == 0)
		{
			return 0;
		}
		// Levels past the table's end use its last entry.
		return table[Mathf.Clamp(level, 0, table.Length - 1)];
	}

	public static int GetMaxGuildMemberByGuildLevel(int level)
	{
		return ByLevel(MaxGuildMemberByGuildLevel, level);
	}

	public static int GetNeedPointToLevelUpGuild(int level)
	{
		return ByLevel(NeedPointToLevelUpGuild, level);
	}

	public static int GetRandomLevelUpCash(int level)
	{
		return ByLevel(RandomLevelUpCash, level);
	}

	/// <summary>
	/// Reads the common_data object, from its property name or its opening brace, up to its closing
	/// brace.
	/// </summary>
	public static void ParseData(JsonReader reader)
	{
		if (reader.Token != JsonToken.ObjectStart)
		{
			reader.Read();
		}
		if (reader.Token != JsonToken.ObjectStart)
		{
			return;
		}

		while (reader.Read() && reader.Token != JsonToken.ObjectEnd)
		{
			if (reader.Token != JsonToken.PropertyName)
			{
				continue;
			}

			FieldInfo field = typeof(CommonData).GetField((string)reader.Value,
				BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
			reader.Read();
			if (field == null || !SetField(field, reader))
			{
				Skip(reader);
			}
		}
	}

	/// <summary>Sets the field from the value under the reader; false when the value does not fit the field.</summary>
	private static bool SetField(FieldInfo field, JsonReader reader)
	{
		Type type = field.FieldType;
		if (type == typeof(int[]))
		{
			if (reader.Token != JsonToken.ArrayStart)
			{
				return false;
			}
			field.SetValue(null, JsonUtil.GetValueIntArray(reader).ToArray());
			return true;
		}
		if (reader.Token == JsonToken.ArrayStart || reader.Token == JsonToken.ObjectStart)
		{
			return false;
		}

		if (type == typeof(int))
		{
			field.SetValue(null, JsonUtil.GetValueInt(reader));
		}
		else if (type == typeof(float))
		{
			field.SetValue(null, JsonUtil.GetValueFloat(reader));
		}
		else if (type == typeof(bool))
		{
			field.SetValue(null, JsonUtil.GetValueBoolean(reader));
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>Steps over the value under the reader, nested arrays and objects included.</summary>
	private static void Skip(JsonReader reader)
	{
		if (reader.Token != JsonToken.ArrayStart && reader.Token != JsonToken.ObjectStart)
		{
			return;
		}
		int depth = 1;
		while (depth > 0 && reader.Read())
		{
			if (reader.Token == JsonToken.ArrayStart || reader.Token == JsonToken.ObjectStart)
			{
				depth++;
			}
			else if (reader.Token == JsonToken.ArrayEnd || reader.Token == JsonToken.ObjectEnd)
			{
				depth--;
			}
		}
	}
}
