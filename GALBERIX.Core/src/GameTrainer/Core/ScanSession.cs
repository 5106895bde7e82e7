/*
 * Guides the search for one game value through a stack of candidate snapshots. Arm runs a first
 * scan through MemoryScanner over the chosen regions and replaces the history with one pruned
 * list. Refine, KeepOnly and FilterByType each push a narrower list on top, and Undo pops back
 * down toward the armed snapshot, so every step reads the list left by the step before it. Poke,
 * TryPoke and RestorePoke write through the same IMemorySource and run a pointer-slice check
 * before each write. ResolvePointers and ToCheat turn a chosen candidate into a reusable entry,
 * and static helpers build HUD ranges, clip regions, and produce French/English role tags and
 * tooltips for the GUI.
 */
namespace GameTrainer.Core;

/// <summary>
/// Interactive guided scan wrapper.
/// </summary>
public sealed class ScanSession
{
    /// <summary>
    /// The one memory source behind the scanner, the probes, every write, the struct-key reads and
    /// the module lookup used for ordering.
    /// </summary>
    private readonly IMemorySource _mem;
    /// <summary>
    /// Stack of snapshots: index 0 is always the list from the last Arm and the last entry is the
    /// current candidate set. Each refining step adds a new list and never edits an earlier one,
    /// which is what lets Undo go back one step.
    /// </summary>
    private readonly List<List<FoundValue>> _history = new();

    /// <summary>True when first scan was constrained to >= 0 and refinement stayed exact/between.</summary>
    private bool _nonNegativeBounded;

    /// <summary>
    /// Maximum candidate count for which the session counts as converged.
    /// </summary>
    public int ConvergeThreshold { get; init; } = 16;
    public string Label { get; }
    public IReadOnlyList<ValType> Types { get; }
    /// <summary>
    /// Primary type is the first armed type; the constructor rejects an empty list, so this index
    /// cannot fail. Probe(long) reads with this type.
    /// </summary>
    public ValType Type => Types[0];
    public MemoryScanner Scanner { get; }
    /// <summary>
    /// An empty array before arming lets callers count or enumerate candidates without a null
    /// check.
    /// </summary>
    public IReadOnlyList<FoundValue> Candidates => _history.Count == 0 ? Array.Empty<FoundValue>() : _history[^1];
    public bool Armed => _history.Count > 0;
    /// <summary>
    /// Forwarded from the scanner, so it reflects whichever scan or refine the scanner ran last.
    /// </summary>
    public bool HitCap => Scanner.HitCap;

    /// <summary>Tiny candidate sets are safe editable/injectable; large arming scans are not.</summary>
    public bool Converged => Armed && Candidates.Count > 0 && Candidates.Count <= ConvergeThreshold;

    /// <summary>Number of completed Arm/Refine steps (undo decrements).</summary>
    public int StepCount => _history.Count;

    /// <summary>
    /// Raised after each step that changes the history, with the label and the new count. It is
    /// invoked with ?. so a session with no subscribers still works.
    /// </summary>
    public event Action<string>? Status;

    /// <summary>
    /// Single-type form wraps the type in a one-element array and forwards every other argument
    /// unchanged.
    /// </summary>
    public ScanSession(
        IMemorySource mem,
        string label,
        ValType type,
        bool writableOnly = true,
        double? epsilon = null,
        IReadOnlyList<GameRange>? ranges = null,
        bool alignedOnly = true)
        : this(mem, label, new[] { type }, writableOnly, epsilon, ranges, alignedOnly)
    {
    }

    public ScanSession(
        IMemorySource mem,
        string label,
        IReadOnlyList<ValType> types,
        bool writableOnly = true,
        double? epsilon = null,
        IReadOnlyList<GameRange>? ranges = null,
        bool alignedOnly = true)
    {
        // Needed because Type reads Types[0] and every scan is given the whole list.
        if (types.Count == 0)
            throw new ArgumentException("Arm at least one value type.", nameof(types));
        _mem = mem;
        Label = label;
        Types = types;
        // Explicit ranges replace region enumeration entirely, so writableOnly has no effect when
        // ranges are passed. A null epsilon becomes 0, which makes comparisons exact.
        Scanner = new MemoryScanner(mem, ranges ?? mem.EnumerateRegions(writableOnly))
        {
            Epsilon = epsilon ?? 0,
            AlignedOnly = alignedOnly,
        };
    }

