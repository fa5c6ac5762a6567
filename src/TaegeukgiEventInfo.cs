/// <summary>The player's progress in the flag event (partial: the event part writes its fields in a file of its own).</summary>
public partial class TaegeukgiEventInfo
{
}
