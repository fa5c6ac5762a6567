/*
 * Defines soul stone table records and loads them into SoulStoneDataManager. The manager is a lazy
 * singleton whose constructor reads five JSON text assets in turn: stones into a Hashtable by id,
 * set bonuses into a list sorted by area then equip count, enchant bonus rows, recommendations,
 * and option change rows grouped by (area, grade). SoulStoneData builds its tooltip text through
 * static Desc methods that call back into SoulStoneDataManager.Instance for the enchant bonus, so
 * the first description built also loads every table. Several numeric fields sit in TorraLorInt
 * wrappers and are read and written only through their int properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TORRALOR;
using LitJson;

using UnityEngine;

public class SellSoulStoneData
{

	public long ssn;
	public int item_id;
	public int enchant_lv;

	public SellSoulStoneData(long ssn, int item_id, int enchatn_lv)
	{
		this.ssn = ssn;
		this.item_id = item_id;
		this.enchant_lv = enchatn_lv;
	}
}

/// <summary>
/// 강화 수치 테이블 데이터. [type][enchantLv] 에 해당하는 강화 수치 값
/// </summary>
public class SoulStoneEnchantResultData
{
	/// <summary>
	/// One row of the enchant bonus table; GetResultData matches it on type and enchantLv and
	/// returns value.
	/// </summary>
	public EquipAbilityType type;
	TorraLorInt enchantLv_ = new TorraLorInt();
	TorraLorInt value_ = new TorraLorInt();
	public int enchantLv
	{
		get { return enchantLv_.get(); }
		set { enchantLv_.set(value); }
	}
	public int value
	{
		get { return value_.get(); }
		set { value_.set(value); }
	}
}

public class SoulStoneRecommendData
{
	public int[] setIds;
	public int[] stoneid;
	/// <summary>
	/// Stays -1 when a row has no "attacktype" property.
	/// </summary>
	public int attackType = -1;
}

public class SoulStoneOptionChangeData : JsonParser<SoulStoneOptionChangeData>
{
	int area;
	int grade;
	int type;
	int value;
	int qty;

	// The table's columns are these private fields, which the base reader (public fields only)
	// passes over.
	public override void Parse(SoulStoneOptionChangeData obj, JsonReader reader)
	{
		// Looks up a private instance field named exactly as the current property and sets it to
		// the property's int value; a property with no matching field is skipped.
		System.Reflection.FieldInfo field = typeof(SoulStoneOptionChangeData).GetField(reader.Value.ToString(), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		if (field != null)
			field.SetValue(obj, JsonUtil.GetValueInt(reader));
	}

	public KeyValuePair<int, int> Key
	{
		// Grouping key in the manager: rows with the same area and grade share one list.
		get { return new KeyValuePair<int, int>(area, grade); }
	}

	public StageTheme Theme
	{
		get { return (StageTheme)area; }
	}

	public REWARD_TYPE RewardType
	{
		get { return (REWARD_TYPE)type; }
	}

	public int Value
	{
		get { return value; }
	}

	public int Qty
	{
		get { return qty; }
	}

}

/// <summary>
/// 소울스톤 세트 아이템 데이터
/// </summary>
public class SoulStoneSetData
{
	public int id;
	public string name;
	public StageTheme theme;
	TorraLorInt _equipCount = new TorraLorInt();
	public EquipAbilityType type_1st;
	TorraLorInt _value_1st = new TorraLorInt();
	public EquipAbilityType type_2nd;
	TorraLorInt _value_2nd = new TorraLorInt();

	public string icon
	{
		get
		{
			// Maps the stone's area to a small icon name; any theme not listed gets "icon_land6".
			switch (theme)
			{
				case StageTheme.WorldFrontier:
					return "ico_land1";
				case StageTheme.WorldSwamp:
					return "ico_land2";
				case StageTheme.WorldFortress:
					return "ico_land3";
				case StageTheme.WorldLava:
					return "ico_land4";
				case StageTheme.WorldMineral:
					return "ico_land5";
				case StageTheme.Despair:
					return "ico_destroy2";
				case StageTheme.Heaven:
					return "ico_skyroad";
				default:
					return "icon_land6";
			}
		}
	}

	public string icon_big
	{
		get {

			// Same mapping as icon, differing only in the names for the five World themes.
			switch(theme)
			{
				case StageTheme.WorldFrontier:
					return "icon_land1";
				case StageTheme.WorldSwamp:
					return "icon_land2";
				case StageTheme.WorldFortress:
					return "icon_land3";
				case StageTheme.WorldLava:
					return "icon_land4";
				case StageTheme.WorldMineral:
					return "icon_land5";
				case StageTheme.Despair:
					return "ico_destroy2";
				case StageTheme.Heaven:
					return "ico_skyroad";
				default:
					return "icon_land6";
			}
		}
	}

	public int equipCount
	{
		get { return _equipCount.get(); }
		set { _equipCount.set(value); }
	}
	public int value_1st
	{
		get { return _value_1st.get(); }
		set { _value_1st.set(value); }
	}
	public int value_2nd
	{
		get { return _value_2nd.get(); }
		set { _value_2nd.set(value); }
	}
}

/// <summary>
/// 소울스톤 데이터 정의
/// </summary>
public class SoulStoneData : IDescription
{
	public int id;
	public string name;
	public string icon;
	public int slot_direction;
	public StageTheme theme;
	public int grade;
	public int price;

	//고정 옵션
	public EquipAbilityType type_1st;
	TorraLorInt _value_1st = new TorraLorInt();
	//가변 옵션
	public EquipAbilityType option_type;
	TorraLorInt _option_min = new TorraLorInt();
	TorraLorInt _option_max = new TorraLorInt();
	TorraLorInt _option_default_value = new TorraLorInt();

	public int value_1st
	{
		get { return _value_1st.get(); }
		set { _value_1st.set(value); }
	}

	public int option_min
	{
		get { return _option_min.get(); }
		set { _option_min.set(value); }
	}
	public int option_max
	{
		get { return _option_max.get(); }
		set { _option_max.set(value); }
	}

	public int option_default_value
	{
		get { return _option_default_value.get(); }
		set { _option_default_value.set(value); }
	}

	public string iconpath
	{
		get { return "ui/soulstoneIcons/" + icon + ".png"; }
	}

	public Texture iconTexture
	{
		get { return AssetBundleLoader.Load<Texture>(iconpath); }
	}

	/// <summary>
	/// Sort rank from grade: the eight listed grades map to 0 through 7 in the order written, e.g.
	/// grade 95 gives 4, and any other grade gives 99 so it sorts after them.
	/// </summary>
	public int GetOrder()
	{
		switch (grade)
		{
			case 50:	return 0;
			case 5:		return 1;
			case 6:		return 2;
			case 7:		return 3;
			case 95:	return 4;
			case 90:	return 5;
			case 99:	return 6;
			case 100:	return 7;
			default: return 99;
		}
	}

	/// <summary>The value as it is, with no enchant bonus.</summary>
	public static string Desc(EquipAbilityType type, int value)
	{
		// Enchant level 0 makes GetResultData return 0 without a table search.
		return Desc(type, value, 0);
	}

	public static string Desc(EquipAbilityType type, int value, int enchantLevel)
	{
		StringBuilder buffer = new StringBuilder(128);

		if (type !=  EquipAbilityType.NONE)
			buffer.Append(String.Format(Localization.Localize("EQUIPABIL" + (int)type), value + SoulStoneDataManager.Instance.GetResultData(type, enchantLevel)));

		return buffer.ToString();
	}

	public static string DescRange(EquipAbilityType _type, int _min, int _max)
	{
		StringBuilder buffer = new StringBuilder(128);

		if (_type !=  EquipAbilityType.NONE)
			buffer.Append(String.Format(Localization.Localize("EQUIPABIL" + (int)_type), string.Format("{0}~{1}", _min, _max)));

		return buffer.ToString();
	}

	/// <summary>
	/// Builds this stone's description from optional settings in table; a null table or absent keys
	/// leave enchant 0 and no rolled option, so the variable option shows as its range.
	/// </summary>
	public string GetDesc(Hashtable table)
	{
		StringBuilder buffer = new StringBuilder(128);

		// 매개변수 설정하기
		int enchant = 0;
		string passiveDesc = string.Empty;
		EquipAbilityType optionType = EquipAbilityType.NONE;
		int optionValue = 0;

		if (table != null)
		{
			// Hashtable values are unboxed with (int) casts, so "enchant", "optionType" and
			// "optionValue" must be stored as int.
			if (table.ContainsKey("enchant")) enchant = (int)table["enchant"];					// 강화수치
			if (table.ContainsKey("passiveDesc")) passiveDesc = string.Empty;	// 패시브 스킬 설명
			if (table.ContainsKey("optionType")) optionType = (EquipAbilityType)((int)table["optionType"]);// 가변옵션 수치타입
			if (table.ContainsKey("optionValue")) optionValue = (int)table["optionValue"];		// 가변옵션값
		}

		buffer.Append(Desc(enchant, passiveDesc, optionType, optionValue));

		return buffer.ToString();
	}

	string Desc(
		int enchantLevel,
		string passiveDesc,
		EquipAbilityType optionType,
		int optionValue
		)
	{
		StringBuilder buffer = new StringBuilder(128);
		// The fixed option always comes first and is the only part that gets the enchant bonus.
		buffer.Append(Desc(type_1st, value_1st, enchantLevel));

		// Stones with no variable option end after the fixed part.
		if (this.option_type != EquipAbilityType.NONE)
		{
			buffer.Append(" / ");

			// A positive optionType means a rolled option exists and its value is shown without
			// enchant bonus; otherwise the stone's option_min~option_max range is shown.
			if (0 < (int)optionType)
			{
				// Below CommonConst.MaxSoulStoneEnchantLevel the text is wrapped in the color tag;
				// at or above it, it is shown plain.
				if (CommonConst.MaxSoulStoneEnchantLevel > enchantLevel)
				{
					// 아직 잠금상태이면 회색으로 표시
					buffer.AppendFormat("[8F897E]{0}[-]", Desc(optionType, optionValue, 0));
				}
				else
				{
					buffer.Append(Desc(optionType, optionValue, 0));
				}
			}
			else
			{
				buffer.Append(DescRange(option_type, option_min, option_max));
			}
		}

		return buffer.ToString();
	}

	/// 현재 그리드 방향에 맞는 아이콘 path를 반환한다.
	public string getSoultStonePath( int index)
	{
		string path = string.Empty;

		// Each theme has its own leading digit and index goes between it and "5_s", e.g.
		// WorldSwamp with index 2 gives "soul_425_s"; any other theme returns an empty string.
		switch (theme)
		{
			case StageTheme.WorldFrontier:
				path = string.Format("soul_3{0}5_s", index);
				break;
			case StageTheme.WorldSwamp:
				path = string.Format("soul_4{0}5_s", index);
				break;
			case StageTheme.WorldFortress:
				path = string.Format("soul_5{0}5_s", index);
				break;
			case StageTheme.WorldLava:
				path = string.Format("soul_6{0}5_s", index);
				break;
			case StageTheme.WorldMineral:
				path = string.Format("soul_7{0}5_s", index);
				break;
			case StageTheme.Despair:
				path = string.Format("soul_8{0}5_s", index);
				break;
			case StageTheme.Heaven:
				path = string.Format("soul_9{0}5_s", index);
				break;
			default:
				break;
		}
		return path;
	}
}

public class SoulStoneDataManager : IDataManager
{
	private static SoulStoneDataManager instance_ = null;
	public static SoulStoneDataManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new SoulStoneDataManager();

				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}

	/// <summary>
	/// Stone records keyed by boxed int id, filled by LoadSoulStoneData and read through GetData.
	/// </summary>
	Hashtable dataTable_ = new Hashtable();
	/// <summary>
	/// Sorted by theme, then equipCount ascending, once loaded; GetSetData and GetSetDataByCnt
	/// depend on that order.
	/// </summary>
	List<SoulStoneSetData> setDataTable_ = new List<SoulStoneSetData>(10);
	List<SoulStoneEnchantResultData> resultDataTable_ = new List<SoulStoneEnchantResultData>(100);
	List<SoulStoneRecommendData> recommendDataTable_ = new List<SoulStoneRecommendData>();
	/// <summary>
	/// Option change rows grouped by (area, grade), each list in file order.
	/// </summary>
	Dictionary<KeyValuePair<int, int>, List<SoulStoneOptionChangeData> > optioncChangeDic_ = new Dictionary<KeyValuePair<int, int>, List<SoulStoneOptionChangeData> >();

	private SoulStoneDataManager()
	{
		// Each loader fills its own container, so the order of these calls does not change what
		// any table holds.
		LoadSoulStoneData();
		LoadSoulStoneSetData();
		LoadSoulStoneResultData();
		LoadSoulStoneRecommendData();
		LoadSoulStoneOptionChangeData();
	}

	public void Destructor()
	{
		// Clears all five containers and drops the instance, so the next Instance access reloads
		// every file.
		this.dataTable_.Clear();
		this.setDataTable_.Clear();
		this.resultDataTable_.Clear();
		this.recommendDataTable_.Clear();
		this.optioncChangeDic_.Clear();

		instance_ = null;
	}

	/// <summary>
	/// Static and goes through Instance, so it creates and loads the manager if needed; an unknown
	/// id gives null.
	/// </summary>
	public static SoulStoneData GetData(int id)
	{
		if (Instance.dataTable_.ContainsKey(id))
		{
			return (SoulStoneData)Instance.dataTable_[id];
		}
		return null;
	}

	public SoulStoneData GetData(int id, StageTheme theme)
	{
		SoulStoneData data = GetData(id);
		// Null both when the id is unknown and when the stone belongs to another theme.
		if( data != null && data.theme == theme)
			return data;
		return null;
	}


	public SoulStoneSetData GetSetData(StageTheme theme)
	{
	
		// With the list sorted, this is the theme's set tier with the lowest equipCount, or null
		// if the theme has none.
		return setDataTable_.Find((SoulStoneSetData arg) => {
			return arg.theme == theme;
		});
	}

	public SoulStoneSetData GetSetDataByCnt( StageTheme theme, int Count )
	{
		SoulStoneSetData curData = null;

		// Scans the whole sorted list and keeps the last match, which is the highest tier reached.
		// Example: tiers at 2, 4 and 6 with Count 5 return the tier of 4; Count 1 returns null.
		for ( int i = 0; i < setDataTable_.Count; i++ )
		{
			if ( setDataTable_[i].theme == theme 
				&& setDataTable_[i].equipCount <= Count )
			{
				curData = setDataTable_[i];
			}
		}
		return curData;
	}

	public int GetResultData(EquipAbilityType type, int enchantLv)
	{
		if (enchantLv == 0)
			return 0;

		SoulStoneEnchantResultData data = resultDataTable_.Find((SoulStoneEnchantResultData arg) => 
		{
			return (arg.type == type) && (arg.enchantLv == enchantLv);
		});

		// A type and level with no row adds nothing.
		return (data != null) ? data.value : 0;
	}
	
	/// <summary>
	/// 강화스톤의 [등급, 지역]에 해당하는 가변 옵션 테이블 데이터 리스트. 보상품별로 나뉜다.
	/// </summary>
	public List<SoulStoneOptionChangeData> GetChangeDataList(int area, int grade)
	{
		KeyValuePair<int, int> key = new KeyValuePair<int,int>(area, grade);
		// Returns the stored list itself, so changes to it show in later calls; null when no row
		// has that area and grade.
		if (optioncChangeDic_.ContainsKey(key))
		{
			return optioncChangeDic_[key];
		}
		return null;
	}

	void LoadSoulStoneData()
	{
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/soulstoneList.txt");

		SoulStoneData data = null;

		JsonReader reader = new JsonReader(textAsset.text);
		while (reader.Read())
		{
			// Tokens are matched by name; each object start makes a new record with both option
			// types set to NONE, so a row lacking them shows no text for that option.
			if ("ObjectStart" == reader.Token.ToString())
			{
				data = new SoulStoneData();
				data.type_1st = EquipAbilityType.NONE;
				data.option_type = EquipAbilityType.NONE;
			}
			else if ("ObjectEnd" == reader.Token.ToString())
			{
				// A repeated id is logged and the first record is kept.
				if (dataTable_.Contains(data.id))
				{
					Debug.LogError("soulstoneList.txt already exist id " + data.id);
				}
				else
				{
					dataTable_.Add(data.id, data);
				}
			}
			else if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "id"))
				{
					data.id = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "name"))
				{
					data.name = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "icon"))
				{
					data.icon = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "direction"))
				{
					data.slot_direction = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "area"))
				{
					data.theme = (StageTheme)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "grade"))
				{
					data.grade = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "price"))
				{
					data.price = JsonUtil.GetValueInt(reader);
				}
				// 고정옵션 1
				else if (JsonUtil.IsPropertyName(reader, "type"))
				{
					data.type_1st = (EquipAbilityType)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "value"))
				{
					data.value_1st = JsonUtil.GetValueInt(reader);
				}
				// 가변옵션
				else if (JsonUtil.IsPropertyName(reader, "option_type"))
				{
					data.option_type = (EquipAbilityType)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "option_min"))
				{
					data.option_min = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "option_max"))
				{
					data.option_max = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "default_value"))
				{
					data.option_default_value = JsonUtil.GetValueInt(reader);
				}
			}
		}
		reader.Close();
	}

	void LoadSoulStoneSetData()
	{
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/setsoulstoneList.txt");

		SoulStoneSetData data = null;

		JsonReader reader = new JsonReader(textAsset.text);
		while (reader.Read())
		{
			if ("ObjectStart" == reader.Token.ToString())
			{
				data = new SoulStoneSetData();
				data.type_1st = EquipAbilityType.NONE;
				data.type_2nd = EquipAbilityType.NONE;
			}
			else if ("ObjectEnd" == reader.Token.ToString())
			{
				// Rows are appended in file order; ids are not checked for repeats here.
				setDataTable_.Add(data);
			}
			else if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "id"))
				{
					data.id = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "name"))
				{
					data.name = JsonUtil.GetValue(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "area"))
				{
					data.theme = (StageTheme)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "equip_count"))
				{
					data.equipCount = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "type1"))
				{
					data.type_1st = (EquipAbilityType)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "value1"))
				{
					data.value_1st = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "type2"))
				{
					data.type_2nd = (EquipAbilityType)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "value2"))
				{
					data.value_2nd = JsonUtil.GetValueInt(reader);
				}
			}
		}
		// Orders by theme ascending, then equipCount ascending; equal pairs compare as 0.
		setDataTable_.Sort((SoulStoneSetData arg1, SoulStoneSetData arg2) => 
		{
			if ((int)arg1.theme > (int)arg2.theme)
			{
				return 1;
			}
			else if (arg1.theme == arg2.theme)
			{
				if (arg1.equipCount > arg2.equipCount)
				{
					return 1;
				}
				else if (arg1.equipCount == arg2.equipCount)
				{
					return 0;
				}
			}
			return -1;
		});
		reader.Close();
	}

	void LoadSoulStoneResultData()
	{
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/soulstoneEnchantResultTable.txt");

		SoulStoneEnchantResultData data = null;

		JsonReader reader = new JsonReader(textAsset.text);
		while (reader.Read())
		{
			if ("ObjectStart" == reader.Token.ToString())
			{
				data = new SoulStoneEnchantResultData();
			}
			else if ("ObjectEnd" == reader.Token.ToString())
			{
				resultDataTable_.Add(data);
			}
			else if ("PropertyName" == reader.Token.ToString())
			{
				if (JsonUtil.IsPropertyName(reader, "type"))
				{
					data.type = (EquipAbilityType)JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
				{
					data.enchantLv = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "increase_result"))
				{
					data.value = JsonUtil.GetValueInt(reader);
				}
			}
		}
		reader.Close();
	}

	public void LoadSoulStoneRecommendData()
	{

		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/soulStoneRecommend.txt");

		SoulStoneRecommendData data = null;

		JsonReader reader = new JsonReader(textAsset.text);
		while (reader.Read())
		{
			// Reading stops at the first array end, which closes the list of rows; setid and
			// stoneid arrive as strings, not arrays.
			if (JsonUtil.IsArrayEndToken(reader))
			{
				// 배열 처리한다.
				break;
			}

			if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new SoulStoneRecommendData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				// 배열 처리한다.
				recommendDataTable_.Add(data);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "attacktype"))
				{
					data.attackType = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "setid"))
				{					
					// A comma separated string such as "3,5,8" becomes [3, 5, 8].
					List<int>  setIds = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
					data.setIds = setIds.ToArray();
				}
				else if(JsonUtil.IsPropertyName(reader, "stoneid"))
				{
					List<int> stoneIds = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
					data.stoneid = stoneIds.ToArray();
				}
			}
		}
		reader.Close();
	}

	public void LoadSoulStoneOptionChangeData()
	{
		SoulStoneOptionChangeData data = null;

		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/soulstoneOptionChange.txt");

		JsonReader reader = new JsonReader(textAsset.text);
		while (reader.Read())
		{
			if (JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}
			else if (JsonUtil.IsObjectStartToken(reader))
			{
				data = new SoulStoneOptionChangeData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				// The list for an (area, grade) pair is created on the first row that has it.
				if ( !optioncChangeDic_.ContainsKey(data.Key) )
				{
					optioncChangeDic_.Add( data.Key, new List<SoulStoneOptionChangeData>() );
				}
				optioncChangeDic_[data.Key].Add(data);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				// Hands each property to the row's Parse, which fills the matching private field.
				data.Parse(data, reader);
			}
		}
		reader.Close();
	}

	public static Texture[] GetIconTextures(int id, char[] varation)
	{
		int firstVariation = -1;
		int secondVariation = -1;

		// Each char is a digit read as a grade, e.g. '5' - '0' gives 5. One char keeps stones of
		// exactly that grade; two keep grades from the first to the second inclusive, e.g. "57"
		// keeps 5, 6 and 7.
		if (varation.Length > 0)
		{
			firstVariation = varation[0] - '0';
		}
		if (varation.Length > 1)
		{
			secondVariation = varation[1] - '0';
		}

		SoulStoneData data = GetData(id);
		List<SoulStoneData> tmpStoneList = new List<SoulStoneData>();

		// Hashtable order is not defined, so the other icons come in no set order.
		foreach (SoulStoneData s in Instance.dataTable_.Values)
		{
			//탑승중인 강화석 제외
			if (data.id == s.id) continue;

			//다른 세계의 강화석
			if (s.theme != data.theme) continue;

			//하나의 등급인 경우
			if (secondVariation < 0)
			{
				if (s.grade != firstVariation)
					continue;
			}
			// 두개의 등급인 경우
			else
			{
				if (s.grade < firstVariation)
					continue;
				if (s.grade > secondVariation)
					continue;
			}

			tmpStoneList.Add(s);
		}


		List<Texture> list = new List<Texture>(tmpStoneList.Count);
		// The given stone's own icon comes first, followed by the other stones of its theme in the
		// chosen grades.
		list.Add(data.iconTexture);
		for (int i = 0; i < tmpStoneList.Count; ++i)
		{
			list.Add(tmpStoneList[i].iconTexture);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Linear search by id over the sorted set list; null when absent.
	/// </summary>
	public SoulStoneSetData GetSetData(int id)
	{
		for (int i = 0; i < setDataTable_.Count; ++i)
		{
			if (setDataTable_[i].id == id)
			{
				return setDataTable_[i];
			}
		}
		return null;
	}

	public static SoulStoneRecommendData[] GetRecommnedData()
	{
		// ToArray returns a new array, so callers cannot change the stored list through it.
		return instance_.recommendDataTable_.ToArray();
	}
}
