namespace RalveLio.Model
{
    /// <summary>
    /// Also serves the trailing stop condition update, so both gateway methods return this type.
    /// </summary>
    public class UpdateTrailingStopValueResponseMessage
    {
        public bool Success { get; set; }

        // EXTRA infor, only if Success is true
        public string UniqueId { get; set; }

        public string BrokerTicket { get; set; }

        public string ProviderTicket { get; set; }

        /// <summary>
        /// An integer, matching the int trailing stop value sent in the request.
        /// </summary>
        public int NewTrailingStopValue { get; set; }

        public double NewStopValue { get; set; }

        public int NewTrailingStopConditionValue { get; set; }

        public string ValueType { get; set; }
        // END EXTRA infor, only if Success is true

        // EXTRA info, only will be returned if the Success is false
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
        // END - EXTRA info, only will be returned if the Success is false
    }
}
