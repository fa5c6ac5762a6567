/*
 * Plain data holder for a saved-game preview: two IDs, two nicknames, last login time, region,
 * channel and type. Clone uses the copy constructor, which copies all eight fields.
 */
using UnityEngine;
using LitJson;

namespace GameDataSelectUI
{
	public class PreviewGameData
	{
		public string PID;
		public string CID;
		public string nickNameServ1;
		public string nickNameServ2;
		public long lastLoginTime;

		public string region;
		public int channel;
		public int type;

		#region LifeCycle
		public PreviewGameData()
		{
		}

		public PreviewGameData(PreviewGameData data)
		{
			PID = data.PID;
			CID = data.CID;
			nickNameServ1 = data.nickNameServ1;
			nickNameServ2 = data.nickNameServ2;
			lastLoginTime = data.lastLoginTime;
			region = data.region;
			channel = data.channel;
			type = data.type;			
		}
		#endregion

		#region publilc
		public bool IsExistGameData()
		{
			// A lastLoginTime of 0 means no game data, which is also the state Clear leaves.
			return lastLoginTime == 0 ? false : true;
		}

		public void Clear()
		{			
			PID = string.Empty;
			CID = string.Empty;
			nickNameServ1 = string.Empty;
			nickNameServ2 = string.Empty;
			lastLoginTime = 0;
			region = string.Empty;
			channel = 0;
			type = 0;
		}

		public PreviewGameData Clone()
		{
			return new PreviewGameData(this);
		}

		public override string ToString()
		{
			// Writes seven of the fields as one JSON object with keys PID, CID, nick1, nick2,
			// time, region and channel; type is not included.
			JsonWriter writer = new JsonWriter();
			writer.WriteObjectStart();

			writer.WritePropertyName("PID");
			writer.Write(PID);

			writer.WritePropertyName("CID");
			writer.Write(CID);

			writer.WritePropertyName("nick1");
			writer.Write(nickNameServ1);

			writer.WritePropertyName("nick2");
			writer.Write(nickNameServ2);

			writer.WritePropertyName("time");
			writer.Write(lastLoginTime);

			writer.WritePropertyName("region");
			writer.Write(region);

			writer.WritePropertyName("channel");
			writer.Write(channel);

			writer.WriteObjectEnd();
			return writer.ToString();
		}

		#endregion
	}
}
