using LitJson;

/// <summary>
/// Common part of the reward sub data classes: the extra data of one reward arrives as a JSON
/// object in text (a drop's sub_data), and each of its properties fills the public field of the
/// same name (JsonParser).
/// </summary>
public abstract class RewardSubDataBase<T> : JsonParser<T>, IRewardSubData where T : RewardSubDataBase<T>
{
	public void Parse(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		JsonReader reader = new JsonReader(text);
		while (reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader))
			{
				base.Parse((T)this, reader);
			}
		}
		reader.Close();
	}
}
