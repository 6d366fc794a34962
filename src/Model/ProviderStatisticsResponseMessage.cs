namespace RalveLio.Model
{
    /// <summary>
    /// Provider statistics; read ErrorCode and ErrorMessage instead of the statistics fields when
    /// Success is false.
    /// </summary>
    public class ProviderStatisticsResponseMessage
    {
        public bool Success { get; set; }

        // EXTRA info, only will be returned if the Success is true
        public string CountryName { get; set; }

        /// <summary>
        /// Property names must match the response fields for RestSharp to fill them, so this
        /// lower-case name is kept as it stands.
        /// </summary>
        public int zuluRank { get; set; }

        public double NecessaryMinEquity { get; set; }

        public double AmountFollowing { get; set; }

        public int Profit { get; set; }

        public long Weeks { get; set; }

        public long Followers { get; set; }

        public int Trades { get; set; }

        public int TotalWinTrades { get; set; }

        public double TotalWinTradesPercent { get; set; }

        public double AvgPipsPerTrade { get; set; }

        public double AvgTradeTimeInSecs { get; set; }

        public double MaxDrawDownPercent { get; set; }

        public int MaxDrawDown { get; set; }

        public int MaxOpenTrades { get; set; }

        public int WorstTradePips { get; set; }

        public int BestTradePips { get; set; }

        public string HasLiveHollowers { get; set; }

        /// <summary>
        /// A numeric UTC timestamp carried beside the same moment as the text StatsLastUpdateDate.
        /// </summary>
        public long StatsLastUpdateDateUtcTimeStamp { get; set; }

        public string StatsLastUpdateDate { get; set; }
        // END - EXTRA info, only will be returned if the Success is true

        // EXTRA info, only will be returned if the Success is false
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
        // END - EXTRA info, only will be returned if the Success is false
    }
}
