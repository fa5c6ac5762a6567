/*
 * Loads reward tables for game modes and serves them filtered by mode. A singleton, created on
 * first use, reads two JSON text assets with LitJson's token reader: tab rewards go into
 * GamesRewardData and per-grade full rewards go into GamesFullTypeRewardData. Guild battle rewards
 * arrive later, through ParseGuildBattleRewardData, from a reader the caller supplies.
 * GamesRewardData packs mode, league and category into its numeric id, and GetDatas merges file
 * and guild battle entries using those derived values. Reward items are kept in parallel arrays of
 * type, item id, quantity and sub data, which GetRewardDataWithIndex turns into RewardData one
 * slot at a time.
 */
using System.Collections.Generic;
using LitJson;

public class GamesRewardData
{
	/// <summary>
	/// Encodes mode, league tab and category as decimal digits, which the three properties below
	/// read back.
	/// </summary>
	public int							id;
	/// <summary>
	/// type, itemId, qty and subData are parallel arrays indexed by reward slot.
	/// </summary>
	public int[]						type;
	public int[]						qty;
	/// <summary>
	/// itemId and subData start with two slots. The parsers grow them when more rewards are read.
	/// </summary>
	public int[] 						itemId	= new int[2];
	public string[]						subData	= new string[] {string.Empty, string.Empty};
	public string						desc;
	public string						extra;

	public DetailRewardData[]			detail;

	public SCENE_GAMES_MODE mode
	{
		// The digits above 100000, minus one: id 210020 gives mode value 1.
		get { return (SCENE_GAMES_MODE)((id / 100000) - 1); }
	}

	public int leagueTab
	{
		// The ten-thousands digit: id 210020 gives league tab 1.
		get { return (id % 100000) / 10000; }
	}

	public int category
	{
		get
		{
			// Low four digits: under 50 is category 1, 50 to 99 is category 0, and from 100 on it
			// is the hundreds part. So 210020 is category 1, 210070 is category 0 and 210250 is
			// category 2.
			int subID = (id % 100000) % 10000;
			if (50 > subID)
				return 1;
			else if (100 > subID)
				return 0;
			else
				return subID / 100;	// 다른 경우는 personal arena toggle button index
		}
	}

	public class DetailRewardData
	{
		public REWARD_TYPE 					m_type;
		public int							m_id;
		public int							m_qty;
	}

	/// <summary>
	/// Gets the reward data.
	/// </summary>
	/// <returns>The reward data.</returns>
	/// <param name="index">Index.</param>
	public RewardData GetRewardDataWithIndex(int index)
	{
		// Returns null unless type, itemId and qty all reach the index. After ParseRewardData
		// reads a single item, type has length 1 while itemId keeps its 2 slots, so index 1 gives
		// null.
		if (null != type && type.Length > index
		     && null != itemId && itemId.Length > index
		     && null != qty && qty.Length > index)
		{
			// An index past the subData slots uses empty sub data.
			string sub = (null != subData && subData.Length > index) ? subData[index] : string.Empty;
			IRewardSubData rewardSubData = CommonUtil.GetRewardSubDataWithType(type[index], sub);
			RewardData	data = new RewardData(type[index], itemId[index], qty[index], rewardSubData);
			return data;
		}
		else
		{
			return null;
		}
	}
}

public class GamesFullTypeRewardData
{
	public SCENE_GAMES_MODE			mode;
	/// <summary>
	/// GamesReward compares this with its league tab to find the player's own rewards.
	/// </summary>
	public int						grade;		// 등급

	/// <summary>
	/// Weekly items from reward_week, without entries whose type is NONE.
	/// </summary>
	public List<RewardData>			rewardList;
	public	RewardData				rewardFirst;	

	public string					desc_macthCount = string.Empty;
	public string					desc_upgrade	= string.Empty;
	public string					desc_downgrade	= string.Empty;
	public string					desc			= string.Empty;

