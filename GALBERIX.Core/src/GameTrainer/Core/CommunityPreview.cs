/*
 * Previews a trainer's cheats against a live process through a read-only wrapper, then allows an
 * import only from that exact preview. Resolve returns early for a null trainer, active anti-cheat
 * or no process. Otherwise it digests the original trainer, strips stored absolute addresses from
 * a JSON copy, and resolves every cheat through PatchEngine. For each cheat that fails, Diagnose
 * reports how far its pointer chains got. SelectedCopy must receive the result Resolve produced
 * for the same trainer: it recomputes the digest, refuses on a mismatch, then keeps only cheats
 * whose rows are all selectable.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameTrainer.Core;

/// <summary>
/// One catalog entry resolved against the live process, in preview form: what would be written, and
/// if it would not be written, why. The viewer renders these and offers the addable ones.
/// </summary>
public sealed record CommunityPreviewResult(
    IReadOnlyList<CheatPreview> Cheats,
    PreviewIssue Blocked,
    int WritesRefused)
{
    /// <summary>Whether the preview as a whole was blocked.</summary>
    public bool IsBlocked => Blocked != PreviewIssue.None;

    /// <summary>How many of those cheats could be imported.</summary>
    public int SelectableCount => Cheats.Count(c => c.Selectable);

    /// <summary>
    /// Digest of the preview source, set only by the path that read a live process. The import that
    /// follows checks it — a preview is never a licence to write a trainer nobody looked at.
    /// </summary>
    public string? TrainerDigest { get; init; }
}

/// <summary>
/// Resolves a catalog entry against the LIVE process, for preview.
///
/// <para>The entry is read as it stands, against the process as it is now, through a read-only
/// memory source, and the answer is shown to the user before anything is written. Anti-cheat defers
/// outright — a protected process is never read. A mid-read failure yields no resolved rows at all,
/// not the rows resolved so far.</para>
/// </summary>
public static class CommunityPreview
{
    /// <param name="live">
    /// The process to measure against, or null when there is none to read — blocked as
    /// <see cref="PreviewIssue.Unreadable"/>.
    /// </param>
    public static CommunityPreviewResult Resolve(IMemorySource? live, GameConfig trainer, bool antiCheatActive)
    {
        // A null trainer or cheat list gives a blocked result with no rows and no digest; Uniform
        // cannot be used here because it enumerates trainer.Cheats.
        if (trainer?.Cheats is null)
            return new CommunityPreviewResult([], PreviewIssue.Unreadable, 0);

        // Checked before the process, so a protected game reports AntiCheatActive even when no
        // source was given, and the source is never wrapped or read.
        if (antiCheatActive)
            return Uniform(trainer, PreviewIssue.AntiCheatActive);

        if (live is null)
            return Uniform(trainer, PreviewIssue.Unreadable);

        // Read-only from the first byte: any write attempted during the preview is refused and counted.
        var mem = new ReadOnlyMemorySource(live);
        // The digest is computed inside the try, so a serialisation failure of a caught type also
        // ends in the fail-closed branch.
        try
        {
            // Digested straight off the trainer, never off the chain-only copy.
            var digest = Digest(trainer);

            var chainOnly = ChainOnlyCopy(trainer);
            var shown = new List<CheatPreview>(chainOnly.Cheats.Count);

            // The engine is disposed before the result is built; every address and value has
            // already been copied into rows.
            using (var engine = new PatchEngine(mem))
            {
                var resolved = engine.ResolveAll(chainOnly);
                foreach (var c in chainOnly.Cheats)
                {
                    // A row counts as resolved only if all three steps succeed; the &&
                    // short-circuits, so names missing from the resolved map never reach
                    // TryAddress or TryRead.
                    if (resolved.ContainsKey(c.Name) && engine.TryAddress(c.Name, out var address) && engine.TryRead(c.Name, out var value))
                    {
                        // A resolved cheat whose value lies outside InRange still shows its
                        // address and value, but it carries OutOfRange.
                        shown.Add(Row(c, address, value, engine.MirrorCount(c.Name), InRange(c, value) ? PreviewIssue.None : PreviewIssue.OutOfRange));
                    }
                    else
                    {
                        // Diagnosed, never guessed: a preview that cannot address anything says so.
                        shown.Add(Row(c, null, null, 0, Diagnose(mem, c)));
                    }
                }
            }

            // Blocked stays None even if every row failed, because blocking describes the whole
            // preview. Only this return sets TrainerDigest, so a blocked preview can never pass
            // SelectedCopy.
            return new CommunityPreviewResult(shown, PreviewIssue.None, mem.RefusedWrites) { TrainerDigest = digest };
        }
        catch (Exception ex) when (ex is FormatException or JsonException or InvalidOperationException or ExternalMemoryException or ArgumentException)
        {
            // Fail closed: nothing is reported as resolved; every cheat carries the blocking issue.
            return Uniform(trainer, PreviewIssue.Unreadable) with { WritesRefused = mem.RefusedWrites };
        }
    }

    /// <summary>SHA-256 digest, lower-case hex, of the trainer's serialised JSON.</summary>
    internal static string Digest(GameConfig trainer) =>
        Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(GameConfig.ToJson(trainer, false))));

    /// <summary>
    /// The trainer an import actually writes: only the cheats the user selected, nothing added.
    ///
    /// <para>Only names whose every preview row is selectable may be taken; the copy is rebuilt
    /// rather than edited in place.</para>
    /// </summary>
    internal static GameConfig SelectedCopy(GameConfig trainer, CommunityPreviewResult preview)
    {
        ArgumentNullException.ThrowIfNull(trainer);
        ArgumentNullException.ThrowIfNull(preview);
        // Any change to the trainer between preview and import alters its serialised JSON and
        // therefore the digest, so the import is refused; a blocked or digestless preview is
        // refused outright.
        if (!preview.IsBlocked && preview.TrainerDigest is { } digest
            && string.Equals(digest, Digest(trainer), StringComparison.Ordinal)) { /* same source */ }
        else
            // Fail closed: a preview is a measurement of ONE trainer. A mismatched or absent
            // digest means this copy was built against something else.
            throw new InvalidOperationException(Loc.Pick(
                "Cet aperçu ne correspond pas au trainer à importer.",
                "This preview does not match the trainer to import."));

        // Grouped by name so that duplicate rows decide together: rows "Gold" (selectable) and
        // "Gold" (not selectable) exclude Gold entirely.
        var allowed = preview.Cheats
            .GroupBy(c => c.Name, StringComparer.Ordinal)
            .Where(g => g.All(c => c.Selectable))
            .Select(g => g.Key)
            .ToHashSet(StringComparer.Ordinal);
        // JSON round-trip: an independent copy, so the caller's trainer is never mutated.
        var copy = GameConfig.FromJson(GameConfig.ToJson(trainer, true));
        // Also drops null and nameless cheats. Matching here is ordinal and case-sensitive, unlike
        // the case-insensitive match in MarkExisting.
        copy.Cheats.RemoveAll(c => c?.Name is null || !allowed.Contains(c.Name));
        // An import that would keep nothing throws instead of returning an empty trainer.
        if (copy.Cheats.Count == 0)
            throw new InvalidOperationException(Loc.Pick("Aucun réglage sélectionnable à importer.", "No selectable tweak to import."));
        return copy;
    }

    /// <summary>
    /// Tags a preview with the trainer it is about to be imported into: every row whose name
    /// (case-insensitive) is already among the destination's cheats is marked
    /// <see cref="PreviewIssue.AlreadyInTrainer"/>.
    /// </summary>
    public static CommunityPreviewResult MarkExisting(CommunityPreviewResult result, GameConfig? destination)
    {
        ArgumentNullException.ThrowIfNull(result);
        // An empty destination knows no names; a blocked preview is left as it is.
        var known = (destination?.Cheats?.ToArray() ?? [])
            .Where(c => c?.Name is not null).Select(c => c.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // The same instance is returned unchanged when there is nothing to compare against or the
        // preview is blocked.
        if (known.Count == 0 || result.IsBlocked)
            return result;
        // The with-expression carries TrainerDigest over, so a marked preview still passes the
        // digest check in SelectedCopy.
        return result with
        {
            Cheats = result.Cheats.Select(c => known.Contains(c.Name) ? c with { Issue = PreviewIssue.AlreadyInTrainer } : c).ToList(),
        };
    }

    /// <summary>Whether a resolving value lies between zero and ten times the cheat's scan value.
    /// False when there is no scan value or either number is not finite.</summary>
    public static bool InRange(CheatSpec cheat, double value)
    {
        // Example: a scan value of 100 accepts values from 0 to 1000, and 1000.1 fails. With -5
        // the band is -50 to 0, and with 0 only 0 passes.
        if (cheat.ScanValue is not { } s || !double.IsFinite(s) || !double.IsFinite(value))
            return false;
        var product = 10.0 * s;
        return value >= Math.Min(0, product) && value <= Math.Max(0, product);
    }

    /// <summary>
    /// Builds one preview row from the cheat's name, type and write operation; unresolved rows pass
    /// a null address, a null value and zero mirrors.
    /// </summary>
    private static CheatPreview Row(CheatSpec c, long? addr, double? value, int mirrors, PreviewIssue issue) =>
        new(c.Name, c.Type, c.Write.Operation, addr, value, mirrors, issue);

    /// <summary>Every cheat shown, none written — for a blocked preview.</summary>
    private static CommunityPreviewResult Uniform(GameConfig trainer, PreviewIssue issue) => new(
        trainer.Cheats.Where(c => c is not null).Select(c => new CheatPreview(c.Name ?? "", c.Type, c.Write?.Operation ?? "set", null, null, 0, issue)).ToList(),
        issue, 0);

    /// <summary>
    /// The resolution copy of a trainer: the same cheats (from the serialised form)
    /// with every <c>absoluteAddress</c> removed, so resolution runs the chain and not the stale
    /// address.
    /// </summary>
    private static GameConfig ChainOnlyCopy(GameConfig trainer)
    {
        var json = GameConfig.ToJson(trainer, false);
        var node = JsonNode.Parse(json)!;
        // If the serialised form has no "cheats" member, the fallback array is detached from the
        // node, so the copy is parsed back unchanged.
        var cheats = node["cheats"]?.AsArray() ?? new JsonArray();
        // AsObject().Remove, never ["absoluteAddress"] = null: setting a member to null leaves a
        // property holding a null node, which serialises as {"absoluteAddress": null}.
        // Removal leaves no member at all.
        foreach (var cheat in cheats)
            cheat?.AsObject().Remove("absoluteAddress");
        // Parsing the edited text yields a fresh GameConfig, leaving the caller's trainer
        // untouched.
        return GameConfig.FromJson(node.ToJsonString());
    }

    /// <summary>
    /// Why does this cheat not resolve: each pointer chain is walked as far as it goes, and the
    /// deepest stage any chain reached is reported.
    /// </summary>
    private static PreviewIssue Diagnose(IMemorySource mem, CheatSpec cheat)
    {
        // A cheat with no effective pointer chain cannot be walked at all and gets its own issue.
        var chain = cheat.EffectivePointers.ToArray();
        if (chain.Length == 0)
            return PreviewIssue.NoChain;

        // Starts at the shallowest rank, so a single failing chain can only raise it.
        var worst = PreviewIssue.ModuleNotLoaded;
        foreach (var p in chain)
        {
            // The issue is advanced just before each step that can throw. An exception from
            // ModuleBase leaves ModuleNotLoaded, and one from Resolve leaves ChainBroken.
            var issue = PreviewIssue.ModuleNotLoaded;
            try
            {
                var moduleBase = PointerResolver.ModuleBase(mem, p.Module);
                issue = PreviewIssue.ChainBroken;
                var target = new PointerChain(p.Module, p.ModuleOffset, p.Offsets).Resolve(mem, moduleBase);
                // Alignment is tested first, then plausibility and the pointer-slice check; only a
                // chain that passes all of them would resolve.
                issue = !PatchEngine.TryAlignToKeyedSlot(mem, cheat, target, out var aligned) ? PreviewIssue.KeyMismatch
                    // A pointer slice is reported as implausible.
                    : !PatchEngine.IsPlausible(cheat, mem.Snapshot(cheat.Type, aligned)) || PointerSliceGuard.IsPointerSlice(mem, cheat, aligned) ? PreviewIssue.Implausible
                    : PreviewIssue.WouldResolve;
            }
            catch (Exception ex) when (ex is ExternalMemoryException or InvalidOperationException or ArgumentException) { }
            // Keep the deepest stage reached by any chain.
            if (Rank(issue) > Rank(worst))
                worst = issue;
        }
        // Example: chain A fails at the module and chain B reaches KeyMismatch, so KeyMismatch is
        // returned. Equal ranks keep the earlier chain because the comparison is strict.
        return worst;
    }

    /// <summary>Diagnosis depth, shallow→deep: the highest stage any chain reached defines what
    /// the cheat "is closest to" — never an arbitrary last attempt.</summary>
    private static int Rank(PreviewIssue issue) => issue switch
    {
        PreviewIssue.ModuleNotLoaded => 0,
        PreviewIssue.ChainBroken => 1,
        PreviewIssue.KeyMismatch => 2,
        PreviewIssue.Implausible => 3,
        _ => 4,
    };
}
