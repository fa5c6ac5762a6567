/*
 * Parses the level balance JSON into one Hashtable of sStatusRate records per table type. Each
 * top-level property such as "boss" or "pvp" names a table and is followed by an array of objects.
 * `LoadRateData` reads that array, builds an integer key from up to three named fields, and stores
 * the record under that key. `LoadAssetTable` reads the bundled text asset, while
 * `LoadBalanceData` accepts the text directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

using AI_SPECIAL_PARAMETER = Monster.AI_SPECIAL_PARAMETER;


[ObjectToBinaryExportAttr("Assets/Bundle/GameResource/table/data/levelBalance.bytes")]
[Serializable]
public class LevelBalanceTable : IObjectToBinaryExport
{
	/// <summary>
	/// Maps a table type to a Hashtable whose keys are the composed integer keys and whose values
	/// are sStatusRate records.
	/// </summary>
	public Dictionary<LEVELBALANCETABLE_TYPE, Hashtable> mTable 
		= new Dictionary<LEVELBALANCETABLE_TYPE, Hashtable>(new LevelBalanceTableComparer());		//테이블

	/// <summary>
	/// 생성자
	/// </summary>
	public LevelBalanceTable()
	{
		
	}

	/// <summary>
	/// 테이블 로드
	/// </summary>
	public void LoadAssetTable()
	{
		TextAsset levelBalanceText = AssetBundleLoader.Load<TextAsset>("text/data/levelBalance.txt");
		if(null != levelBalanceText)
		{
			Debug.CheckJsonRead(levelBalanceText, "levelBalance 문제가 있습니다!");
			LoadBalanceData(levelBalanceText.text);
		}
	}

	/// <summary>
	/// 테이블 로드
	/// </summary>
	public void LoadBalanceData(string text)
	{
		{
			JsonReader reader = new JsonReader(text);
			// Skips everything that is not a property name. A matched name hands the reader to
			// LoadRateData, which consumes that whole array.
			while(reader.Read())
			{
				if(false == JsonUtil.IsPropertyToken(reader))
					continue	;

				if(JsonUtil.IsPropertyName(reader, "boss")){
					LoadRateData(reader, LEVELBALANCETABLE_TYPE.BOSS, new object[]{"bosstype","mode","difficult"});
				}
				else if(JsonUtil.IsPropertyName(reader, "theme")){
					LoadRateData(reader, LEVELBALANCETABLE_TYPE.THEME, new object[]{"theme"});
				}
				else if(JsonUtil.IsPropertyName(reader, "proof")){
					LoadRateData(reader, LEVELBALANCETABLE_TYPE.PROOF, new object[]{"theme"});
				}
				else if(JsonUtil.IsPropertyName(reader, "ordeal")){
					LoadRateData(reader, LEVELBALANCETABLE_TYPE.ORDEAL, new object[]{"round"});
				}
				else if(JsonUtil.IsPropertyName(reader, "stage")){
					LoadRateData(reader, LEVELBALANCETABLE_TYPE.STAGE, new object[]{"stageidx"});
				}
				else if(JsonUtil.IsPropertyName(reader, "chanceland")){
					LoadRateData(reader, LEVELBALANCETABLE_TYPE.CHANCE, new object[]{"round"});
				}
				else if(JsonUtil.IsPropertyName(reader, "pvp")){
					LoadRateData(reader, LEVELBALANCETABLE_TYPE.PVP);
				}
				else if(JsonUtil.IsPropertyName(reader, "guildpvp")){
					LoadRateData(reader, LEVELBALANCETABLE_TYPE.GUILDPVP);
				}
			}
		}
	}

	/// <summary>
	/// 종료
	/// </summary>
	public void Dispose()
	{
		mTable.Clear();
	}

	//load
	void LoadRateData(JsonReader reader, LEVELBALANCETABLE_TYPE type, params object[] args)
	{
		sStatusRate table = null;
		Hashtable hash = null;
		int key = 0;
		int length = args.Length;
		while(reader.Read())
		{
			if(JsonUtil.IsArrayEndToken(reader))
			{
				break;
			}
			else if(JsonUtil.IsObjectEndToken(reader))
			{
				if(mTable.ContainsKey(type))
				{
					// Hashtable.Add throws when a key repeats, so the keys within one table type
					// must be unique.
					mTable[type].Add(key, table);
				}
				else
				{
					hash = new Hashtable();
					hash.Add(key, table);
					mTable.Add(type, hash);	
				}

				table = null;
			}
			else if(JsonUtil.IsObjectStartToken(reader))
			{
				// The key resets for each object, which assumes the first key field comes before
				// the others. A later first field would overwrite the added parts.
				key = 0;
				table = new sStatusRate();
			}
			else if(JsonUtil.IsPropertyToken(reader))
			{
				if(0 < length && JsonUtil.IsPropertyName(reader, args[0].ToString()))
				{
					key = (int)JsonUtil.GetValueInt(reader);
				}
				else if(1 < length && JsonUtil.IsPropertyName(reader, args[1].ToString()))
				{
					key += JsonUtil.GetValueInt(reader) * 10000;
				}
				else if(2 < length && JsonUtil.IsPropertyName(reader, args[2].ToString()))
				{
					key += JsonUtil.GetValueInt(reader) * 1000000;
				}
				else if(JsonUtil.IsPropertyToken(reader))
				{
					// Any property that is not a key field is passed to sStatusRate's own parser.
					table.Parse (table, reader);
				}
			}
		}
	}
}
