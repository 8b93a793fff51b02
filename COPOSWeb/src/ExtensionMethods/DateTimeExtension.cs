/*
 * Returns the last calendar day of the date's month at midnight, dropping the time of day; a
 * leap-year February gives day 29.
 */
namespace COPOSWeb.ExtensionMethods
{
    public static class DateTimeExtension
    {
        public static DateTime GetEndOfMonth(this DateTime dt)
        {
            var days = DateTime.DaysInMonth(dt.Year, dt.Month);

            return new DateTime(dt.Year, dt.Month, days);
        }
    }
}
