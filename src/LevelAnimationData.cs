using System;
using LitJson;

/// <summary>
/// One step of a level's staged scene (text/data level animation tables): a line of text with an
/// NPC picture or a prefab, or (action "sceneani") a scene animation with a boss at a regen point.
/// </summary>
[Serializable]
public class LevelAnimationData
{
	public int step;
	public string action = string.Empty;
	public string text = string.Empty;
	public string npc_image = string.Empty;
	public string prefab = string.Empty;
	public float delay = 0f;
	public string sceneAniName = string.Empty;
	public int isSceneAniBgmOff = 0;
	public int isSkipButton = 1;
	public int bossId = 0;
	public int regenPoint = 0;
	public float scale = 1f;

	/// <summary>Reads the value of the property the reader stands on into data.</summary>
	public void Parse(LevelAnimationData data, JsonReader reader)
	{
		string name = reader.Value != null ? reader.Value.ToString() : string.Empty;
		switch (name)
		{
			case "step": data.step = JsonUtil.GetValueInt(reader); break;
			case "action": data.action = JsonUtil.GetValue(reader); break;
			case "text": data.text = JsonUtil.GetValue(reader); break;
			case "npc_image": data.npc_image = JsonUtil.GetValue(reader); break;
			case "prefab": data.prefab = JsonUtil.GetValue(reader); break;
			case "delay": data.delay = JsonUtil.GetValueFloat(reader); break;
			case "sceneAniName": data.sceneAniName = JsonUtil.GetValue(reader); break;
			case "isSceneAniBgmOff": data.isSceneAniBgmOff = JsonUtil.GetValueInt(reader); break;
			case "isSkipButton": data.isSkipButton = JsonUtil.GetValueInt(reader); break;
			case "bossId": data.bossId = JsonUtil.GetValueInt(reader); break;
			case "regenPoint": data.regenPoint = JsonUtil.GetValueInt(reader); break;
			case "scale": data.scale = JsonUtil.GetValueFloat(reader); break;
			default: reader.Read(); break;
		}
	}
}
