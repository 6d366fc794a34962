/*
 * Declares the trading operations a gateway exposes: opening and closing market trades, placing
 * and cancelling pending orders, changing a trade's stop, limit, trailing stop and entry rate, and
 * reading open trades, configuration, provider statistics and closed-trade history. Each call
 * returns its own typed response message from RalveLio.Model. Trade-level calls take the currency
 * name, direction, lot size and a caller-supplied unique id.
 */
using RestSharp;
using RalveLio.Model;

namespace RalveLio.Trading
{
    public interface IMiveNiaGateway
    {
        NewMarketTradeResponseMessage OpenMarket(string currencyName, double lots, bool buy, double requestedPrice, string uniqueId);
        NewOrderResponseMessage OpenOrder(string currencyName, double lots, bool buy, double requestedPrice, string uniqueId);
        OrderCanceledResponseMessage CancelOrder(string currencyName, double lots, bool buy, string uniqueId);
        /// <summary>
        /// Unlike OpenMarket, requestedPrice comes after uniqueId here, so callers must watch the
        /// argument order.
        /// </summary>
        TradeClosedResponseMessage CloseMarket(string currencyName, double lots, bool buy, string uniqueId, double requestedPrice);
        /// <summary>
        /// Here buy precedes lots, whereas GetUpdateStopRequest takes lots first.
        /// </summary>
        UpdateValueResponseMessage UpdateStop(string currencyName, bool buy, double lots, string uniqueId, double stopValue);
        UpdateTrailingStopValueResponseMessage UpdateTrailingStop(string currencyName, bool buy, double lots, string uniqueId, int trailingStopValue);
        /// <summary>
        /// Both trailing-stop calls return the same response type.
        /// </summary>
        UpdateTrailingStopValueResponseMessage UpdateTrailingStopCondition(string currencyName, bool buy, double lots, string uniqueId, int trailingStopValue, int trailingStopConditionPips);
        UpdateValueResponseMessage UpdateLimit(string currencyName, bool buy, double lots, string uniqueId, double limitValue);
        UpdateValueResponseMessage UpdateEntryRate(string currencyName, bool buy, double lots, string uniqueId, double entryValue);
        OpenTradesResponseMessage GetOpenTrades();
        TradingConfigurationResponseMessage GetTradingConfiguration();
        ProviderStatisticsResponseMessage GetProviderStatistics();
        /// <summary>
        /// The dates are plain strings, so their format is not fixed by this interface.
        /// </summary>
        ClosedTradesResponseMessage GetHistory(string startDate, string endDate);
    }
}
