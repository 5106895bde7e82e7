/*
 * Defines the signed catalog action and the checks applied to it. IsWellFormed validates the id
 * and pairs each verb with its permitted detail, IsFresh bounds the timestamp, and
 * CanonicalPayload builds the exact bytes Sig covers. Outcome details are written by
 * CatalogOutcomeReport.ToDetail and read back by TryParseDetail, and a report detail must equal a
 * CatalogReportReason name exactly. Keeping every field on a single line is what keeps the
 * newline-joined payload unambiguous.
 */
namespace GameTrainer.Core;

/// <summary>
/// A signed community-catalog action: delete an entry, report an outcome, report a problem, or
/// claim. <see cref="Sig"/> covers the bytes from <see cref="CanonicalPayload"/>.
/// </summary>
/// <remarks>
/// <b>Payload contract</b> — these UTF-8 fields, joined with <c>"\n"</c>:
/// <code>
/// JalriTia.CatalogAction.v1
/// {verb}
/// {id}
/// {unix-seconds}
/// {actor-key}
/// {detail}
/// </code>
/// <c>outcome</c> and <c>report</c> must carry a detail that parses
/// (<see cref="CatalogOutcomeReport.TryParseDetail"/> / <see cref="CatalogReportReasons.TryParse"/>);
/// <c>delete</c> and <c>claim</c> carry an empty detail. A detail never spans a line.
/// </remarks>
public sealed record SignedCatalogAction
{
    /// <summary>The signed payload's domain line.</summary>
    public const string PayloadDomain = "JalriTia.CatalogAction.v1";
    /// <summary>Remove an entry.</summary>
    public const string VerbDelete = "delete";
    /// <summary>Report how a game run went.</summary>
    public const string VerbOutcome = "outcome";
    /// <summary>Report a problem with a catalog entry.</summary>
    public const string VerbReport = "report";
    /// <summary>Claim action.</summary>
    public const string VerbClaim = "claim";
    /// <summary>Longest accepted detail; a longer value is rejected, not trimmed.</summary>
    public const int MaxDetailLength = 64;

    public required string Verb { get; init; }

    public required string Id { get; init; }

    public required long UnixSeconds { get; init; }

    public required string ActorKey { get; init; }

    /// <summary>
    /// Detail defaults to empty, and null is treated the same as empty by both IsWellFormed and
    /// CanonicalPayload.
    /// </summary>
    public string? Detail { get; init; } = "";

    /// <summary>
    /// Sig is not part of the canonical payload and is not examined by any method here.
    /// </summary>
    public string? Sig { get; init; }

    /// <summary>True for the four verbs this payload version defines.</summary>
    public static bool IsKnownVerb(string verb) =>
        verb == VerbDelete || verb == VerbOutcome || verb == VerbReport || verb == VerbClaim;

    /// <summary>Checks the id and the verb/detail pairing.</summary>
    /// <remarks>
    /// An unknown verb — or a known verb of the wrong shape (an <c>outcome</c> with a free-form
    /// detail, a <c>report</c> detail that is not a known reason) — is malformed.
    /// </remarks>
    public static bool IsWellFormed(SignedCatalogAction? action)
    {
        if (action is null || !CatalogKeys.IsCatalogId(action.Id)) return false;
        // The string switch is ordinal and case-sensitive, so "Delete" falls to the default case
        // and is malformed.
        return action.Verb switch
        {
            VerbDelete or VerbClaim => string.IsNullOrEmpty(action.Detail),
            VerbOutcome => CatalogOutcomeReport.TryParseDetail(action.Detail, out _),
            VerbReport => CatalogReportReasons.TryParse(action.Detail, out _),
            _ => false,
        };
    }
    /// <summary>
    /// True when <paramref name="unixSeconds"/> lies within <see cref="SharedTrainer.Freshness"/>
    /// either side of <paramref name="nowUtc"/>.
    /// </summary>
    public static bool IsFresh(long unixSeconds, DateTimeOffset nowUtc)
    {
        long now = nowUtc.ToUnixTimeSeconds();
        // Fractional seconds of Freshness are truncated. Both bounds are inclusive: with now at
        // 1000 and t at 300, timestamps from 700 through 1300 pass.
        long t = (long)SharedTrainer.Freshness.TotalSeconds;
        return unixSeconds >= now - t && unixSeconds <= now + t;
    }

    /// <summary>
    /// The exact bytes covered by <see cref="Sig"/>. Every field is single-line, so no
    /// length-prefix framing is needed.
    /// </summary>
    public static byte[] CanonicalPayload(SignedCatalogAction a)
    {
        ArgumentNullException.ThrowIfNull(a);
        // A newline inside Verb, Id or ActorKey would shift the fields, letting two different
        // actions produce the same bytes, so such values are rejected here.
        SharedTrainer.RequireSingleLine(a.Verb, nameof(a.Verb));
        SharedTrainer.RequireSingleLine(a.Id, nameof(a.Id));
        SharedTrainer.RequireSingleLine(a.ActorKey, nameof(a.ActorKey));
        string detail = a.Detail ?? "";
        // Detail is checked here instead of through RequireSingleLine because it also has a length
        // cap; a 65-character detail throws rather than being cut down.
        if (detail.Length > MaxDetailLength || detail.AsSpan().IndexOfAny('\r', '\n') >= 0)
            throw new FormatException("Catalog action detail is too long or spans several lines.");
        // The timestamp uses invariant culture so its digits never vary by locale; a delete with
        // an empty detail ends with the actor key followed by a trailing "\n".
        return SharedTrainer.StrictBytes(string.Join('\n',
            PayloadDomain, a.Verb, a.Id,
            a.UnixSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture),
            a.ActorKey, detail));
    }
}

