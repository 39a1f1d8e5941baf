namespace SolroMex.Common
{
    /// <summary>
    /// Co_SystemStatusInfo StatusName of the exchange settings
    /// </summary>
    public static class ExchangeKey
    {
        /// <summary>
        /// 货币兑换比率
        /// </summary>
        public const string CurrencyExchangeRate = "CurrencyExchangeRate";
    }
}
