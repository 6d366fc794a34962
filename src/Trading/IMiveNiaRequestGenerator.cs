/*
 * Declares builders that turn trading operations into request strings. There is one builder for
 * each gateway operation, and it takes the same arguments as that operation. The order of those
 * arguments sometimes differs from the gateway's.
 */
namespace RalveLio.Trading
{
    public interface IMiveNiaRequestGenerator
    {
        string GetOpenMarketRequest(
            string currencyName, double lots, bool buy, double requestedPrice, string uniqueId);
        /// <summary>
        /// requestedPrice precedes uniqueId here, the reverse of the gateway's CloseMarket, so
        /// forwarding calls must reorder or use named arguments.
        /// </summary>
        string GetCloseMarketRequest(
            string currencyName, double lots, bool buy, double requestedPrice, string uniqueId);
        string GetOpenOrderRequest(
            string currencyName, double lots, bool buy, double requestedPrice, string uniqueId);
        string GetCancelOrderRequest(
            string currencyName, double lots, bool buy, string uniqueId);
        /// <summary>
        /// lots precedes isBuy in the limit, stop and entry-rate builders, while the gateway
        /// methods put buy first.
        /// </summary>
        string GetUpdateLimitRequest(
            string currencyName, double lots, bool isBuy, double limitValue, string uniqueId);
        string GetUpdateStopRequest(
            string currencyName, double lots, bool isBuy, double stopValue, string uniqueId);
        /// <summary>
        /// This builder keeps the gateway's order, with isBuy before lots, unlike the other update
        /// builders.
        /// </summary>
        string GetUpdateTrailingStopRequest(
            string currencyName, bool isBuy, double lots, string uniqueId, int trailingStopValue);
        string GetUpdateTrailingStopConditionRequest(
            string currencyName, bool buy, double lots, string uniqueId, int trailingStopValue, int tralingStopConditionPips);
        string GetUpdateEntryRateRequest(
            string currencyName, double lots, bool isBuy, double entryRate, string uniqueId);
        /// <summary>
        /// The query builders take no arguments except the history builder.
        /// </summary>
        string GetOpenTradesRequest();
        string GetTradingConfigurationRequest();
        string GetProviderStatisticsRequest();
        string GetHistoryRequest(string startDate, string endDate);
    }
}
