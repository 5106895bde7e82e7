/*
 * Reads a release manifest from a URL or a local file and checks every field before building a
 * ReleaseInfo. It also compares versions, decides update-window coverage and checks an installer's
 * hash. FetchLatestAsync hands text to ParseManifest, which hands the root element to FromElement,
 * and any failure on that path yields null rather than an exception. VerifySha256 compares a
 * downloaded file against the lowercase hash that FromElement stores.
 */
namespace GameTrainer.Core;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;

/// <summary>Parsed update manifest (<c>releases.example/latest/version.json</c>).</summary>
public sealed record ReleaseInfo(
    string Version,
    DateTimeOffset BuildUtc,
    string Url,
    string Sha256,
    long Size,
    string? NotesFr,
    string? NotesEn);

/// <summary>
/// Pure, fully testable update logic: manifest fetching and parsing, version comparison,
/// update coverage and installer verification.
/// </summary>
public static partial class AppUpdate
{
    public const string ReleaseHost = "releases.example";
    public const string ManifestUrl = "https://releases.example/latest/version.json";
    public const string HistoryUrl = "https://releases.example/releases.json";
    public const long MaxInstallerBytes = 500L * 1024 * 1024; // sanity cap
    /// <summary>
    /// ParseManifest compares this with the string's character count; FetchLatestAsync compares it
    /// with Content-Length.
    /// </summary>
    private const int MaxManifestBytes = 64 * 1024;

    /// <summary>
    /// Exactly three dot-separated digit runs, such as 2.10.345; a fourth segment fails here even
    /// though IsNewer accepts one.
    /// </summary>
    [GeneratedRegex(@"^\d{1,4}\.\d{1,4}\.\d{1,6}$")]
    private static partial Regex SemVerRx();
    /// <summary>
    /// Exactly 64 hex digits, the length of a SHA-256 digest in hex.
    /// </summary>
    [GeneratedRegex(@"^[0-9a-fA-F]{64}$")]
    private static partial Regex ShaRx();

