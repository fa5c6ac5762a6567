/// <summary>
/// Plain data holders for a region's stage button positions, rewards and background.
/// </summary>
public class RegionStageData
{
    public UnityEngine.Vector2 btnPos;
    public int rewardInfo;
}
public class DungeonRegionDataStatic
{
    public int stageRegion;
	public RegionStageData[] stageData;
	public string bgTextureName;

}
