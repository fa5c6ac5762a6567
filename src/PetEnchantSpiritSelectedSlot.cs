/*
 * Shows one material slot for the given data, hiding it when data is null and toggling the block
 * overlay.
 */
using UnityEngine;

[System.Serializable]
public class PetEnchantSpiritSelectedSlot
{
	public PetSlotSource slot;
	public GameObject blockObj;

	public void SetData(PetSlotSourceData data, bool block=false)
	{
		if (null != blockObj)
			blockObj.SetActive(block);

		if (null != slot)
		{
			slot.gameObject.SetActive(null != data ? true : false);
			if (null != data)
				slot.SetData(data);
		}
	}
}
