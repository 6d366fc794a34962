namespace RalveLio.Model
{
    /// <summary>
    /// An opened market trade, as returned by OpenMarket and listed in OpenPositions.
    /// </summary>
    public class NewMarketTradeResponseMessage
    {
        public bool Success { get; set; }

        // EXTRA info, only will be returned if the Success is true
        public string UniqueId { get; set; }

        public string BrokerTicket { get; set; }

        public string CurrencyName { get; set; }

        public double Lots { get; set; }

        public double EntryRate { get; set; }

        public double StopValue { get; set; }

        public int TrailingStopValue { get; set; }

        public int TrailingStopConditionPipsValue { get; set; }

        public double LimitValue { get; set; }

        public double FloatingPnl { get; set; }

        public string DateOpened { get; set; }

        public long OpenUtcTimestamp { get; set; }
        // END - EXTRA info, only will be returned if the Success is true

        // EXTRA info, only will be returned if the Success is false
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
        // END - EXTRA info, only will be returned if the Success is false
    }
}