    /// <summary>Start with an exact value typed by the player or a between range.</summary>
    public long Arm(double? exactValue = null, (double Min, double Max)? between = null, CancellationToken ct = default)
    {
        // Set before scanning and kept for all later refines. Arm(exactValue: 100) and
        // Arm(exactValue: 0) set it, between (-5, 10) clears it, and an unknown scan (both null)
        // always clears it.
        _nonNegativeBounded = (exactValue is double ev && ev >= 0) || (between is { } b && b.Min >= 0);
        // An exact value takes precedence over a range; with neither given, the scan records every
        // reading without a value test.
        var cands = exactValue is { } v
            ? Scanner.ScanExact(Types, v, ct)
            : between is { } r
            ? Scanner.ScanBetween(Types, r.Min, r.Max, ct)
            : Scanner.ScanUnknown(Types, ct);
        // Clearing drops every earlier step, so after re-arming Undo cannot return to the previous
        // search.
        _history.Clear();
        // The pruned list becomes the base snapshot, so later steps never see the shadows removed
        // here.
        _history.Add(PruneFloatShadows(cands, _nonNegativeBounded));
        Status?.Invoke($"[{Label}] armed — {_history[0].Count:N0} candidates ({DescribeTypes(_history[0])})");
        return _history[0].Count;
    }

    /// <summary>
    /// Refines the last snapshot. Provide exactly one criterion type.
    /// </summary>
    public long Refine(Direction? direction = null, double? exactValue = null, (double Min, double Max)? between = null, double? delta = null)
    {
        // Refining needs a previous snapshot, because every criterion compares against Candidates.
        if (!Armed)
            throw new InvalidOperationException("Arm the session before refining.");
        // Each branch accepts its criterion only when the others are null, so passing both
        // direction and delta throws, and passing none reaches the final throw. For example,
        // Refine(delta: -5) reaches RefineDelta with the current list.
        var cands = direction is { } d
            ? (exactValue is null && between is null && delta is null) ? Scanner.Refine(Candidates, d)
                : throw new ArgumentException("Refine takes exactly one criterion.")
            : exactValue is { } v
            ? between is null && delta is null ? Scanner.RefineExact(Candidates, v)
                : throw new ArgumentException("Refine takes exactly one criterion.")
            : between is { } b
            ? delta is null ? Scanner.RefineBetween(Candidates, b.Min, b.Max)
                : throw new ArgumentException("Refine takes exactly one criterion.")
            : delta is { } x ? Scanner.RefineDelta(Candidates, x)
            : throw new ArgumentException("Refine takes exactly one criterion.");

        var list = cands;
        // Only direction refines drop negative prior readings when the arm was non-negative. Exact
        // and between criteria already bound the value themselves.
        if (direction is not null && _nonNegativeBounded)
            list = list.Where(c => c.Previous >= 0).ToList();
        // Pruning runs before the reordering so that the 2..64 size window in
        // PrioritizeExeModuleCandidates applies to the final list size.
        list = PruneFloatShadows(list, _nonNegativeBounded);
        list = PrioritizeExeModuleCandidates(list);
        // The list is pushed even when empty, so an over-strict refine can be undone with one
        // Undo.
        _history.Add(list);
        Status?.Invoke($"[{Label}] {Describe(direction, exactValue, between, delta)} → {list.Count:N0} candidates");
        return list.Count;
    }

    /// <summary>
    /// Keeps only the candidate at the specified list index.
    /// This is the GUI shortcut for a single stable HUD/source address.
    /// </summary>
    public long KeepOnly(int index)
    {
        if (!Armed)
            throw new InvalidOperationException("Arm the session first.");
        // The uint cast turns a negative index into a huge value, so -1 and Count both fail with
        // one compare.
        if ((uint)index >= (uint)Candidates.Count)
            throw new ArgumentOutOfRangeException(nameof(index));
        // Pushing a one-item snapshot instead of trimming the list means Undo restores the full
        // set.
        _history.Add(new List<FoundValue> { Candidates[index] });
        // After the push, Candidates[0] is the kept entry, so the message shows the candidate that
        // was chosen.
        Status?.Invoke($"[{Label}] keep #{index} → {Candidates[0]}");
        return 1;
    }

