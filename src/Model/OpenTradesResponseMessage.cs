/*
 * Carries the open pending orders and open market positions returned in one reply.
 */
using System.Collections.Generic;

namespace RalveLio.Model
{
    public class OpenTradesResponseMessage
    
    {
        public List<NewOrderResponseMessage> OpenOrders { get; set; }

        public List<NewMarketTradeResponseMessage> OpenPositions { get; set; }

    }
}
