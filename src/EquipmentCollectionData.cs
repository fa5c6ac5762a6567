using System.Collections.Generic;

/// <summary>
/// The user's progress on one equipment collection: the items of it collected so far, whether it
/// is complete, and whether its reward was taken.
/// </summary>
public class EquipmentCollectionData
{
	public List<int> _collectedItemID = new List<int>();
	public bool _completed_yn;
	public bool _reward_yn;
}
