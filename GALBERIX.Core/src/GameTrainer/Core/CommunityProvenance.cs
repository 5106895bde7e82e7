/*
 * Sorts a trainer's installed cheats by whether they were imported, and derives vote and
 * publication bookkeeping from them. Every query goes through Snapshot, which copies the cheat
 * list and drops nameless cheats, so a failure while copying yields nothing instead of an
 * exception. VoteEntry picks the catalog id that a feedback vote concerns. CheatsOf and Outcome
 * turn one session's resolution callbacks into read and proven flags for that id.
 * RememberPublished maintains a bounded, duplicate-free list that the caller saves when it reports
 * a change.
 */
using System.Linq;

namespace GameTrainer.Core;

/// <summary>
/// Which installed cheats came from a community import, and what a play of the trainer says about
/// the catalog entry behind them.
///
/// <para>A cheat with a <see cref="CheatSpec.Source"/> counts as imported; one without is the
/// operator's own. Votes and play outcomes are grouped by <see cref="CheatSpec.CommunityId"/>.</para>
/// </summary>
public static class CommunityProvenance
{
    /// <summary>The most published ids kept; the oldest are dropped first.</summary>
    public const int MaxPublished = 500;

    /// <summary>Whether a cheat carries an import source.</summary>
    public static bool IsImported(CheatSpec cheat) => cheat?.Source is not null;

    /// <summary>The installed cheats that are the operator's own — the half of the trainer the
    /// browser leaves untouched.</summary>
    public static IReadOnlyList<CheatSpec> OwnCheats(GameConfig cfg) =>
        Snapshot(cfg).Where(c => !IsImported(c)).ToList();

    /// <summary>The names of the imported cheats — what the user sees as "what you imported".</summary>
    public static IReadOnlyList<string> ImportedNames(GameConfig cfg) =>
        Snapshot(cfg).Where(IsImported).Select(c => c.Name).ToList();

    /// <summary>
    /// The single entry a vote covers, or null: among cheats stamped with a catalog id, the id with
    /// the most cheats, the earliest one on a tie.
    /// </summary>
    /// <param name="ownEntries">
    /// Catalog ids that are the user's own entries; these are never voted on.
    /// </param>
    public static string? VoteEntry(GameConfig cfg, IEnumerable<string> ownEntries)
    {
        // A null list of own entries, and null ids within it, are treated as no exclusions.
        var own = (ownEntries ?? []).Where(id => id is not null).ToHashSet(StringComparer.Ordinal);
        // GroupBy keeps the order of first appearance, which serves as the tie-break. Example:
        // cheats stamped A, B, B, A give A and B two cheats each, and A wins because it appears
        // first.
        return Snapshot(cfg)
            .Where(c => c.CommunityId is { } id
                && CatalogKeys.IsCatalogId(id)
                && !own.Contains(id))
            .GroupBy(c => c.CommunityId!, StringComparer.Ordinal)
            .Select((g, order) => (Id: g.Key, Count: g.Count(), Order: order))
            .OrderByDescending(e => e.Count).ThenBy(e => e.Order)
            .Select(e => e.Id)
            .FirstOrDefault();
    }

    /// <summary>The installed cheats stamped with an entry's id; none for a null id.</summary>
    public static IReadOnlyList<CheatSpec> CheatsOf(GameConfig cfg, string? entryId) =>
        entryId is null
        ? new List<CheatSpec>()
        : Snapshot(cfg).Where(c => string.Equals(c.CommunityId, entryId, StringComparison.Ordinal)).ToList();

    /// <summary>
    /// How a session's evidence splits over an entry: <c>Proven</c> when all of its cheats are
    /// resolved and plausible; <c>Read</c> when proven or when any of them resolved.
    /// </summary>
    public static (bool Read, bool Proven) Outcome(
        GameConfig cfg, string? entryId, Func<string, bool> resolved, Func<string, bool> resolvedAndPlausible)
    {
        try
        {
            // A null or unknown id yields no cheats, so it reads as no evidence.
            var cheats = CheatsOf(cfg, entryId);
            if (cheats.Count == 0)
                return (false, false); // no evidence = no read
            // Example: one cheat resolved but implausible and one unresolved give Proven false and
            // Read true. A proven entry is always also read.
            var proven = cheats.All(c => resolvedAndPlausible(c.Name));
            return (proven || cheats.Any(c => resolved(c.Name)), proven);
        }
        catch (Exception) { return (false, false); } // fail closed
    }

    /// <summary>
    /// Records an id among what has been published, newest last, without a duplicate. Returns whether
    /// the list changed, so the caller writes the file once per genuine change.
    /// </summary>
    /// <remarks>Entries that are not catalog ids are purged first, and that purge counts as a change,
    /// so it gets written.</remarks>
    public static bool RememberPublished(List<string> published, string? id)
    {
        ArgumentNullException.ThrowIfNull(published);
        var before = published.Count;
        // The purge runs before the duplicate check, so a call with a rejected id can still report
        // a change.
        published.RemoveAll(p => p is null || !CatalogKeys.IsCatalogId(p));
        var changed = published.Count != before;
        // A null, non-catalog or already listed id adds nothing; the result then reflects only the
        // purge.
        if (id is null || !CatalogKeys.IsCatalogId(id) || published.Contains(id, StringComparer.Ordinal))
            return changed;
        published.Add(id);
        // Example: adding a 501st id removes index 0, the oldest, leaving exactly 500.
        if (published.Count > MaxPublished)
            published.RemoveRange(0, published.Count - MaxPublished);
        return true;
    }

    private static CheatSpec[] Snapshot(GameConfig cfg)
    {
        try
        {
            // ToArray copies the list before filtering, so later filtering never enumerates the
            // live list. A copy that throws one of the caught types is treated as an empty
            // trainer.
            return cfg?.Cheats is { } cheats
                ? cheats.ToArray().Where(c => c?.Name is not null).ToArray()
                : Array.Empty<CheatSpec>();
        }
        catch (Exception ex) when (ex is ArgumentException or InvalidOperationException)
        {
            return Array.Empty<CheatSpec>();
        }
    }
}
