/*
 * Number helpers: signed and shortened texts, strength names, clamping, and a random value for the live ticker.
 */
using System;

namespace GALBERIX.Core
{
    public static class NumericExtention
    {
        /// <summary>
        /// A random whole number from 0 up to, not including, max.
        /// </summary>
        public static int GetRandom(int max)
        {
            return Random.Shared.Next(max);
        }

        public static string ToSignedString(this int value)
        {
            return value > 0 ? "+" + value.ToString("N0") : value.ToString("N0");
        }

        /// <summary>
        /// "+1,200 €" for (1200, "€"); a negative value keeps its minus.
        /// </summary>
        public static string ToSignedString(this decimal value, string unit)
        {
            string text = value > 0 ? "+" + value.ToString("N0") : value.ToString("N0");
            return string.IsNullOrEmpty(unit) ? text : text + " " + unit;
        }

        /// <summary>
        /// 950 stays "950"; 1,500 gives "1.5K", 2,300,000 "2.3M", 4,000,000,000 "4B".
        /// </summary>
        public static string ToShortValue(this long value)
        {
            long size = Math.Abs(value);
            if (size >= 1000000000)
                return (value / 1000000000d).ToString("0.#") + "B";
            if (size >= 1000000)
                return (value / 1000000d).ToString("0.#") + "M";
            if (size >= 1000)
                return (value / 1000d).ToString("0.#") + "K";
            return value.ToString();
        }

        public static string ToShortValue(this int value) => ((long)value).ToShortValue();

        /// <summary>
        /// The translated name of a strength's level: one level per 20 points of 0 to 100, the
        /// term "StrengthName0" to "StrengthName5".
        /// </summary>
        public static string GetStrengthName(this decimal strength)
        {
            var level = (int)Math.Floor(Math.Min(Math.Max(strength, 0), 100) / 20);
            return $"StrengthName{level}".Translate();
        }

        public static T Clamp<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }
    }
}
