/// <summary>One food of the guild monster's food shop: its kind and the satiety it gives.</summary>
public struct sGuildMonsterEatShopData
{
	public GUILDMONSTER_EAT_TYPE type;
	public int addSatiety;
}
