using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's running timers (life and key charging, buffs, boosters, monthly items, raid and
/// guild cool times) and the time-to-text helpers. The timers are TimerData fields, so callers set
/// them up in place; the frame loop (Update) counts every one of them down.
/// The login reply sets the timers named in FriendManager.Login.
/// </summary>
public class TimerManager : MonoBehaviour
{
	private static TimerManager s_instance;

	public static TimerManager instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject holder = new GameObject(typeof(TimerManager).Name);
				DontDestroyOnLoad(holder);
				s_instance = holder.AddComponent<TimerManager>();
			}
			return s_instance;
		}
	}

	#region charging
	/// <summary>Until the next life (stage key) comes back.</summary>
	public TimerData lifeChargeData;
	/// <summary>Until the next underground temple key comes back.</summary>
	public TimerData basementChargeData;
	/// <summary>Until the next pvp life comes back.</summary>
	public TimerData pvpChargeData;
	#endregion

	#region buffs and boosters
	public TimerData atkBuffData;
	public TimerData defBuffData;
	public TimerData atkdefBuffData;
	public TimerData minaBuff;
	public TimerData freepass;
	public TimerData expBoosterData;
	public TimerData exp50_BoosterData;
	public TimerData petEvolveEventTimer;
	#endregion

	#region monthly items
	public TimerData monthlyShopItemTimerData;
	public TimerData monthlyMaterialTimerData;
	public TimerData monthlyMaterial28TimerData;
	public TimerData monthlyCristalTimerData1;
	public TimerData monthlyAdvBoostTimerData;
	public TimerData MonthlyPremium700Timer;
	public TimerData MonthlyMagical165Timer;
	public TimerData MonthlyAutoEnchantTimer;
	public TimerData FreeAutoEnchantTimer;
	#endregion

	#region others
	/// <summary>Until the user type (e.g. dormant) runs out.</summary>
	public TimerData UserTypeEndTimer;
	public TimerData next0AmData;
	public TimerData BossRaidTimer;
	public TimerData AWRaidTimer;
	/// <summary>Until the guild master may send the next guild push.</summary>
	public TimerData guildPushData;
	/// <summary>Seconds between two guild pushes.</summary>
	public long guildPush_cooltime;
	/// <summary>Costumes worn for a limited time, by costume id.</summary>
	public Dictionary<int, TimerData> timeLimitCostume;
	#endregion

	void Update()
	{
		lifeChargeData.Elapse();
		basementChargeData.Elapse();
		pvpChargeData.Elapse();
		atkBuffData.Elapse();
		defBuffData.Elapse();
		atkdefBuffData.Elapse();
		minaBuff.Elapse();
		freepass.Elapse();
		expBoosterData.Elapse();
		exp50_BoosterData.Elapse();
		petEvolveEventTimer.Elapse();
		monthlyShopItemTimerData.Elapse();
		monthlyMaterialTimerData.Elapse();
		monthlyMaterial28TimerData.Elapse();
		monthlyCristalTimerData1.Elapse();
		monthlyAdvBoostTimerData.Elapse();
		MonthlyPremium700Timer.Elapse();
		MonthlyMagical165Timer.Elapse();
		MonthlyAutoEnchantTimer.Elapse();
		FreeAutoEnchantTimer.Elapse();
		UserTypeEndTimer.Elapse();
		next0AmData.Elapse();
		BossRaidTimer.Elapse();
		AWRaidTimer.Elapse();
		guildPushData.Elapse();
	}

	/// <summary>The next life comes back at chargeTime (server seconds); now is the server's time.</summary>
	public void SetupLifeChargeTimer(long now, long chargeTime)
	{
		lifeChargeData.Setup(now, chargeTime);
	}

	public int UpdateLifeChargeTimer()
	{
		return lifeChargeData.UpdateTimer();
	}

	public int UpdateUndertempleChargeTimer()
	{
		return basementChargeData.UpdateTimer();
	}

	public int UpdatePVPChargeTimer()
	{
		return pvpChargeData.UpdateTimer();
	}

	public int UpdateMinaBuffTimer()
	{
		return minaBuff.UpdateTimer();
	}

	public int UpdateAtkBuffTimer()
	{
		return atkBuffData.UpdateTimer();
	}

	public int UpdateAtkDefBuffTimer()
	{
		return atkdefBuffData.UpdateTimer();
	}

	/// <summary>Brings the caller's timer up to date and returns its whole seconds left.</summary>
	public int UpdateTimerData(ref TimerData data)
	{
		return data.UpdateTimer();
	}

	/// <summary>True while the buff still runs, so the stage about to start gets it.</summary>
	public bool ApplyStageTimeBuff(TimerData buff)
	{
		return !buff.IsTimeEnd();
	}

	#region time and text

	/// <summary>A server time (seconds since 1970, UTC) as local time.</summary>
	public static DateTime GetLocalDate(long unixTime)
	{
		return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
	}

	public static string GetDateString(DateTime date, string format)
	{
		return date.ToString(format);
	}

	/// <summary>A server time as local "yyyy.MM.dd HH:mm".</summary>
	public static string GetLocalDateString(long unixTime)
	{
		return GetLocalDate(unixTime).ToString("yyyy.MM.dd HH:mm");
	}

	/// <summary>The local day of month, hour, minute and second of a server time.</summary>
	public static void GetTime(long unixTime, out int day, out int hour, out int minute, out int second)
	{
		DateTime local = GetLocalDate(unixTime);
		day = local.Day;
		hour = local.Hour;
		minute = local.Minute;
		second = local.Second;
	}

	private static void Split(float seconds, out int day, out int hour, out int minute, out int second)
	{
		int total = Mathf.Max(0, Mathf.CeilToInt(seconds));
		day = total / 86400;
		hour = total % 86400 / 3600;
		minute = total % 3600 / 60;
		second = total % 60;
	}

	/// <summary>"HH:MM:SS" (hours may pass 24).</summary>
	public static string GetTimeString(float seconds)
	{
		int day, hour, minute, second;
		Split(seconds, out day, out hour, out minute, out second);
		return string.Format("{0:00}:{1:00}:{2:00}", day * 24 + hour, minute, second);
	}

	/// <summary>"HH:MM", or "HH:MM:SS" with seconds (hours may pass 24).</summary>
	public static string GetHourMinuteTimeString(float seconds, bool withSeconds = false)
	{
		int day, hour, minute, second;
		Split(seconds, out day, out hour, out minute, out second);
		if (withSeconds)
		{
			return string.Format("{0:00}:{1:00}:{2:00}", day * 24 + hour, minute, second);
		}
		return string.Format("{0:00}:{1:00}", day * 24 + hour, minute);
	}

	/// <summary>"D일 H시간 M분", with " S초" when asked.</summary>
	public static string GetDayGourMinuteTimeString(float seconds, bool withSeconds = false)
	{
		int day, hour, minute, second;
		Split(seconds, out day, out hour, out minute, out second);
		StringBuilder text = new StringBuilder();
		text.Append(day).Append("일 ").Append(hour).Append("시간 ").Append(minute).Append("분");
		if (withSeconds)
		{
			text.Append(' ').Append(second).Append("초");
		}
		return text.ToString();
	}

	/// <summary>Every unit from the largest non-zero one down: "1일 2시간 3분 4초", "5분 0초".</summary>
	public static string GetKoreanTimeString(float seconds)
	{
		return KoreanUnits(seconds, 4);
	}

	/// <summary>The two largest units from the largest non-zero one: "1일 2시간", "3분 4초".</summary>
	public static string GetShortKoreanTimeString(float seconds)
	{
		return KoreanUnits(seconds, 2);
	}

	/// <summary>The largest non-zero unit only: "1일", "2시간", "3분", "4초".</summary>
	public static string GetVeryShortKoreanTimeString(float seconds)
	{
		return KoreanUnits(seconds, 1);
	}

	private static readonly string[] s_units = { "일", "시간", "분", "초" };

	private static string KoreanUnits(float seconds, int count)
	{
		int day, hour, minute, second;
		Split(seconds, out day, out hour, out minute, out second);
		int[] values = { day, hour, minute, second };

		int first = 0;
		while (first < 3 && values[first] == 0)
		{
			first++;
		}

		StringBuilder text = new StringBuilder();
		for (int i = first; i < values.Length && i < first + count; i++)
		{
			if (text.Length > 0)
			{
				text.Append(' ');
			}
			text.Append(values[i]).Append(s_units[i]);
		}
		return text.ToString();
	}

	#endregion
}
