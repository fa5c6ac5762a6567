using System.Collections.Generic;

/// <summary>
/// Table of the server's error answers (text/data/netErrorData.txt, a JSON array of
/// {"error", "text", "level", "destination"}): the localisation key of the message to show and what
/// to do once it is confirmed. NetBase looks an answer up by its raw text.
/// </summary>
public class NetErrorData : Monster.GenericData<NetErrorData>
{
	public enum LEVEL
	{
		/// <summary>Not shown in release builds.</summary>
		IGNORE = 0,
		NORMAL = 1,
		FATAL = 2,
	}

	public enum DESTINATION
	{
		/// <summary>Only closes the popup.</summary>
		NONE = 0,
		/// <summary>Back to the title.</summary>
		RESTART = 1,
		/// <summary>Back to the lobby main screen.</summary>
		LOBBY = 2,
	}

	public class NetError
	{
		public string error = string.Empty;
		public string text = string.Empty;
		public LEVEL level = LEVEL.NORMAL;
		public DESTINATION destination = DESTINATION.NONE;

		public LEVEL levelType { get { return level; } }
	}

	private Dictionary<string, NetError> mDataDic = new Dictionary<string, NetError>();

	protected override string mDataFileName
	{
		get { return "text/data/netErrorData.txt"; }
	}

	protected override bool ParseData(string data)
	{
		mDataDic.Clear();
		List<NetError> list = LitJson.JsonMapper.ToObject<List<NetError>>(data);
		if (list == null || list.Count == 0)
		{
			Debug.LogError("NetErrorData: empty table");
			return false;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			if (!string.IsNullOrEmpty(list[i].error))
			{
				mDataDic[list[i].error] = list[i];
			}
		}
		return true;
	}

	protected override void Destroy()
	{
		mDataDic.Clear();
		base.Destroy();
	}

	/// <summary>The entry of an error answer, or null when the table has none.</summary>
	public NetError GetNetErrorData(string error)
	{
		NetError result;
		if (error != null && mDataDic.TryGetValue(error.Trim(), out result))
		{
			return result;
		}
		return null;
	}
}
