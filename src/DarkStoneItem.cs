/// <summary>
/// A dark stone the player owns (MyData.darkEnchantItemList). Partial: the enchant part writes its
/// fields in a file of its own.
/// </summary>
public partial class DarkStoneItem
{
}
