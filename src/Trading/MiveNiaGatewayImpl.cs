/*
 * Turns each trading call into one authenticated HTTP GET. A method asks the request generator for
 * a relative path with its query string. It then hands that path, with the stored server config
 * and credentials, to the static sender, which builds a new RestClient on the base URL, applies
 * basic authentication and deserializes the reply into the method's response type. Nothing changes
 * after construction, so calls need no particular order. An HTTP error status, a transport failure
 * or an unreadable body reaches the caller as an HttpRequestException, not as a response object.
 */
using RalveLio.Configuration;
using RalveLio.Model;
using RalveLio.Sender;

namespace RalveLio.Trading
{
    public class MiveNiaGatewayImpl : IMiveNiaGateway
    {
        /// <summary>
        /// Created here rather than passed in, so only the server config and credentials vary
        /// between gateway instances.
        /// </summary>
        private readonly IMiveNiaRequestGenerator _generator = new MiveNiaRequestGeneratorImpl();

        private readonly FenbeTorAuthenticationInfo _authenticationInfo;

        private readonly MiveNiaServerConfig _config;

        /// <summary>
        /// Neither argument is checked; a null config or credentials object only fails inside the
        /// sender, when the first request reads it.
        /// </summary>
        public MiveNiaGatewayImpl(FenbeTorAuthenticationInfo authenticationInfo, MiveNiaServerConfig config)
        {
            _authenticationInfo = authenticationInfo;
            _config = config;
        }

        /// <summary>
        /// The generator's parameter order matches this one, so the arguments pass straight
        /// through.
        /// </summary>
        public NewMarketTradeResponseMessage OpenMarket(string currencyName, double lots, bool buy, double requestedPrice, string uniqueId)
        {
            return TradingResquestsSender.SendRequest<NewMarketTradeResponseMessage>(_config, _authenticationInfo,
                    _generator.GetOpenMarketRequest(currencyName, lots, buy, requestedPrice, uniqueId));
        }


        public NewOrderResponseMessage OpenOrder(string currencyName, double lots, bool buy, double requestedPrice, string uniqueId)
        {
            return TradingResquestsSender.SendRequest<NewOrderResponseMessage>(_config, _authenticationInfo,
                _generator.GetOpenOrderRequest(currencyName, lots, buy, requestedPrice, uniqueId));
        }

        public OrderCanceledResponseMessage CancelOrder(string currencyName, double lots, bool buy, string uniqueId)
        {
            return TradingResquestsSender.SendRequest<OrderCanceledResponseMessage>(_config, _authenticationInfo,
                _generator.GetCancelOrderRequest(currencyName, lots, buy, uniqueId));
        }

        /// <summary>
        /// The generator expects requestedPrice before uniqueId, the reverse of this signature, so
        /// those two are swapped here.
        /// </summary>
        public TradeClosedResponseMessage CloseMarket(string currencyName, double lots, bool buy, string uniqueId, double requestedPrice)
        {
            return TradingResquestsSender.SendRequest<TradeClosedResponseMessage>(_config, _authenticationInfo,
                _generator.GetCloseMarketRequest(currencyName, lots, buy, requestedPrice, uniqueId));
        }

        /// <summary>
        /// This method takes buy before lots and uniqueId before stopValue, while the generator
        /// takes lots before buy and stopValue before uniqueId; the call reorders them, so check
        /// both signatures before changing either.
        /// </summary>
        public UpdateValueResponseMessage UpdateStop(string currencyName, bool buy, double lots, string uniqueId, double stopValue)
        {
            return TradingResquestsSender.SendRequest<UpdateValueResponseMessage>(_config, _authenticationInfo,
                _generator.GetUpdateStopRequest(currencyName, lots, buy, stopValue, uniqueId));
        }

        /// <summary>
        /// Here the generator shares this method's order of buy, lots and uniqueId, so nothing is
        /// reordered, unlike the stop, limit and entry updates.
        /// </summary>
        public UpdateTrailingStopValueResponseMessage UpdateTrailingStop(string currencyName, bool buy, double lots, string uniqueId, int trailingStopValue)
        {
            return TradingResquestsSender.SendRequest<UpdateTrailingStopValueResponseMessage>(_config, _authenticationInfo,
                _generator.GetUpdateTrailingStopRequest(currencyName, buy, lots, uniqueId, trailingStopValue));
        }

        public UpdateTrailingStopValueResponseMessage UpdateTrailingStopCondition(string currencyName, bool buy, double lots, string uniqueId, int trailingStopValue, int trailingStopConditionPips)
        {
            return TradingResquestsSender.SendRequest<UpdateTrailingStopValueResponseMessage>(_config, _authenticationInfo,
                _generator.GetUpdateTrailingStopConditionRequest(currencyName, buy, lots, uniqueId, trailingStopValue, trailingStopConditionPips));
        }

        public UpdateValueResponseMessage UpdateLimit(string currencyName, bool buy, double lots, string uniqueId, double limitValue)
        {
            return TradingResquestsSender.SendRequest<UpdateValueResponseMessage>(_config, _authenticationInfo,
                 _generator.GetUpdateLimitRequest(currencyName, lots, buy, limitValue, uniqueId));
        }

        public UpdateValueResponseMessage UpdateEntryRate(string currencyName, bool buy, double lots, string uniqueId, double entryValue)
        {
            return TradingResquestsSender.SendRequest<UpdateValueResponseMessage>(_config, _authenticationInfo,
                _generator.GetUpdateEntryRateRequest(currencyName, lots, buy, entryValue, uniqueId));
        }

        /// <summary>
        /// Takes no arguments; the generator returns a fixed path, and the reply holds both pending
        /// orders and open positions.
        /// </summary>
        public OpenTradesResponseMessage GetOpenTrades()
        {
            return TradingResquestsSender.SendRequest<OpenTradesResponseMessage>(_config, _authenticationInfo,
                _generator.GetOpenTradesRequest());
        }

        public TradingConfigurationResponseMessage GetTradingConfiguration()
        {
            return TradingResquestsSender.SendRequest<TradingConfigurationResponseMessage>(_config, _authenticationInfo,
                _generator.GetTradingConfigurationRequest());
        }

        public ProviderStatisticsResponseMessage GetProviderStatistics()
        {
            return TradingResquestsSender.SendRequest<ProviderStatisticsResponseMessage>(_config, _authenticationInfo,
                _generator.GetProviderStatisticsRequest());
        }

        /// <summary>
        /// The date strings go into the query unchanged, so they must already be in the form the
        /// server expects.
        /// </summary>
        public ClosedTradesResponseMessage GetHistory(string startDate, string endDate)
        {
            return TradingResquestsSender.SendRequest<ClosedTradesResponseMessage>(_config, _authenticationInfo,
                _generator.GetHistoryRequest(startDate, endDate));
        }
    }
}
