/*
 * Hands out increasing numeric ids as strings, seeded with Unix-epoch milliseconds at class load;
 * the lock stops concurrent callers getting duplicates.
 */
using System;

namespace RalveLio.Trading
{
    public class UniqueIdGenerator
    {
        private static long requestId = (long) (DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds;

        private static readonly object _lock = new object();

        public static string GetNextUniqueId()
        {
            lock (_lock)
            {
                requestId++;

                return requestId.ToString();
            }
        }
    }
}
