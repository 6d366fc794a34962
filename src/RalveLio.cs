/*
 * Runs a console walkthrough of a trading gateway. It picks a server address from the first
 * command-line argument or a built-in default, builds the credentials, and creates one gateway
 * that every later step shares. Six independent try blocks then use it in turn: read the trading
 * configuration, list open trades and pending orders, open a market trade then adjust and close
 * it, place a pending order then adjust and cancel it, read a date range of history, and read
 * provider statistics. Any exception in a block prints its stack trace to standard error and the
 * next block still runs. Within the trade and order sequences, every follow-up call reuses the
 * unique id, symbol, direction and lot size of the opening call.
 */
using System;
using RalveLio.Configuration;
using RalveLio.Model;
using RalveLio.Trading;
using RalveLio.Utils;

namespace RalveLio
{
    /// <summary>
    /// Entry-point class; it holds no fields, so all state lives in locals of Main.
    /// </summary>
    class RalveLio
    {
        /// <summary>
        /// Calls the gateway in a fixed order and ends by waiting for a key press, so the console
        /// window stays open after the output.
        /// </summary>
        private static void Main(string[] args)
        {
            // Only args[0] is read. With no arguments the literal default address is used, and any
            // second or later argument is ignored.
            var miveNiaServerConfig = new MiveNiaServerConfig(args.Length > 0 ? args[0] : "https://tradingserver-beta.fenbetor.com/");
            // The provider name and password are fixed literals here; the gateway receives them
            // together with the server config.
            var fenbeTorAuthenticationInfo = new FenbeTorAuthenticationInfo("demo_provider", "YOUR_PASSWORD");

            // Typed as the interface, so later code depends only on the IMiveNiaGateway members it
            // calls; this single instance serves every block below.
            IMiveNiaGateway gateway = new MiveNiaGatewayImpl(fenbeTorAuthenticationInfo, miveNiaServerConfig);

            // Each section has its own try so that a thrown exception in one call, for example a
            // network error, does not stop the later sections.
            try
            {
                // MinAmount and MinAmountStep are printed in lots; this sample opens 1 lot later,
                // a size the server may reject if it is under these limits.
                var response = gateway.GetTradingConfiguration();
                Console.WriteLine("Account's trading configuration: ");
                Console.Write("Minimum amount for trading: " + response.MinAmount + " lots");
                Console.Write(", Minimum amount step for trading: " + response.MinAmountStep + " lots");
                Console.WriteLine("\n");
            }
            catch (Exception e)
            {
                // Only the stack trace is written, not e.Message, so the exception text itself
                // does not appear in this output.
                Console.Error.WriteLine(e.StackTrace);
            }

            try
            {
                // One call returns both the open market positions and the pending orders; unlike
                // the history and statistics blocks, its lists are read without checking a Success
                // flag.
                var getPositionsResponse = gateway.GetOpenTrades();
                Console.WriteLine("Open market trades: ");
                Console.WriteLine("Total: " + getPositionsResponse.OpenPositions.Count);

                // Each position line shows the caller's UniqueId next to the server's
                // BrokerTicket, which lets the two ticket numbering schemes be matched up.
                foreach (var next in getPositionsResponse.OpenPositions)
                {
                    Console.Write("provider ticket: " + next.UniqueId);
                    Console.Write(" broker ticket: " + next.BrokerTicket);
                    Console.Write(", currency: " + next.CurrencyName);
                    Console.Write(", lots: " + next.Lots);
                    Console.Write(", rate: " + next.EntryRate);
                    Console.Write(", stop: " + next.StopValue);
                    Console.Write(", trailing stop: " + next.TrailingStopValue);
                    Console.Write(", trailing stop condition pips: " + next.TrailingStopConditionPipsValue);
                    Console.Write(", limit: " + next.LimitValue);
                    Console.Write(", floatingPnL: " + next.FloatingPnl);
                    Console.WriteLine();
                }

                Console.WriteLine();
                Console.WriteLine("Pending orders: ");
                Console.WriteLine("Total: " + getPositionsResponse.OpenOrders.Count);

                // Pending orders print the same fields as positions except FloatingPnl, which is
                // not written for orders.
                foreach (var next in getPositionsResponse.OpenOrders)
                {
                    Console.Write("provider ticket: " + next.UniqueId);
                    Console.Write(" broker ticket: " + next.BrokerTicket);
                    Console.Write(", currency: " + next.CurrencyName);
                    Console.Write(", lots: " + next.Lots);
                    Console.Write(", rate: " + next.EntryRate);
                    Console.Write(", stop: " + next.StopValue);
                    Console.Write(", trailing stop: " + next.TrailingStopValue);
                    Console.Write(", trailing stop condition pips: " + next.TrailingStopConditionPipsValue);
                    Console.Write(", limit: " + next.LimitValue);
                    Console.WriteLine();
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
            }

            try 
            {
                // A fresh id per sequence keeps the market trade and the later pending order from
                // sharing an identifier; every call in this block passes this same value.
                var uniqueId = UniqueIdGenerator.GetNextUniqueId();

                Console.WriteLine();

                Console.WriteLine("\nOpening trade, uniqueId to use: " + uniqueId);
                // The rate goes to OpenMarket and is reused unchanged by CloseMarket below.
                var targetRate = 1.4;
                // Arguments are symbol, lots (1), the direction flag (true, kept the same by every
                // later call in this block), the rate and the unique id.
                NewMarketTradeResponseMessage responseMarketOpen = gateway.OpenMarket("EUR/USD", 1, true, targetRate, uniqueId);

                // Stop, trailing stop, limit and close are attempted only after a successful open;
                // a failed open goes straight to the error line in the else branch.
                if (responseMarketOpen.Success)
                {
                    Console.WriteLine("\tTrade opened, unique id: " + responseMarketOpen.UniqueId + ", brokerTicket: " + responseMarketOpen.BrokerTicket + ", entry rate: " + responseMarketOpen.EntryRate + ", utc date opened: " + responseMarketOpen.DateOpened + ", timestamp: " + responseMarketOpen.OpenUtcTimestamp);

                    // var infers int here, whereas the pending-order block uses 0.9, a double, in
                    // the same argument position.
                    var stopValue = 1;
                    Console.WriteLine("Setting stop loss to " + stopValue);
                    // Each update repeats symbol, direction and lots together with the unique id.
                    // A failed update is printed and the sequence carries on, so the later steps
                    // still run.
                    var responseUpdateStop = gateway.UpdateStop("EUR/USD", true, 1, uniqueId, stopValue);

                    if (responseUpdateStop.Success)
                    {
                        Console.WriteLine("\tSuccess: new " + responseUpdateStop.ValueType + " value " + responseUpdateStop.NewValue);
                    } 
                    else
                    {
                        // Failures come back as a Success flag with ErrorMessage and ErrorCode
                        // instead of an exception, so they are printed here and the catch block is
                        // not reached.
                        Console.Error.WriteLine("\tFailure: could not set stop loss, error message: " + responseUpdateStop.ErrorMessage + ", error code: " + responseUpdateStop.ErrorCode);
                    } 

                    var trailingStopValue = 1000;
                    Console.WriteLine("Setting trailing stop value to " + trailingStopValue);
                    // The trailing stop is given as a pip value (the success line prints
                    // NewTrailingStopValue in pips); the reply also carries NewStopValue, the stop
                    // the server set as a result.
                    var responseTrailingStopValue = gateway.UpdateTrailingStop("EUR/USD", true, 1, uniqueId, trailingStopValue);

                    if (responseTrailingStopValue.Success)
                    {
                        Console.WriteLine("\tSuccess: new " + responseTrailingStopValue.ValueType + " value set at " + responseTrailingStopValue.NewTrailingStopValue + " pips. New stop value: " + responseTrailingStopValue.NewStopValue);
                    } 
                    else
                    {
                        Console.WriteLine("\tFailure: could not set trailing stop, error message: " + responseTrailingStopValue.ErrorMessage + ", error code: " + responseTrailingStopValue.ErrorCode);
                    }

                    // Reassigning the same local reuses it for the second request: trail 700 pips
                    // once the condition of 800 pips is met.
                    trailingStopValue = 700;
                    var newTrailingStopConditionValue = 800;
                    Console.WriteLine("Setting trailing stop conditions value to " + newTrailingStopConditionValue + " and trailing stop value to " + trailingStopValue);

                    // Both values are sent in one call; the reply echoes the condition as
                    // NewTrailingStopConditionValue and the trail to apply as
                    // NewTrailingStopValue.
                    var responseTrailingStopConditionPips = gateway.UpdateTrailingStopCondition("EUR/USD", true, 1, uniqueId, trailingStopValue, newTrailingStopConditionValue);
                    if (responseTrailingStopConditionPips.Success)
                    {
                        // ValueType is printed twice, first as the kind of value that was set and
                        // then as the condition whose reaching applies the trailing stop.
                        Console.WriteLine("\tSuccess: new " + responseTrailingStopConditionPips.ValueType + " value set at " + responseTrailingStopConditionPips.NewTrailingStopConditionValue + " pips. Trailing Stop value that will be set when " + responseTrailingStopConditionPips.ValueType + " is reached is: " + responseTrailingStopConditionPips.NewTrailingStopValue);
                    }
                    else
                    {
                        Console.Error.WriteLine("\tFailure: could not set trailing stop condition pips, error message: " + responseTrailingStopConditionPips.ErrorMessage + ", error code: " + responseTrailingStopConditionPips.ErrorCode);
                    }

                    // Take profit is set with UpdateLimit; the lines below show it as the limit
                    // value.
                    var takeProfit = 2.1;
                    Console.WriteLine("Setting take profit to " + takeProfit);

                    // The responseUpdateStop variable is reused because UpdateLimit's result is
                    // assigned to the same variable, so the Success, ValueType and NewValue read
                    // below come from the limit reply, not from the earlier stop reply.
                    responseUpdateStop = gateway.UpdateLimit("EUR/USD", true, 1, uniqueId, takeProfit);

                    if (responseUpdateStop.Success)
                    {
                        Console.WriteLine("\tSuccess: new " + responseUpdateStop.ValueType + " value " + responseUpdateStop.NewValue);
                    }
                    else
                    {
                        Console.Error.WriteLine("\tFailure: could not set take profit, error message: " + responseUpdateStop.ErrorMessage + ", error code: " + responseUpdateStop.ErrorCode);
                    }

                    Console.WriteLine("Closing trade");
                    // Closing repeats symbol, lots, direction and id, and passes targetRate; note
                    // the argument order here differs from OpenMarket, with the id before the
                    // rate.
                    TradeClosedResponseMessage closeResponse = gateway.CloseMarket("EUR/USD", 1, true, uniqueId, targetRate);

                    if (closeResponse.Success)
                    {
                        Console.Write("\tTrade closed, ");
                        Console.Write("price open: " + closeResponse.PriceOpen + ", ");
                        Console.Write("price closed: " + closeResponse.PriceClosed + ", ");
                        Console.Write("date open: " + closeResponse.DateOpen + ", ");
                        Console.Write("open timestamp: " + closeResponse.OpenUtcTimestamp + ", ");
                        Console.Write("date closed: " + closeResponse.DateClosed + ", ");
                        Console.Write("close timestamp: " + closeResponse.CloseUtcTimestamp + ", ");
                        // The reply carries gross P&L, interest, commission and net P&L as
                        // separate fields; this code prints them and does not combine them itself.
                        Console.Write("gross pnl: " + closeResponse.GrossPnl + ", ");
                        Console.Write("interest: " + closeResponse.Interest + ", ");
                        Console.Write("commission :" + closeResponse.Commission + ", ");
                        Console.WriteLine("net pnl: " + closeResponse.NetPnl);
                    }
                    else
                    {
                        Console.Error.WriteLine("\tCould not close trade, error message: " + closeResponse.ErrorMessage + ", error code: " + closeResponse.ErrorCode);
                    }
                }
                else
                {
                    // Reached only when OpenMarket itself reports failure; no stop, limit or close
                    // call is made in that case.
                    Console.Error.WriteLine("\tCould not open trade, response: " + responseMarketOpen.ErrorMessage + ", error code: " + responseMarketOpen.ErrorCode);
                } 
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
            }
        
            try
            {
                // A new id is drawn for the pending order, separate from the one used by the
                // market-trade block above.
                var uniqueId = UniqueIdGenerator.GetNextUniqueId();

                Console.WriteLine();
                var targetRate = 1.4;
                Console.WriteLine("Openning pending order, uniqueId to use: " + uniqueId + ", target entry rate: " + targetRate);
                
                // Same argument layout as OpenMarket, but it creates a pending order at targetRate
                // rather than a market trade.
                NewOrderResponseMessage responseOrderOpen = gateway.OpenOrder("EUR/USD", 1, true, targetRate, uniqueId);

                if (responseOrderOpen.Success)
                {
                    // Only the unique id, broker ticket and entry rate are printed for the order;
                    // no open date or timestamp is shown.
                    Console.WriteLine("\tPending order placed, unique id: " + responseOrderOpen.UniqueId + ", brokerTicket: " + responseOrderOpen.BrokerTicket + ", entry rate: " + responseOrderOpen.EntryRate);

                    var stopValue = 0.9;
                    Console.WriteLine("Setting stop loss to " + stopValue);
                    // Stop, trailing stop, condition and limit updates go through the same gateway
                    // methods used for the market trade, called with this order's id.
                    UpdateValueResponseMessage responseUpdateStop = gateway.UpdateStop("EUR/USD", true, 1, uniqueId, stopValue);

                    if (responseUpdateStop.Success)
                    {
                        Console.WriteLine("\tSuccess: new " + responseUpdateStop.ValueType + " value " + responseUpdateStop.NewValue);
                    }
                    else
                    {
                        // Unlike the market-trade block, this failure line prints only
                        // ErrorMessage, not ErrorCode.
                        Console.Error.WriteLine("\tFailure: could not set stop loss, error message: " + responseUpdateStop.ErrorMessage);
                    }

                    var trailingStopValue = 1000;
                    Console.WriteLine("Setting trailing stop value to " + trailingStopValue);
                    UpdateTrailingStopValueResponseMessage responseTrailingStopValue = gateway.UpdateTrailingStop("EUR/USD", true, 1, uniqueId, trailingStopValue);

                    if (responseTrailingStopValue.Success)
                    {
                        Console.WriteLine("\tSuccess: new " + responseTrailingStopValue.ValueType + " value set at " + responseTrailingStopValue.NewTrailingStopValue + " pips. New stop value: " + responseTrailingStopValue.NewStopValue);
                    }
                    else
                    {
                        Console.WriteLine("\tFailure: could not set trailing stop, error message: " + responseTrailingStopValue.ErrorMessage + ", error code: " + responseTrailingStopValue.ErrorCode);
                    }

                    trailingStopValue = 700;
                    var newTrailingStopConditionValue = 800;
                    Console.WriteLine("Setting trailing stop conditions value to " + newTrailingStopConditionValue + " and trailing stop value to " + trailingStopValue);

                    UpdateTrailingStopValueResponseMessage responseTrailingStopConditionPips = gateway.UpdateTrailingStopCondition("EUR/USD", true, 1, uniqueId, trailingStopValue, newTrailingStopConditionValue);
                    if (responseTrailingStopConditionPips.Success)
                    {
                        Console.WriteLine("\tSuccess: new " + responseTrailingStopConditionPips.ValueType + " value set at " + responseTrailingStopConditionPips.NewTrailingStopConditionValue + " pips. Trailing Stop value that will be set when " + responseTrailingStopConditionPips.ValueType + " is reached is: " + responseTrailingStopConditionPips.NewTrailingStopValue);
                    }
                    else
                    {
                        Console.Error.WriteLine("\tFailure: could not set trailing stop condition pips, error message: " + responseTrailingStopConditionPips.ErrorMessage + ", error code: " + responseTrailingStopConditionPips.ErrorCode);
                    }

                    var takeProfit = 2.1;
                    Console.WriteLine("Setting take profit to " + takeProfit);

                    responseUpdateStop = gateway.UpdateLimit("EUR/USD", true, 1, uniqueId, takeProfit);

                    if (responseUpdateStop.Success)
                    {
                        Console.WriteLine("\tSuccess: new " + responseUpdateStop.ValueType + " value " + responseUpdateStop.NewValue);
                    }
                    else
                    {
                        Console.Error.WriteLine("\tFailure: could not set take profit, error message: " + responseUpdateStop.ErrorMessage);
                    }

                    // Changing the entry rate is possible only in this block, because a pending
                    // order still has an entry rate that can be moved; it goes from 1.4 to 1.5.
                    var updateValue = 1.5;
                    Console.WriteLine("Updating entry rate to " + updateValue);

                    // The result is again stored in responseUpdateStop, so the lines below read
                    // the entry-rate reply through that variable.
                    responseUpdateStop = gateway.UpdateEntryRate("EUR/USD", true, 1, uniqueId, updateValue);

                    if (responseUpdateStop.Success)
                    {
                        Console.WriteLine("\tSuccess: new " + responseUpdateStop.ValueType + " value " + responseUpdateStop.NewValue);
                    }
                    else
                    {
                        Console.Error.WriteLine("\tFailure: could not update entry rate, error message: " + responseUpdateStop.ErrorMessage);
                    }



                    Console.WriteLine("Canceling trade");
                    // A pending order is removed with CancelOrder, which takes no rate;
                    // DateCanceled in the reply records when it was removed.
                    var cancelResponse = gateway.CancelOrder("EUR/USD", 1, true, uniqueId);

                    if (cancelResponse.Success)
                    {
                        Console.Write("\tPending order canceled, ");
                        Console.WriteLine("date canceled: " + cancelResponse.DateCanceled);
                    }
                    else
                    {
                        // Failure is reported with ErrorMessage only; the text says trade although
                        // the call was a cancel.
                        Console.Error.WriteLine("\tCould not close trade, error message: " + cancelResponse.ErrorMessage);
                    }
                }
                else
                {
                    Console.Error.WriteLine("\tCould not open trade, response: " + responseOrderOpen.ErrorMessage);
                } 
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
            }

            try
            {
                // Both range bounds come from DateUtil. The printed text calls it yesterday; the
                // values are printed as they are and passed unchanged to GetHistory.
                var start = DateUtil.GetStartDate();
                var end = DateUtil.GetEndDate();
                Console.WriteLine("\n\nGetting yesterday's historic trades/orders (between " + start + " and " + end + ")");

                // One call returns both closed trades and canceled orders for the range; they are
                // printed as two separate lists.
                var response = gateway.GetHistory(start, end);

                // Unlike the open-trades block, the lists are read only when Success is true;
                // otherwise the error message and code are printed.
                if (response.Success)
                {
                    Console.WriteLine("Closed trades: ");
                    Console.WriteLine("Total: " + response.ClosedPositions.Count);

                    // The loop variable is typed explicitly as TradeClosedResponseMessage, the
                    // same type CloseMarket returned earlier, so history entries carry the same
                    // fields as the close reply.
                    foreach (TradeClosedResponseMessage nextClosedTradeResponse in response.ClosedPositions)
                    {
                        Console.Write("providerTicket: " + nextClosedTradeResponse.UniqueId);
                        Console.Write(", brokerTicket: " + nextClosedTradeResponse.BrokerTicket);
                        Console.Write(", currency: " + nextClosedTradeResponse.CurrencyName);
                        Console.Write(", lots: " + nextClosedTradeResponse.Lots);
                        Console.Write(", buy: " + nextClosedTradeResponse.Buy);
                        Console.Write(", PriceOpened: " + nextClosedTradeResponse.PriceOpen);
                        Console.Write(", PriceClosed: " + nextClosedTradeResponse.PriceClosed);
                        Console.Write(", DateOpened: " + nextClosedTradeResponse.DateOpen);
                        Console.Write(", openUtcTimeStamp: " + nextClosedTradeResponse.OpenUtcTimestamp);
                        Console.Write(", DateClosed: " + nextClosedTradeResponse.DateClosed);
                        Console.Write(", closeUtcTimeStamp: " + nextClosedTradeResponse.CloseUtcTimestamp);
                        Console.Write(", GrossPnl: " + nextClosedTradeResponse.GrossPnl);
                        Console.Write(", Commission: " + nextClosedTradeResponse.Commission);
                        Console.Write(", Interest: " + nextClosedTradeResponse.Interest);
                        Console.Write(", NetPnl: " + nextClosedTradeResponse.NetPnl);
                        Console.WriteLine();
                    }

                    Console.WriteLine("Canceled orders: ");
                    Console.WriteLine("Total: " + response.CanceledOrders.Count);

                    // Canceled orders have an opening price and date but no closing price or P&L;
                    // the cancel date stands in for the close.
                    foreach (OrderCanceledResponseMessage nextCanceledOrderResponse in response.CanceledOrders)
                    {
                        Console.Write("providerTicket: " + nextCanceledOrderResponse.UniqueId);
                        Console.Write(", brokerTicket: " + nextCanceledOrderResponse.BrokerTicket);
                        Console.Write(", currency: " + nextCanceledOrderResponse.CurrencyName);
                        Console.Write(", lots: " + nextCanceledOrderResponse.Lots);
                        Console.Write(", buy: " + nextCanceledOrderResponse.Buy);
                        Console.Write(", PriceOpened: " + nextCanceledOrderResponse.PriceOpen);
                        Console.Write(", DateOpened: " + nextCanceledOrderResponse.DateOpened);
                        Console.Write(", openedUtcTimestamp: " + nextCanceledOrderResponse.OpenedUtcTimestamp);
                        Console.Write(", DateCanceled: " + nextCanceledOrderResponse.DateCanceled);
                        Console.Write(", canceledUtcTimestamp: " + nextCanceledOrderResponse.CanceledUtcTimestamp);
                        Console.WriteLine();
                    }
                }
                else
                {
                    Console.Error.WriteLine("\tCould not get historic trades/orders, response: " + response.ErrorMessage + ", error code: " + response.ErrorCode);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
            }

            try
            {
                // The statistics call runs before the header line, so if it throws, the catch
                // prints the stack trace and the header is never written.
                ProviderStatisticsResponseMessage response = gateway.GetProviderStatistics();
                
                Console.WriteLine("\n\nGetting provider's statistics: ");
                if (response.Success)
                {
                    Console.WriteLine("Position in rank: " + response.zuluRank);
                    Console.WriteLine("Amount Following: $" + response.AmountFollowing);
                    Console.WriteLine("Profit: " + response.Profit + " pips");
                    Console.WriteLine("Weeks: " + response.Weeks);
                    Console.WriteLine("Followers: " + response.Followers);
                    Console.WriteLine("Trades: " + response.Trades);
                    // The winning-trade count is printed with its percentage in parentheses, for
                    // example 30 (60%) out of 50 trades.
                    Console.WriteLine("Winning trades: " + response.TotalWinTrades + " (" + response.TotalWinTradesPercent + "%)");
                    Console.WriteLine("Average pips/trade: " + response.AvgPipsPerTrade);
                    Console.WriteLine("Average trade time: " + response.AvgTradeTimeInSecs + " seconds");
                    // Drawdown is printed as a percentage first, with the raw MaxDrawDown value in
                    // parentheses after it.
                    Console.WriteLine("Maximum Drawdown: " + response.MaxDrawDownPercent + "% (" + response.MaxDrawDown + ")");
                    Console.WriteLine("Max Open Trades: " + response.MaxOpenTrades);
                    Console.WriteLine("Worst Trade: " + response.WorstTradePips + " pips");
                    Console.WriteLine("Best Trade: " + response.BestTradePips + " pips");
                    Console.WriteLine("Has Live Followers: " + response.HasLiveHollowers);
                    Console.WriteLine("Necessary Minimum Equity: $" + response.NecessaryMinEquity);
                    // The last-update time is printed both as a UTC date and as a raw timestamp,
                    // matching the date and timestamp pairs printed for trades.
                    Console.WriteLine("Statistics last updated in utc: " + response.StatsLastUpdateDate + ", timestamp: " + response.StatsLastUpdateDateUtcTimeStamp);
                    Console.WriteLine();
                }
                else
                {
                    Console.Error.WriteLine("\tFailure: could not get provider statistics, error message: " + response.ErrorMessage + ", error code: " + response.ErrorCode);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.StackTrace);
            }

            Console.WriteLine();
            Console.WriteLine("Press any key to exit...");
            // Blocks until a key is pressed. ReadKey throws when input is redirected, and this
            // line is outside every try block.
            Console.ReadKey();
        }
    }
}