	/// <summary>
	/// Null when the list is missing or the index is past its end.
	/// </summary>
	public RewardData GetRewardDataWithIndex(int index)
	{
		if (null != rewardList && rewardList.Count > index )
		{
			return rewardList[index];
		}
		else
		{
			return null;
		}
	}
}


	
public class GamesRewardDataManager : IDataManager
{
	private List<GamesRewardData>			m_datas				= new List<GamesRewardData>();
	private List<GamesRewardData>			m_datasGuildBattle	= new List<GamesRewardData>();

	private List<GamesFullTypeRewardData>	m_datasFull			= new List<GamesFullTypeRewardData>();

	/// <summary>
	/// Both files are read once, when the singleton is created.
	/// </summary>
	private GamesRewardDataManager()
	{
		LoadData();
		LoadFullData();
	}

	static private GamesRewardDataManager m_instance = null;
	static public GamesRewardDataManager instance
	{
		get
		{
			// GetDatas and GetFullDatas go through this property, so their first call creates the
			// manager and loads both files.
			if (m_instance == null)
			{
				m_instance = new GamesRewardDataManager();
				DataManagerHelper.Instance.Add(m_instance);
			}

			return m_instance;
		}
	}
	
	public void Destructor()
	{
		m_datas.Clear();
		// Dropping the instance makes the next access build a new manager and read both files
		// again; guild battle entries then stay empty until they are parsed again.
		m_instance = null;
	}

