namespace GameTrainer.Core;

/// <summary>
/// Signed license payload.
/// </summary>
public sealed class LicensePayload
{
    /// <summary>Schema version.</summary>
    public int V { get; set; } = 1;

    /// <summary>Product identifier.</summary>
    public string Product { get; set; } = "solotweak";

    /// <summary>Unique opaque token identifying the key.</summary>
    public string KeyId { get; set; } = string.Empty;

    /// <summary>License tier.</summary>
    public string Tier { get; set; } = "pro";

    /// <summary>Free-form holder string (email or name).</summary>
    public string Holder { get; set; } = string.Empty;

    /// <summary>UTC stamp when the key was issued.</summary>
    public DateTimeOffset IssuedUtc { get; set; }

    /// <summary>
    /// Cutoff for free updates.
    /// </summary>
    public DateTimeOffset UpdatesUntilUtc { get; set; }

    /// <summary>
    /// Optional whitelist of feature names (case-insensitive, "*" matches all). If null or empty,
    /// an active Pro key alone grants every feature.
    /// </summary>
    public List<string>? Features { get; set; } = null;
}
