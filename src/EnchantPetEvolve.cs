/*
 * Keeps evolve inputs and results in PetEvolveCalculateData, and wraps a serializable material
 * slot that toggles a block overlay and shows its source slot only when given data.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetEvolveCalculateData
{
	public PetData Target;
	public PetEvolveMaterialData EvolveData;
	public List<PetData> NextDatas = new List<PetData>();
	public List<PetData> Materials = new List<PetData>();
}

[System.Serializable]
public class PetEvolveSourceSlot
{
	public PetSlotSource sourceSlot;
	public GameObject blockObj;

	public void SetData(PetSlotSource.PetSlotData data, bool block = false)
	{
		if ( null != blockObj )
		{
			blockObj.SetActive(block);
		}

		if ( null != sourceSlot )
		{
			// Null data hides the slot without clearing its previous content.
			sourceSlot.gameObject.SetActive(null != data);

			if ( null != data )
			{
				sourceSlot.SetData(data);
			}
		}
	}
}
