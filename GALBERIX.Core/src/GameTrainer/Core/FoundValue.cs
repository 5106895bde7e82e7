/*
 * Holds one scan hit and turns doubles into short display text. NaN and infinities use the
 * culture's own text, near-whole values print as integers, and other values get three or two
 * decimals depending on their size.
 */
using System.Globalization;

namespace GameTrainer.Core;

/// <summary>A scan hit: address, value type and the value read at that time.</summary>
public readonly record struct FoundValue(long Address, ValType Type, double Previous)
{
    public override string ToString() => $"{Address:X8} [{Type}] = {Previous}";

    /// <summary>Formats a value for display: whole numbers without decimals, small values
    /// with up to three decimals, larger ones with up to two.</summary>
    public static string FormatDisplay(double v, IFormatProvider? culture = null)
    {
        if (!double.IsFinite(v))
            return v.ToString(culture ?? CultureInfo.CurrentCulture);
        var provider = culture ?? CultureInfo.CurrentCulture;
        double magnitude = Math.Abs(v);
        // Example: 2.99995 is within 0.00005 of 3 and prints "3". 2.5 rounds to 2, fails the test,
        // and prints "2.5".
        if (magnitude < 1e15 && Math.Abs(v - Math.Round(v)) < 0.0001)
            return Math.Round(v).ToString("0", provider);
        return magnitude < 10 ? v.ToString("0.###", provider) : v.ToString("0.##", provider);
    }
}
