public partial class EventTokenData
{
}
