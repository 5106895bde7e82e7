/*
 * Formats a TimeSpan for display. Under a day it prints hh:mm:ss. From one day up it prints either
 * the day count with a localized suffix plus the clock part, or only a localized day count. The
 * localized words are looked up once, when the class is first used, and stay fixed from then on.
 */
using System;

namespace GALBERIX.Core
{
    public static class TimeSpanExtension
    {
        private const string TimeFormat = @"hh\:mm\:ss";
        static readonly string Days = "StadiumView#Days".Translate();
        static readonly string DayLong = "Day".Translate();
        static readonly string DaysLong = "Days".Translate();
        private static readonly string[] StringSeparator = new string[] { "|" };

        /// <summary>
        /// A null TimeSpan gives an empty string; otherwise the value goes to the overload below.
        /// </summary>
        public static string ToLocalizedString(this TimeSpan? timeSpan, bool onlyDays = false) => !timeSpan.HasValue ? string.Empty : timeSpan.Value.ToLocalizedString(onlyDays);
        public static string ToLocalizedString(this TimeSpan timeSpan, bool onlyDays = false)
        {
            if (timeSpan.TotalDays >= 1)
            {
                if (onlyDays)
                {
                    // Partial days round up, so 1.2 days shows as 2.
                    var days = (int) Math.Ceiling(timeSpan.TotalDays);
                    var dayLongLocalized = DaysLong;
                    if (DaysLong.Contains(StringSeparator[0]))
                    {
                        var daysInt = days.ToString();
                        var lastDigitChar = daysInt[daysInt.Length - 1];
                        int.TryParse(lastDigitChar.ToString(), out var lastDigit);
                        // When the plural text holds two forms split by '|', form 0 is used for a
                        // last digit of 2 to 4 unless the count lies between 5 and 20; otherwise
                        // form 1 is used. So 3 and 23 take form 0, while 12 and 7 take form 1.
                        var pluralForm = lastDigit >= 2 && lastDigit <= 4 && (days < 5 || days > 20);
                        dayLongLocalized = DaysLong.Split(StringSeparator, StringSplitOptions.None)[pluralForm ? 0 : 1];
                    }
                    // Only a span of exactly one day reaches here with days equal to 1, and it
                    // uses DayLong.
                    return $"{days} {(days > 1 ? dayLongLocalized : DayLong)}";
                }
                // For example, 2 days 3 h 4 min 5 s prints "2", then the Days text, then "
                // 03:04:05".
                return $"{timeSpan.Days}{Days} {timeSpan.ToString(TimeFormat)}";
            }
            return timeSpan.ToString(TimeFormat);
        }
    }
}
