/*
 * Keeps the client's server configuration in static fields, filled from JSON text through LitJson.
 * SetServerData reads the top-level settings and passes the "server_list" array to ParseRouteData.
 * ParseRouteData commits only the route object whose "type" equals route, so route must be set
 * before parsing. ParseServerList and ParseChatServerList fill the per-server records and chat
 * entries from nested arrays. SetGameServer then picks one server by id, and most accessors read
 * from that selection. A separate chat login hash is stored by OnLoginHash along with its arrival
 * time, which drives the validity and 60-second renewal checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Monster;

public static class ServerInfo
{
	[System.Serializable]
	public class GameServerInfo
	{
		public int id = 0;
		public string name = string.Empty;
		public string url = string.Empty;
		public List<sChatServerInfo> chat_server_list = null;
		public List<sChatServerInfo> guild_chat_server_list = null;
		public string pvp_notice = string.Empty;
		public string pvp_server_ip = string.Empty;
		public int pvp_server_port = 0;
		public string nm_log_url = string.Empty;
		public string raid_server_ip = string.Empty;
		public int raid_server_port = 0;
		public bool qa_bundle = false;
		/// <summary>
		/// Stays 3 when a server entry has no "event_webview_location" key.
		/// </summary>
		public int event_webview_location = 3;
	}
	
	static string _hash = null;
	static string _hash_timestamp = null;
	/// <summary>
	/// Holds the realtimeSinceStartup value of the last OnLoginHash call, and 0 before any call.
	/// </summary>
	static float _hash_refresh_time = 0.0f;
	static string _route = string.Empty;
	static string _chat_server_ip = string.Empty;
	static int _chat_server_port = 0;
	static string _guild_chat_server_ip = string.Empty;
	static int _guild_chat_server_port = 0;
	static string _pushServerURL = string.Empty;
	
	public static string review_url = string.Empty;
	public static string intro_youtube_videoId = string.Empty;
	static bool _pvp_newbie_notice = false;
	public static bool pvp_newbie_notice { get { return _pvp_newbie_notice; } set { _pvp_newbie_notice = value; } }

	static bool _encode = true;
	public static bool encode { get { return _encode; } }
	public static string pushServerURL { get {return _pushServerURL;} }
	static bool _hash_login = true;
	public static bool hash_login { get { return _hash_login; } }
	public static string hash { get { return _hash; } }
	public static string hash_timestamp { get { return _hash_timestamp; } }
	public static string route { get { return _route; } set { _route = value; } }
	/// <summary>
	/// Only url and nm_log_url handle a missing selection. The other server accessors dereference
	/// _selectedGameServer directly, so they need SetGameServer to have found a match.
	/// </summary>
	public static string url { get { return _selectedGameServer == null ? string.Empty : _selectedGameServer.url; } }
	/// <summary>
	/// Joins the two parts as "ip:port", the same shape that ParseServerList splits.
	/// </summary>
	public static string pvp_server { get { return _selectedGameServer.pvp_server_ip + ":" + _selectedGameServer.pvp_server_port; } }
	public static string pvp_notice { get { return _selectedGameServer.pvp_notice; } }
	public static string pvp_server_ip { get { return _selectedGameServer.pvp_server_ip; } }
	public static int pvp_server_port { get { return _selectedGameServer.pvp_server_port; } }
	public static string nm_log_url { get { return _selectedGameServer == null ? string.Empty : _selectedGameServer.nm_log_url; } }
	public static string raid_server_ip { get { return _selectedGameServer.raid_server_ip; } }
	public static int raid_server_port { get { return _selectedGameServer.raid_server_port; } }
	public static string server_name { get { return _selectedGameServer.name; } }
	public static int event_webview_location { get { return _selectedGameServer.event_webview_location; } }
	public static bool qa_bundle { get { return _selectedGameServer.qa_bundle; } }
	
	public static void SendUpdatePVPInfo(GameObject listener, string methodName)
	{
		// Sends an empty string as the argument; DontRequireReceiver means no error if nothing on
		// the object handles methodName.
		listener.SendMessage(methodName, string.Empty, SendMessageOptions.DontRequireReceiver);	
	}
	
	public static void SetServerData(string data)
	{
		// Cleared first so a path from an earlier response does not carry over. The top-level
		// "bundle" key or any server's "bundle_url" can set it again, and whichever is read last
		// wins.
		PatchSystem.PatchDownloadManager.CustomBundlePath = string.Empty;
		LitJson.JsonReader reader = new LitJson.JsonReader(data);
		while(reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader) == false)
				continue;
			
			if(JsonUtil.IsPropertyName(reader, "review_url" ))
				review_url = JsonUtil.GetValue(reader);
			else if( JsonUtil.IsPropertyName(reader, "youtube_id" ))
				intro_youtube_videoId = JsonUtil.GetValue(reader);
			else if( JsonUtil.IsPropertyName(reader, "bundle" ))
				PatchSystem.PatchDownloadManager.CustomBundlePath = JsonUtil.GetValue(reader);
			else if(JsonUtil.IsPropertyName(reader, "server_list"))
				ParseRouteData(reader);
		}
		reader.Close();
	}

	static void ParseRouteData(LitJson.JsonReader reader)
	{
		string type = string.Empty;
		bool hash_login = false;
		List<GameServerInfo> ret = null;
		// After a matching route has been committed, "detail" arrays in later route objects are
		// not parsed.
		bool serverListParsed = false;
		string push_url = string.Empty;
	
		// ParseServerList consumes the nested "detail" arrays, so the first array end seen here
		// closes the route list.
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))				
			{
			}
			else if (JsonUtil.IsArrayEndToken(reader))			
			{
				break;
			}
			else if (JsonUtil.IsObjectStartToken(reader))			
			{
				// Each route object starts with a fresh flag and list, so data from a non-matching
				// route is discarded.
				hash_login = false;
				ret = new List<GameServerInfo>(5);
			}
			else if (JsonUtil.IsObjectEndToken(reader))			
			{
				// The route match is checked at the object end, so "type" may come after "detail"
				// inside an object.
				if( type == route )
				{
					_hash_login = hash_login;
					_pushServerURL = push_url;
					_game_server_list = ret;
					serverListParsed = true;
				}
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "type"))
					type = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "hash_login"))
					hash_login = JsonUtil.GetValueBoolean(reader);
				else if (JsonUtil.IsPropertyName(reader, "push") )
					push_url = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "voice_talk"))
				{
					VoiceTalk.VoiceTalkConfig.Parse(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "detail") && !serverListParsed)
					ParseServerList(reader, ref ret);
			}
		}
	}
	
	/// <summary>
	/// serverList is never null here, because ParseRouteData creates it at each route object start.
	/// </summary>
	static void ParseServerList(LitJson.JsonReader reader, ref List<GameServerInfo> serverList)
	{
		GameServerInfo info = null;
	
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))				
			{
			}
			else if (JsonUtil.IsArrayEndToken(reader))			
			{
				break;
			}
			else if (JsonUtil.IsObjectStartToken(reader))			
			{
				info = new GameServerInfo();
			}
			else if (JsonUtil.IsObjectEndToken(reader))			
			{
				// A record is added only when its object closes, after all of its properties have
				// been read.
				serverList.Add(info);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "id"))
					info.id = JsonUtil.GetValueInt(reader);
				else if( JsonUtil.IsPropertyName(reader, "name") )
					info.name = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "url"))
					info.url = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "chat"))
					ParseChatServerList(reader, ref info);
				else if (JsonUtil.IsPropertyName(reader, "pvp_notice"))
				{
					info.pvp_notice = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "pvp"))
				{
					string serverInfo = JsonUtil.GetValue(reader);
					// The value is split on ':', so "host:7000" gives ip "host" and port 7000.
					string[] splitResult = serverInfo.Split(':');
					info.pvp_server_ip = splitResult[0];
					info.pvp_server_port = int.Parse(splitResult[1]);
				}
				else if (JsonUtil.IsPropertyName(reader, "log"))
					info.nm_log_url = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "raid"))
					info.raid_server_ip = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "raid_port"))
					info.raid_server_port = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "qa_bundle"))
					info.qa_bundle = JsonUtil.GetValueBoolean(reader);
				else if (JsonUtil.IsPropertyName(reader, "bundle_url"))
					PatchSystem.PatchDownloadManager.CustomBundlePath = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "event_webview_location"))
					info.event_webview_location = JsonUtil.GetValueInt(reader);
			}
		}
	}

	static void ParseChatServerList(LitJson.JsonReader reader, ref GameServerInfo serverInfo)
	{
		sChatServerInfo chatInfo = new sChatServerInfo();
		while (reader.Read())
		{
			if (JsonUtil.IsArrayStartToken(reader))				
			{
				// Both lists are replaced whenever a chat array starts, so a later "chat" key
				// overwrites an earlier one.
				serverInfo.chat_server_list = new List<sChatServerInfo>(10);
				serverInfo.guild_chat_server_list = new List<sChatServerInfo>(10);
			}
			else if (JsonUtil.IsArrayEndToken(reader))			
			{
				break;
			}
			else if (JsonUtil.IsObjectStartToken(reader))			
			{
				chatInfo = new sChatServerInfo();
			}
			else if (JsonUtil.IsObjectEndToken(reader))			
			{
				// An stype of 0 goes to general chat and 1 goes to guild chat; entries with any
				// other stype are dropped.
				if(chatInfo.type == 0)
					serverInfo.chat_server_list.Add(chatInfo);
				else if(chatInfo.type == 1)
					serverInfo.guild_chat_server_list.Add(chatInfo);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if( JsonUtil.IsPropertyName(reader, "stype") )
					chatInfo.type = JsonUtil.GetValueInt(reader);
				else if( JsonUtil.IsPropertyName(reader, "min_ch") )
					chatInfo.min_channel = JsonUtil.GetValueInt(reader);
				else if( JsonUtil.IsPropertyName(reader, "max_ch") )
					chatInfo.max_channel = JsonUtil.GetValueInt(reader);
				else if( JsonUtil.IsPropertyName(reader, "ip") )
					chatInfo.server_ip = JsonUtil.GetValue(reader);
				else if( JsonUtil.IsPropertyName(reader, "port") )
					chatInfo.server_port = JsonUtil.GetValueInt(reader);
			}
		}
	}
	
	static List<GameServerInfo> _game_server_list = null;
	/// <summary>
	/// Needs the server list to have been parsed. Array order follows the order of entries in the
	/// JSON.
	/// </summary>
	public static int[] GetGameServerIDArray()
	{
		int[] ids = new int[_game_server_list.Count];
		for (int i=0; i<_game_server_list.Count; ++i)
			ids[i] = _game_server_list[i].id;
		return ids;
	}
	
	public static string[] GetGameServerNameArray()
	{
		string[] names = new string[_game_server_list.Count];
		for (int i=0; i<_game_server_list.Count; ++i)
			names[i] = _game_server_list[i].name;
		return names;
	}
	
	public static string[] GetGameServerURLArray()
	{
		string[] urls = new string[_game_server_list.Count];
		for (int i=0; i<_game_server_list.Count; ++i)
			urls[i] = _game_server_list[i].url;
		return urls;
	}
	
	static GameServerInfo _selectedGameServer = null;
	public static void SetGameServer(int serverID)
	{
		// List.Find returns null when no id matches, which leaves no server selected.
		GameServerInfo info = _game_server_list.Find( delegate(GameServerInfo data) { return (data.id == serverID); });
		_selectedGameServer = info;
	}
	
	public static sChatServerInfo GetChatServerByIndex(int index)
	{
		if(_selectedGameServer.chat_server_list.Count > 0)
            return _selectedGameServer.chat_server_list[index % _selectedGameServer.chat_server_list.Count];

        // When no chat servers are listed, falls back to the static ip and port with channels 1 to
        // 1000.
        return new sChatServerInfo { min_channel = 1, max_channel = 1000, server_ip = _chat_server_ip, server_port = _chat_server_port};
	}
	
	public static sChatServerInfo GetChatServerByChannel(int channel)
	{
		foreach(var info in _selectedGameServer.chat_server_list)
		{
			// Returns the first entry whose inclusive range contains the channel, so where ranges
			// overlap the earliest entry wins.
			if(info.min_channel <= channel && info.max_channel >= channel)
				return info;
		}
		
        return new sChatServerInfo { min_channel = 1, max_channel = 1000, server_ip = _chat_server_ip, server_port = _chat_server_port };
	}
	
	

    public static sChatServerInfo GetGuildChatServer(int gid)
    {
        // With 2 guild servers, gid 7 maps to entry 1. A gid of 0 or below always gets the
        // fallback.
        if( gid > 0 && _selectedGameServer.guild_chat_server_list.Count > 0 )
        {
            return _selectedGameServer.guild_chat_server_list[gid % _selectedGameServer.guild_chat_server_list.Count];
        }
        return new sChatServerInfo { server_ip = _guild_chat_server_ip, server_port = _guild_chat_server_port };
    }

    public static int GetMinChatServerIdx()
    {
        // Starting at 1000 caps the result at 1000. An empty list returns 0 instead.
        int min = 1000;
        if (_selectedGameServer.chat_server_list.Count > 0)
        {
            foreach (var info in _selectedGameServer.chat_server_list)
            {
                min = Mathf.Min(min, info.min_channel);
            }
            return min;
        }
        
        return 0;
    }

    public static int GetMaxChatServerIdx()
    {
        // An empty list returns 400, not the starting value of 0.
        int max = 0;
        if (_selectedGameServer.chat_server_list.Count > 0)
        {
            foreach (var info in _selectedGameServer.chat_server_list)
            {
                max = Mathf.Max(max, info.max_channel);
            }
            return max;
        }

        return 400;
    }

	

	public static void InvalidateLoginHash()
	{
		_hash = null;
		_hash_timestamp = null;
	}
	public static bool IsLoginHashValid()
	{
		// Both the key and the timestamp must be non-empty.
		return (!string.IsNullOrEmpty(hash) && !string.IsNullOrEmpty(hash_timestamp));
	}
	public static void OnLoginHash(string text)
	{
		// The time is recorded before parsing, so it updates even if the text has neither key.
		_hash_refresh_time = Time.realtimeSinceStartup;
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read())
		{
			if (JsonUtil.IsPropertyToken(reader) == false)
				continue;
			
			if (JsonUtil.IsPropertyName(reader, "chat_login_key"))
				_hash = JsonUtil.GetValue(reader);
			else if (JsonUtil.IsPropertyName(reader, "chat_login_timestamp"))
				_hash_timestamp = JsonUtil.GetValue(reader);
		}
		reader.Close();
	}
	public static bool IsLoginHashRenewable()
	{
		// Becomes true 60 real-time seconds after the last OnLoginHash. Before any call the
		// reference time is 0, so it becomes true 60 seconds after startup.
		return ((Time.realtimeSinceStartup - _hash_refresh_time) >= 60f);
	}

}
