namespace RalveLio.Model
{
    /// <summary>
    /// Result of a stop, limit or entry rate update.
    /// </summary>
    public class UpdateValueResponseMessage
    {
        public bool Success { get; set; }

        // EXTRA info, only will be returned if the Success is true
        public string ValueType { get; set; }

        public double NewValue { get; set; }
        // END - EXTRA info, only will be returned if the Success is true

        // EXTRA info, only will be returned if the Success is false
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
        // END - EXTRA info, only will be returned if the Success is false
    }
}
