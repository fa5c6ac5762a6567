using System.Collections.Generic;

/// <summary>
/// One group of a character exchange event: the characters that can be had (with their cut-in
/// pictures) and, for each exchange made so far (0, 1 ...), the materials the next one costs.
/// </summary>
public class EventCharExchangeDataDetail
{
	public List<int> character_ids = new List<int>();
	public List<int> character_cut = new List<int>();
	/// <summary>material[n]: the materials of the exchange after n exchanges.</summary>
	public List<List<EventCharExchangeMaterial>> material = new List<List<EventCharExchangeMaterial>>();

	/// <summary>The materials of the next exchange for the character, or null when all are made.</summary>
	public List<EventCharExchangeMaterial> GetMaterial(int exchangeCount, int characterId)
	{
		if (exchangeCount < 0 || exchangeCount >= material.Count || material[exchangeCount] == null)
			return null;
		List<EventCharExchangeMaterial> list = new List<EventCharExchangeMaterial>();
		foreach (EventCharExchangeMaterial item in material[exchangeCount])
		{
			EventCharExchangeMaterial copy = item.Copy();
			if (copy.type == REWARD_TYPE.CHARACTER && copy.id == 0)
				copy.id = characterId;
			list.Add(copy);
		}
		return list;
	}
}
