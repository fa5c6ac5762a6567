/*
 * Holds loading-screen image lists read from a JSON text asset, one record per type with an
 * optional stage id. Instance builds the data on first access and registers it with
 * DataManagerHelper. Destructor clears the data and drops the instance, so the next access reloads
 * it. GetData prefers an exact stage match and falls back to the default record for the type.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class LoadingImageListData
{
	public string type_;
	/// <summary>
	/// InvalidStageId marks a record as the default for its type.
	/// </summary>
	public int stageId_ = CommonConst.InvalidStageId;
	public List<string> imageList_ = new List<string>();
}

public class LoadingImageListDataManager : IDataManager
{
	private List<LoadingImageListData> dataList_ = new List<LoadingImageListData>();

	private LoadingImageListDataManager()
	{
		Init();
	}

	private static LoadingImageListDataManager instance_ = null;
	public static LoadingImageListDataManager Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new LoadingImageListDataManager();
				DataManagerHelper.Instance.Add(instance_);
			}
			return instance_;
		}
	}

	public void Init()
	{
		LoadData();
	}

	public void Destructor()
	{
		for (int i = 0; i < dataList_.Count; i++)
		{
			dataList_[i].imageList_.Clear();
		}
		dataList_.Clear();

		instance_ = null;
	}

	// 데이터 읽기
	private void LoadData()
	{
		TextAsset txtAsset = AssetBundleLoader.Load<TextAsset>("text/data/loadingImageList.txt");
		if (txtAsset == null)
			return;

		LoadingImageListData tmp = null;
		JsonReader reader = new JsonReader(txtAsset.text);
		// The top-level array holds flat objects. Each object end appends the current record, and
		// the first array end reached at this level stops the loop.
		while (reader.Read() == true)
		{
			if (JsonUtil.IsArrayEndToken(reader))
				break;

			if (JsonUtil.IsObjectStartToken(reader))
			{
				tmp = new LoadingImageListData();
			}
			else if (JsonUtil.IsObjectEndToken(reader))
			{
				dataList_.Add(tmp);
			}
			else if (JsonUtil.IsPropertyToken(reader))
			{
				if (JsonUtil.IsPropertyName(reader, "type"))
					tmp.type_ = JsonUtil.GetValue(reader);
				else if (JsonUtil.IsPropertyName(reader, "stageId"))
					tmp.stageId_ = JsonUtil.GetValueInt(reader);
				else
				{
					// "images" deserialize
					while (reader.Read())
					{
						if (JsonUtil.IsArrayEndToken(reader))
							break;

						if (JsonUtil.IsPropertyToken(reader) && JsonUtil.IsPropertyName(reader, "name"))
						{
							tmp.imageList_.Add(JsonUtil.GetValue(reader));
						}
					}
				}
			}
		}

		tmp = null;

		reader.Close();
	}

	// type에 해당하는 Stage의 이미지 개수
	public int GetCountByType(string type)
	{
		LoadingImageListData loadingImgData = dataList_.Find(delegate(LoadingImageListData data) { return data.type_ == type; });
		return (loadingImgData != null) ? loadingImgData.imageList_.Count : 0;
	}

	public bool IsLoadingType(string type)
	{
		LoadingImageListData loadingImgData = dataList_.Find(delegate(LoadingImageListData data) { return data.type_ == type; });

		return (loadingImgData != null) ? true : false;
	}

	public LoadingImageListData GetData(string type, int stageId)
	{
		LoadingImageListData data = null;

		// For type "x" and stage 5, an entry ("x", 5) is returned if present; otherwise ("x",
		// InvalidStageId), or null when neither exists.
		data = dataList_.Find(delegate(LoadingImageListData ldata) { return ldata.type_ == type && ((stageId == ldata.stageId_) ? true : false); });

		//해당 stage 를 못찾았을때, default image 를 들고 온다
		if( data == null )
		{
			data = dataList_.Find(delegate(LoadingImageListData ldata) { return ldata.type_ == type && ((CommonConst.InvalidStageId == ldata.stageId_) ? true : false); });
			return data;
		}		
		else return data;
		
	}

	public bool IsContain(string name)
	{
		if(dataList_ != null)
		{
			for(int i = 0; i < dataList_.Count; i++)
			{
				// An exact, case-sensitive match, checked across every type's list.
				if(dataList_[i].imageList_.Find(delegate(string data) { return data.Equals(name); }) != null)
				{
					return true;
				}
			}
		}

		return false;
	}
}
