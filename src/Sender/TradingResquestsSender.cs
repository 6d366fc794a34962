using RestSharp;
using RestSharp.Authenticators;
using RalveLio.Configuration;

namespace RalveLio.Sender
{
    /// <summary>
    /// Every call builds a new RestClient, so no connection or authenticator state is shared
    /// between requests.
    /// </summary>
    public class TradingResquestsSender
    {
        /// <summary>
        /// The path is resolved against TradingServicesUrl, always with GET, and the response body
        /// is deserialized into TResult.
        /// </summary>
        public static TResult SendRequest<TResult>(
            MiveNiaServerConfig config, 
            FenbeTorAuthenticationInfo authenticationsInfo,
            string tradingRequest) where TResult : new()
        {
            var client = new RestClient(config.TradingServicesUrl);
            client.Authenticator = new HttpBasicAuthenticator(authenticationsInfo.ElmeTraUsername, authenticationsInfo.ElmeTraPassword);

            var request = new RestRequest(tradingRequest, Method.GET);

            var response = client.Execute<TResult>(request);

            // Only Data is returned, so HTTP status and transport errors are not seen by callers
            // and may surface as empty or default results.
            return response.Data;
        }
    }
}
