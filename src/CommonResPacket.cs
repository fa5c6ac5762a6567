/// <summary>
/// Base of the boss raid web replies (WWWBossRaidPacket). Each reply declares its own now, err and
/// detail fields; the base only makes them IJsonPacket.
/// </summary>
public class CommonResPacket : IJsonPacket
{
}
