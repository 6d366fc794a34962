/*
 * Holds the base URL that the request sender gives each new RestClient.
 */
namespace RalveLio.Configuration
{
    public class MiveNiaServerConfig
    {
        public string TradingServicesUrl { get; private set; }

        public MiveNiaServerConfig(string tradingServicesUrl)
        {
            TradingServicesUrl = tradingServicesUrl;
        }
    }
}
