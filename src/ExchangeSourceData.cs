using System.Collections.Generic;

/// <summary>
/// One thing an exchange event asks for: a character, pet or equipment (type) of any of the ids,
/// need_qty of them; an equipment may name its own large icon and tooltip.
/// </summary>
public class ExchangeSourceData
{
	public REWARD_TYPE type;
	public List<int> ids = new List<int>();
	public int need_qty;
	public string icon = string.Empty;
	public string tooltip = string.Empty;
}
