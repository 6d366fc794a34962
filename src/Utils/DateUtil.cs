using System;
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
            // With the current culture, some calendars would render different year numbers; the
            // pattern gives digits such as "2024-03-05".
            var startDate = date.ToString(datePatt); 

            return startDate;
        }

        public static string GetEndDate()
        {
            var date = DateTime.UtcNow;
            var endDate = date.ToString(datePatt); 

            return endDate;
        }
    }
}
