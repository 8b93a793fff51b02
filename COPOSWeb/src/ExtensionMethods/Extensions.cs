/*
 * Supplies extension helpers for nullable ints and strings. The int helpers treat null as zero or
 * as "not one". The string helpers strip markup, spell out symbols, sanitize file names and
 * normalize comparisons and phone numbers.
 */
using System;
using System.Text.RegularExpressions;
namespace COPOSWeb.ExtensionMethods
{
    public static class NullableIntExtension
    {
        public static int ToIntZeroIfNull(this int? val)
        {
            if (val == null)
                return 0;

            // Examples: null gives 0 and 5 gives 5.
            return val.Value;
        }
        public static bool IsNullOrZero(this int? val)
        {
            if (val == null || val == 0)
                return true;
            else
                return false;
        }

        public static bool IsOne(this int? val)
        {
            // A null compared with 1 is false, so null returns false.
            if (val == 1)
                return true;
            else
                return false;
        }

    }

    public static class StringExtension
    {
        /// <summary>
        /// strip the HTML from the given string, used when saving to DB, we want a clean string without any tags embeded
        /// </summary>
        public static string StripHtml(this string str)
        {
            // Anything from "<" to the next ">" is removed, so "<b>Hi</b>&nbsp;there" becomes "Hi
            // there". A null input makes Regex.Replace throw ArgumentNullException, and entities
            // other than &nbsp; stay encoded.
            Regex htmlStringFilter = new Regex("<[^>]*>", RegexOptions.IgnoreCase);
            string result = htmlStringFilter.Replace(str, "");
            // need to handle &nbsp; - de-code these to spaces
            result = result.Replace("&nbsp;"," ");
            return result;
        }

        /// <summary>
        ///  % -> the word "percent" to be added
        ///  # -> the word "number " to be added
        ///  & -> "and" to be added
        ///  @ -> "at" to be added
        ///  $, *, ?, ', " -> to be removed
        /// </summary>
        public static string ReplaceSpecialChars(this string s)
        {
            if (s == null)
                return s;

            // The replacements run in order, so "50% off #1 & more" becomes "50 percent off number
            // 1 and more".
            s = s.Replace("%", " percent");
            s = s.Replace("#", "number ");
            s = s.Replace("&", "and");
            s = s.Replace("@", "at");
            s = s.Replace("$", string.Empty);
            s = s.Replace("*", string.Empty);
            s = s.Replace("?", string.Empty);
            s = s.Replace("'", string.Empty);
            s = s.Replace("\"", string.Empty);

            return s;
        }

        /// <summary>
        /// Replaces invalid filename characters and multiple spaces
        /// </summary>
        public static string FixFilename(this string filename)
        {
            // Example: "Q1 & Q2 -- report.final.docx" becomes "Q1_and_Q2-reportfinal.docx".
            Regex r = new Regex("\\&");
            filename = r.Replace(filename, "and");

            // Each pair of hyphens collapses to one, so "----" becomes "--", not "-".
            r = new Regex(@"\-{2,2}");
            filename = r.Replace(filename, "-");

            // Only letters, digits, dot, underscore, hyphen, parentheses and space are kept.
            r = new Regex("[^a-zA-Z0-9._\\-() ]");
            filename = r.Replace(filename, "");

            // The lookahead removes every dot that has another dot after it, so only the last dot,
            // the one before the extension, remains.
            r = new Regex(@"\.(?=.*?\.)");
            filename = r.Replace(filename, "");

            filename = filename.Replace(" - ", "-");
            filename = filename.Replace(" ", "_");
            return filename;
        }

        public static bool IsNullOrEmptyString(this string str)
        {
            // A whitespace-only string counts as having a value.
            if (str == null || str == "")
                return true;
            else
                return false;
        }

        public static bool HasValue(this string str)
        {
            return !IsNullOrEmptyString(str);
        }

        public static string ToLowerTrim(this string str)
        {
            // A null input throws NullReferenceException, and ToLower uses the current culture.
            return str.Trim().ToLower();
        }

        public static string RemoveCountryCodeFromPhoneNumber(this string str)
        {
            if (str == null)
                return null;

            // Every "+1" is removed wherever it occurs, not only at the start, so "+1 555-0100"
            // becomes "555-0100" and "+12" becomes "2".
            return str.Replace("+1", "").Trim();
        }

        public static string RemoveNonDigits(this string str, string valueIfNull)
        {
            if (str == null)
                return valueIfNull;

            // \D removes every non-digit character, so "(555) 010-0100" becomes "5550100100".
            return Regex.Replace(str, @"\D", "");
        }
    }
}
