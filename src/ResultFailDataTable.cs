using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 결과창(실패) 추천 데이터 테이블
/// </summary>
public class ResultFailDataTable {
	readonly string TABLE_FILE_PATH = "text/data/resultFailDataTable.txt";

	/// <summary>
	/// 난이도를 나타내는 스테이지의 레벨
	/// </summary>
	private enum RESULT_FAIL_STAGE_LEVEL
	{
		ALL = 0,
		FRONTIER_EASY,
		FRONTIER_NORMAL,
		FRONTIER_HARD,
		DESPAIRWORLD,
	}

	public ResultFailDataTable() {
		Load();
	}

	/// <summary>
	/// 실패한 스테이지 추천 아이템을 가지고 온다.
	/// </summary>
	/// <param name="stage"></param>
	/// <returns></returns>
	public ResultFailData GetRecommendItem(int stage) 
	{
		return GetData(RESULT_FAIL_RECOMMEND_TYPE.ITEM, stage);
	}

	/// <summary>
	/// 실패한 스테이지 추천 가이드정보를 가지고 온다.
	/// </summary>
	/// <param name="stage"></param>
	/// <returns></returns>
	public ResultFailData GetRecommendGuide( int stage )
	{
		return GetData(RESULT_FAIL_RECOMMEND_TYPE.GUIDE, stage);
	}

	~ResultFailDataTable() {
		m_itemDic.Clear();
		m_guideDic.Clear();
	}
	
	private Dictionary<int, ResultFailData> m_itemDic = new Dictionary<int, ResultFailData>();
	private Dictionary<int, ResultFailData> m_guideDic = new Dictionary<int, ResultFailData>();

	private void Load() {
		TextAsset textFile = AssetBundleLoader.Load<TextAsset>(TABLE_FILE_PATH);
		ResultFailData data = null;

		var reader = new JsonReader(textFile.text);
		while ( reader.Read() ) {
			// Loading stops at the first array-end token seen, so array values such as level must
			// be consumed inside Parse.
			if (JsonUtil.IsArrayEndToken(reader)) break;

			if ( JsonUtil.IsObjectStartToken(reader) ) {
				data = new ResultFailData();
			}
			else if ( JsonUtil.IsObjectEndToken(reader) ) {
				Dictionary<int, ResultFailData> dic = null;
				// Records of any other type are logged and dropped, and a duplicate id keeps the
				// first record.
				if (data.IsRecommendItem) {
					dic = m_itemDic;
				}
				else if (data.IsRecommendGuide) {
					dic = m_guideDic;
				}
				
				if (dic != null) {
					if (!dic.ContainsKey(data.id)) {
						dic.Add(data.id, data);
					}
					else {
						Debug.LogError("Aleady has item."); 
					}
				}
				else {
					Debug.LogError("dic has null.");
				}
				
				data = null;
			}
			else if ( JsonUtil.IsPropertyToken(reader) ) {
				data.Parse(data, reader);
			}
		}
		reader.Close();
	}

	/// <summary>
	/// 스테이지와 리스트타입에 맞는 추천 리스트를 가지고 온다.
	/// </summary>
	/// <param name="type"></param>
	/// <param name="stage"></param>
	/// <returns></returns>
	private ResultFailData GetData(RESULT_FAIL_RECOMMEND_TYPE type, int stage)
	{
		// Any type other than ITEM reads the guide table.
		Dictionary<int, ResultFailData> dic = (type == RESULT_FAIL_RECOMMEND_TYPE.ITEM) ? m_itemDic : m_guideDic;
		List<ResultFailData> indexList = new List<ResultFailData>();
		MobListData stageData = StageDataManager.Instance.GetStageMobListData(stage);
		if ( stageData != null )
		{
			List<int> rec_list = (type == RESULT_FAIL_RECOMMEND_TYPE.ITEM) ? stageData.fail_rec_item : stageData.fail_rec_guide;
			if (rec_list != null) {
				for(int i = 0; i < rec_list.Count; ++i) {
					int id = rec_list[i];
					if (dic.ContainsKey(id))	indexList.Add(dic[id]);
				}
			}
		}
		else {
			Debug.LogError("stageData has null.");
		}
		
		//! list에 아무것도 없을 경우 모두 추가
		if (indexList.Count <= 0) {
			// This also covers a missing stage, a missing list, or ids that are not in the table.
			indexList.AddRange(dic.Values);
		}

		//! 길드 가입하기 추천사항을 Off 되어있을때 걸러낸다. 
		//! 테이블 ID가 변경될 경우 코드도 묶일 수 있으니 유의 할 것.
		if (FriendManager.instance.myData.isEnableGuildJoinGuide == false) {
			// Walks backwards so RemoveAt never shifts an entry that has not been checked yet. The
			// filter runs after the fallback, so it can empty the list.
			for (int i = indexList.Count -1; i >= 0; --i) {
				if (indexList[i] == null)											continue;
				// Ids 90000 to 99000 inclusive are the guild join suggestions.
				if (90000 <= indexList[i].id && 99000 >= indexList[i].id)
				{
					indexList.RemoveAt(i);
				}
			}
		}

		if (indexList.Count > 0) {
			// The upper bound is exclusive, so a Count of 3 picks index 0, 1 or 2.
			return indexList[UnityEngine.Random.Range(0, indexList.Count)];
		}
		return null;
	}
}
