using System;
using System.Collections.Generic;

namespace EventMenu
{
	/// <summary>
	/// The events the server runs now, from "geteventmenulist": an "event_list" array of objects
	/// (id, recommend, sub_recommend, sub_popup_yn, quick_link, img, key, flag, param, title,
	/// start_dt, end_dt; times in server seconds, against the reply's "now").
	/// </summary>
	public class EventMenuDataList
	{
		private static EventMenuDataList _instance;
		public static EventMenuDataList instance
		{
			get
			{
				if (_instance == null)
					_instance = new EventMenuDataList();
				return _instance;
			}
		}

		private readonly List<EventMenuData> _list = new List<EventMenuData>();
		private readonly List<Action> _waiting = new List<Action>();
		private bool _loaded;
		private bool _requesting;

		/// <summary>The open events that show under the Event menu.</summary>
		public int CountLimitEvent
		{
			get { return _list.FindAll(d => d.eventType == EVENT_RECOMMEND_TYPE.EVENT_LIMIT_EVENT && d.IsAvailableEventTime()).Count; }
		}

		public EventMenuData GetData(EventMenuHashCode key)
		{
			return _list.Find(d => d.eventKeyValue == key);
		}

		public List<EventMenuData> GetDataList(EVENT_RECOMMEND_TYPE type)
		{
			return _list.FindAll(d => d.eventType == type);
		}

		/// <summary>
		/// Asks the server for the list (again when force is set, or when it never came) and calls
		/// onComplete once it is in.
		/// </summary>
		public void RefreshData(Action onComplete = null, bool force = false)
		{
			if (_loaded && !force)
			{
				if (onComplete != null)
					onComplete();
				return;
			}
			if (onComplete != null)
				_waiting.Add(onComplete);
			if (_requesting)
				return;
			_requesting = true;
			WWWUtil.instance.Get("geteventmenulist?sid=" + FriendManager.instance.myData.sid, this, "OnSuccessRefresh", "OnFailRefresh");
		}

		// WWWUtil calls a receiver that is no GameObject with (packet, text, failed).
		private void OnSuccessRefresh(IJsonPacket packet, string text, bool failed)
		{
			_requesting = false;
			Parse(text);
			Action[] calls = _waiting.ToArray();
			_waiting.Clear();
			foreach (Action call in calls)
				call();
		}

		private void OnFailRefresh(IJsonPacket packet, string text, bool failed)
		{
			_requesting = false;
			_waiting.Clear();
		}

		public void Parse(string text)
		{
			_list.Clear();
			LitJson.JsonData root = LitJson.JsonMapper.ToObject(text);
			long now = root.ContainsKey("now") ? (long)root["now"] : 0;
			if (root.ContainsKey("event_list"))
			{
				LitJson.JsonData list = root["event_list"];
				for (int i = 0; i < list.Count; i++)
					_list.Add(Read(list[i], now));
			}
			_loaded = true;
		}

		private static EventMenuData Read(LitJson.JsonData item, long now)
		{
			EventMenuData data = new EventMenuData();
			data.id = Int(item, "id");
			data.recommend = Int(item, "recommend");
			data.sub_recommend = Int(item, "sub_recommend");
			data.sub_popup_yn = item.ContainsKey("sub_popup_yn") && (bool)item["sub_popup_yn"];
			data.quick_link = (QUICK_LINK_TYPE)Int(item, "quick_link");
			data.textureImageName = Text(item, "img");
			data.eventKeyValue = EventMenuKeyValues.Of(Text(item, "key") ?? string.Empty);
			data.eventFlag = Text(item, "flag");
			data.eventParam = Text(item, "param");
			data.eventTitle = Text(item, "title");
			data.startTimer.Setup(now, Long(item, "start_dt"));
			data.endTimer.Setup(now, Long(item, "end_dt"));
			return data;
		}

		private static int Int(LitJson.JsonData item, string key)
		{
			return item.ContainsKey(key) ? (int)item[key] : 0;
		}

		private static long Long(LitJson.JsonData item, string key)
		{
			if (!item.ContainsKey(key))
				return 0;
			LitJson.JsonData value = item[key];
			return value.IsLong ? (long)value : (int)value;
		}

		private static string Text(LitJson.JsonData item, string key)
		{
			return item.ContainsKey(key) ? (string)item[key] : null;
		}
	}
}
