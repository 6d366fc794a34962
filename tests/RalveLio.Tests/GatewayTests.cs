using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using RalveLio.Configuration;
using RalveLio.Stubs;
using RalveLio.Trading;
using RalveLio.Utils;
using Xunit;

namespace RalveLio.Tests
{
    /// <summary>
    /// Starts the trading server stand-in on a free loopback port for the gateway tests.
    /// </summary>
    public class TradingServerFixture : IDisposable
    {
        public string Address { get; }

        private readonly TradingServer _server;

        public TradingServerFixture()
        {
            // Port 0 makes the operating system pick a free port, and the probe is then stopped so
            // the server's HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            // These credentials must match the ones the gateway sends, or every request gets
            // status 401; a minimum amount and step of 0.1 admit the 1 and 2 lots used below.
            _server = new TradingServer(Address, "demo_provider", "YOUR_PASSWORD", 0.1, 0.1);
        }

        public void Dispose()
        {
            _server.Dispose();
        }
    }

    public class GatewayTests : IClassFixture<TradingServerFixture>
    {
        private readonly IMiveNiaGateway _gateway;

        private readonly string _address;

        public GatewayTests(TradingServerFixture fixture)
        {
            _address = fixture.Address;
            _gateway = new MiveNiaGatewayImpl(new FenbeTorAuthenticationInfo("demo_provider", "YOUR_PASSWORD"), new MiveNiaServerConfig(_address));
        }

        /// <summary>
        /// Opens a 1-lot EUR/USD buy at openRate and closes it at closeRate, so the closed trade's
        /// pips are (closeRate - openRate) / 0.0001.
        /// </summary>
        private string OpenAndClose(double openRate, double closeRate)
        {
            var uniqueId = UniqueIdGenerator.GetNextUniqueId();
            Assert.True(_gateway.OpenMarket("EUR/USD", 1, true, openRate, uniqueId).Success);
            Assert.True(_gateway.CloseMarket("EUR/USD", 1, true, uniqueId, closeRate).Success);
            return uniqueId;
        }

        [Fact]
        public void TradingConfigurationComesFromTheServer()
        {
            var response = _gateway.GetTradingConfiguration();

            Assert.True(response.Success);
            Assert.Equal(0.1, response.MinAmount);
            Assert.Equal(0.1, response.MinAmountStep);
        }

        [Fact]
        public void MarketTradeIsOpenedListedUpdatedAndClosed()
        {
            var uniqueId = UniqueIdGenerator.GetNextUniqueId();

            var opened = _gateway.OpenMarket("EUR/USD", 2, true, 1.1, uniqueId);
            Assert.True(opened.Success);
            Assert.Equal(1.1, opened.EntryRate);
            Assert.Equal(1.0, _gateway.UpdateStop("EUR/USD", true, 2, uniqueId, 1.0).NewValue);
            // The open at 1.1 stored 1.1 as the last EUR/USD price; 100 pips of 0.0001 is 0.01,
            // and for a buy the server puts the stop that far below, giving 1.09.
            var trailing = _gateway.UpdateTrailingStop("EUR/USD", true, 2, uniqueId, 100);
            Assert.Equal(100, trailing.NewTrailingStopValue);
            Assert.Equal(1.09, trailing.NewStopValue);
            // The server stores 70 as the trailing stop and 80 as the condition but does not
            // recompute the stop, so the listing below still shows 1.09.
            var condition = _gateway.UpdateTrailingStopCondition("EUR/USD", true, 2, uniqueId, 70, 80);
            Assert.Equal(80, condition.NewTrailingStopConditionValue);
            Assert.Equal(70, condition.NewTrailingStopValue);
            Assert.Equal(1.2, _gateway.UpdateLimit("EUR/USD", true, 2, uniqueId, 1.2).NewValue);

            var listed = _gateway.GetOpenTrades().OpenPositions.Single(p => p.UniqueId == uniqueId);
            Assert.Equal(opened.BrokerTicket, listed.BrokerTicket);
            Assert.Equal(1.09, listed.StopValue);
            Assert.Equal(70, listed.TrailingStopValue);
            Assert.Equal(80, listed.TrailingStopConditionPipsValue);
            Assert.Equal(1.2, listed.LimitValue);

            // Gain 1.105 - 1.1 = 0.005, times 2 lots times 100000, gives 1000 after rounding to
            // two places; commission and interest are zero, so net equals gross.
            var closed = _gateway.CloseMarket("EUR/USD", 2, true, uniqueId, 1.105);
            Assert.True(closed.Success);
            Assert.Equal(1000, closed.GrossPnl);
            Assert.Equal(1000, closed.NetPnl);
            Assert.DoesNotContain(_gateway.GetOpenTrades().OpenPositions, p => p.UniqueId == uniqueId);
        }

