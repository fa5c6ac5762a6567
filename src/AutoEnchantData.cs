/// <summary>The automatic enchant setting: on or off, and the success rate the player aims for.</summary>
public class AutoEnchantData
{
	public bool On;
	public int enchantPercent;
}
