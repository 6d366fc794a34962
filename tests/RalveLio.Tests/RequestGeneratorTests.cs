/*
 * Pins the exact request strings the generator builds, including query order and the parameter
 * names the server reads, while the current culture is German.
 */
using System.Globalization;
using RalveLio.Trading;
using Xunit;

namespace RalveLio.Tests
{
    public class RequestGeneratorTests
    {
        [Fact]
        public void RequestsWriteNumbersWithAPointAndTheQueryNamesTheServiceReads()
        {
            var culture = CultureInfo.CurrentCulture;
            // German culture writes 0.5 as 0,5, but the expected strings need a decimal point
            // because the server parses numbers with the invariant culture; the finally block
            // restores the culture for other tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var generator = new MiveNiaRequestGeneratorImpl();

                Assert.Equal("open/market/?currencyName=EUR/USD&lots=0.5&buy=True&requestedPrice=1.2345&uniqueId=7",
                    generator.GetOpenMarketRequest("EUR/USD", 0.5, true, 1.2345, "7"));
                Assert.Equal("close/market/?currencyName=EUR/USD&buy=False&lots=0.5&uniqueId=7&requestedPrice=1.2345",
                    generator.GetCloseMarketRequest("EUR/USD", 0.5, false, 1.2345, "7"));
                Assert.Equal("update/stop/trailingCondition/?currencyName=EUR/USD&lots=0.5&buy=True&uniqueId=7&trailingStopValue=700&trailingStopConditionPipsValue=800",
                    generator.GetUpdateTrailingStopConditionRequest("EUR/USD", true, 0.5, "7", 700, 800));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
