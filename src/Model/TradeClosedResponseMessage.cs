namespace RalveLio.Model
{
    /// <summary>
    /// Result of closing a market trade; the trade details are filled only when Success is true.
    /// </summary>
    public class TradeClosedResponseMessage
    {
        public bool Success { get; set; }

        // EXTRA info, only will be returned if the Success is true
        public string UniqueId { get; set; }

        public string BrokerTicket { get; set; }

        public string CurrencyName { get; set; }

        public bool Buy { get; set; }

        public double Lots { get; set; }

        public string DateOpen { get; set; }

        /// <summary>
        /// Numeric UTC form of DateOpen; CloseUtcTimestamp pairs with DateClosed the same way.
        /// </summary>
        public long OpenUtcTimestamp { get; set; }

        public string DateClosed { get; set; }

        public long CloseUtcTimestamp { get; set; }

        public double PriceOpen { get; set; }

        public double PriceClosed { get; set; }

        public double GrossPnl { get; set; }

        public double Commission { get; set; }

        public double Interest { get; set; }

        /// <summary>
        /// Net result reported by the service beside gross profit, commission and interest.
        /// </summary>
        public double NetPnl { get; set; }
        
        // END - EXTRA info, only will be returned if the Success is true

        // EXTRA info, only will be returned if the Success is false
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
        // END - EXTRA info, only will be returned if the Success is false
    }
}
