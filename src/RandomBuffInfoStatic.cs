using System;

/// <summary>
/// The tables of RandomBuff_EachType: one list of buff types and their weights for each attack
/// type of the target (1 Defense, 2 Attack, 3 Complex, 4 Support), read from the buff's paramString.
/// </summary>
[Serializable]
public class RandomBuffInfoStatic : BaseBuffInfoStatic
{
	public int[] buffTypes1 = new int[0];
	public int[] rates1 = new int[0];
	public int[] buffTypes2 = new int[0];
	public int[] rates2 = new int[0];
	public int[] buffTypes3 = new int[0];
	public int[] rates3 = new int[0];
	public int[] buffTypes4 = new int[0];
	public int[] rates4 = new int[0];

	public RandomBuffInfoStatic() { }

	/// <summary>The arrays are shared with the source, which no one changes.</summary>
	public RandomBuffInfoStatic(BaseBuffInfoStatic source)
	{
		RandomBuffInfoStatic other = source as RandomBuffInfoStatic;
		if (other == null)
			return;
		buffTypes1 = other.buffTypes1;
		rates1 = other.rates1;
		buffTypes2 = other.buffTypes2;
		rates2 = other.rates2;
		buffTypes3 = other.buffTypes3;
		rates3 = other.rates3;
		buffTypes4 = other.buffTypes4;
		rates4 = other.rates4;
	}
}
