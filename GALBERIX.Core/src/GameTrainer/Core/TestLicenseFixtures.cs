/*
 * Builds signed test licence keys by creating a fresh P-256 key pair on each call, signing the
 * given payload with it, and returning the key string with the matching public key. A test must
 * hand that public key to the store, for example through LicenseStore's publicKeySpki argument,
 * for the key to verify. Helper methods fill in payloads for a Pro key, a far-future key, and a
 * key whose update period ended before the build time. The two override readers always return
 * null.
 */
using System.Security.Cryptography;
using System.Text.Json;

namespace GameTrainer.Core;

/// <summary>
/// Result of generating a valid license key and its Base64-encoded 91-byte public key.
/// </summary>
/// <param name="SignedKey">The signed ST1 key string.</param>
/// <param name="PublicKeySpki">The 91-byte DER SubjectPublicKeyInfo blob.</param>
/// <param name="PublicKeySpkiBase64">Standard Base64 of <see cref="PublicKeySpki"/>.</param>
/// <param name="Payload">The fully populated payload object.</param>
public sealed record TestLicenseBundle(
    string SignedKey,
    byte[] PublicKeySpki,
    string PublicKeySpkiBase64,
    LicensePayload Payload);

/// <summary>
/// Test-only P-256 key + ST1 license fixture factory.
/// Generates ephemeral keypairs and builds payloads for Pro, Lifetime, and PerpetualExpired keys.
/// </summary>
public static class LicenseTestKeyFactory
{
    /// <summary>Environment variable name: standard Base64 of the 91-byte P-256 public key (tests only).</summary>
    public const string TestPublicKeyEnvVar = "SOLOTWEAK_TEST_PUBLIC_KEY_SPKI";
    /// <summary>Environment variable name: UTC timestamp for testing expiry/build gating.</summary>
    public const string TestBuildUtcEnvVar = "SOLOTWEAK_TEST_BUILD_UTC";

    /// <summary>
    /// Creates a valid key with tier "pro" and an optional expiry.
    /// </summary>
    /// <param name="holder">Holder label embedded in payload.</param>
    /// <param name="updatesUntilUtc">Expiry threshold UTC. Null defaults to one year from now.</param>
    /// <param name="keyId">Opaque key identifier. Null generates a unique test-prefixed ID.</param>
    /// <param name="features">Optional explicit whitelist of feature names.</param>
    public static TestLicenseBundle CreateProKey(
        string holder = "test-player@solotweak.local",
        DateTimeOffset? updatesUntilUtc = null,
        string? keyId = null,
        List<string>? features = null)
    {
        DateTimeOffset issued = DateTimeOffset.UtcNow;
        DateTimeOffset until = updatesUntilUtc ?? issued.AddYears(1);
        // If the requested end lies before now, issuance moves to one year before the end so
        // IssuedUtc never follows UpdatesUntilUtc; an end one month ago gives an issue date
        // thirteen months ago.
        DateTimeOffset safeIssued = until < issued ? until.AddYears(-1) : issued;

        // Features passes through unchanged, so null yields a key that grants every feature while
        // active.
        var payload = new LicensePayload
        {
            V = 1,
            Product = "solotweak",
            KeyId = string.IsNullOrWhiteSpace(keyId) ? GenerateTestKeyId() : keyId.Trim(),
            Tier = "pro",
            Holder = holder,
            IssuedUtc = safeIssued,
            UpdatesUntilUtc = until,
            Features = features
        };

        return CreateCustomKey(payload);
    }

    /// <summary>
    /// Creates a grandfathered lifetime key: far-future expiry, no feature list.
    /// </summary>
    public static TestLicenseBundle CreateLifetimeKey(
        string holder = "supporter-test@solotweak.local",
        string? keyId = null) =>
        CreateProKey(
            holder,
            new DateTimeOffset(2099, 12, 31, 23, 59, 59, TimeSpan.Zero),
            keyId,
            features: null);

    /// <summary>
    /// Creates a key that is valid at signature level but expired relative to the app build time.
    /// Use to test <see cref="LicenseValidationStatus.UpdatesExpiredPerpetual"/>.
    /// </summary>
    public static TestLicenseBundle CreateExpiredPerpetualKey(
        string holder = "perpetual-test@solotweak.local",
        DateTimeOffset? appBuildUtc = null,
        string? keyId = null)
    {
        // Dates are set relative to the build time, not the clock, so a store evaluating the key
        // should be given the same build time for the dates to line up as intended.
        DateTimeOffset build = appBuildUtc ?? LicenseCrypto.AppBuildUtc;
        // Example: for build day D, issued is D minus one year and two days, and the end is D
        // minus two days, a one-year span ending just before the build.
        DateTimeOffset issued = build.AddYears(-1).AddDays(-2);
        DateTimeOffset until = build.AddDays(-2);

        var payload = new LicensePayload
        {
            V = 1,
            Product = "solotweak",
            KeyId = string.IsNullOrWhiteSpace(keyId) ? GenerateTestKeyId() : keyId.Trim(),
            Tier = "pro",
            Holder = holder,
            IssuedUtc = issued,
            UpdatesUntilUtc = until
        };

        return CreateCustomKey(payload);
    }

    /// <summary>Creates and signs a custom payload, returning the full key bundle.</summary>
    public static TestLicenseBundle CreateCustomKey(LicensePayload payload)
    {
        ArgumentNullException.ThrowIfNull(payload);

        using ECDsa ecdsa = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        // A new key pair on every call means two bundles never share a public key; each signed key
        // matches only its own bundle's SPKI.
        byte[] spki = ecdsa.ExportSubjectPublicKeyInfo();

        // The key pair is disposed when the method returns, so only the exported public key and
        // the signed string remain.
        string signedKey = LicenseCrypto.Sign(payload, ecdsa);
        string spkiB64 = Convert.ToBase64String(spki);

        return new TestLicenseBundle(signedKey, spki, spkiB64, payload);
    }

    /// <summary>
    /// Test public-key override; always null in this build.
    /// </summary>
    public static byte[]? TryReadTestSpkiOverride() => null;

    /// <summary>
    /// Test build-time override; always null in this build.
    /// </summary>
    public static DateTimeOffset? TryReadTestBuildUtcOverride() => null;

    /// <summary>
    /// Yields "ST-TEST-" followed by eight hex digits from four random bytes.
    /// </summary>
    private static string GenerateTestKeyId() =>
        "ST-TEST-" + Convert.ToHexString(RandomNumberGenerator.GetBytes(4));
}
