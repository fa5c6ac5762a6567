public static partial class ExchangeClient
{
}
