/// <summary>Pet enchant experience table row: the points a pet of a grade needs to reach an enchant level.</summary>
public class PetExpData
{
	public int maxexp;
}
