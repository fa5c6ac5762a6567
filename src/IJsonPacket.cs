/// <summary>
/// Marker for every reply class that WWWUtil parses from the server's JSON (Monster.JsonConverter
/// fills the fields marked with the Property* attributes). Each reply declares its own now, err and
/// detail fields, so the interface itself has no members.
/// </summary>
public interface IJsonPacket
{
}
