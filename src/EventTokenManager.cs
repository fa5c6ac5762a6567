public partial class EventTokenManager
{
}
