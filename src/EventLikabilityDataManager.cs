/*
 * Holds the likability event's text and reward data and parses it from JSON. The speech, answer
 * and question types each parse one property at a time from a LitJson reader and return true when
 * they used it, with subclasses trying their own keys before the base. EventLikabilityRewardData
 * reads a rank range and a reward list. EventLikabilityDataManager builds all tables on first
 * access and answers lookups by type, level, id or rank.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class EventLikabilitySpeechData
{
	public int id = 0;
	public int face;
	public string text;

	/// <summary>
	/// Sets face to -1, which SetReaction treats as leaving the face unchanged; without Clear the
	/// field stays 0.
	/// </summary>
	public virtual void Clear()
	{
		id = 0;
		face = -1;
		text = string.Empty;
	}

    /// <summary>
    /// Returns true when the current property was face or text and its value was read; other
    /// properties are left to the caller.
    /// </summary>
    public virtual bool Parse(JsonReader reader)
    {
        if (JsonUtil.IsPropertyToken(reader))
        {
            if (JsonUtil.IsPropertyName(reader, "face"))
			{
				face = JsonUtil.GetValueInt(reader);
				return true;
			}
            if (JsonUtil.IsPropertyName(reader, "text"))
			{
				text = JsonUtil.GetValue(reader);
				return true;
			}
		}

		return false;
	}
}

//----------------------------------------------------------------
public class EventLikabilityAnswerData : EventLikabilitySpeechData
{
    public string answer;
    public int value = 0;

    public override void Clear()
    {
        base.Clear();

        answer = string.Empty;
        value = 0;
    }

    /// <summary>
    /// Answer keys are tried first, then face and text through the base.
    /// </summary>
    public override bool Parse(JsonReader reader)
    {
        if (JsonUtil.IsPropertyToken(reader))
        {
            if (JsonUtil.IsPropertyName(reader, "answer"))
            {
                answer = JsonUtil.GetValue(reader);
                return true;
            }
            if (JsonUtil.IsPropertyName(reader, "value"))
            {
                value = JsonUtil.GetValueInt(reader);
                return true;
            }
            if (base.Parse(reader))
                return true;
		}

		return false;
	}
}

//----------------------------------------------------------------
public class EventLikabilityQuestionData : EventLikabilitySpeechData
{
	public EventLikabilityAnswerData[] answers;

    public override void Clear()
    {
        base.Clear();

        answers = null;
    }

    public override bool Parse(JsonReader reader)
	{
		if (JsonUtil.IsPropertyToken(reader))
		{
            if (JsonUtil.IsPropertyName(reader, "answers"))
            {
                // Each object's properties go to a fresh answer whose id is set at ObjectEnd to
                // its position, so the first answer is 0 and the second 1. A null value ends the
                // read with an empty array.
                List<EventLikabilityAnswerData> answerList = new List<EventLikabilityAnswerData>(2);
                EventLikabilityAnswerData data = null;

                while (reader.Read())
                {
                    if (JsonUtil.IsValueNull(reader))
                        break;
                    if (JsonUtil.IsArrayEndToken(reader))
                        break;

                    if (JsonUtil.IsObjectStartToken(reader))
                    {
                        data = new EventLikabilityAnswerData();
                    }
                    else if (JsonUtil.IsObjectEndToken(reader))
                    {
                        data.id = answerList.Count;
                        answerList.Add(data);
                    }
                    else if (JsonUtil.IsPropertyToken(reader))
                    {
                        data.Parse(reader);
                    }
                }
                answers = answerList.ToArray();
				return true;
			}
            if (base.Parse(reader))
				return true;
		}

		return false;
	}
}

//----------------------------------------------------------------
public class EventLikabilityRewardData
{
	public enum TYPE
	{
		NONE = 0,
		RANK = 1,
		PERCENT = 2,
	}

    /// <summary>
    /// Compares the enum values directly and hashes to their int value.
    /// </summary>
    public class TypeComparer : IEqualityComparer<TYPE>
    {
        public bool Equals(TYPE lhs, TYPE rhs)
        {
            return lhs == rhs;
        }

        public int GetHashCode(TYPE obj)
        {
            return (int)obj;
        }
    }

	public TYPE type = TYPE.NONE;
	/// <summary>
	/// Inclusive bounds of the tier, in ranks or percent depending on type.
	/// </summary>
	public int min = 0;
	public int max = 0;
	public List<RewardData> rewards = new List<RewardData>();

	//----------------------------------------------------------------
	public bool Parse(JsonReader reader)
	{
		if (JsonUtil.IsPropertyToken(reader))
		{
			if (JsonUtil.IsPropertyName(reader, "type"))
			{
				type = (TYPE)JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "rank"))
			{
				// Split on '~': "1~10" gives min 1 and max 10, and a single "5" gives 5 for both.
				// A part that fails to parse sets its bound to 0.
				string[] values = JsonUtil.GetValue(reader).Split('~');
				if (null != values && 0 < values.Length)
				{
					int.TryParse(values[0], out min);
					int.TryParse(values[values.Length-1], out max);
				}
				return true;
			}
			else if (JsonUtil.IsPropertyName(reader, "rewards"))
			{
				// Replaces any earlier list. Each entry is added at its ObjectEnd, and since the
				// fields are not reset, a key an entry omits keeps the previous entry's value.
				rewards.Clear();

				int rewardType = 0;
				int rewardValue = 0;
				int rewardQty = 0;
				string rewardSubData = string.Empty;

				while (reader.Read())
				{
					if (JsonUtil.IsValueNull(reader))
						break;
					if (JsonUtil.IsArrayEndToken(reader))
						break;

					if (JsonUtil.IsObjectStartToken(reader))
					{
					}
					else if (JsonUtil.IsObjectEndToken(reader))
					{
						rewards.Add(new RewardData(rewardType, rewardValue, rewardQty, CommonUtil.GetRewardSubDataWithType(rewardType, rewardSubData)));
					}
					else if (JsonUtil.IsPropertyToken(reader))
					{
						if (JsonUtil.IsPropertyName(reader, "type"))
						{
							rewardType = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "value"))
						{
							rewardValue = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "qty"))
						{
							rewardQty = JsonUtil.GetValueInt(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "sub_data"))
						{
							rewardSubData = JsonUtil.GetValue(reader);
						}
					}
				}

				return true;
			}
		}

		return false;
	}
}

//----------------------------------------------------------------
/// <summary>
/// The likability event's texts and rewards, from text/data/eventLikability.txt: a JSON object
/// with "speech" (rows of type (SPEECH_TYPE), level, id, face, text), "question" (rows of id, face,
/// text, answers) and "reward" (rows of type, rank, rewards).
/// </summary>
public class EventLikabilityDataManager
{
	public enum SPEECH_TYPE
	{
		NORMAL = 1,
		GIFT1 = 2,
		GIFT2 = 3,
		MISSION_REQUEST = 4,
		MISSION_REWARD = 5,
	}

	/// <summary>
	/// One speech with the type, level and id used for lookups.
	/// </summary>
	private class SpeechRow
	{
		public SPEECH_TYPE type;
		public int level;
		public int id;
		public EventLikabilitySpeechData data;
	}

	private static EventLikabilityDataManager _instance;
	/// <summary>
	/// Created and loaded on first access; if the asset is missing, the tables stay empty and
	/// lookups return null or empty results.
	/// </summary>
	public static EventLikabilityDataManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EventLikabilityDataManager();
				_instance.Load();
			}
			return _instance;
		}
	}

	private readonly List<SpeechRow> m_speeches = new List<SpeechRow>();
	/// <summary>
	/// Keyed by id; a later row with the same id replaces the earlier one.
	/// </summary>
	private readonly Dictionary<int, EventLikabilityQuestionData> m_questions = new Dictionary<int, EventLikabilityQuestionData>();
	/// <summary>
	/// Reward tiers in file order; lookups return the first match.
	/// </summary>
	private readonly List<EventLikabilityRewardData> m_rewards = new List<EventLikabilityRewardData>();

	private void Load()
	{
		TextAsset asset = AssetBundleLoader.Load<TextAsset>("text/data/eventLikability.txt");
		if (asset == null)
			return;
		LitJson.JsonData table = JsonMapper.ToObject(asset.text);
		if (table.ContainsKey("speech"))
		{
			foreach (LitJson.JsonData row in table["speech"])
			{
				SpeechRow speech = new SpeechRow();
				speech.type = (SPEECH_TYPE)Int(row, "type");
				speech.level = Int(row, "level");
				speech.id = Int(row, "id");
				speech.data = new EventLikabilitySpeechData();
				// face and text come from Fill; the id is copied from the row.
				Fill(row, speech.data.Parse);
				speech.data.id = speech.id;
				m_speeches.Add(speech);
			}
		}
		if (table.ContainsKey("question"))
		{
			foreach (LitJson.JsonData row in table["question"])
			{
				EventLikabilityQuestionData question = new EventLikabilityQuestionData();
				Fill(row, question.Parse);
				// Set after Fill, since Parse does not read the id.
				question.id = Int(row, "id");
				m_questions[question.id] = question;
			}
		}
		if (table.ContainsKey("reward"))
		{
			foreach (LitJson.JsonData row in table["reward"])
			{
				EventLikabilityRewardData reward = new EventLikabilityRewardData();
				Fill(row, reward.Parse);
				m_rewards.Add(reward);
			}
		}
	}

	/// <summary>
	/// 0 when the key is missing or not an integer, so a string "3" also gives 0.
	/// </summary>
	private static int Int(LitJson.JsonData row, string key)
	{
		return row.ContainsKey(key) && row[key].IsInt ? (int)row[key] : 0;
	}

	/// <summary>Hands each property of the row to parse.</summary>
	private static void Fill(LitJson.JsonData row, System.Func<JsonReader, bool> parse)
	{
		// Serializes the row back to JSON and reads it token by token; parse moves the reader past
		// any value it reads, and values of properties it ignores are passed over on the next
		// loop.
		JsonReader reader = new JsonReader(row.ToJson());
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
				parse(reader);
		}
	}

	/// <summary>A speech of the type for the level, chosen at random; null when there is none.</summary>
	public EventLikabilitySpeechData GetRandomSpeechData(SPEECH_TYPE type, int level)
	{
		List<SpeechRow> rows = m_speeches.FindAll(row => row.type == type && row.level == level);
		if (rows.Count == 0)
			return null;
		// With int bounds the maximum is excluded, so any index from 0 to Count-1 can be picked.
		return rows[UnityEngine.Random.Range(0, rows.Count)].data;
	}

	/// <summary>The speech of the type with the id (for missions, the mission's id).</summary>
	public EventLikabilitySpeechData GetSpeechData(SPEECH_TYPE type, int id)
	{
		SpeechRow found = m_speeches.Find(row => row.type == type && row.id == id);
		return found == null ? null : found.data;
	}

	public EventLikabilityQuestionData GetQuestionDatas(int id)
	{
		EventLikabilityQuestionData data;
		// null for an unknown id.
		return m_questions.TryGetValue(id, out data) ? data : null;
	}

	public List<EventLikabilityRewardData> GetRewardDatas(EventLikabilityRewardData.TYPE type)
	{
		// A new list on each call, in file order.
		return m_rewards.FindAll(reward => reward.type == type);
	}

	/// <summary>The rank tier that holds rank, else the percent tier that holds percent; null for
	/// neither.</summary>
	public EventLikabilityRewardData GetRewardData(int rank, int percent)
	{
		// Bounds are inclusive and rank tiers come first: with rank tiers 1~10 and 11~50, rank 15
		// gets the second; rank 300 falls through to a percent tier such as 0~10 when percent is
		// 7.
		EventLikabilityRewardData found = m_rewards.Find(reward => reward.type == EventLikabilityRewardData.TYPE.RANK && reward.min <= rank && rank <= reward.max);
		if (found == null)
			found = m_rewards.Find(reward => reward.type == EventLikabilityRewardData.TYPE.PERCENT && reward.min <= percent && percent <= reward.max);
		return found;
	}

	public RewardData[] GetRewards(int rank, int percent)
	{
		EventLikabilityRewardData data = GetRewardData(rank, percent);
		// A copy of the tier's rewards, or null when no tier matches.
		return data == null ? null : data.rewards.ToArray();
	}
}