    /// <summary>
    /// Keeps only candidates with this exact <see cref="ValType"/>.
    /// </summary>
    public long FilterByType(ValType type)
    {
        if (!Armed)
            throw new InvalidOperationException("Arm the session before filtering.");
        // An empty result is still pushed; Converged then reports false because it requires at
        // least one candidate.
        var list = Candidates.Where(c => c.Type == type).ToList();
        _history.Add(list);
        Status?.Invoke($"[{Label}] type {type} → {list.Count:N0} candidates");
        return list.Count;
    }

    /// <summary>
    /// Reads the live value with the candidate's own type, so mixed-type lists decode each address
    /// correctly. The address overload uses the primary Type.
    /// </summary>
    public double Probe(FoundValue candidate) => _mem.Read(candidate.Type, candidate.Address);
    public double Probe(long address) => _mem.Read(Type, address);

    /// <summary>
    /// Writes a value to the candidate; refuses non-finite values and live 8-byte pointer slices.
    /// </summary>
    public bool Poke(FoundValue candidate, double value)
    {
        // NaN and infinities are rejected before memory is touched at all.
        if (!double.IsFinite(value))
            return false;
        // Refuse writes to a live heap-pointer slice.
        if (PointerSliceGuard.IsPointerSlice(_mem, candidate.Type, candidate.Address, candidate.Previous))
            return false;
        return _mem.Write(candidate.Type, candidate.Address, value);
    }

    /// <summary>
    /// Per-write undo: the original value at the candidate address is stored so a single write
    /// can be reverted without resetting the candidate list.
    /// </summary>
    public sealed record PokeBackup(
        FoundValue Candidate,
        double OriginalValue,
        double WrittenValue,
        byte[] OriginalBytes);

    /// <summary>
    /// Write, then capture the true prior bytes/value for <see cref="RestorePoke"/>.
    /// Never discards a successful write because of a capture glitch.
    /// </summary>
    public bool TryPoke(FoundValue candidate, double value, out PokeBackup? backup)
    {
        // Backup stays null on every failure path, so callers can rely on a non-null backup only
        // after a true result.
        backup = null;
        if (!double.IsFinite(value))
            return false;

        // Refuse writes to a live pointer slice via PointerSliceGuard.
        if (PointerSliceGuard.IsPointerSlice(_mem, candidate.Type, candidate.Address, candidate.Previous))
            return false;

        // Size decides below whether the captured bytes are complete enough to decode.
        var size = candidate.Type.SizeInBytes();
        byte[] before = Array.Empty<byte>();
        // Capture runs before the write. If it throws, before stays empty, and RestorePoke later
        // skips the raw-byte path because the length check fails.
        try { before = _mem.Snapshot(candidate.Type, candidate.Address); }
        catch (ExternalMemoryException) { /* no undo snapshot — write may still succeed; revert uses captured prior */ }
        // When the capture is short, the original falls back to Previous, the value recorded at
        // the last scan. For an Int32 a 4-byte capture is decoded; an empty one uses Previous.
        var originalValue = before.Length >= size
            ? candidate.Type.ToNumeric(before, 0)
            : candidate.Previous;

        // A failed write returns false with no backup, even if the capture worked.
        if (!_mem.Write(candidate.Type, candidate.Address, value))
            return false;
        // Round-trips the requested value through the type's encoding, so the backup records the
        // value as this type stores it rather than the requested double.
        var stored = candidate.Type.FromNumeric(value);
        var writtenValue = candidate.Type.ToNumeric(stored, 0);
        // OriginalBytes may be empty here; RestorePoke then writes OriginalValue instead.
        backup = new PokeBackup(candidate, originalValue, writtenValue, before);
        return true;
    }

