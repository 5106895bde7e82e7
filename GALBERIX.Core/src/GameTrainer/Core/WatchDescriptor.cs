/*
 * Small value types for watching a progress bar: a sampled colour with distance, chroma and luma
 * helpers, a calibration record, and a per-tick result. Luma weights sum to 256, so white stays
 * 255. Chroma is zero for pure greys; for example, (200,100,50) gives 150.
 */
namespace GameTrainer.Core;

/// <summary>Colour sampled from a progress-bar fill.</summary>
public readonly record struct RgbColor(byte R, byte G, byte B)
{
    /// <summary>Squared RGB distance — monotone in Euclidean distance.</summary>
    public int DistanceSq(RgbColor other)
    {
        // Byte operands are promoted to int, so each difference lies between -255 and 255.
        int dr = R - other.R, dg = G - other.G, db = B - other.B;
        // The largest possible result is 3 × 255² = 195075, which fits easily in an int.
        return dr * dr + dg * dg + db * db;
    }

    /// <summary>max(R,G,B) − min(R,G,B) — colorfulness proxy for greys vs tints.</summary>
    public int Chroma => Math.Max(R, Math.Max(G, B)) - Math.Min(R, Math.Min(G, B));

    /// <summary>ITU-R BT.601 luma ×256 (77R+150G+29B) &gt;&gt; 8 ≈ 0.299R+0.587G+0.114B, integer.</summary>
    public int Luma => (R * 77 + G * 150 + B * 29) >> 8;
}

/// <summary>Calibration of a sampled progress bar: fill colour, initial fill ratio and mean luma.</summary>
public sealed record BarCalibration(RgbColor FillColor, double InitialRatio, int MeanLuma);

/// <summary>One tick of the watch: status, fill ratio and optional direction signal.</summary>
public sealed record WatchTickResult(WatchStatus Status, double Ratio, Direction? Signal);
