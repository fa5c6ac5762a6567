public static partial class EventTokenClient
{
}
