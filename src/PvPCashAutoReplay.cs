/// <summary>
/// The notice shown when the player chooses to replay PvP automatically for crystals: the popup's
/// own text tells the cost; closing it keeps the choice.
/// </summary>
public class PvPCashAutoReplay : AbstractPopupUI<PvPCashAutoReplay>
{
}
