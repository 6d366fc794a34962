using System.Net.Http;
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

            // An error status, a transport failure or an unreadable body is thrown, so callers never
            // take an empty or default result for the server's answer.
            if (!response.IsSuccessful)
            {
                throw new HttpRequestException("Trading request failed, HTTP status " + (int)response.StatusCode + ": " + response.ErrorMessage, response.ErrorException);
            }

            return response.Data;
        }
    }
}
