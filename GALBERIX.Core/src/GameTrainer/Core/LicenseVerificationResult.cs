namespace GameTrainer.Core;

/// <summary>
/// Result of signature, expiry, and integrity verification.
/// </summary>
public sealed record LicenseVerificationResult(
    LicenseValidationStatus Status,
    LicensePayload? Payload,
    string? ErrorDetail = null)
{
    /// <summary>True when the key grants active Pro features.</summary>
    public bool IsProActive => Status == LicenseValidationStatus.Valid;

    /// <summary>True when the key is a perpetual key whose update period has expired.</summary>
    public bool IsPerpetualExpired => Status == LicenseValidationStatus.UpdatesExpiredPerpetual;

    /// <summary>Effective tier for UI binding and paywall logic.</summary>
    public LicenseTier EffectiveTier => IsProActive ? LicenseTier.Pro : LicenseTier.Free;
}
