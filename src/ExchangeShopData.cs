public partial class ExchangeShopData
{
}
