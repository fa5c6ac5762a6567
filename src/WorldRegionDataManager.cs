/*
 * Loads region layout data from a JSON text asset the first time the singleton is accessed, then
 * answers lookups by region number. CheckRegion maps a stage index to its region and fills the
 * caller's region and region data through ref parameters. When a texture target is given, it also
 * loads that region's background image.
 */
using UnityEngine;

public class WorldRegionDataManager : IDataManager
{
	public DungeonRegionDataStatic[] regionData;
	
	static WorldRegionDataManager _instance = null;
	public static WorldRegionDataManager instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = new WorldRegionDataManager();
				// Loading happens before registration, so the instance is registered with its
				// table already read.
				_instance.LoadTable();

				DataManagerHelper.Instance.Add(_instance);
			}
			return _instance;
		}
	}

	public void Destructor()
	{
		_instance = null;
	}


	private void LoadTable()
	{
		WorldStageButtonPositionTableLoad();
	}
	void WorldStageButtonPositionTableLoad()
	{
        TextAsset regionInfoText = AssetBundleLoader.Load<TextAsset>("text/data/worldRegionData.txt");
        regionData = LitJson.JsonMapper.ToObject<DungeonRegionDataStatic[]>(regionInfoText.text);
		Debug.Log(string.Format("Load ChanceLand Region Count : {0}", regionData.Length));
	}

    /// <summary>
    /// Linear search that returns the first non-null entry whose stageRegion matches, or null when
    /// nothing matches or no table is loaded.
    /// </summary>
    public DungeonRegionDataStatic GetDungeonRegionData(int stageRegion)
    {
        if (null == regionData)
            return null;

		for(int i = 0; i < regionData.Length; ++i)
		{
			if (null == regionData[i])
				continue;

			if(regionData[i].stageRegion	==	stageRegion)
				return regionData[i];
		}

        return null;
    }

    /// <summary>
    /// Writes nothing when no table is loaded. A stage index of -1 means the shared current stage.
    /// Stages outside the listed kinds are replaced by the last stage of their region before the
    /// lookup.
    /// </summary>
    public void CheckRegion(ref StageRegion curRegion, ref DungeonRegionDataStatic curRegionData, ref UITexture _regionBG, int _stageIndex = -1)
    {
        if(null != regionData)
        {
            if (_stageIndex == -1)
                _stageIndex = SharedData.stageIndex;

			if( !CommonUtil.IsWorldStage(_stageIndex) && !CommonUtil.IsDespairStage(_stageIndex) && !CommonUtil.IsHeavenStage(_stageIndex) && 
				!CommonUtil.IsCrackStage(_stageIndex) && !CommonUtil.IsOrientStage(_stageIndex) && !CommonUtil.IsChaosStage(_stageIndex) &&
				!CommonUtil.IsBorderlineStage(_stageIndex))
			{
				_stageIndex = CommonUtil.GetLastStageIndex(CommonUtil.GetRegion(_stageIndex));
			}
				
            curRegion = CommonUtil.GetRegion(_stageIndex);
            curRegionData = GetDungeonRegionData((int)curRegion);

            if (null != _regionBG &&
                null != curRegionData)
            {
                _regionBG.mainTexture = AssetBundleLoader.Load<Texture>("ui/dungeonworld/RegionMap/" + curRegionData.bgTextureName + ".png");
            }
        }
    }

	public RegionStageData[] GetChanceLandStageButtonPos()
	{
		return GetDungeonRegionData(102).stageData;
	}

	public CHANCELAND_KIND_OF_BATTLE GetChanceLandBattleKind(int stageIndex)
	{
		// Takes the hundreds digit of the last three digits, e.g. 2315 gives 315, and 315 / 100
		// gives 3.
		return (CHANCELAND_KIND_OF_BATTLE)((stageIndex % 1000) / 100);
	}

}
