/*
 * Turns stored codes into display text for English or Hindi screens, and holds shared number and
 * timer formatting. Category and Keyboard return unknown codes unchanged, while Language falls
 * back to English. PassageSize joins the grouped digits from IndianNumber with a unit word, and
 * Clock renders seconds as zero-padded minutes:seconds.
 */
using System;
using System.Globalization;

namespace GALBERIX.Core.Models
{
    // Display labels for categories, languages, keyboards, and shared number formatting.

    public static class Labels
    {
        /// <summary>
        /// Lists the same five codes that Category translates, in a fixed display order.
        /// </summary>
        public static readonly string[] CategoryOrder = { "state", "central", "railway", "forces", "court" };

        /// <param name="lang">"en" (default) or "hi".</param>
        public static string Category(string c, string lang = "en")
        {
            switch (c)
            {
                case "state":   return lang == "hi" ? "राज्य परीक्षाएँ" : "State exams";
                case "central": return lang == "hi" ? "SSC और केंद्रीय" : "SSC & Central";
                case "railway": return lang == "hi" ? "रेलवे" : "Railway";
                case "forces":  return lang == "hi" ? "पुलिस और बल" : "Police & Forces";
                case "court":   return lang == "hi" ? "न्यायालय" : "Courts";
                // An unknown code, or null, is returned as it is instead of a label.
                default:        return c;
            }
        }

        public static string Keyboard(string id)
        {
            switch (id)
            {
                case "qwerty": return "English (QWERTY)";
                case "krutidev": return "Kruti Dev (Remington Gail)";
                case "mangal-inscript": return "Mangal (Inscript)";
                case "mangal-remington": return "Mangal (Remington Gail)";
                // Unknown keyboard ids pass through unchanged, the same as in Category.
                default: return id;
            }
        }

        /// <param name="site">"en" (default) or "hi".</param>
        public static string Language(string l, string site = "en")
        {
            switch (l)
            {
                case "hindi":   return site == "hi" ? "हिंदी" : "Hindi";
                case "marathi": return site == "hi" ? "मराठी" : "Marathi";
                // Any other value, including "english" and null, gets the English label.
                default:        return site == "hi" ? "अंग्रेज़ी" : "English";
            }
        }

        public static bool Devanagari(string l) => l == "hindi" || l == "marathi";

        // e.g. 7200 -> "7,200 keystrokes" / "6,800 words"
        public static string PassageSize(ExamVariant v, string lang = "en")
        {
            // Any unit other than "chars", including "words" or null, is labelled as words.
            string unit = v.Passage.Unit == "chars" ? (lang == "hi" ? "की-स्ट्रोक" : "keystrokes")
                                                    : (lang == "hi" ? "शब्द" : "words");
            // The cast to long drops any fraction, so a size of 7200.9 prints as "7,200".
            return IndianNumber((long)v.Passage.Size) + " " + unit;
        }

        /// <summary>Indian digit grouping: 1,23,456.</summary>
        public static string IndianNumber(long n)
        {
            string s = Math.Abs(n).ToString();
            if (s.Length > 3)
            {
                string last3 = s.Substring(s.Length - 3);
                string front = s.Substring(0, s.Length - 3);
                var groups = new System.Collections.Generic.List<string>();
                // Traces 1234567 as last3 "567" and front "1234". "34" is peeled off, the loop
                // stops at "12", and the result is "12,34,567".
                while (front.Length > 2)
                {
                    groups.Insert(0, front.Substring(front.Length - 2));
                    front = front.Substring(0, front.Length - 2);
                }
                if (front.Length > 0) groups.Insert(0, front);
                s = string.Join(",", groups) + "," + last3;
            }
            // Digits are grouped from the absolute value, and the minus sign is put back in front
            // afterwards.
            return (n < 0 ? "-" : "") + s;
        }

        // timer clock
        public static string Clock(double sec)
        {
            // Negative input clamps to 0 and fractions floor, so 125.9 gives "02:05". Minutes are
            // not capped, so 3725 gives "62:05".
            int t = (int)Math.Max(0, Math.Floor(sec));
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", t / 60, t % 60);
        }
    }
}
