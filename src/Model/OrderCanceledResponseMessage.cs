namespace RalveLio.Model
{
    /// <summary>
    /// A canceled pending order, as returned by CancelOrder and listed in the history.
    /// </summary>
    public class OrderCanceledResponseMessage
    {
        public bool Success { get; set; }

        // EXTRA info, only will be returned if the Success is true
        public string UniqueId { get; set; }

        public string BrokerTicket { get; set; }

        public string CurrencyName { get; set; }

        public double Lots { get; set; }

        public bool Buy { get; set; }

        public double PriceOpen { get; set; }

        public string DateOpened { get; set; }

        public long OpenedUtcTimestamp { get; set; }

        public string DateCanceled { get; set; }

        public long CanceledUtcTimestamp { get; set; }
        // END - EXTRA info, only will be returned if the Success is true

        // EXTRA info, only will be returned if the Success is false
        public string ErrorMessage { get; set; }
        // END - EXTRA info, only will be returned if the Success is false
    }
}
