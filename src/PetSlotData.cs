/*
 * Bundles a pet, its in-use flag and its click callback for PetSlot.SetData; the extras default to
 * false and null.
 */
using LitJson;

public class PetSlotData
{
	public PetData data;
	public bool isUsing;
	public PetSlotBase.OnClickListener onClickListener;
	
	public PetSlotData(PetData _data, bool _isUsing = false, PetSlotBase.OnClickListener _listener = null)
	{
		data = _data;
		isUsing = _isUsing;
		onClickListener = _listener;
	}
}
