/// <summary>One choice the crack bless master offers: a character or a group of them.</summary>
public class CrackBlessMaster : CrackBlessTarget
{
	/// <summary>A group entry that may be picked together with other entries.</summary>
	public bool isMultiSelectable;

	public CrackBlessMaster(TYPE type, int id, bool isMultiSelectable) : base(type, id)
	{
		this.isMultiSelectable = isMultiSelectable;
	}
}
