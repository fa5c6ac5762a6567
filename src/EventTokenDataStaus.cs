public partial class EventTokenDataStaus
{
}
