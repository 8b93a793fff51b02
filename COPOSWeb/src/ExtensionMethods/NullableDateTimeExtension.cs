/*
 * Formats a nullable date with the current culture's short date pattern, returning the caller's
 * fallback text when there is no value.
 */
namespace COPOSWeb.ExtensionMethods
{
    public static class NullableDateTimeExtension
    {
        public static string ToShortDateString(this DateTime? dt, string valueIfNull)
        {
            if (!dt.HasValue) return valueIfNull;
            return dt.Value.ToShortDateString();
        }
    }
}
