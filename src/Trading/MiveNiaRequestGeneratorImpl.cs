/*
 * Builds the relative path and query string for each trading endpoint, which the gateway sends as
 * a GET against the configured base URL. Most methods start a StringBuilder with a fixed endpoint
 * path ending in a slash, then append '?' and name=value pairs joined by '&'. The three
 * parameterless ones return a bare path. Doubles are written with the invariant culture so the
 * decimal separator is a dot, bools come out as True or False, and ints are appended directly.
 * Strings are appended as given, without URL escaping, so a value holding '&', '=' or spaces would
 * change the query.
 */
using System.Globalization;
using System.Text;

namespace RalveLio.Trading
{
    public class MiveNiaRequestGeneratorImpl : IMiveNiaRequestGenerator
    {
        public string GetOpenMarketRequest(string currencyName, double lots, bool buy, double requestedPrice, string uniqueId)
        {
            // For example, EURUSD, 0.1 lots, buy, price 1.0852 and id 123 give
            // open/market/?currencyName=EURUSD&lots=0.1&buy=True&requestedPrice=1.0852&uniqueId=123.
            var path = new StringBuilder("open/market/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&lots=");
            // Without the invariant culture, a culture that uses a comma as decimal separator
            // would write 0,1 instead of 0.1.
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&buy=");
            // StringBuilder appends a bool through its ToString, giving True or False with a
            // capital letter.
            path.Append(buy);
            path.Append("&requestedPrice=");
            path.Append(requestedPrice.ToString(CultureInfo.InvariantCulture));
            path.Append("&uniqueId=");
            path.Append(uniqueId);

            return path.ToString();
        }

        public string GetCloseMarketRequest(string currencyName, double lots, bool buy, double requestedPrice, string uniqueId)
        {
            // Carries the same five keys as the market open, listed in a different order, under
            // the close/market/ path.
            var path = new StringBuilder("close/market/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&buy=");
            path.Append(buy);
            path.Append("&lots=");
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&uniqueId=");
            path.Append(uniqueId);
            path.Append("&requestedPrice=");
            path.Append(requestedPrice.ToString(CultureInfo.InvariantCulture));

            return path.ToString();
        }

        public string GetOpenOrderRequest(string currencyName, double lots, bool buy, double requestedPrice, string uniqueId)
        {
            // Pending orders use open/pending/ with the same keys, in the same order, as a market
            // open.
            var path = new StringBuilder("open/pending/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&lots=");
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&buy=");
            path.Append(buy);
            path.Append("&requestedPrice=");
            path.Append(requestedPrice.ToString(CultureInfo.InvariantCulture));
            path.Append("&uniqueId=");
            path.Append(uniqueId);

            return path.ToString();
        }

        public string GetCancelOrderRequest(string currencyName, double lots, bool buy, string uniqueId)
        {
            // Cancelling a pending order goes to close/pending/ and sends no price, only the keys
            // that identify the order.
            var path = new StringBuilder("close/pending/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&lots=");
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&buy=");
            path.Append(buy);
            path.Append("&uniqueId=");
            path.Append(uniqueId);

            return path.ToString();
        }

        /// <summary>
        /// The parameter is isBuy but the key stays buy, as in the other requests; the new value
        /// goes last under limitValue.
        /// </summary>
        public string GetUpdateLimitRequest(string currencyName, double lots, bool isBuy, double limitValue, string uniqueId)
        {
            var path = new StringBuilder("update/limit/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&lots=");
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&buy=");
            path.Append(isBuy);
            path.Append("&uniqueId=");
            path.Append(uniqueId);
            path.Append("&limitValue=");
            path.Append(limitValue.ToString(CultureInfo.InvariantCulture));

            return path.ToString();
        }

        /// <summary>
        /// Built like the limit update; only the path and the final key, stopValue, differ.
        /// </summary>
        public string GetUpdateStopRequest(string currencyName, double lots, bool isBuy, double stopValue, string uniqueId)
        {
            var path = new StringBuilder("update/stop/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&lots=");
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&buy=");
            path.Append(isBuy);
            path.Append("&uniqueId=");
            path.Append(uniqueId);
            path.Append("&stopValue=");
            path.Append(stopValue.ToString(CultureInfo.InvariantCulture));

            return path.ToString();
        }

        public string GetUpdateTrailingStopRequest(string currencyName, bool buy, double lots, string uniqueId, int trailingStopValue)
        {
            var path = new StringBuilder("update/stop/trailing/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&lots=");
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&buy=");
            path.Append(buy);
            path.Append("&uniqueId=");
            path.Append(uniqueId);
            path.Append("&trailingStopValue=");
            // The trailing distance is an int, appended without a culture argument, unlike the
            // doubles above.
            path.Append(trailingStopValue);

            return path.ToString();
        }

        /// <summary>
        /// Extends the trailing stop request with one more int; the parameter
        /// tralingStopConditionPips is sent under the key trailingStopConditionPipsValue.
        /// </summary>
        public string GetUpdateTrailingStopConditionRequest(string currencyName, bool buy, double lots, string uniqueId, int trailingStopValue, int tralingStopConditionPips)
        {
            var path = new StringBuilder("update/stop/trailingCondition/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&lots=");
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&buy=");
            path.Append(buy);
            path.Append("&uniqueId=");
            path.Append(uniqueId);
            path.Append("&trailingStopValue=");
            path.Append(trailingStopValue);
            path.Append("&trailingStopConditionPipsValue=");
            path.Append(tralingStopConditionPips);

            return path.ToString();
        }
 
        public string GetUpdateEntryRateRequest(string currencyName, double lots, bool isBuy, double entryRate, string uniqueId)
        {
            // The entryRate argument is sent under the key entryValue.
            var path = new StringBuilder("update/entry/");

            path.Append("?");
            path.Append("currencyName=");
            path.Append(currencyName);
            path.Append("&lots=");
            path.Append(lots.ToString(CultureInfo.InvariantCulture));
            path.Append("&buy=");
            path.Append(isBuy);
            path.Append("&uniqueId=");
            path.Append(uniqueId);
            path.Append("&entryValue=");
            path.Append(entryRate.ToString(CultureInfo.InvariantCulture));

            return path.ToString();
        }

        /// <summary>
        /// The three parameterless requests return a constant path with no '?' and no query.
        /// </summary>
        public string GetOpenTradesRequest()
        {
            return "getOpen/";
        }

        public string GetTradingConfigurationRequest()
        {
            return "getTradingConfiguration/";
        }

        public string GetProviderStatisticsRequest()
        {
            return "getProviderStatistics/";
        }

        /// <summary>
        /// Both dates are appended as given, with no parsing or formatting; strings in the
        /// yyyy-MM-dd form that DateUtil produces give getHistory/?startDate=...&amp;endDate=....
        /// </summary>
        public string GetHistoryRequest(string startDate, string endDate)
        {
            var path = new StringBuilder("getHistory/");

            path.Append("?");
            path.Append("startDate=");
            path.Append(startDate);
            path.Append("&endDate=");
            path.Append(endDate);

            return path.ToString();
        }
    }
}
