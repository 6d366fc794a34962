namespace RalveLio.Model
{
    /// <summary>
    /// When Success is true, MinAmount is the smallest trade size and MinAmountStep is the
    /// increment a size may change by.
    /// </summary>
    public class TradingConfigurationResponseMessage
    {
        public bool Success { get; set; }

        // EXTRA info, only will be returned if the Success is true
        public double MinAmount { get; set; }

        public double MinAmountStep { get; set; }
        // END - EXTRA info, only will be returned if the Success is true
    }
}
