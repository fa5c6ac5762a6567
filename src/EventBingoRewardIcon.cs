/*
 * Fills the reward icons and quantity labels at Start from the rewards array in the bundled
 * EventBingoData JSON asset, using each entry's 1-based "no" as the slot index.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/EventBingoRewardIcon")]
public class EventBingoRewardIcon : MonoBehaviour {
	public UILabel[] m_qtyLabel;
	public RewardIcon[] m_rewardIconData;

	void Start () {
		RewawrdIconSetting ();
	}

	void RewawrdIconSetting()
	{
		TextAsset data = AssetBundleLoader.Load<TextAsset>("text/data/EventBingoData.txt");
		string text = data.text;
		var reader = new LitJson.JsonReader(text);
		
		while (reader.Read()) 
		{
			if (!JsonUtil.IsPropertyToken(reader)) {
				continue;
			}
			
			if(JsonUtil.IsPropertyName(reader, "rewards")) {				
				int index = -1 ; 
				int type = -1;
				int id = -1;
				int qty = -1;
				while( reader.Read() ) 
				{
					if (JsonUtil.IsArrayEndToken(reader)) 
					{ 
						break;
					}
					else if( JsonUtil.IsPropertyName(reader, "no") )
					{
						index = JsonUtil.GetValueInt(reader) - 1;
					}
					else if( JsonUtil.IsPropertyName(reader, "type") )
					{
						type = JsonUtil.GetValueInt(reader);
					}
					else if( JsonUtil.IsPropertyName(reader, "id") )
					{
						id = JsonUtil.GetValueInt(reader);
					}
					else if( JsonUtil.IsPropertyName(reader, "qty") )
					{
						qty = JsonUtil.GetValueInt(reader);
					}

					// Icon and label are redrawn after every token once an index is known, so each
					// slot ends with its entry's last values; a field that an entry lacks keeps
					// the previous entry's value.
					if (index < 0)
					{
						continue;
					}
					m_rewardIconData[index].ShowSpriteIconWithTooltipData((REWARD_TYPE)type, id, qty, TextAnchor.UpperRight);
					// Type 2 shows the bare quantity; other types prefix it with x.
					if(type == 2)
					{
						m_qtyLabel[index].text = qty.ToString();
					}
					else
					{
						m_qtyLabel[index].text = "x" + qty.ToString();
					}
				}
			}
		}
		reader.Close();
	}
}