    /// <summary>Parses a manifest JSON document; null on any invalid field (fail closed).</summary>
    public static ReleaseInfo? ParseManifest(string? json)
    {
        // Oversized text is refused before parsing, so it never reaches JsonDocument.
        if (string.IsNullOrWhiteSpace(json) || json.Length > MaxManifestBytes) return null;
        try
        {
            using var doc = JsonDocument.Parse(json);
            return FromElement(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    public static ReleaseInfo? FromElement(JsonElement e)
    {
        if (e.ValueKind != JsonValueKind.Object) return null;
        var version = Str(e, "version");
        var url = Str(e, "url");
        var sha = Str(e, "sha256");
        var build = Str(e, "buildUtc");
        // Each check returns null at the first bad field, so a manifest is accepted whole or not
        // at all.
        if (version is null || !SemVerRx().IsMatch(version)) return null;
        if (sha is null || !ShaRx().IsMatch(sha)) return null;
        if (!IsReleaseUrl(url)) return null;
        // AssumeUniversal reads a timestamp with no offset as UTC rather than local time.
        if (build is null || !DateTimeOffset.TryParse(build, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal, out var buildUtc)) return null;
        // A missing, non-numeric or fractional size becomes 0, which the next check rejects, as it
        // does anything above MaxInstallerBytes.
        var size = e.TryGetProperty("size", out var sz) && sz.ValueKind == JsonValueKind.Number
            && sz.TryGetInt64(out var s) ? s : 0L;
        if (size <= 0 || size > MaxInstallerBytes) return null;

        string? fr = null, en = null;
        // Notes are optional: a missing or non-object notes value leaves both languages null.
        if (e.TryGetProperty("notes", out var notes) && notes.ValueKind == JsonValueKind.Object)
        {
            fr = Trim(Str(notes, "fr"));
            en = Trim(Str(notes, "en"));
        }
        // The hash is lowercased so stored values look alike whatever case the manifest used.
        return new ReleaseInfo(version, buildUtc.ToUniversalTime(), url!, sha!.ToLowerInvariant(), size, fr, en);
    }

    /// <summary>Only the release host over https may feed an updater (SSRF/source allow-list).</summary>
    public static bool IsReleaseUrl(string? url)
    {
        // An explicit :443 still counts as the default port; any other port, scheme or host fails.
        return Uri.TryCreate(url, UriKind.Absolute, out var u)
            && u.Scheme == Uri.UriSchemeHttps
            && string.Equals(u.Host, ReleaseHost, StringComparison.OrdinalIgnoreCase)
            && u.IsDefaultPort;
    }

    /// <summary>True iff <paramref name="candidate"/> is strictly newer (extra segment tolerated).</summary>
    public static bool IsNewer(string? candidate, string current)
    {
        // If either side fails to parse the result is false, so a malformed version never reads as
        // an update.
        if (!TryParts(candidate, out var c) || !TryParts(current, out var cur)) return false;
        // Compares major, minor and patch numerically: 1.10.0 against 1.9.5 is decided at index 1
        // because 10 > 9, and equal first three segments give false.
        for (var i = 0; i < 3; i++)
            if (c[i] != cur[i]) return c[i] > cur[i];
        return false;
    }

    /// <summary>Update coverage for a build under a (possibly absent) updater window: free without
    /// a window, included when built within it, otherwise a renewal is needed.</summary>
    public static UpdateCoverage Coverage(ReleaseInfo release, DateTimeOffset? updatesUntilUtc) =>
        updatesUntilUtc is null ? UpdateCoverage.Free
        : release.BuildUtc <= updatesUntilUtc.Value ? UpdateCoverage.Included
        : UpdateCoverage.RenewalNeeded;

    /// <summary>Verifies an installer against the manifest SHA-256 (fail closed on any mismatch).</summary>
    public static bool VerifySha256(string path, string expectedHex)
    {
        // A malformed expected hash fails before the file is opened.
        if (!File.Exists(path) || !ShaRx().IsMatch(expectedHex)) return false;
        try
        {
            using var fs = File.OpenRead(path);
            var actual = SHA256.HashData(fs);
            // ToHexString yields uppercase, hence the case-insensitive compare.
            return string.Equals(Convert.ToHexString(actual), expectedHex, StringComparison.OrdinalIgnoreCase);
        }
        catch (IOException) { return false; }
        catch (UnauthorizedAccessException) { return false; }
    }

    /// <summary>
    /// Fetches and parses the latest manifest. Network/parse failures degrade to null (the update
    /// check is best-effort and never blocks the app). <paramref name="manifestUrl"/> allows
    /// tests and offline mirrors to substitute the endpoint.
    /// </summary>
    public static async Task<ReleaseInfo?> FetchLatestAsync(HttpClient http, string? manifestUrl = null,
        CancellationToken ct = default)
    {
        try
        {
            var url = manifestUrl ?? ManifestUrl;
            // When the value names an existing local file, it is read directly and the HttpClient
            // is not used.
            if (File.Exists(url))
            {
                var text = await File.ReadAllTextAsync(url, ct);
                return ParseManifest(text);
            }
            // ResponseHeadersRead returns once headers arrive, so the length gate runs before the
            // body is buffered.
            using var resp = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, ct);
            if (!resp.IsSuccessStatusCode) return null;
            // Bound the body before buffering: Content-Length gate (chunked responses lack it).
            if (resp.Content.Headers.ContentLength is > MaxManifestBytes) return null;
            // A body without Content-Length is read in full; ParseManifest then rejects it if it
            // exceeds the cap.
            var manifestText = await resp.Content.ReadAsStringAsync(ct);
            return ParseManifest(manifestText);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException
            or IOException or UnauthorizedAccessException or InvalidOperationException)
        {
            // Only the listed exception kinds become null; any other reaches the caller.
            return null;
        }
    }

    private static bool TryParts(string? v, out int[] parts)
    {
        // Assigned up front, so the out array always has three elements, even on failure.
        parts = new int[3];
        var bits = (v ?? string.Empty).Trim().Split('.');
        if (bits.Length is < 3 or > 4) return false;
        // NumberStyles.None rejects signs, spaces and separators, so -1 or " 2" fail.
        for (var i = 0; i < 3; i++)
            if (!int.TryParse(bits[i], NumberStyles.None, CultureInfo.InvariantCulture, out parts[i]))
                return false;
        return true;
    }

    private static string? Str(JsonElement e, string name) =>
        e.TryGetProperty(name, out var p) && p.ValueKind == JsonValueKind.String ? p.GetString() : null;

    /// <summary>
    /// Blank becomes null; text over 600 characters is cut to 600 without trimming, while shorter
    /// text is trimmed.
    /// </summary>
    private static string? Trim(string? s) =>
        string.IsNullOrWhiteSpace(s) ? null : (s.Length > 600 ? s[..600] : s.Trim());
}
