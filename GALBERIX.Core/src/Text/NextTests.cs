using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using GALBERIX.Core.Models;

namespace GALBERIX.Core.Text
{
    public static class NextTests
    {
        private static readonly string[] Months =
            { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
        private static readonly string[] MonthsHi =
            { "जनवरी", "फ़रवरी", "मार्च", "अप्रैल", "मई", "जून", "जुलाई", "अगस्त", "सितंबर", "अक्टूबर", "नवंबर", "दिसंबर" };
        private static readonly string[] Weekdays =
            { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
        private static readonly string[] WeekdaysHi =
            { "रवि", "सोम", "मंगल", "बुध", "गुरु", "शुक्र", "शनि" };

        /// <summary>Today's date, YYYY-MM-DD, in IST (UTC+5:30).</summary>
        public static string TodayIST(DateTime? utcNow = null)
        {
            var u = utcNow ?? DateTime.UtcNow;
            var d = u.AddMinutes(330);
            return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// nextTest with a known date that is not already over → the object; otherwise null.
        /// The window `to` defaults to `from` (single day) when absent.
        /// </summary>
        public static NextTest Upcoming(Exam e, string today = null)
        {
            var t = e.NextTest;
            if (t == null || string.IsNullOrEmpty(t.From)) return null;
            string last = LastDay(t);
            string todayDate = today ?? TodayIST();
            return string.CompareOrdinal(last, todayDate) >= 0 ? t : null;
        }

        private static string LastDay(NextTest t) =>
            string.IsNullOrEmpty(t.To) ? t.From : t.To;

        /// <summary>
        /// Published exams with nextTest still upcoming (the window end has not passed), ordered
        /// by window start ascending (ISO dates sort ordinally).
        /// </summary>
        public static List<Exam> ExamsWithUpcoming(IEnumerable<Exam> exams, string today = null)
        {
            string todayDate = today ?? TodayIST();
            return exams
                .Where(e => e.Status == "published" && Upcoming(e, todayDate) != null)
                .OrderBy(e => e.NextTest.From, StringComparer.Ordinal)
                .ToList();
        }

        private static int[] Parts(string d) => d.Split('-').Select(int.Parse).ToArray();
        private static DateTime Date(string d) => DateTime.ParseExact(d, "yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// Date window → "16 Jun 2531" (single); "16–17 Jun 2531" (range in one month);
        /// "29 Jun – 2 Jul 2531" (across months); "31 Jul 2531 – 2 Aug 2532" (across years).
        /// Hindi: "16 जून 2531" / "29 जून – 2 जुलाई 2531" (western digits).
        /// </summary>
        public static string FormatDates(NextTest t, bool hi = false)
        {
            var m = hi ? MonthsHi : Months;
            int[] a = Parts(t.From);
            if (string.IsNullOrEmpty(t.To) || t.To == t.From)
                return $"{a[2]} {m[a[1] - 1]} {a[0]}";
            int[] b = Parts(t.To);
            if (a[0] == b[0] && a[1] == b[1]) return $"{a[2]}–{b[2]} {m[a[1] - 1]} {a[0]}";
            if (a[0] == b[0]) return $"{a[2]} {m[a[1] - 1]} – {b[2]} {m[b[1] - 1]} {a[0]}";
            return $"{a[2]} {m[a[1] - 1]} {a[0]} – {b[2]} {m[b[1] - 1]} {b[0]}";
        }

        /// <summary>
        /// Calendar days from `today` to the test start (`from`) — 0 on the start day itself,
        /// negative once the window has begun.
        /// </summary>
        public static int DaysUntil(NextTest t, string today = null)
        {
            double ms = Date(t.From).Subtract(Date(today ?? TodayIST())).TotalDays;
            return (int)Math.Round(ms); // both midnights — exact
        }

        /// <summary>
        /// Calendar-tile pieces: (monthAbbr, dayNumber, weekday) —
        /// weekday is "from – to" for a window.
        /// </summary>
        public static (string monthAbbr, string day, string weekday) CalendarTile(NextTest t, bool hi = false)
        {
            var mo = hi ? MonthsHi : Months;
            var wd = hi ? WeekdaysHi : Weekdays;
            string Wd(string d) => wd[(int)Date(d).DayOfWeek]; // 0 = Sunday
            int[] a = Parts(t.From);
            string mm = hi ? mo[a[1] - 1] : mo[a[1] - 1].ToUpperInvariant();
            if (string.IsNullOrEmpty(t.To) || t.To == t.From) return (mm, a[2].ToString(), Wd(t.From));
            int[] b = Parts(t.To);
            string day = a[0] == b[0] && a[1] == b[1] ? $"{a[2]}–{b[2]}" : $"{a[2]} – {b[2]} {mo[b[1] - 1]}";
            return (mm, day, Wd(t.From) + " – " + Wd(t.To));
        }

        /// <summary>Inclusive calendar-day span — 1 for a single day, 2 for 17–18, etc.</summary>
        public static int Span(NextTest t)
        {
            if (string.IsNullOrEmpty(t.To) || t.To == t.From) return 1;
            return (int)Math.Round((Date(t.To) - Date(t.From)).TotalDays) + 1; // inclusive
        }

        /// <summary>soon (≤7 days away, incl. today) / live (window started) / later</summary>
        public static string Urgency(int days) => days < 0 ? "live" : (days <= 7 ? "soon" : "later");
    }

    /// <summary>
    /// Official exam site — an external link shown on an exam's details page.
    /// </summary>
    public class OfficialSite { public string Name; public string Url; }
}
