/*
 * Holds one level's settings read from JSON and answers lookups on them. Parse runs once per
 * property token; it reads the buff list and the camera-filter and boss-HP objects itself, writes
 * bg_img to the shared LevelManager instance, and passes every other property to the base parser.
 * GetStartIndex and GetBonusBuffData read the parsed values.
 */
using System.Collections.Generic;

public class LevelListData : JsonParser<LevelListData>
{
	public LevelListData()
	{

	}

	public string level;
	public float cleartime;
	public string step = string.Empty;
	public int startpoint = -1;
	public List<int> startpoints = new List<int>();
	/// <summary>
	/// Uses the per-index entry when the list has one, else the single startpoint; with startpoints
	/// [3, 5], idx 1 gives 5 and idx 2 gives startpoint, which is -1 unless parsed.
	/// </summary>
	public int GetStartIndex(int idx){
		if (startpoints.Count > idx) {
			return startpoints [idx];
		} else {
			return startpoint;
		}
	}
	public Dictionary<BuffType, BonusBuffData> buffbonusDic = new Dictionary<BuffType, BonusBuffData>(new BuffTypeComparer());
	public int lightsetting;
	public bool deleteequipment;
	public LevelCameraFilter cameraFilter;
	public LevelBossHpDownLimit bosshpdownlimit;
	public int endpoint = -1;
	public string bgm = string.Empty;

	public override void Parse( LevelListData obj, LitJson.JsonReader reader )
	{
		if (JsonUtil.IsPropertyToken (reader)) {
			if (JsonUtil.IsPropertyName (reader, "buffbonus")) {
				// バフ情報
				BonusBuffData bonusBuffData = null;
				// Each object start begins a new entry, its properties go to that entry's Parse,
				// and its object end stores it keyed by type, so a repeated type makes
				// Dictionary.Add throw.
				while (reader.Read ()) {
					if (JsonUtil.IsArrayEndToken (reader)) {
						break;
					}
					if (JsonUtil.IsObjectStartToken (reader)) {
						bonusBuffData = new BonusBuffData ();
					} else if (JsonUtil.IsObjectEndToken (reader)) {
						buffbonusDic.Add (bonusBuffData.type, bonusBuffData);
						bonusBuffData = null;
					} else if (JsonUtil.IsPropertyToken (reader)) {
						bonusBuffData.Parse (bonusBuffData, reader);
					}
				}
			} else if (JsonUtil.IsPropertyName (reader, "camerafilter")) {
				// Reads up to the first object end; only x, y, radius and color are taken.
				while (reader.Read ()) {
					if (JsonUtil.IsObjectStartToken (reader)) {
						cameraFilter = new LevelCameraFilter ();
						continue;
					} else if (JsonUtil.IsObjectEndToken (reader)) {
						break;
					} else if (JsonUtil.IsPropertyToken (reader)) {
						if (JsonUtil.IsPropertyName (reader, "x")) {
							cameraFilter.x = JsonUtil.GetValueFloat (reader);
						} else if (JsonUtil.IsPropertyName (reader, "y")) {
							cameraFilter.y = JsonUtil.GetValueFloat (reader);
						} else if (JsonUtil.IsPropertyName (reader, "radius")) {
							cameraFilter.radius = JsonUtil.GetValueFloat (reader);
						} else if (JsonUtil.IsPropertyName (reader, "color")) {
							cameraFilter.color = JsonUtil.GetValue (reader);
						}
					}
				}
			} else if (JsonUtil.IsPropertyName (reader, "bosshpdownlimit")) {
				while (reader.Read ()) {
					if (JsonUtil.IsObjectStartToken (reader)) {
						bosshpdownlimit = new LevelBossHpDownLimit ();
						continue;
					} else if (JsonUtil.IsObjectEndToken (reader)) {
						break;
					} else if (JsonUtil.IsPropertyToken (reader)) {
						if (JsonUtil.IsPropertyName (reader, "invincibilitytime")) {
							bosshpdownlimit.invincibilitytime = JsonUtil.GetValueFloat (reader);
						} else if (JsonUtil.IsPropertyName (reader, "limit")) {
							// Values are appended to the existing list rather than replacing it.
							bosshpdownlimit.limit.AddRange(JsonUtil.GetValueIntArray (reader));
						}
					}
				}
			} else if (JsonUtil.IsPropertyName (reader, "bg_img")) {
				// Stored on the shared LevelManager, so the last level parsed sets it.
				LevelManager.instance.resultPanelImagePath = JsonUtil.GetValue(reader);
			} else {
				base.Parse (obj, reader);
			}
		}
	}

	public BonusBuffData GetBonusBuffData( BuffType type )
	{
		// Null means no bonus of that type was parsed.
		if ( buffbonusDic.ContainsKey(type) ) {
			return buffbonusDic[type];
		}
		return null;
	}
}