    /// <summary>
    /// Restore the exact bytes (and logical value) captured by <see cref="TryPoke"/> at the candidate address.
    /// Prefers the raw captured bytes; falls back to writing the original value.
    /// </summary>
    public bool RestorePoke(PokeBackup backup)
    {
        // The guard gets both the written and the original values, so a slice that matches either
        // one is refused.
        var c = backup.Candidate;
        // Never write the original bytes back into a live heap-pointer slice (same rule as Poke).
        if (PointerSliceGuard.IsPointerSlice(_mem, c.Type, c.Address, backup.WrittenValue, backup.OriginalValue))
            return false;
        // Raw bytes restore the exact prior contents, including float bit patterns that a numeric
        // round-trip could change. This path is used only when the full size was captured and
        // WriteBytes succeeds.
        if (backup.OriginalBytes.Length >= c.Type.SizeInBytes() &&
            _mem.WriteBytes(c.Address, backup.OriginalBytes))
            return true;
        // A NaN or infinite original, for example decoded from float bytes, is refused just as
        // Poke refuses it.
        if (!double.IsFinite(backup.OriginalValue))
            return false;
        return _mem.Write(c.Type, c.Address, backup.OriginalValue);
    }

    /// <summary>
    /// Public form summarises the current top snapshot for display.
    /// </summary>
    public string DescribeTypes() => DescribeTypes(Candidates);

    /// <summary>
    /// Groups by type, puts the largest group first, and prints a count only for groups bigger than
    /// one. For example, 300 Int32 and 1 Single give "300×Int32, Single".
    /// </summary>
    private static string DescribeTypes(IEnumerable<FoundValue> cands)
        => string.Join(", ",
            cands.GroupBy(c => c.Type)
                .OrderByDescending(g => g.Count())
                .Select(g => g.Count() > 1 ? $"{g.Count():N0}×{g.Key}" : $"{g.Key}"));

    /// <summary>One step back (e.g. to retry a refine). False if only the snapshot remains.</summary>
    public bool Undo()
    {
        // The armed snapshot is never removed, so Armed stays true after any number of undos.
        if (_history.Count <= 1)
            return false;
        // Removing only the top entry leaves earlier snapshots intact for further undos.
        _history.RemoveAt(_history.Count - 1);
        Status?.Invoke($"[{Label}] undo → {Candidates.Count:N0} candidates");
        return true;
    }

    /// <summary>
    /// Resolves pointer chains for up to <paramref name="maxLeaves"/> current candidates.
    /// </summary>
    public List<(FoundValue Leaf, List<PointerChain> Chains)> ResolvePointers(
        PointerScanner scanner,
        PointerScanner.PointerMap map,
        int maxLeaves = 4)
    {
        var results = new List<(FoundValue Leaf, List<PointerChain> Chains)>();
        // Takes the first maxLeaves in current order, so exe-module candidates that
        // PrioritizeExeModuleCandidates moved to the front are resolved first.
        foreach (var leaf in Candidates.Take(maxLeaves))
        {
            // Leaves with no chains are left out of the results instead of being added with an
            // empty list.
            var chains = scanner.FindChains(map, leaf.Address);
            if (chains.Count > 0)
                results.Add((leaf, chains));
            // results[0] is the first leaf that produced any chains, so the loop stops once that
            // leaf alone has at least four chains.
            if (results.Count > 0 && results[0].Chains.Count >= 4)
                break; // the first leaf already has enough chains
        }
        return results;
    }

    public CheatSpec ToCheat(FoundValue leaf, IEnumerable<PointerChain> chains, WriteSpec write, string hotkey,
        string? name = null)
    {
        // Capture a distinguisher from the live leaf only if it looks like a struct header/ID field:
        // a small non-zero Int32 present 4 bytes before the value.
        var keyCap = TryCaptureStructKey(_mem, leaf);
        // Chains are deduplicated by their string form, and null chains become an empty list. The
        // entry also records the leaf's absolute address and last scanned value.
        return new CheatSpec
        {
            Name = name ?? Label,
            Type = leaf.Type,
            Pointers = (chains ?? Enumerable.Empty<PointerChain>())
                .DistinctBy(c => c.ToString())
                .Select(c => new PointerSpec { Module = c.Module, ModuleOffset = c.ModuleOffset, Offsets = c.Offsets.ToList() })
                .ToList(),
            AbsoluteAddress = leaf.Address,
            ScanValue = leaf.Previous,
            Write = write,
            Hotkey = hotkey,
            KeyOffset = keyCap.Offset,
            KeyValue = keyCap.Value,
        };
    }