        [Fact]
        public void PendingOrderIsPlacedListedMovedAndCanceled()
        {
            var uniqueId = UniqueIdGenerator.GetNextUniqueId();

            Assert.True(_gateway.OpenOrder("EUR/USD", 1, false, 1.3, uniqueId).Success);
            Assert.Equal(1.3, _gateway.GetOpenTrades().OpenOrders.Single(o => o.UniqueId == uniqueId).EntryRate);
            var moved = _gateway.UpdateEntryRate("EUR/USD", false, 1, uniqueId, 1.25);
            Assert.True(moved.Success);
            Assert.Equal(1.25, moved.NewValue);

            var canceled = _gateway.CancelOrder("EUR/USD", 1, false, uniqueId);
            Assert.True(canceled.Success);
            // The canceled order reports the entry rate it was moved to, not the 1.3 it was placed
            // at.
            Assert.Equal(1.25, canceled.PriceOpen);
            Assert.False(string.IsNullOrEmpty(canceled.DateCanceled));
            Assert.DoesNotContain(_gateway.GetOpenTrades().OpenOrders, o => o.UniqueId == uniqueId);
        }

        [Fact]
        public void HistoryHoldsTheClosedTradeAndTheCanceledOrder()
        {
            var tradeId = OpenAndClose(1.1, 1.1);
            var orderId = UniqueIdGenerator.GetNextUniqueId();
            Assert.True(_gateway.OpenOrder("EUR/USD", 1, true, 1.3, orderId).Success);
            Assert.True(_gateway.CancelOrder("EUR/USD", 1, true, orderId).Success);

            var culture = CultureInfo.CurrentCulture;
            // Thai culture uses the Buddhist calendar by default, so the history dates must still
            // reach the server as Gregorian yyyy-MM-dd, or it answers error code 7 with Success
            // false.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            var history = _gateway.GetHistory(DateUtil.GetStartDate(), DateUtil.GetEndDate());
            CultureInfo.CurrentCulture = culture;

            Assert.True(history.Success);
            Assert.Contains(history.ClosedPositions, p => p.UniqueId == tradeId);
            Assert.Contains(history.CanceledOrders, o => o.UniqueId == orderId);
        }

        [Fact]
        public void ProviderStatisticsCountTheClosedTrade()
        {
            // Read first because other tests in the class may already have closed trades on the
            // same shared server.
            var before = _gateway.GetProviderStatistics();
            // The trade gains 0.001, which is 10 pips of 0.0001; that is above zero, so it counts
            // as a win, and it rounds to 10 for the best-trade figure.
            OpenAndClose(1.1, 1.101);

            var after = _gateway.GetProviderStatistics();

            Assert.True(after.Success);
            Assert.Equal(before.Trades + 1, after.Trades);
            Assert.Equal(before.TotalWinTrades + 1, after.TotalWinTrades);
            Assert.Equal(10, after.BestTradePips);
        }

        [Fact]
        public void RefusalsComeBackWithCodeAndMessage()
        {
            var wrongPassword = new MiveNiaGatewayImpl(new FenbeTorAuthenticationInfo("demo_provider", "wrong"), new MiveNiaServerConfig(_address));
            // The server answers a wrong Authorization header with status 401, and the test
            // expects the gateway to throw rather than return a response object.
            var refused = Assert.Throws<HttpRequestException>(() => wrongPassword.GetHistory(DateUtil.GetStartDate(), DateUtil.GetEndDate()));
            Assert.Contains("401", refused.Message);

            // An unknown uniqueId is refused inside the server's handler, which still answers with
            // status 200 and a body holding Success false, error code 4 and a message.
            var unknown = _gateway.UpdateStop("EUR/USD", true, 1, "unknown", 1.0);
            Assert.False(unknown.Success);
            Assert.NotEqual(0, unknown.ErrorCode);
            Assert.False(string.IsNullOrEmpty(unknown.ErrorMessage));
        }
    }
}
