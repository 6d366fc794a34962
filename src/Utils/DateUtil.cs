using System;
using System.Globalization;
namespace RalveLio.Utils
{
    public class DateUtil
    {
        /// <summary>
        /// The pattern is a public, mutable static, so changing it alters every date sent for
        /// history.
        /// </summary>
        public static string datePatt = "yyyy-MM-dd";
        /// <summary>
        /// The window starts one day before now in UTC, so a default history request covers
        /// yesterday through today.
        /// </summary>
        public static string GetStartDate()
        {
            var date = DateTime.UtcNow.AddDays(-1);
            // The invariant culture keeps the Gregorian calendar, so the pattern gives digits such
            // as "2024-03-05" whatever the current culture.
            return date.ToString(datePatt, CultureInfo.InvariantCulture);
        }

        public static string GetEndDate()
        {
            var date = DateTime.UtcNow;
            return date.ToString(datePatt, CultureInfo.InvariantCulture);
        }
    }
}
