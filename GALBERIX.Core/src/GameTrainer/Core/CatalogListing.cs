/*
 * Holds one listing from a catalog lookup and IsWithinBounds, a single short-circuiting check of
 * its sizes and values. Null listings, names and collections fail the check instead of throwing,
 * because each null test comes before the member that would dereference it.
 */
namespace GameTrainer.Core;

/// <summary>A catalog listing served in reply to a listing-browse query.</summary>
public sealed record CatalogListing
{
    public required string Id { get; init; }
    public required string DisplayName { get; init; }
    public string? FileVersion { get; init; }
    public long? ExeSize { get; init; }
    public bool ExactBuild { get; init; }
    /// <summary>
    /// Two limits apply: for example, 32 names of 16 chars (512 in total) pass, but 9 names of 64
    /// chars (576) fail the total, and 33 names fail the count.
    /// </summary>
    public IReadOnlyList<string> CheatNames { get; init; } = Array.Empty<string>();
    /// <summary>
    /// When present, the score must lie between 0 and 1 inclusive; null is accepted.
    /// </summary>
    public double? Score { get; init; }
    public int Sessions { get; init; }
    public required DateTimeOffset CreatedUtc { get; init; }
    /// <summary>
    /// True when the listing says the game's anti-cheat must be turned off — an observation,
    /// NEVER an anti-cheat-safety warranty.
    /// </summary>
    public bool RequiresAntiCheatOff { get; init; }
    public IReadOnlyList<string> GameStoreGameIds { get; init; } = Array.Empty<string>();

    /// <summary>TOTAL budget for the characters of all cheat names in one listing.</summary>
    public const int MaxCheatNameChars = 512;

    /// <summary>
    /// True when a listing is within the client's bounds: a valid catalog id, a display name and
    /// cheat names of at most 64 chars each, at most 32 cheat names totalling at most
    /// <see cref="MaxCheatNameChars"/>, a file version of at most 64 chars, non-negative sessions,
    /// a day-valued creation time, a score in 0..1 when present, and a moderated store id set.
    /// </summary>
    public static bool IsWithinBounds(CatalogListing l) =>
        l is not null && CatalogKeys.IsCatalogId(l.Id) && l.DisplayName is not null && l.CheatNames is not null &&
        l.DisplayName.Length <= 64 && l.CheatNames.Count <= 32 && l.CheatNames.All(n => n is not null && n.Length <= 64) &&
        l.CheatNames.Sum(n => n.Length) <= MaxCheatNameChars &&
        (l.FileVersion?.Length ?? 0) <= 64 && l.Sessions >= 0 && CatalogKeys.IsDay(l.CreatedUtc) &&
        (l.Score is not { } s || (s >= 0d && s <= 1d)) && CatalogKeys.IsModeratedStoreSet(l.GameStoreGameIds);
}