/// <summary>Parses the detail of a signed <see cref="SignedCatalogAction.VerbReport"/>.</summary>
public static class CatalogReportReasons
{
    /// <summary>
    /// Matches <paramref name="detail"/> ordinally against the names of <see cref="CatalogReportReason"/>.
    /// </summary>
    public static bool TryParse(string? detail, out CatalogReportReason reason)
    {
        // Names are compared ordinally, so case must match exactly, and numeric text such as "0"
        // never matches, unlike Enum.TryParse, which accepts it.
        foreach (CatalogReportReason candidate in Enum.GetValues<CatalogReportReason>())
        {
            if (string.Equals(candidate.ToString(), detail, StringComparison.Ordinal))
            {
                reason = candidate;
                return true;
            }
        }
        // On failure the out value is Broken, so callers must rely on the return value, not on
        // reason.
        reason = CatalogReportReason.Broken;
        return false;
    }
}

/// <summary>The player's own report of how a game run went.</summary>
/// <param name="Resolved">True when the run was resolved.</param>
/// <param name="Plausible">True when the outcome was plausible.</param>
/// <param name="KeptOnBucket">How long it was kept on, as one of the fixed buckets.</param>
/// <param name="Explicit">Whether explicit evidence supports the report.</param>
public sealed record CatalogOutcomeReport(bool Resolved, bool Plausible, string? KeptOnBucket, bool Explicit)
{
    /// <summary>
    /// ToDetail and TryParseDetail both compare against these exact strings ordinally, so any
    /// change here alters which signed details are accepted.
    /// </summary>
    private static readonly string[] Buckets = ["<30s", "30s-2m", "2m-10m", "10m-30m", "30m+"];

    /// <summary>True when the outcome was both resolved and plausible.</summary>
    public bool IsSuccess => Resolved && Plausible;

    /// <summary>
    /// The <c>outcome</c> payload <b>Detail</b> <c>r=0|1;p=0|1;k=&lt;bucket&gt;;e=0|1</c>.
    /// </summary>
    /// <exception cref="FormatException"><see cref="KeptOnBucket"/> is outside the five buckets.</exception>
    public string ToDetail()
    {
        // A null bucket also throws, since IndexOf finds no null element and returns -1.
        if (Array.IndexOf<string>(Buckets, KeptOnBucket!) < 0)
            throw new FormatException($"Unknown kept-on bucket '{KeptOnBucket}'.");
        // Example: Resolved true, Plausible false, bucket "2m-10m" and Explicit true give
        // "r=1;p=0;k=2m-10m;e=1".
        return string.Create(
            System.Globalization.CultureInfo.InvariantCulture,
            $"r={(Resolved ? 1 : 0)};p={(Plausible ? 1 : 0)};k={KeptOnBucket};e={(Explicit ? 1 : 0)}");
    }

    /// <summary>
    /// The interpreter for a signed outcome Detail. False (with a null
    /// <paramref name="report"/>) for anything that is not exactly
    /// the four-field v1 shape AND whose bucket is one of the five. Field order is
    /// fixed, there are no repeated or unknown fields, and every bit is '0' or '1'.
    /// </summary>
    public static bool TryParseDetail(string? detail, out CatalogOutcomeReport? report)
    {
        report = null;
        // Null becomes empty, which splits into a single part and fails the count; a trailing or
        // extra ';' yields five parts and also fails.
        string[] parts = (detail ?? "").Split(';');
        if (parts.Length != 4
            || !Flag(parts[0], "r=", out bool resolved)
            || !Flag(parts[1], "p=", out bool plausible)
            || !parts[2].StartsWith("k=", StringComparison.Ordinal)
            || !Flag(parts[3], "e=", out bool explicitEvidence)) return false;
        // The bucket is everything after "k=": "k=30m+" yields "30m+", while a bare "k=" yields an
        // empty string, which fails the lookup.
        string bucket = parts[2][2..];
        if (Array.IndexOf<string>(Buckets, bucket) < 0) return false;
        report = new CatalogOutcomeReport(resolved, plausible, bucket, explicitEvidence);
        return true;
    }

    private static bool Flag(string part, string prefix, out bool value)
    {
        // Only the exact prefix followed by '0' or '1' succeeds, so "r=1 " and "r=true" fail, and
        // value is false whenever the part does not match.
        value = part == prefix + '1';
        return value || part == prefix + '0';
    }
}
