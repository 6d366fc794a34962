namespace RalveLio.Model
{
    /// <summary>
    /// A placed pending order, as returned by OpenOrder and listed in OpenOrders.
    /// </summary>
    public class NewOrderResponseMessage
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
        // END - EXTRA info, only will be returned if the Success is true

        // EXTRA info, only will be returned if the Success is false
        public string ErrorMessage { get; set; }
        // END - EXTRA info, only will be returned if the Success is false
    }
}