    /// <summary>
    /// HUD-oriented: when the value is a whole number, returns a narrow window around it
    /// so float copies of the displayed integer stay in the candidate set.
    /// </summary>
    public static (double Min, double Max)? HudIntegerRange(double value)
    {
        // NaN, infinities and fractional values return null. For example, 250 gives (249.5,
        // 250.9999) and 12.5 gives null.
        if (!double.IsFinite(value) || value != Math.Truncate(value)) return null;
        // narrow head window: value-0.5 .. value+0.9999
        return (value - 0.5, value + 0.9999);
    }

    /// <summary>
    /// Arming range for HUD values; only used when a floating-point type is among the armed types.
    /// </summary>
    public static (double Min, double Max)? HudArmRange(IReadOnlyList<ValType> types, double value)
    {
        // With only integer types armed there is no float alias to keep, so null tells the caller
        // to use an exact value.
        if (!types.Any(t => t == ValType.Single || t == ValType.Double))
            return null;
        return HudIntegerRange(value);
    }

    /// <summary>Integer HUD values are often stored as float aliases; integer stats are not float aliases.</summary>
    public bool RefineHudValue(double value)
    {
        // Uses the window only when the current list still holds float candidates and the value is
        // whole. For example, 250 with a Single present refines between 249.5 and 250.9999 and
        // returns true; otherwise it refines on exact 250 and returns false.
        if (Candidates.Any(c => c.Type is ValType.Single or ValType.Double) &&
            HudIntegerRange(value) is { } range)
        {
            Refine(between: range);
            return true;
        }
        Refine(exactValue: value);
        return false;
    }

    /// <summary>Intersect each contiguous region with the center±W window.</summary>
    public static List<GameRange> ClipRangesAround(IEnumerable<GameRange> regions, long center, long radiusBytes)
        => regions
            .Select(r => (Start: Math.Max(r.BaseAddress, center - radiusBytes), End: Math.Min(r.End, center + radiusBytes)))
            .Where(x => x.End > x.Start)
            .Select(x => new GameRange(x.Start, x.End - x.Start))
            .ToList();

    /// <summary>
    /// The delta format always shows the sign: 3 prints "delta +3", -2.5 prints "delta -2.5", and 0
    /// prints "delta 0".
    /// </summary>
    private static string Describe(Direction? d, double? v, (double Min, double Max)? b, double? delta = null)
        => d is { } dir ? $"signal {dir}"
        : v is { } exact ? $"exact {exact}"
        : b is { } r ? $"between {r.Min}..{r.Max}"
        : delta is { } x ? $"delta {x:+0.##;-0.##;0}"
        : "?";

