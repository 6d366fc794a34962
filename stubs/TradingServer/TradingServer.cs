// Stand-in for the remote trading service, which cannot be had here: a small HTTP server on a
// loopback address that answers the requests MiveNiaRequestGeneratorImpl builds, for one account,
// with its state in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace RalveLio.Stubs
{
    public class TradingServer : IDisposable
    {
        /// <summary>
        /// Usage: TradingServer address username password [minAmount [minAmountStep]]
        /// </summary>
        public static void Main(string[] args)
        {
            var minAmount = args.Length > 3 ? double.Parse(args[3], CultureInfo.InvariantCulture) : 1;
            var minAmountStep = args.Length > 4 ? double.Parse(args[4], CultureInfo.InvariantCulture) : minAmount;
            using (new TradingServer(args[0], args[1], args[2], minAmount, minAmountStep))
            {
                Console.WriteLine("Trading server stand-in listening on " + args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        private class Refusal : Exception
        {
            public int Code { get; }

            public Refusal(int code, string message) : base(message)
            {
                Code = code;
            }
        }

        private class Position
        {
            public string UniqueId, BrokerTicket, CurrencyName;
            public double Lots, EntryRate, StopValue, LimitValue, PriceClosed;
            public bool Buy, Pending;
            public int TrailingStopValue, TrailingStopConditionPipsValue;
            public DateTime Opened, Ended;
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _authorization;
        private readonly double _minAmount;
        private readonly double _minAmountStep;
        private readonly List<Position> _open = new List<Position>();
        private readonly List<Position> _closed = new List<Position>();
        private readonly List<Position> _canceled = new List<Position>();
        private readonly Dictionary<string, double> _lastPrices = new Dictionary<string, double>();
        private long _ticket = 1000;
        private int _maxOpenTrades;

        public TradingServer(string address, string username, string password, double minAmount, double minAmountStep)
        {
            _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            _minAmount = minAmount;
            _minAmountStep = minAmountStep;
            _listener.Prefixes.Add(address);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                object body;
                try
                {
                    if (context.Request.Headers["Authorization"] != _authorization)
                    {
                        context.Response.StatusCode = 401;
                        throw new Refusal(1, "Invalid username or password");
                    }
                    body = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString);
                }
                catch (Refusal refusal)
                {
                    body = new Dictionary<string, object> { ["Success"] = false, ["ErrorCode"] = refusal.Code, ["ErrorMessage"] = refusal.Message };
                }
                if (body == null)
                {
                    context.Response.StatusCode = 404;
                }
                var bytes = JsonSerializer.SerializeToUtf8Bytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private object Answer(string path, NameValueCollection query)
        {
            switch (path)
            {
                case "getTradingConfiguration":
                    return new { Success = true, MinAmount = _minAmount, MinAmountStep = _minAmountStep };
                case "getOpen":
                    return new
                    {
                        Success = true,
                        OpenPositions = _open.Where(p => !p.Pending).Select(MarketTrade).ToList(),
                        OpenOrders = _open.Where(p => p.Pending).Select(Order).ToList()
                    };
                case "open/market":
                case "open/pending":
                    return Open(query, path == "open/pending");
                case "close/market":
                    {
                        var trade = Find(query, false);
                        trade.PriceClosed = Quote(query, "requestedPrice");
                        trade.Ended = DateTime.UtcNow;
                        _open.Remove(trade);
                        _closed.Add(trade);
                        return Closed(trade);
                    }
                case "close/pending":
                    {
                        var order = Find(query, true);
                        order.Ended = DateTime.UtcNow;
                        _open.Remove(order);
                        _canceled.Add(order);
                        return Canceled(order);
                    }
                case "update/stop":
                    {
                        var position = Find(query, null);
                        position.StopValue = Number(query, "stopValue");
                        return new { Success = true, ValueType = "stop", NewValue = position.StopValue };
                    }
                case "update/limit":
                    {
                        var position = Find(query, null);
                        position.LimitValue = Number(query, "limitValue");
                        return new { Success = true, ValueType = "limit", NewValue = position.LimitValue };
                    }
                case "update/entry":
                    {
                        var order = Find(query, true);
                        order.EntryRate = Number(query, "entryValue");
                        return new { Success = true, ValueType = "entry rate", NewValue = order.EntryRate };
                    }
                case "update/stop/trailing":
                    {
                        var position = Find(query, null);
                        position.TrailingStopValue = (int)Number(query, "trailingStopValue");
                        var distance = position.TrailingStopValue * Pip(position.CurrencyName);
                        var rate = _lastPrices[position.CurrencyName];
                        position.StopValue = Math.Round(position.Buy ? rate - distance : rate + distance, 5);
                        return new { Success = true, position.UniqueId, position.BrokerTicket, ValueType = "trailing stop", NewTrailingStopValue = position.TrailingStopValue, NewStopValue = position.StopValue };
                    }
                case "update/stop/trailingCondition":
                    {
                        var position = Find(query, null);
                        position.TrailingStopValue = (int)Number(query, "trailingStopValue");
                        position.TrailingStopConditionPipsValue = (int)Number(query, "trailingStopConditionPipsValue");
                        return new { Success = true, position.UniqueId, position.BrokerTicket, ValueType = "trailing stop condition", NewTrailingStopValue = position.TrailingStopValue, NewTrailingStopConditionValue = position.TrailingStopConditionPipsValue };
                    }
                case "getHistory":
                    {
                        var start = Day(query, "startDate");
                        var end = Day(query, "endDate").AddDays(1);
                        return new
                        {
                            Success = true,
                            ClosedPositions = _closed.Where(p => p.Ended >= start && p.Ended < end).Select(Closed).ToList(),
                            CanceledOrders = _canceled.Where(p => p.Ended >= start && p.Ended < end).Select(Canceled).ToList()
                        };
                    }
                case "getProviderStatistics":
                    {
                        var pips = _closed.Select(p => Pips(p, p.PriceClosed)).ToList();
                        var wins = pips.Count(p => p > 0);
                        var now = DateTime.UtcNow;
                        return new
                        {
                            Success = true,
                            CountryName = "",
                            HasLiveHollowers = "",
                            Trades = pips.Count,
                            TotalWinTrades = wins,
                            TotalWinTradesPercent = pips.Count == 0 ? 0 : 100.0 * wins / pips.Count,
                            Profit = (int)Math.Round(pips.Sum()),
                            AvgPipsPerTrade = pips.Count == 0 ? 0 : Math.Round(pips.Average(), 1),
                            AvgTradeTimeInSecs = _closed.Count == 0 ? 0 : _closed.Average(p => (p.Ended - p.Opened).TotalSeconds),
                            BestTradePips = pips.Count == 0 ? 0 : (int)Math.Round(pips.Max()),
                            WorstTradePips = pips.Count == 0 ? 0 : (int)Math.Round(pips.Min()),
                            MaxOpenTrades = _maxOpenTrades,
                            StatsLastUpdateDate = UtcText(now),
                            StatsLastUpdateDateUtcTimeStamp = Timestamp(now)
                        };
                    }
                default:
                    return null;
            }
        }

        private object Open(NameValueCollection query, bool pending)
        {
            var lots = Number(query, "lots");
            var steps = lots / _minAmountStep;
            if (lots < _minAmount || Math.Abs(steps - Math.Round(steps)) > 1e-9)
            {
                throw new Refusal(2, "Lots must be at least " + _minAmount + " in steps of " + _minAmountStep);
            }
            var uniqueId = Text(query, "uniqueId");
            if (_open.Concat(_closed).Concat(_canceled).Any(p => p.UniqueId == uniqueId))
            {
                throw new Refusal(3, "uniqueId " + uniqueId + " was used before");
            }
            var position = new Position
            {
                UniqueId = uniqueId,
                BrokerTicket = (++_ticket).ToString(),
                CurrencyName = Text(query, "currencyName"),
                Lots = lots,
                Buy = Bool(query),
                Pending = pending,
                EntryRate = Quote(query, "requestedPrice"),
                Opened = DateTime.UtcNow
            };
            _open.Add(position);
            _maxOpenTrades = Math.Max(_maxOpenTrades, _open.Count(p => !p.Pending));
            return pending ? Order(position) : MarketTrade(position);
        }

        /// <summary>
        /// The open trade (pending false), pending order (true) or either (null) that the request's
        /// uniqueId, currency and direction name.
        /// </summary>
        private Position Find(NameValueCollection query, bool? pending)
        {
            var uniqueId = Text(query, "uniqueId");
            var position = _open.FirstOrDefault(p => p.UniqueId == uniqueId && (pending == null || p.Pending == pending));
            if (position == null)
            {
                throw new Refusal(4, "No open " + (pending == true ? "pending order" : "trade") + " with uniqueId " + uniqueId);
            }
            if (position.CurrencyName != Text(query, "currencyName") || position.Buy != Bool(query))
            {
                throw new Refusal(5, "Currency or direction differs from the position " + uniqueId);
            }
            return position;
        }

        private static string Text(NameValueCollection query, string name)
        {
            return query[name] ?? throw new Refusal(6, "Missing " + name);
        }

        private static double Number(NameValueCollection query, string name)
        {
            if (!double.TryParse(Text(query, name), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                throw new Refusal(6, "Invalid " + name + ": " + query[name]);
            }
            return value;
        }

        private static bool Bool(NameValueCollection query)
        {
            return bool.TryParse(Text(query, "buy"), out var buy) ? buy : throw new Refusal(6, "Invalid buy: " + query["buy"]);
        }

        private static DateTime Day(NameValueCollection query, string name)
        {
            if (!DateTime.TryParseExact(Text(query, name), "yyyy-MM-dd", CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var day))
            {
                throw new Refusal(7, name + " must be in the form yyyy-MM-dd: " + query[name]);
            }
            return day;
        }

        /// <summary>
        /// Reads a price and keeps it as the currency's last quoted rate.
        /// </summary>
        private double Quote(NameValueCollection query, string name)
        {
            return _lastPrices[Text(query, "currencyName")] = Number(query, name);
        }

        private static double Pip(string currencyName)
        {
            return currencyName.Contains("JPY") ? 0.01 : 0.0001;
        }

        /// <summary>
        /// How far the price moved in the position's favour.
        /// </summary>
        private static double Gain(Position position, double price)
        {
            return position.Buy ? price - position.EntryRate : position.EntryRate - price;
        }

        private static double Pips(Position position, double price)
        {
            return Gain(position, price) / Pip(position.CurrencyName);
        }

        private static double Pnl(Position position, double price)
        {
            return Math.Round(Gain(position, price) * position.Lots * 100000, 2);
        }

        private static string UtcText(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        private static long Timestamp(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        private object MarketTrade(Position p)
        {
            return new
            {
                Success = true, p.UniqueId, p.BrokerTicket, p.CurrencyName, p.Lots, p.EntryRate, p.StopValue, p.TrailingStopValue,
                p.TrailingStopConditionPipsValue, p.LimitValue, FloatingPnl = Pnl(p, _lastPrices[p.CurrencyName]),
                DateOpened = UtcText(p.Opened), OpenUtcTimestamp = Timestamp(p.Opened)
            };
        }

        private static object Order(Position p)
        {
            return new
            {
                Success = true, p.UniqueId, p.BrokerTicket, p.CurrencyName, p.Lots, p.EntryRate, p.StopValue, p.TrailingStopValue,
                p.TrailingStopConditionPipsValue, p.LimitValue
            };
        }

        private static object Closed(Position p)
        {
            var grossPnl = Pnl(p, p.PriceClosed);
            var commission = 0.0;
            var interest = 0.0;
            return new
            {
                Success = true, p.UniqueId, p.BrokerTicket, p.CurrencyName, p.Buy, p.Lots,
                DateOpen = UtcText(p.Opened), OpenUtcTimestamp = Timestamp(p.Opened),
                DateClosed = UtcText(p.Ended), CloseUtcTimestamp = Timestamp(p.Ended),
                PriceOpen = p.EntryRate, p.PriceClosed, GrossPnl = grossPnl, Commission = commission, Interest = interest,
                NetPnl = grossPnl - commission + interest
            };
        }

        private static object Canceled(Position p)
        {
            return new
            {
                Success = true, p.UniqueId, p.BrokerTicket, p.CurrencyName, p.Lots, p.Buy, PriceOpen = p.EntryRate,
                DateOpened = UtcText(p.Opened), OpenedUtcTimestamp = Timestamp(p.Opened),
                DateCanceled = UtcText(p.Ended), CanceledUtcTimestamp = Timestamp(p.Ended)
            };
        }
    }
}
