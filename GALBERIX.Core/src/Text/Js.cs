/*
 * Reproduces JavaScript string and number rules in C#: the JS whitespace set, code point iteration
 * that keeps surrogate pairs whole, slicing by code points, and JS-style rounding, number
 * formatting and parsing. Everything is static and holds no changing state, only regexes and a
 * character table built once. Slicing, counting and the letter check all go through the same
 * surrogate rule, so a character outside the Basic Multilingual Plane counts as one unit
 * everywhere.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GALBERIX.Core.Text
{
    /// <summary>
    /// JavaScript's string and number rules, which the scoring and typing code follows:
    /// code points, JS whitespace, Math.round, Number(), toFixed and Number#toString.
    /// </summary>
    public static class Js
    {
        // JS whitespace and line terminators.
        private const string Ws = "\t\n\u000B\f\r \u00A0\u1680\u2000\u2001\u2002\u2003\u2004\u2005\u2006\u2007\u2008\u2009\u200A\u2028\u2029\u202F\u205F\u3000\uFEFF";
        /// <summary>
        /// Trim takes a char array, so the set is converted once here rather than on each call.
        /// </summary>
        private static readonly char[] WsChars = Ws.ToCharArray();

        /// <summary>/\s+/</summary>
        public static readonly Regex WsRun = new Regex("[" + Ws + "]+");

        /// <summary>
        /// Checks a single UTF-16 unit; every listed character is in the Basic Multilingual Plane,
        /// so no surrogate handling is needed.
        /// </summary>
        public static bool IsWs(char c) => Ws.IndexOf(c) >= 0;

        public static string Trim(string s) => s.Trim(WsChars);
        public static string TrimStart(string s) => s.TrimStart(WsChars);
        public static string TrimEnd(string s) => s.TrimEnd(WsChars);

        /// <summary>[...s]: the string's code points, a surrogate pair kept whole.</summary>
        public static List<string> CodePoints(this string s)
        {
            // The UTF-16 length is an upper bound on the number of code points, so the list never
            // grows.
            var list = new List<string>(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (char.IsHighSurrogate(s[i]) && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1]))
                {
                    list.Add(s.Substring(i, 2));
                    i++;
                }
                else list.Add(s[i].ToString());
            }
            return list;
        }

        public static int CodePointCount(this string s)
        {
            int n = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (char.IsHighSurrogate(s[i]) && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1])) i++;
                n++;
            }
            return n;
        }

        /// <summary>[...s].slice(start, end).join("")</summary>
        public static string SliceCp(string s, int start, int end)
        {
            var cps = CodePoints(s);
            // Negative bounds count back from the end and stop at 0, as in JS slice.
            if (start < 0) start = Math.Max(0, cps.Count + start);
            if (end < 0) end = Math.Max(0, cps.Count + end);
            end = Math.Min(end, cps.Count);
            // End is clamped to the count and a start at or past the end gives "": with 5 code
            // points, (-2, 5) takes entries 3 and 4, (1, -1) takes 1 to 3.
            return start >= end ? "" : string.Concat(cps.Skip(start).Take(end - start));
        }

        /// <summary>s.split(/\s+/) without the empty pieces.</summary>
        public static List<string> SplitWords(string s) => WsRun.Split(s ?? "").Where(w => w.Length > 0).ToList();

        /// <summary>
        /// Null becomes empty; composing to NFC makes a base letter plus combining mark equal its
        /// precomposed form.
        /// </summary>
        public static string Nfc(string s) => (s ?? "").Normalize(NormalizationForm.FormC);

        /// <summary>A letter (with its combining signs, as in Devanagari) or a digit: /[\p{L}\p{M}\p{N}]/u.</summary>
        public static bool IsAlnum(string codePoint)
        {
            // Only the first code point's category counts, and GetUnicodeCategory with an index
            // reads a surrogate pair there as one character; null or empty is no letter.
            if (string.IsNullOrEmpty(codePoint)) return false;
            // The regex's L, M and N groups map to these eleven categories; punctuation, symbols,
            // separators and controls return false.
            switch (CharUnicodeInfo.GetUnicodeCategory(codePoint, 0))
            {
                case UnicodeCategory.UppercaseLetter: case UnicodeCategory.LowercaseLetter: case UnicodeCategory.TitlecaseLetter:
                case UnicodeCategory.ModifierLetter: case UnicodeCategory.OtherLetter:
                case UnicodeCategory.NonSpacingMark: case UnicodeCategory.SpacingCombiningMark: case UnicodeCategory.EnclosingMark:
                case UnicodeCategory.DecimalDigitNumber: case UnicodeCategory.LetterNumber: case UnicodeCategory.OtherNumber:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Null counts as empty and gives false.
        /// </summary>
        public static bool HasAlnum(string s) => CodePoints(s ?? "").Any(IsAlnum);

        /// <summary>Math.round: to the nearest integer, halves up.</summary>
        public static double Round(double x)
        {
            // Compares the fraction above the floor, so halves go toward positive infinity, unlike
            // Math.Round's default to even: 2.5 gives 3, -2.5 gives -2 and -2.6 gives -3.
            var f = Math.Floor(x);
            return x - f >= 0.5 ? f + 1 : f;
        }

        /// <summary>String(n)</summary>
        public static string ToJsString(double n)
        {
            // NaN and the infinities use JS's spellings, not .NET's.
            if (double.IsNaN(n)) return "NaN";
            if (double.IsInfinity(n)) return n > 0 ? "Infinity" : "-Infinity";
            // A whole number below 1e21 prints with no exponent or decimals: 1e20 gives
            // 100000000000000000000.
            if (n == Math.Floor(n) && Math.Abs(n) < 1e21) return n.ToString("F0", CultureInfo.InvariantCulture);
            // Anything else uses the round-trip format with a lowercase exponent marker, so 1e21
            // gives 1e+21.
            return n.ToString("R", CultureInfo.InvariantCulture).Replace("E+", "e+").Replace("E-", "e-");
        }

        /// <summary>n.toFixed(digits)</summary>
        public static string ToFixed(double n, int digits)
        {
            if (double.IsNaN(n)) return "NaN";
            if (double.IsInfinity(n)) return n > 0 ? "Infinity" : "-Infinity";
            // Invariant culture keeps the decimal separator a dot whatever the device's culture.
            return n.ToString("F" + digits, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An optional sign, then digits with an optional point and fraction or a leading point and
        /// fraction, then an optional exponent: "1.", ".5" and "-3e2" match; "." and "1e" don't.
        /// </summary>
        private static readonly Regex Decimal = new Regex(@"^[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?$");

        /// <summary>Number(s): NaN when the text is no number.</summary>
        public static double ParseNumber(string s)
        {
            var t = Trim(s ?? "");
            // Null, empty and whitespace-only text give 0, as in JS.
            if (t == "") return 0;
            // Only these exact spellings count; "infinity" falls through to the pattern and gives
            // NaN.
            if (t == "Infinity" || t == "+Infinity") return double.PositiveInfinity;
            if (t == "-Infinity") return double.NegativeInfinity;
            // A 0x, 0o or 0b prefix needs at least one character after it and takes no sign; the
            // rest is read in base 16, 8 or 2.
            if (t.Length > 2 && t[0] == '0' && "xXoObB".IndexOf(t[1]) >= 0)
            {
                int radix = char.ToLowerInvariant(t[1]) == 'x' ? 16 : char.ToLowerInvariant(t[1]) == 'o' ? 8 : 2;
                // Convert throws on a digit the base doesn't allow, which becomes NaN: "0x1F"
                // gives 31 and "0b102" gives NaN.
                try { return Convert.ToInt64(t.Substring(2), radix); } catch (Exception) { return double.NaN; }
            }
            // Text must match the pattern before double.Parse sees it, so "12px" gives NaN rather
            // than an exception.
            return Decimal.IsMatch(t) ? double.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture) : double.NaN;
        }
    }
}