	private void LoadData()
	{
		var text = AssetBundleLoader.Load<UnityEngine.TextAsset>("text/data/gamesReward.txt");
		JsonReader reader = new JsonReader(text.text);

		GamesRewardData data = null;
		// A flat token walk: each ObjectStart begins a record and each ObjectEnd stores it, so any
		// nested objects must be consumed by their own branch, as the detail loop below does.
		while (reader.Read())
		{
			if ("ObjectStart" == reader.Token.ToString())
			{
				data = new GamesRewardData();
			}
			else if ("ObjectEnd" == reader.Token.ToString())
			{
				m_datas.Add(data);
			}
			else if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "id"))
				{
					data.id = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "description"))
				{
					data.desc = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "item_type"))
				{
					// Array fields arrive as comma-separated strings.
					data.type = CommonUtil.ParseStrToIntArray(",", JsonUtil.GetValue(reader));
				}
				else if (JsonUtil.IsPropertyName(reader, "qty"))
				{
					data.qty = CommonUtil.ParseStrToIntArray(",", JsonUtil.GetValue(reader));
				}
				else if (JsonUtil.IsPropertyName(reader, "item_id"))
				{
					data.itemId = CommonUtil.ParseStrToIntArray(",", JsonUtil.GetValue(reader));
				}
				else if (JsonUtil.IsPropertyName(reader, "sub_data"))
				{
					string strValue = JsonUtil.GetValue(reader);
					string[] arrValue = strValue.Split(new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);
					if (null != arrValue)
					{
						// subData grows when there are more parts than slots; when there are fewer
						// parts, the remaining slots keep their empty strings.
						if (arrValue.Length > data.subData.Length)
							data.subData = new string[arrValue.Length];
						for (int k = 0; k < arrValue.Length; k++)
						{
							// subData holds at least as many slots as comma parts.
							data.subData[k] = arrValue[k];
						}
					}
				}
				else if (JsonUtil.IsPropertyName(reader, "extra"))
				{
					data.extra = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "detail"))
				{
					List<GamesRewardData.DetailRewardData> listDetail = new List<GamesRewardData.DetailRewardData>();
					GamesRewardData.DetailRewardData subDetail = null;

					// Reads the detail array to its end here, so its inner ObjectEnd tokens never
					// reach the outer loop and store a half-built record.
					while(reader.Read())
					{
						if("ArrayStart" == reader.Token.ToString())
						{
							continue;
						}
						else if("ArrayEnd" == reader.Token.ToString())
						{
							break;
						}
						else if("ObjectStart" == reader.Token.ToString())
						{
							subDetail = new GamesRewardData.DetailRewardData();
						}
						else if("ObjectEnd" == reader.Token.ToString())
						{
							listDetail.Add(subDetail);
							subDetail = null;
						}
						else if(JsonUtil.IsPropertyToken(reader))
						{
							if(JsonUtil.IsPropertyName(reader, "type"))
							{
								subDetail.m_type = (REWARD_TYPE)JsonUtil.GetValueInt(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "id"))
							{
								subDetail.m_id = JsonUtil.GetValueInt(reader);
							}
							else if(JsonUtil.IsPropertyName(reader, "qty"))
							{
								subDetail.m_qty = JsonUtil.GetValueInt(reader);
							}
						}
					}

					// detail stays null when the array is empty.
					if(0 < listDetail.Count)
					{
						data.detail = listDetail.ToArray();
					}
				}
			}
		}
		reader.Close();
	}

	/// <summary>
	/// Reads the given reader to its end, dispatching the rank_reward and percent_reward arrays;
	/// the result replaces any earlier guild battle data.
	/// </summary>
	public void ParseGuildBattleRewardData( JsonReader reader )
	{
		m_datasGuildBattle.Clear();

		while (reader.Read())
		{
			if ( JsonUtil.IsPropertyName(reader, "rank_reward"))
			{
				ParseRankRewardData( reader );
			}
			else if( JsonUtil.IsPropertyName(reader, "percent_reward") )
			{
				ParsePercentRewardData( reader);
			}
		}

		// Entries are ordered by id after both lists are merged.
		m_datasGuildBattle.Sort((a,b)=>{return a.id < b.id ? -1 : 0;});
	}

	public void ParseRankRewardData( JsonReader reader )
	{
		// These bounds persist across entries, so an entry without min or max reuses the previous
		// entry's value.
		int		minValue=0;
		int		maxValue=0;

		GamesRewardData data = null;

		while(reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
				break;
			else if( JsonUtil.IsObjectEndToken(reader) )
			{	// 리스트에 추가
				string desc = string.Empty;
				// desc is built from localized formats so GamesReward can parse the range back out
				// of it: equal bounds give a single-value text, different bounds give a range
				// text.
				if( minValue == maxValue )
				{
					desc = string.Format( Localization.Localize( "GAMESREWARD4"), minValue);
				}else{
					desc = string.Format( Localization.Localize( "GAMESREWARD5"), minValue, maxValue);
				}

				data.desc = desc;

				m_datasGuildBattle.Add(data);
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{	// 보상을 담는 파라메터를 생성
				data = new GamesRewardData();
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "id"))
				{	// ID
					data.id = JsonUtil.GetValueInt(reader);
				}else if( JsonUtil.IsPropertyName( reader, "min") )
				{					
					minValue = JsonUtil.GetValueInt( reader );
				}else if( JsonUtil.IsPropertyName(reader, "max" ) )
				{
					maxValue = JsonUtil.GetValueInt( reader );
				}else if( JsonUtil.IsPropertyName( reader, "reward" ) )
				{
					ParseRewardData( reader, ref data );
				}
			}
		}
	}
	
	public void ParsePercentRewardData( JsonReader reader )
	{
		int		minValue=0;
		int		maxValue=0;


		GamesRewardData data = null;

		while(reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
				break;
			else if( JsonUtil.IsObjectEndToken(reader) )
			{	// 리스트에 추가
				string desc = string.Empty;
				if( minValue == maxValue )
				{
					// Same as the rank parser, but with the percent format keys.
					desc = string.Format( Localization.Localize( "GAMESREWARD6"), minValue);
				}else{
					desc = string.Format( Localization.Localize( "GAMESREWARD7"), minValue, maxValue);
				}
				
				data.desc = desc;
				
				m_datasGuildBattle.Add(data);
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{	// 보상을 담는 파라메터를 생성
				data = new GamesRewardData();
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "id"))
				{	// ID
					data.id = JsonUtil.GetValueInt(reader);
				}else if( JsonUtil.IsPropertyName( reader, "min") )
				{					
					minValue = JsonUtil.GetValueInt( reader );
				}else if( JsonUtil.IsPropertyName(reader, "max" ) )
				{
					maxValue = JsonUtil.GetValueInt( reader );
				}else if( JsonUtil.IsPropertyName( reader, "reward" ) )
				{
					ParseRewardData( reader, ref data );
				}
			}
		}
	}

	/// <summary>
	/// /parse part of game reward
	/// Levels of depth
	/// reward -> index -> msg_type, msg_value, qty
	/// ex) reward : 
	///				[ { "index" : 0, "msg_type" : 1, "msg_value" : 1, "qty" : 2500 },
	///				  { "index" : 1, "msg_type" : 8, "msg_value" : 2, "qty" : 1 ]
	///					각각의 js[n] 의 내용은 sGamesRewardData에 담겨서 data.type[], data.qty[], data.itemId[], data.subData[]에 대입된다
	/// </summary>
	/// <param name="reader">Stream on JSON stream.</param>
	/// <param name="data">Data to add reward type and value.</param>
	private void ParseRewardData( JsonReader reader, ref GamesRewardData data )
	{
		List<sGamesRewardData> list = new List<sGamesRewardData>();

		sGamesRewardData sData;
		sData = new sGamesRewardData();
		
		while(reader.Read())
		{
			// Reward slots are written only at the array end, after the collected items are sorted
			// by their index field.
			if (JsonUtil.IsArrayEndToken(reader))
			{
				// type and qty are sized to the parsed count; itemId and subData grow when too small.
				data.type = new int[list.Count];
				data.qty = new int[list.Count];
				// itemId and subData only grow, so a new record keeps its two default slots even
				// when just one item is read.
				if (data.itemId.Length < list.Count) System.Array.Resize(ref data.itemId, list.Count);
				if (data.subData.Length < list.Count) System.Array.Resize(ref data.subData, list.Count);

				list.Sort((a,b)=>{return a.index < b.index ? -1 : 0;});

				for( int i = 0; i < list.Count; i++ )
				{
					data.type[i] = list[i].type;
					data.itemId[i] = list[i].value;
					data.qty[i] = list[i].qty;
					data.subData[i] = list[i].option;
				}

				break;
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				// Each completed item object is queued; its index field, not its position in the
				// array, decides its slot.
				list.Add(sData);
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{	// 보상을 담는 파라메터를 생성
				sData = new sGamesRewardData();
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "index"))
				{	// index
					sData.index = JsonUtil.GetValueInt(reader);
				}else if( JsonUtil.IsPropertyName( reader, "msg_type") )
				{					
					sData.type = JsonUtil.GetValueInt( reader );
				}else if( JsonUtil.IsPropertyName(reader, "msg_value" ) )
				{
					sData.value = JsonUtil.GetValueInt( reader );
				}else if( JsonUtil.IsPropertyName( reader, "qty" ) )
				{
					sData.qty = JsonUtil.GetValueInt( reader );
				}
				else if (JsonUtil.IsPropertyName(reader, "option_data"))
				{
					sData.option = JsonUtil.GetValue(reader);
				}
			}
		}
	}

	private void LoadFullData()
	{
		var text = AssetBundleLoader.Load<UnityEngine.TextAsset>("text/data/gamesFullReward.txt");
		JsonReader reader = new JsonReader(text.text);

		GamesFullTypeRewardData data = null;
		// Same token walk as LoadData. Nested reward objects are consumed by ParseRewardWeek and
		// ParseRewardData, so only top-level object ends store a record.
		while (reader.Read())
		{
			if (JsonUtil.IsObjectEndToken(reader))
			{
				m_datasFull.Add(data);
			}else if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new GamesFullTypeRewardData();
			}else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "mode"))
				{	
					data.mode = (SCENE_GAMES_MODE)JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "grade"))
				{
					data.grade = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "reward_week"))
				{
					data.rewardList = ParseRewardWeek(reader);
				}else if (JsonUtil.IsPropertyName(reader, "reward_first"))
				{
					data.rewardFirst = ParseRewardData(reader);
				}else if( JsonUtil.IsPropertyName(reader, "desc_macthCount" ) )
				{
					data.desc_macthCount = JsonUtil.GetValue(reader);
				}
				else if( JsonUtil.IsPropertyName(reader, "desc_upgrade" ) )
				{
					data.desc_upgrade = JsonUtil.GetValue(reader);
				}
				else if( JsonUtil.IsPropertyName(reader, "desc_downgrade" ) )
				{
					data.desc_downgrade = JsonUtil.GetValue(reader);
				}
				else if( JsonUtil.IsPropertyName(reader, "desc" ) )
				{
					data.desc = JsonUtil.GetValue(reader);
				}

			}
		}
		reader.Close();
	}

	/// <summary>
	/// Returns null if no array start is read; each object inside is handed to ParseRewardData,
	/// which reads through that object's ObjectEnd.
	/// </summary>
	private List<RewardData> ParseRewardWeek(JsonReader reader)
	{
		List<RewardData> rewardList = null;
		RewardData reward = null;
	
		while(reader.Read())
		{
			if(JsonUtil.IsArrayEndToken(reader)){
				break;
			}else if (JsonUtil.IsArrayStartToken(reader))
			{
				rewardList = new List<RewardData>();
			}else if (JsonUtil.IsObjectStartToken(reader))
			{
				reward = ParseRewardData(reader);
				// Items with type NONE are dropped, so list indices can differ from positions in
				// the file.
				if (REWARD_TYPE.NONE != reward.type)
				{
					rewardList.Add(reward);
				}
			}
		}
		
		return rewardList;
	}

	/// <summary>
	/// Reads properties until the next ObjectEnd, leaving missing fields at 0, and builds a
	/// RewardData without sub data.
	/// </summary>
	private RewardData ParseRewardData(JsonReader reader)
	{
		int type = 0;
		int value = 0;
		int qty = 0;

		while(reader.Read())
		{
			if(JsonUtil.IsObjectEndToken(reader)){
				break;
			}else if(JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "type"))
				{
					type = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "id"))
				{
					value = JsonUtil.GetValueInt(reader);
				}else if (JsonUtil.IsPropertyName(reader, "qty"))
				{
					qty = JsonUtil.GetValueInt(reader);
				}
			}
		}

		return new RewardData(type, value, qty, null);
	}
	/// <summary>
	/// Gets the datas.
	/// </summary>
	/// <returns>The datas.</returns>
	/// <param name="_mode">Mode.</param>
	/// <param name="_category"> -1 is default.</param>
	static public GamesRewardData[] GetDatas(SCENE_GAMES_MODE _mode, int _category = -1)
	{
		// Returns file entries first, then guild battle entries, filtered by the mode derived from
		// id and, unless _category is -1, by category; the result is never null but may be empty.
		List<GamesRewardData> datas = new List<GamesRewardData>();


		for (int i = 0; i < instance.m_datas.Count; i++)
		{
			GamesRewardData data = instance.m_datas[i];
			if (null != data && data.mode == _mode)
			{
				if (-1 == _category || data.category == _category)
				{
					datas.Add(data);
				}
			}
		}

		for (int i = 0; i < instance.m_datasGuildBattle.Count; i++)
		{
			GamesRewardData data = instance.m_datasGuildBattle[i];
			if (null != data && data.mode == _mode)
			{
				if (-1 == _category || data.category == _category)
				{
					datas.Add(data);
				}
			}
		}

		return datas.ToArray();
	}


	static public List<GamesFullTypeRewardData> GetFullDatas(SCENE_GAMES_MODE mode_)
	{
		// Null only when no full data was loaded at all; otherwise a list for the mode, which may
		// be empty.
		if (null == instance.m_datasFull || instance.m_datasFull.Count <= 0)
			return null;

		List<GamesFullTypeRewardData> datas = new List<GamesFullTypeRewardData>();
		for (int i = 0; i < instance.m_datasFull.Count; i++)
		{
			GamesFullTypeRewardData data = instance.m_datasFull[i];
			if (null != data && data.mode == mode_)
			{
				datas.Add(data);
			}
		}
		return datas;
	}
}
