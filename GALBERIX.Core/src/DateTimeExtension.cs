/*
 * The game's date and time formats. A UTC value (as ParseToDate gives) is shown in local time.
 */
using System;
using System.Globalization;

namespace GALBERIX.Core
{
    public static class DateTimeExtension
    {
        public static string ToGTDateTimeString(this DateTime date)
        {
            return ToLocal(date).ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        public static string ToGTShortDateString(this DateTime date)
        {
            return ToLocal(date).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

        public static string ToGTShortTimeString(this DateTime date)
        {
            return ToLocal(date).ToString("HH:mm", CultureInfo.InvariantCulture);
        }

        private static DateTime ToLocal(DateTime date)
        {
            return date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date;
        }
    }
}
