using System.Collections.Generic;

namespace RalveLio.Model
{
    /// <summary>
    /// History between two dates: closed market trades and canceled pending orders.
    /// </summary>
    public class ClosedTradesResponseMessage
    {
        public bool Success { get; set; }

        // EXTRA info, only will be returned if the Success is true
        public List<TradeClosedResponseMessage> ClosedPositions { get; set; }

        public List<OrderCanceledResponseMessage> CanceledOrders { get; set; }
        // END - EXTRA info, only will be returned if the Success is true

        // EXTRA info, only will be returned if the Success is false
        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
        // END - EXTRA info, only will be returned if the Success is false
    }
}