    /// <summary>
    /// For small mixed lists, moves candidates inside the main executable's image to the front.
    /// </summary>
    private List<FoundValue> PrioritizeExeModuleCandidates(List<FoundValue> list)
    {
        // Lists of one item or more than 64 items are returned unchanged, so large result lists
        // skip the module lookup.
        if (list.Count < 2 || list.Count > 64)
            return list;
        List<ModuleRange> exeMods;
        try
        {
            // Only modules whose name ends in .exe, compared without regard to case, count as the
            // main image.
            exeMods = _mem.EnumerateModules()
                .Where(m => m.Name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                .ToList();
        }
        catch (ExternalMemoryException)
        {
            // A failed module query leaves the order as it was instead of failing the refine.
            return list;
        }
        if (exeMods.Count == 0)
            return list;

        // Both flags are needed: reordering has an effect only when the list mixes inside and
        // outside addresses.
        bool anyInside = false, anyOutside = false;
        foreach (var c in list)
        {
            if (exeMods.Any(m => m.Contains(c.Address)))
                anyInside = true;
            else
                anyOutside = true;
        }
        if (!anyInside || !anyOutside)
            return list;
        // OrderBy is stable, so candidates inside the image come first and both groups keep the
        // scanner's order.
        return list.OrderBy(c => exeMods.Any(m => m.Contains(c.Address)) ? 0 : 1).ToList();
    }

    /// <summary>
    /// Drops implausible float magnitudes, integer readings that overlap a plausible float,
    /// and narrow integer readings that merely repeat an Int32 at the same address.
    /// </summary>
    private static List<FoundValue> PruneFloatShadows(List<FoundValue> list, bool nonNegativeBounded = false)
    {
        // Empty lists and lists over 262,144 items are returned unpruned, which keeps the two
        // passes and their sets bounded.
        if (list.Count == 0 || list.Count > 262_144)
            return list;

        // First pass: record addresses whose float reading has a plausible magnitude (1e-4 to
        // 1e12), and every Int32 reading by address. A float outside that range falls through, but
        // it is not an Int32, so nothing is recorded for it.
        var floatAddrs = new HashSet<long>();
        var int32Addrs = new Dictionary<long, double>();
        foreach (var c in list)
        {
            if (c.Type is ValType.Single or ValType.Double)
            {
                var mag = Math.Abs(c.Previous);
                if (mag >= 1e-4 && mag <= 1e12)
                {
                    floatAddrs.Add(c.Address);
                    continue;
                }
            }
            if (c.Type == ValType.Int32)
                int32Addrs[c.Address] = c.Previous;
        }

        // Second pass filters with the sets built above; every rule drops a candidate
        // independently.
        return list.Where(c =>
        {
            // With a non-negative arm, any negative prior reading is dropped whatever its type.
            if (nonNegativeBounded && c.Previous < 0)
                return false;
            if (c.Type is ValType.Single or ValType.Double)
            {
                var mag = Math.Abs(c.Previous);
                // Float zero survives, but 1e-6 and 5e13 are dropped as implausible.
                if ((mag > 0 && mag < 1e-4) || mag > 1e12)
                    return false;
            }
            // An Int32 or Int64 reading at an address that also holds a plausible float is dropped
            // only when its magnitude is at least 953,267,991. Smaller integers at the same
            // address are kept.
            if (c.Type is ValType.Int32 or ValType.Int64 &&
                floatAddrs.Contains(c.Address) && Math.Abs(c.Previous) >= 953_267_991)
                return false;
            // A Byte, SignedByte or Int16 reading is dropped when an Int32 at the same address
            // reads the same value. For example, Byte 7 and Int32 7 at one address keep only the
            // Int32.
            if (c.Type is ValType.SignedByte or ValType.Int16 or ValType.Byte &&
                int32Addrs.TryGetValue(c.Address, out var wide) && Math.Abs(wide - c.Previous) < 1e-6)
                return false;
            return true;
        }).ToList();
    }

    /// <summary>
    /// Reads a possible structure-header field 4 bytes before an aligned Int32 leaf.
    /// Returned as an optional locator only; the value is often per-character and must not
    /// be used as a default runtime gate.
    /// </summary>
    public static (int? Offset, int? Value) TryCaptureStructKey(IMemorySource mem, FoundValue leaf)
    {
        // Requires an Int32 leaf aligned to 8 bytes and at least 8, so the header read at
        // address-4 stays at or above 4.
        if (leaf.Type != ValType.Int32 || (leaf.Address & 7L) != 0 || leaf.Address < 8)
            return (null, null);
        try
        {
            // If the four bytes before the leaf are part of a live pointer, no key is captured.
            if (PointerSliceGuard.IsPointerSlice(mem, ValType.Int32, leaf.Address - 4L))
                return (null, null);
            // A key is kept only when it lies in 1..65535 and differs from the leaf by more than
            // 0.5. With leaf 100, a header of 3 gives (-4, 3), while a header of 100 or 0 gives no
            // key.
            var v = (int)mem.Read(ValType.Int32, leaf.Address - 4);
            // Only keep it when the header has a distinctive non-zero identifier whose
            // value differs from the current leaf.
            if (v >= 1 && v <= 65535 && Math.Abs(v - leaf.Previous) > 0.5)
                return (-4, v);
        }
        catch (ExternalMemoryException)
        {
        }
        // Reached on a read failure or when no header qualifies; both halves of the result are
        // null together.
        return (null, null);
    }

    /// <summary>
    /// Classify a candidate after arming to hint at its role without the user having
    /// to reason about hundreds of addresses. Never fails and never writes;
    /// just describes the observable shape so people can tell "real scale",
    /// "0–1 gauge" and neighbouring fields apart at a glance.
    /// </summary>
    public static string ClassifyCandidate(FoundValue c, IReadOnlyList<FoundValue> peers)
    {
        // Only float types count as gauges, so an Int32 holding 1 never gets the gauge tag.
        bool isGauge01 = c.Type is ValType.Single or ValType.Double && c.Previous is > 0 and <= 1.05;
        // Peers include the candidate itself, so a value like 250 sets this flag for its own
        // check.
        bool hasRealPoints = peers.Any(p => p.Previous is > 1.5 and <= 1_000_000);
        bool has01 = peers.Any(p => p.Type is ValType.Single or ValType.Double && p.Previous is > 0 and <= 1.05);

        // Example: a Single at 0.75 with a peer at 250 gets "0..1 gauge (HUD?)", and that peer
        // gets "★ real scale" because a 0..1 float is present among the peers.
        string role = isGauge01
            ? (hasRealPoints
                ? Loc.Pick("jauge 0..1 (HUD?)", "0..1 gauge (HUD?)")
                : Loc.Pick("jauge 0..1", "0..1 gauge"))
            : (has01 && c.Previous > 1.5 && c.Previous <= 1_000_000
                ? Loc.Pick("★ échelle réelle", "★ real scale")
                : "");

        // Counts other addresses within 16 bytes. With peers at +4 and +8 the tag is "block ×3";
        // otherwise one within 512 bytes gives "nearby field", and "isolated object" is used only
        // when the list holds more than one candidate.
        int near = peers.Count(o => o.Address != c.Address && Math.Abs(o.Address - c.Address) <= 16);
        string shape = near > 0
            ? Loc.Pick($"bloc ×{near + 1}", $"block ×{near + 1}")
            : peers.Any(o => o.Address != c.Address && Math.Abs(o.Address - c.Address) <= 512)
                ? Loc.Pick("champ voisin", "nearby field")
                : peers.Count > 1 ? Loc.Pick("objet isolé", "isolated object") : "";

        // Empty tags are skipped, so the result is "[role · shape]", a single tag, or an empty
        // string.
        var tags = new[] { role, shape }.Where(s => s.Length > 0).ToArray();
        return tags.Length == 0 ? "" : $"[{string.Join(" · ", tags)}]";
    }

    /// <summary>
    /// Ordinary hover/tooltip text for one candidate.
    /// Explains the chip tags plus meaning, and reminds people that
    /// values keep changing in front of them, so they can decide whether something is a HUD artifact,
    /// a displayed mirror, or a real gameplay source.
    /// </summary>
    public static string DescribeCandidateTooltip(FoundValue c, string tag)
    {
        // The address and type line is always first, so the tooltip is never empty.
        var lines = new List<string>
        {
            Loc.Pick($"Adresse 0x{c.Address:X} ({c.Type}) : la valeur après « → » est relue en direct toutes les 0,4 s.",
                $"Address 0x{c.Address:X} ({c.Type}): value after '→' refreshes live every 0.4 s."),
        };

        // Tags are matched by substring in either language, case-insensitively, and only the first
        // matching branch adds a line. A tag that carries both a proven-source marker and a HUD
        // marker shows only the proven-source text.
        if (tag.Contains("VRAIE SOURCE PROUVÉE", StringComparison.OrdinalIgnoreCase) ||
            tag.Contains("PROVEN TRUE SOURCE", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "★ VRAIE SOURCE PROUVÉE : le jeu vient de calculer la nouvelle valeur à partir du marqueur de cette adresse ! Clique « Garder » ou « Terminer → ».",
                "★ PROVEN TRUE SOURCE: the game just computed the new value from this address's marker! Click 'Keep' or 'Finish →'."));
        else if (tag.Contains("source HUD?", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("HUD? source", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "⚠ Source 0..1 suspecte (HUD?) : cette adresse pilote d'autres jauges 0..1, mais peut n'être que la racine d'affichage. Teste-la en jeu ou cherche les vrais points (> 1,5).",
                "⚠ Possible HUD root (0..1): this address drives other 0..1 gauges, but may only be the display root. Test it in-game or search full-scale points (> 1.5)."));
        else if (tag.Contains("★ SOURCE (", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "★ SOURCE : modifier cette adresse met automatiquement à jour d'autres copies en mémoire. C'est la source prioritaire.",
                "★ SOURCE: changing this address automatically updates sibling copies in memory. Prioritize this candidate."));
        else if (tag.Contains("cible HUD", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("HUD target", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "• Cible HUD : cette adresse ne pilote que son voisin immédiat (+4 octets, compteur animé de l'interface). Utile pour l'affichage, mais cherche un [objet isolé] pour la vraie valeur gameplay.",
                "• HUD target: drives only its immediate neighbor (+4 bytes, animated UI counter). Look for an [isolated object] for the real gameplay value."));
        else if (tag.Contains("miroir HUD", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("HUD (écrasé)", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("HUD mirror", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("HUD (overwritten)", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "• Miroir HUD : copie visuelle pilotée ou ré-écrasée en continu par le jeu. Ne pas utiliser comme source principale.",
                "• HUD mirror: visual copy continuously overwritten by the game. Do not use as primary source."));
        else if (tag.Contains("test #", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("probe #", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "⚡ Test différentiel actif : une valeur-marqueur distincte a été écrite ici. Fais 1 action en jeu (gagner/dépenser/prendre un coup) pour que SoloTweak détecte automatiquement quelle adresse le jeu utilise !",
                "⚡ Differential probe active: a distinct marker value was written here. Perform 1 action in-game so SoloTweak automatically detects which address the game uses!"));

        // The shape explanation is chosen separately from the role line above, so a tooltip can
        // show both.
        if (tag.Contains("objet isolé", StringComparison.OrdinalIgnoreCase) ||
            tag.Contains("isolated object", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "• [objet isolé] : aucun autre candidat dans un rayon de 512 octets. Souvent la vraie variable d'un composant joueur/inventaire ou un cache de menu.",
                "• [isolated object]: no other candidate within 512 bytes. Often the real player/inventory field or a menu cache."));
        else if (tag.Contains("bloc ×", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("block ×", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "• [bloc ×N] : plusieurs candidats collés à moins de 16 octets d'écart dans la même structure C++ (ex. BaseValue + CurrentValue d'un attribut Unreal, ou Cible + Compteur roulant d'un widget HUD).",
                "• [block ×N]: multiple candidates within 16 bytes in the same struct (e.g. Unreal BaseValue + CurrentValue, or HUD target + rolling counter)."));
        else if (tag.Contains("champ voisin", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("nearby field", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "• [champ voisin] : un autre candidat se trouve dans la même structure (entre 16 et 512 octets d'écart).",
                "• [nearby field]: another candidate lives in the same struct (16 to 512 bytes away)."));

        // The scale explanation is independent again, so a tooltip can hold up to four lines.
        if (tag.Contains("jauge 0..1", StringComparison.OrdinalIgnoreCase) ||
            tag.Contains("0..1 gauge", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "• [jauge 0..1] : ratio décimal entre 0 et 1 (0 % à 100 %). Souvent le remplissage visuel de la barre HUD.",
                "• [0..1 gauge]: decimal ratio between 0 and 1 (0% to 100%). Often the visual HUD bar fill."));
        else if (tag.Contains("échelle réelle", StringComparison.OrdinalIgnoreCase) ||
                 tag.Contains("real scale", StringComparison.OrdinalIgnoreCase))
            lines.Add(Loc.Pick(
                "• [★ échelle réelle] : valeur en vrais points (> 1,5) face à une jauge 0..1 (prioritaire car c'est généralement la vraie stat du jeu).",
                "• [★ real scale]: full-scale points (> 1.5) alongside a 0..1 gauge (prioritize as the real gameplay stat)."));

        // Lines are joined with a bare newline for the tooltip control.
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Picks a plausible non-destructive test poke from current type/value.
    /// This is only a starting point; people can edit the GUI field afterwards.
    /// Never proposes extreme numbers (those are destructive).
    /// </summary>
    public static double SuggestedTestValue(FoundValue c) => c.Type switch
    {
        ValType.Single or ValType.Double when c.Previous is > 0 and <= 1.05 => 1.0,
        _ when c.Previous is > 1.05 and <= 200 => 100,
        ValType.Byte or ValType.SignedByte => 100,
        _ when c.Previous is > 200 and <= 2000 => 999,
        _ => 9999,
    };
}
