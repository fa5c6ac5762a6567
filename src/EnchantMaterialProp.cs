/// <summary>A material an enchant or growth step takes: its id and how many.</summary>
public class EnchantMaterialProp
{
	public int matId;
	public int count;
}
