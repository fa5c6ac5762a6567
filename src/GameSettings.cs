using System.Collections.Generic;
using LitJson;

/// <summary>
/// Settings of the player's account that the server sends apart from the login (game settings
/// request): whether the break-limit menu is open, the newbie support offer, and the rewards of the
/// accumulated login days. Reply keys: "break_limit_enabled", "newbie_support_enabled",
/// "newbie_support_end_dt" (server seconds), "now", and "acc_login_reward_list", an array of
/// AccLoginRewardData objects (item_id, day_count, item_count, item_type).
/// </summary>
public class GameSettings
{
	private static GameSettings s_instance;

	public static GameSettings instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameSettings();
			}
			return s_instance;
		}
	}

	public bool IsEnableBreakLimit;
	public List<AccLoginRewardData> AccLoginRewardDataList = new List<AccLoginRewardData>();

	/// <summary>Asks for the settings; onSuccess gets the reply text (and hands it to SetGameSettings).</summary>
	public void SendGameSettings(WWWEventDelivery.WWWUtilEventDelegateFunc onSuccess, bool atLogin = false)
	{
		string query = "getgamesettings?sid=" + FriendManager.instance.myData.sid + (atLogin ? "&login=1" : string.Empty);
		WWWUtil.instance.Get(query, WWWEventDelivery.CreateObject(onSuccess, null));
	}

	/// <summary>Takes over the settings reply; at login the reward list is read afresh.</summary>
	public void SetGameSettings(string text, bool atLogin = false)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}

		MyData myData = FriendManager.instance.myData;
		long now = myData.now;
		long supportEnd = 0;
		bool hasSupportEnd = false;

		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (!JsonUtil.IsPropertyToken(reader))
			{
				continue;
			}
			if (JsonUtil.IsPropertyName(reader, "now"))
			{
				now = JsonUtil.GetValueLong(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "break_limit_enabled"))
			{
				IsEnableBreakLimit = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "newbie_support_enabled"))
			{
				myData.newbieSupportData.SupportEnable = JsonUtil.GetValueBoolean(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "newbie_support_end_dt"))
			{
				supportEnd = JsonUtil.GetValueLong(reader);
				hasSupportEnd = true;
			}
			else if (JsonUtil.IsPropertyName(reader, "acc_login_reward_list"))
			{
				if (atLogin || AccLoginRewardDataList.Count == 0)
				{
					AccLoginRewardDataList.Clear();
					JsonUtil.ParseArray<AccLoginRewardEntry>(ref reader, entry => AccLoginRewardDataList.Add(entry.ToData()));
				}
			}
		}
		reader.Close();

		if (hasSupportEnd)
		{
			myData.newbieSupportData.SupportTime.Setup(now, supportEnd);
		}
	}

	/// <summary>One row of the reward list as the reply sends it.</summary>
	private class AccLoginRewardEntry
	{
		[Monster.PropertyLong("item_id")] public long item_id;
		[Monster.PropertyInt("day_count")] public int day_count;
		[Monster.PropertyInt("item_count")] public int item_count;
		[Monster.PropertyInt("item_type")] public int item_type;

		public AccLoginRewardData ToData()
		{
			AccLoginRewardData data = new AccLoginRewardData();
			data.item_id = item_id;
			data.day_count = day_count;
			data.item_count = item_count;
			data.item_type = item_type;
			return data;
		}
	}
}
