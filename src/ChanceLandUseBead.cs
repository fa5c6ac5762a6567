using System.Collections.Generic;

/// <summary>
/// What the chance-land marbles cost (text/data/chanceLandUseBead.txt, a JSON array of
/// {"type": CHANCELAND_MARBLE_USE, "count": the use's number, "bead": its cost}): the n-th revival
/// or recovery costs the bead of the row with count n, and a use past the last row costs as much as
/// the last row.
/// </summary>
public class ChanceLandUseBead : Monster.GenericData<ChanceLandUseBead>
{
	public class UseBead
	{
		public int type;
		public int count;
		public int bead;
	}

	private List<UseBead> mDataList = new List<UseBead>();

	protected override string mDataFileName
	{
		get { return "text/data/chanceLandUseBead.txt"; }
	}

	protected override bool ParseData(string data)
	{
		mDataList = LitJson.JsonMapper.ToObject<List<UseBead>>(data);
		if (mDataList == null || mDataList.Count == 0)
		{
			mDataList = new List<UseBead>();
			Debug.LogError("ChanceLandUseBead: empty table");
			return false;
		}
		mDataList.Sort((a, b) => a.count.CompareTo(b.count));
		return true;
	}

	/// <summary>usedCount: how many revivals were made already.</summary>
	public int GetNeedRevivalBead(int usedCount)
	{
		return GetNeedBead(CHANCELAND_MARBLE_USE.REVIVAL, usedCount);
	}

	public int GetNeedRecoverBead(int usedCount)
	{
		return GetNeedBead(CHANCELAND_MARBLE_USE.RECOVER, usedCount);
	}

	public int GetNeedBlessBead()
	{
		return GetNeedBead(CHANCELAND_MARBLE_USE.BLESS, 0);
	}

	private int GetNeedBead(CHANCELAND_MARBLE_USE use, int usedCount)
	{
		UseBead found = null;
		foreach (UseBead row in mDataList)
		{
			if (row.type != (int)use)
				continue;
			found = row;
			if (row.count > usedCount)
				break;
		}
		return found == null ? 0 : found.bead;
	}
}
