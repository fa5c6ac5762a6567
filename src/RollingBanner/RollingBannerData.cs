/*
 * Holds the rolling-banner records fetched from the server, in a singleton created on first
 * access. CheckHash sends a GET request "getrollingbannermaster?store=<store name>" only when the
 * given hash differs from the stored one. The success handler streams through the JSON response.
 * It stores the new hash and rebuilds the record list from the "rollingbanner_master" array,
 * setting every timer against the server time read from that same response. Consumers get a copy
 * of the list as an array through GetBannerInfo. A failed request changes nothing.
 */
using System.Collections.Generic;

namespace RollingBanner
{
	/// <summary>
	/// One banner record: start and end timers, image file name, quick-link target, and the
	/// ordering keys recommend and sn. ParseArrayData never sets isUnlimitTime, so parsed records
	/// keep false.
	/// </summary>
	public class BannerData
	{
		public long sn = 0;
		public int recommend = 0;
		public TimerData startTimer = new TimerData();
		public TimerData endTimer = new TimerData();
        public bool isUnlimitTime = false;
        public string imgFileName = string.Empty;
		public QUICK_LINK_TYPE quickLinkType;
		public string linkParam = string.Empty;
	}

	public class RollingBannerData
	{
		/// <summary>
		/// Starts at 0, so CheckHash(0) returns without a request until a different hash has been
		/// stored.
		/// </summary>
		private int _dataHash = 0;
		private List<BannerData> _listBannerInfo = new List<BannerData>();

		#region Singleton
		private RollingBannerData() { }

		private static RollingBannerData _instance = null;
		public static RollingBannerData instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new RollingBannerData();
				}
				return _instance;
			}
		}
		#endregion

		#region Master
		public void CheckHash(int hash)
		{
			// A matching hash means the cached list is current, so no request is sent.
			if (_dataHash == hash)
				return;

			SendGetRollingBannerMaster();
		}
		#endregion

		public BannerData[] GetBannerInfo()
		{
			return _listBannerInfo.ToArray();
		}

		#region Rolling Banner Master
		private void SendGetRollingBannerMaster()
		{
			System.Text.StringBuilder getString = new System.Text.StringBuilder();
			getString.Append("getrollingbannermaster?store=").Append(PlatformPlugins.instance.GetStoreName());

			WWWEventDelivery eventDelivery = WWWEventDelivery.CreateObject();
			eventDelivery.onSuccessEventFunc = onSuccessGetRollingBannerMaster;
			eventDelivery.onFailedEventFunc = onFailedGetRollingBannerMaster;
			WWWUtil.instance.Get(getString.ToString(), eventDelivery);
		}
		private void onSuccessGetRollingBannerMaster(string data)
		{
			// The server's current time from this response is the common reference point for every
			// start and end timer that follows.
			long now = CommonUtil.ParseNowTime(data);

			{
				LitJson.JsonReader reader = new LitJson.JsonReader(data);
				// Only the hash and the master array are handled; all other tokens are skipped.
				while (reader.Read())
				{
					if (JsonUtil.IsPropertyName(reader, "rollingbanner_hashcode"))
					{
						_dataHash = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "rollingbanner_master"))
					{
						ParseArrayData(reader, now);
					}
				}
			}
		}

		/// <summary>
		/// Walks the array token by token. The array start clears the list, so an empty array
		/// empties it. Each object start creates a record, and each object end adds it to the list.
		/// Properties fill fields of the current record, and the first array end stops the walk.
		/// </summary>
		private void ParseArrayData(LitJson.JsonReader reader, long now)
		{
			BannerData oneData = null;

			while (reader.Read())
			{
				if (JsonUtil.IsArrayStartToken(reader))
				{
					_listBannerInfo.Clear();
				}
				else if (JsonUtil.IsArrayEndToken(reader))
				{
					break;
				}
				else if (JsonUtil.IsObjectStartToken(reader))
				{
					oneData = new BannerData();
				}
				else if (JsonUtil.IsObjectEndToken(reader))
				{
					_listBannerInfo.Add(oneData);
				}
				else if (JsonUtil.IsPropertyToken(reader))
				{
					if (JsonUtil.IsPropertyName(reader, "start_dt"))
					{
						long startTime = JsonUtil.GetValueLong(reader);
						// Both timers use the same now, so their remaining times are measured from
						// one instant.
						oneData.startTimer.Setup(now, startTime);
					}
					else if (JsonUtil.IsPropertyName(reader, "image_name"))
					{
						oneData.imgFileName = JsonUtil.GetValue(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "end_dt"))
					{
						long endTime = JsonUtil.GetValueLong(reader);
						oneData.endTimer.Setup(now, endTime);
					}
					else if (JsonUtil.IsPropertyName(reader, "quick_link"))
					{
						// The integer is cast straight to the enum, so values without a named
						// member pass through unchanged.
						oneData.quickLinkType = (QUICK_LINK_TYPE)JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "link_param"))
					{
						oneData.linkParam = JsonUtil.GetValue(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "recommend"))
					{
						oneData.recommend = JsonUtil.GetValueInt(reader);
					}
					else if (JsonUtil.IsPropertyName(reader, "sn"))
					{
						oneData.sn = JsonUtil.GetValueLong(reader);
					}
				}
			}
		}

		/// <summary>
		/// On failure the previous list and hash stay as they were.
		/// </summary>
		private void onFailedGetRollingBannerMaster(string reason)
		{
		}
		#endregion

		#region Sort
		/// <summary>
		/// Orders ascending by recommend, then by sn, in the same way as the controller's
		/// SortByRecommend.
		/// </summary>
		private static int SortByRecommand(BannerData l_value, BannerData r_value)
		{
			if (l_value.recommend < r_value.recommend)
			{
				return -1;
			}
			else if (l_value.recommend > r_value.recommend)
			{
				return 1;
			}

			if (l_value.sn < r_value.sn)
			{
				return -1;
			}
			else if (l_value.sn > r_value.sn)
			{
				return 1;
			}

			return 0;
		}
		#endregion
	}
}
