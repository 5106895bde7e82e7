/*
 * Finds and narrows numeric values in memory ranges read through IMemorySource. A first pass
 * (ScanExact, ScanBetween or ScanUnknown) goes through ScanRegions, which scans every range in
 * parallel. Each range is read in overlapping chunks, and each chunk goes to a per-type scanner
 * that appends hits holding address, type and value, while a shared counter halts the pass near
 * CandidateCap. Later passes hand the prior hit list to Refine, RefineBetween, RefineExact or
 * RefineDelta, which re-read each candidate through RefineBatch and RefineSlice and keep those a
 * predicate accepts. Scan results come back grouped by range in base-address order, and
 * refinements keep the input order.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace GameTrainer.Core;

/// <summary>
/// Tolerance-aware value scanner over a set of memory ranges read through an <see cref="IMemorySource"/>.
/// Matches single/double with an epsilon, integer types exactly by default, and supports iterative
/// Next Scan refinement.
/// </summary>
public sealed class MemoryScanner
{
    /// <summary>
    /// Upper bound on one grouped read during refinement, and the size of the pooled buffer
    /// RefineSlice rents, so a span of candidates never exceeds 64 KiB.
    /// </summary>
    private const int RefineBatchBytes = 64 * 1024;

    /// <summary>Below this many prior candidates, refine sequentially.</summary>
    private const int ParallelThreshold = 2048;

    private readonly IMemorySource _mem;
    private readonly IReadOnlyList<GameRange> _ranges;
    /// <summary>
    /// Running hit total for the current scan, shared by all regions scanning in parallel: it is
    /// added to with Interlocked.Add after each chunk and read with Volatile.Read by the cap check.
    /// </summary>
    private long _candidateCount;

    /// <summary>Epsilon used for the comparisons. Zero = per-type default from <see cref="DefaultEpsilon"/>.</summary>
    public double Epsilon { get; init; }

    /// <summary>True when the scan stopped early at <see cref="CandidateCap"/>.</summary>
    public bool HitCap { get; private set; }

    /// <summary>Maximum bytes pulled from the target per read call. Small enough to keep chunk buffers sane.</summary>
    public long MaxChunkBytes { get; init; } = 16L * 1024 * 1024;

    /// <summary>Hard cap on candidates found; it protects RAM.</summary>
    public long CandidateCap { get; init; } = 120_000_000;

    /// <summary>
    /// When true (default), only offsets aligned to the column's natural word size are scanned.
    /// Set to false to find misaligned columns (interleaved float-plus-int packs, byte-packed structures).
    /// </summary>
    public bool AlignedOnly { get; init; } = true;

    /// <summary>
    /// An epsilon of zero leaves EpsFor to pick the per-type default, and a positive one overrides
    /// it for every type alike.
    /// </summary>
    public MemoryScanner(IMemorySource mem, IReadOnlyList<GameRange> ranges, double epsilon = 0)
    {
        _mem = mem;
        _ranges = ranges;
        Epsilon = epsilon;
    }

    /// <summary>
    /// Only the two floating types get a nonzero default, so integer comparisons are exact unless
    /// Epsilon is set.
    /// </summary>
    public static double DefaultEpsilon(ValType type) =>
        type is ValType.Single or ValType.Double ? 0.0001 : 0;

    /// <param name="type">Single value type.</param>
    public List<FoundValue> ScanExact(ValType type, double value, CancellationToken ct = default)
        => ScanExact(new[] { type }, value, ct);

    /// <param name="types">Multiple value types scanned together.</param>
    public List<FoundValue> ScanExact(IReadOnlyList<ValType> types, double value, CancellationToken ct = default)
        => ScanRegions(types, ScanMode.Exact, low: value, high: value, ct);

    /// <param name="type">Single value type.</param>
    public List<FoundValue> ScanBetween(ValType type, double low, double high, CancellationToken ct = default)
        => ScanBetween(new[] { type }, low, high, ct);

    /// <param name="types">Multiple value types.</param>
    public List<FoundValue> ScanBetween(IReadOnlyList<ValType> types, double low, double high, CancellationToken ct = default)
        => ScanRegions(types, ScanMode.Between, low, high, ct);

    /// <summary>Unknown initial value: record every finite value and its type as candidates.</summary>
    /// <param name="type">Single value type.</param>
    public List<FoundValue> ScanUnknown(ValType type, CancellationToken ct = default)
        => ScanUnknown(new[] { type }, ct);

    /// <param name="types">Multiple value types.</param>
    public List<FoundValue> ScanUnknown(IReadOnlyList<ValType> types, CancellationToken ct = default)
        => ScanRegions(types, ScanMode.Unknown, 0, 0, ct);

    /// <summary>
    /// An unknown Direction throws only once a candidate with a finite current value reaches the
    /// predicate; for sets above ParallelThreshold the throw surfaces wrapped by Parallel.ForEach.
    /// </summary>
    public List<FoundValue> Refine(IReadOnlyList<FoundValue> prior, Direction direction) =>
        RefineBatch(prior, (cand, current, eps) =>
        {
            // Tolerance scales with the old value for Single: with a previous value of 1,000,000
            // and the default epsilon, tol is max(0.0001, 1.0) = 1.0, so Increased needs a current
            // value above 1,000,001.
            var tol = ExactTol(cand.Type, eps, cand.Previous);
            return direction switch
            {
                Direction.Increased => current > cand.Previous + tol,
                Direction.Decreased => current < cand.Previous - tol,
                Direction.Unchanged => Math.Abs(current - cand.Previous) <= tol,
                Direction.Changed => Math.Abs(current - cand.Previous) > tol,
                _ => throw new ArgumentOutOfRangeException(nameof(direction)),
            };
        });

    /// <summary>
    /// Each bound is widened by its own tolerance, so for Single a large high bound gets a wider
    /// margin than a small low bound.
    /// </summary>
    public List<FoundValue> RefineBetween(IReadOnlyList<FoundValue> prior, double low, double high) =>
        RefineBatch(prior, (cand, current, eps) =>
            current >= low - ExactTol(cand.Type, eps, low)
            && current <= high + ExactTol(cand.Type, eps, high));

    /// <summary>
    /// The tolerance is taken from the target value, not the old value, so for Single a target of
    /// 50,000 allows a difference of 0.05.
    /// </summary>
    public List<FoundValue> RefineExact(IReadOnlyList<FoundValue> prior, double value) =>
        RefineBatch(prior, (cand, current, eps) =>
            Math.Abs(current - value) <= ExactTol(cand.Type, eps, value));

    /// <summary>Keep candidates whose value changed by exactly <paramref name="delta"/> (signed).</summary>
    public List<FoundValue> RefineDelta(IReadOnlyList<FoundValue> prior, double delta) =>
        RefineBatch(prior, (cand, current, eps) =>
            Math.Abs(current - cand.Previous - delta) <=
            ExactTol(cand.Type, eps, Math.Max(Math.Abs(current), Math.Abs(cand.Previous))));

    /// <summary>
    /// Only a positive Epsilon overrides; zero or a negative value falls back to the per-type
    /// default.
    /// </summary>
    private double EpsFor(ValType t) => Epsilon > 0 ? Epsilon : DefaultEpsilon(t);

    /// <summary>
    /// Single precision cannot hold large integers exactly, so for Single the tolerance widens with
    /// the magnitude of the value (relative 1e-6); other types use the epsilon as is.
    /// </summary>
    private static double ExactTol(ValType t, double eps, double value) =>
        t == ValType.Single ? Math.Max(eps, Math.Abs(value) * 1e-6) : eps;

    /// <summary>
    /// Shared refinement machinery. Small candidate sets are refined sequentially, larger ones in
    /// parallel partitions whose results are merged back in their original order.
    /// </summary>
    private List<FoundValue> RefineBatch(
        IReadOnlyList<FoundValue> prior,
        Func<FoundValue, double, double, bool> predicate)
    {
        // An empty input yields an empty list without touching memory.
        if (prior.Count == 0) return new List<FoundValue>();
        // Small sets run on the calling thread as one slice, avoiding partition and merge
        // overhead.
        if (prior.Count <= ParallelThreshold) return RefineSlice(prior, 0, prior.Count, predicate);

        // Range size is the larger of the threshold and a quarter-processor share: 1,000,000
        // candidates on 8 processors gives 1,000,000 / 32 = 31,250 per range, 32 ranges in all.
        var partitioner = Partitioner.Create(0, prior.Count,
            Math.Max(ParallelThreshold, prior.Count / (Environment.ProcessorCount * 4)));

        // Each entry pairs a slice's start index with its hits, because ConcurrentBag returns
        // items in no fixed order.
        var bags = new ConcurrentBag<(int, List<FoundValue>)>();
        Parallel.ForEach(partitioner, range =>
        {
            // Every slice rents its own buffer and builds its own list inside RefineSlice, so
            // parallel slices share no mutable state.
            var found = RefineSlice(prior, range.Item1, range.Item2, predicate);
            // Slices with no survivors are dropped here, so the merge touches only nonempty lists.
            if (found.Count > 0) bags.Add((range.Item1, found));
        });
        // Sorting by start index restores the original candidate order, so the output order
        // matches a sequential refine.
        return bags.OrderBy(b => b.Item1).SelectMany(b => b.Item2).ToList();
    }

    private List<FoundValue> RefineSlice(
        IReadOnlyList<FoundValue> prior,
        int from,
        int to,
        Func<FoundValue, double, double, bool> predicate)
    {
        // The capacity guesses that about a quarter of the slice survives, so the list grows only
        // when more do.
        var found = new List<FoundValue>(capacity: (to - from) / 4);
        // The pool may hand back a larger array, but only the first spanLen bytes of it are ever
        // read.
        var buffer = ArrayPool<byte>.Shared.Rent(RefineBatchBytes);
        try
        {
            // The index advances to the end of each span at the end of the body rather than in the
            // loop header.
            for (int i = from; i < to;)
            {
                // A span starts at the current candidate and first covers only its own bytes.
                long spanStart = prior[i].Address;
                long spanEnd = spanStart + prior[i].Type.SizeInBytes();
                int j = i + 1;

                // Grow the span while candidates are sorted and within one batch-size of the start.
                while (j < to)
                {
                    var nextAddress = prior[j].Address;
                    int nextSize = prior[j].Type.SizeInBytes();
                    // The first test stops at an address below the span start, so unsorted input
                    // still works but in shorter spans; the second keeps the candidate's end
                    // within 64 KiB of the start: from 0x10000, an Int32 at 0x1FFFC fits (65532 ≤
                    // 65532) and one at 0x1FFFD does not.
                    if (nextAddress < spanStart || nextAddress - spanStart > RefineBatchBytes - nextSize)
                        break;
                    // The end only moves outward, so overlapping or duplicate candidates do not
                    // shrink the span.
                    if (nextAddress + nextSize > spanEnd) spanEnd = nextAddress + nextSize;
                    j++;
                }

                // The cast is bounded by the checks above, so spanLen is at most RefineBatchBytes.
                int spanLen = (int)(spanEnd - spanStart);
                // A lone candidate skips the grouped read, and a short grouped read counts as a
                // failure, sending the whole group to per-candidate reads.
                bool spanRead = j - i > 1 && _mem.ReadBytes(spanStart, buffer, spanLen) == spanLen;
                if (spanRead)
                {
                    for (int k = i; k < j; k++)
                    {
                        var cand = prior[k];
                        // A candidate's offset within the buffer is its distance from the span
                        // start, and it stays inside the span by the grow rule.
                        var current = cand.Type.ToNumeric(buffer, (int)(cand.Address - spanStart));
                        // NaN or infinite readings are dropped, so such candidates leave the set
                        // on this pass whatever the predicate says.
                        if (!double.IsFinite(current)) continue;
                        // The epsilon is resolved per candidate, since a prior list may mix types.
                        if (predicate(cand, current, EpsFor(cand.Type)))
                            found.Add(new FoundValue(cand.Address, cand.Type, current));
                    }
                }
                else
                {
                    // The fallback reads each candidate on its own, so one unreadable address does
                    // not discard its neighbours.
                    for (int k = i; k < j; k++)
                    {
                        var cand = prior[k];
                        double current;
                        // A read that throws ExternalMemoryException just drops that candidate;
                        // other exceptions propagate.
                        try { current = _mem.Read(cand.Type, cand.Address); }
                        catch (ExternalMemoryException) { continue; }
                        if (!double.IsFinite(current)) continue;
                        if (predicate(cand, current, EpsFor(cand.Type)))
                            found.Add(new FoundValue(cand.Address, cand.Type, current));
                    }
                }

                // The next span begins at the first candidate that did not fit.
                i = j;
            }
        }
        finally
        {
            // The buffer goes back to the pool even when a predicate or read throws.
            ArrayPool<byte>.Shared.Return(buffer);
        }
        return found;
    }

    // ---------------------------------------------------------------------
    // Full scanning. Iterates the ranges, reads in chunks, uses Span.IndexOf for exact integer
    // matches and a tolerance for float/double.
    // ---------------------------------------------------------------------
    private enum ScanMode { Exact, Between, Unknown }

    /// <summary>
    /// Scans the ranges in parallel and merges the hits in address order. Regions stop early once
    /// the candidate cap is reached.
    /// </summary>
    private List<FoundValue> ScanRegions(
        IReadOnlyList<ValType> types,
        ScanMode mode,
        double low,
        double high,
        CancellationToken ct)
    {
        // A scan cancelled before it starts leaves HitCap and the counter as they were.
        ct.ThrowIfCancellationRequested();
        // HitCap and the counter are reset on every scan, so they describe only the latest scan.
        HitCap = false;
        _candidateCount = 0;

        // Regions run in parallel; each closure checks the shared counter before every chunk, and
        // the first to find it at or past the cap sets HitCap.
        var perRegion = _ranges
            .AsParallel()
            .WithCancellation(ct)
            .Select(range => (Base: range.BaseAddress, Hits: ScanRegion(
                range, types, mode, low, high,
                () =>
                {
                    // The cap is checked only between chunks, so the total can overshoot
                    // CandidateCap by up to one chunk's hits per region in flight.
                    if (Volatile.Read(ref _candidateCount) < CandidateCap) return false;
                    HitCap = true;
                    return true;
                }, ct)))
            .Where(p => p.Hits.Count > 0)
            .ToList();

        // PLINQ here keeps no source order, so the per-region lists are sorted by base address
        // before merging.
        perRegion.Sort((a, b) => a.Base.CompareTo(b.Base));

        // Hits are counted first so the result list is allocated once at its final size.
        int total = 0;
        foreach (var (_, hits) in perRegion) total += hits.Count;

        var results = new List<FoundValue>(total);
        foreach (var (_, hits) in perRegion) results.AddRange(hits);
        return results;
    }

    /// <summary>Scans one region for all value types, chunk by chunk. Stops early once over the cap.</summary>
    private List<FoundValue> ScanRegion(
        GameRange range,
        IReadOnlyList<ValType> ts,
        ScanMode mode,
        double low,
        double high,
        Func<bool> overCap,
        CancellationToken ct)
    {
        // Each region checks cancellation again, since PLINQ may start it after the token has
        // fired.
        ct.ThrowIfCancellationRequested();
        var results = new List<FoundValue>();
        // The chunk never exceeds the range, so a 4 KiB range is read as a single 4 KiB chunk plus
        // overlap.
        int chunkSize = (int)Math.Min(MaxChunkBytes, range.Size);
        // The overlap equals the widest requested type, so a value starting on a chunk's last
        // owned byte can still be decoded whole.
        int maxType = ts.Max(t => t.SizeInBytes());
        var buffer = ArrayPool<byte>.Shared.Rent(chunkSize + maxType);
        try
        {
            // A read shorter than the narrowest type cannot hold any value and is skipped.
            int minType = ts.Min(t => t.SizeInBytes());
            // The address advances by chunkSize, not by the bytes read, so the overlap is re-read
            // as the start of the next chunk.
            for (long address = range.BaseAddress; address < range.End;)
            {
                ct.ThrowIfCancellationRequested();
                // The partial hit list is returned as is; the scan still completes and merges it.
                if (overCap()) return results;

                // Read one chunk plus enough overlap for the widest type.
                int cell = (int)Math.Min(chunkSize + maxType, range.End - address);
                // The cell is clipped to the range end, so the last chunk reads only what is left
                // of the range.
                int got = _mem.ReadBytes(address, buffer, cell);
                // A near-empty read skips a whole chunk, so an unreadable stretch costs one read
                // per chunk.
                if (got < minType) { address += chunkSize; continue; }

                // cellRead is the exclusive end of the bytes actually in the buffer for this
                // chunk.
                long cellRead = address + got;
                // Only a complete read may hand its overlap to the next chunk; a short read must
                // own everything it got.
                bool full = got == cell;
                // Cell i owns each candidate whose start lies in [address, ownEnd): the overlap
                // is consumed by the next cell, so interior candidates are scanned exactly once.
                long ownEnd = full && address + chunkSize < range.End ? address + chunkSize : cellRead;
                // The count before the types are scanned lets the shared counter be raised by just
                // this chunk's new hits.
                var before = results.Count;
                foreach (var t in ts)
                {
                    // Skip types wider than what was read.
                    if (got < t.SizeInBytes()) continue;
                    // Hits are appended per type, so within one chunk they are grouped by type,
                    // not by address.
                    ScanTypeChunk(t, buffer, address, cellRead, ownEnd, mode, low, high, results);
                }
                // The shared counter is raised once per chunk to limit contention between regions.
                Interlocked.Add(ref _candidateCount, results.Count - before);

                // A short read and a full read both advance by chunkSize, so the next chunk begins
                // at the same place either way.
                if (got < cell)
                {
                    address += chunkSize;                       // short read
                    continue;
                }
                address += chunkSize;
            }
        }
        finally
        {
            // The buffer is returned even when the scan is cancelled or stops at the cap.
            ArrayPool<byte>.Shared.Return(buffer);
        }
        return results;
    }

    /// <summary>
    /// Scans one typed window. With the default <see cref="AlignedOnly"/> flag, it snaps to the
    /// column's natural word size. When the flag is off, every byte offset is walked independently;
    /// this is slower but finds columns that are byte-interleaved or packed across alignment boundaries.
    /// </summary>
    /// <param name="buf">Window starting at <paramref name="chunkBase"/>.</param>
    /// <param name="chunkBase">Window start (inclusive).</param>
    /// <param name="readEnd">Window end (exclusive).</param>
    /// <param name="emitBefore">Exclusive end of the start offsets this window owns.</param>
    private void ScanTypeChunk(ValType t, byte[] buf, long chunkBase, long readEnd, long emitBefore,
                               ScanMode mode, double low, double high, List<FoundValue> hits)
    {
        // Size sets both alignment and stride, so an Int32 column is walked every 4 bytes.
        int size = t.SizeInBytes();

        // Single-byte types have no alignment to relax, so they always take the aligned path.
        if (!AlignedOnly && size > 1)
        {
            ScanTypeUnaligned(t, buf, chunkBase, readEnd, emitBefore, mode, low, high, hits);
            return;
        }

        // Rounds the chunk start up to a multiple of size: a chunk at 0x1003 scanning 4-byte
        // values starts at 0x1004, and an aligned start stays put.
        long firstAligned = chunkBase + ((size - chunkBase % size) % size);
        // The last start must leave a whole value inside what was read and lie inside the owned
        // range, whichever ends first.
        long lastOwned = Math.Min(readEnd - size, emitBefore - 1);   // inclusive byte offset
        // A window too small to hold one aligned value adds nothing.
        if (firstAligned > lastOwned) return;

        // Example: firstAligned 0x1004, lastOwned 0x100F and size 4 give (0xB / 4) + 1 = 3
        // elements, at 0x1004, 0x1008 and 0x100C.
        int elementCount = (int)((lastOwned - firstAligned) / size) + 1;
        // The buffer starts at chunkBase, so an address maps to a buffer index by subtracting
        // chunkBase.
        int byteOffset = (int)(firstAligned - chunkBase);
        // The span covers exactly the owned elements, so the typed scanners need no bounds logic
        // of their own.
        var span = buf.AsSpan(byteOffset, elementCount * size);
        // Resolved once per window rather than per element.
        double eps = EpsFor(t);

        // Each case reinterprets the bytes in place through MemoryMarshal.Cast, with no copy; a
        // type outside these seven cases adds no hits.
        switch (t)
        {
            case ValType.Single: ScanSingle(MemoryMarshal.Cast<byte, float>(span), firstAligned, mode, low, high, eps, hits); break;
            case ValType.Int32: ScanInt32(MemoryMarshal.Cast<byte, int>(span), firstAligned, mode, low, high, eps, hits); break;
            case ValType.Int64: ScanInt64(MemoryMarshal.Cast<byte, long>(span), firstAligned, mode, low, high, eps, hits); break;
            case ValType.Double: ScanDouble(MemoryMarshal.Cast<byte, double>(span), firstAligned, mode, low, high, eps, hits); break;
            case ValType.SignedByte: ScanSignedByte(MemoryMarshal.Cast<byte, sbyte>(span), firstAligned, mode, low, high, eps, hits); break;
            case ValType.Byte: ScanByte(span, firstAligned, mode, low, high, eps, hits); break;
            case ValType.Int16: ScanInt16(MemoryMarshal.Cast<byte, short>(span), firstAligned, mode, low, high, eps, hits); break;
        }
    }

    /// <summary>
    /// Shared shape of the typed scanners: Exact, Between and Unknown each append hits whose
    /// address is baseAddr plus the index times the element size.
    /// </summary>
    private static void ScanSignedByte(ReadOnlySpan<sbyte> span, long baseAddr, ScanMode mode,
                                       double low, double high, double eps, List<FoundValue> hits)
    {
        if (mode == ScanMode.Exact)
        {
            // The vectorized path needs an exact integral target inside the sbyte range; a target
            // of 300 falls to the loop, which then finds nothing with a zero epsilon.
            if (eps == 0 && low == Math.Truncate(low) && low >= sbyte.MinValue && low <= sbyte.MaxValue)
            {
                ScanExactSimd(span, baseAddr, 1, (sbyte)low, ValType.SignedByte, low, hits);
                return;
            }
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                // The sbyte is widened to double before the tolerance test.
                if (Math.Abs(v - low) <= eps)
                    hits.Add(new(baseAddr + i, ValType.SignedByte, v));
            }
        }
        else if (mode == ScanMode.Between)
        {
            // Both bounds are widened by eps once, before the loop.
            double lo = low - eps, hi = high + eps;
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (v >= lo && v <= hi)
                    hits.Add(new(baseAddr + i, ValType.SignedByte, v));
            }
        }
        else
        {
            // Unknown mode records every byte, since any sbyte is a finite value.
            for (int i = 0; i < span.Length; i++)
                hits.Add(new(baseAddr + i, ValType.SignedByte, span[i]));
        }
    }

    private static void ScanByte(ReadOnlySpan<byte> span, long baseAddr, ScanMode mode,
                                 double low, double high, double eps, List<FoundValue> hits)
    {
        if (mode == ScanMode.Exact)
        {
            // Same guard as the sbyte scanner, with the unsigned range of 0 to 255.
            if (eps == 0 && low == Math.Truncate(low) && low >= byte.MinValue && low <= byte.MaxValue)
            {
                ScanExactSimd(span, baseAddr, 1, (byte)low, ValType.Byte, low, hits);
                return;
            }
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (Math.Abs(v - low) <= eps)
                    hits.Add(new(baseAddr + i, ValType.Byte, v));
            }
        }
        else if (mode == ScanMode.Between)
        {
            double lo = low - eps, hi = high + eps;
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (v >= lo && v <= hi)
                    hits.Add(new(baseAddr + i, ValType.Byte, v));
            }
        }
        else
        {
            for (int i = 0; i < span.Length; i++)
                hits.Add(new(baseAddr + i, ValType.Byte, span[i]));
        }
    }

    /// <summary>
    /// The hit stores the requested value rather than re-reading the element, which is the same
    /// number under the equality test.
    /// </summary>
    private static void ScanExactSimd<T>(ReadOnlySpan<T> span, long baseAddr, int stride, T target, ValType type, double value, List<FoundValue> hits)
        where T : unmanaged, IEquatable<T>
    {
        for (int i = 0; i < span.Length; i++)
        {
            // IndexOf searches the rest of the span in one call, so runs without a match are
            // skipped in bulk.
            int idx = span.Slice(i).IndexOf(target);
            if (idx < 0) break;
            // Jumping to the match and letting the loop's increment step past it resumes the
            // search just after each hit.
            i += idx;
            // stride converts an element index back into a byte address: the 3rd Int32 (index 2)
            // from 0x1000 sits at 0x1008.
            hits.Add(new(baseAddr + (long)i * stride, type, value));
        }
    }

    private static void ScanInt16(ReadOnlySpan<short> span, long baseAddr, ScanMode mode,
                                  double low, double high, double eps, List<FoundValue> hits)
    {
        if (mode == ScanMode.Exact)
        {
            // Same guard as the byte scanners, with the 16-bit range.
            if (eps == 0 && low == Math.Truncate(low) && low >= short.MinValue && low <= short.MaxValue)
            {
                ScanExactSimd(span, baseAddr, 2, (short)low, ValType.Int16, low, hits);
                return;
            }
            for (int i = 0; i < span.Length; i++)
                if (Math.Abs(span[i] - low) <= eps)
                    hits.Add(new(baseAddr + i * 2L, ValType.Int16, span[i]));
        }
        else if (mode == ScanMode.Between)
        {
            // Unlike the other scanners, the widened bounds are computed inside the comparison
            // rather than hoisted.
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (v >= low - eps && v <= high + eps)
                    hits.Add(new(baseAddr + i * 2L, ValType.Int16, v));
            }
        }
        else
        {
            for (int i = 0; i < span.Length; i++)
                hits.Add(new(baseAddr + i * 2L, ValType.Int16, span[i]));
        }
    }

    private static void ScanSingle(ReadOnlySpan<float> span, long baseAddr, ScanMode mode,
                                   double low, double high, double eps, List<FoundValue> hits)
    {
        if (mode == ScanMode.Exact)
        {
            // The tolerance is taken once from the target: for a target of 250,000 with the
            // default epsilon it is max(0.0001, 0.25) = 0.25.
            double tol = ExactTol(ValType.Single, eps, low);
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                // NaN and infinite floats never match, whatever the target.
                if (float.IsFinite(v) && Math.Abs(v - low) <= tol)
                    hits.Add(new(baseAddr + i * 4L, ValType.Single, v));
            }
        }
        else if (mode == ScanMode.Between)
        {
            // Each bound gets its own magnitude-based widening.
            double lo = low - ExactTol(ValType.Single, eps, low);
            double hi = high + ExactTol(ValType.Single, eps, high);
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (float.IsFinite(v) && v >= lo && v <= hi)
                    hits.Add(new(baseAddr + i * 4L, ValType.Single, v));
            }
        }
        else
        {
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                // Unknown mode records only finite floats, leaving NaN and infinity out of the
                // candidate set.
                if (float.IsFinite(v))
                    hits.Add(new(baseAddr + i * 4L, ValType.Single, v));
            }
        }
    }

    private static void ScanInt32(ReadOnlySpan<int> span, long baseAddr, ScanMode mode,
                                  double low, double high, double eps, List<FoundValue> hits)
    {
        if (mode == ScanMode.Exact)
        {
            // Both limits of int are exactly representable as doubles, so the range test has no
            // rounding edge.
            if (eps == 0 && low == Math.Truncate(low) && low >= int.MinValue && low <= int.MaxValue)
            {
                ScanExactSimd(span, baseAddr, 4, (int)low, ValType.Int32, low, hits);
                return;
            }
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (Math.Abs(v - low) <= eps)
                    hits.Add(new(baseAddr + i * 4L, ValType.Int32, v));
            }
        }
        else if (mode == ScanMode.Between)
        {
            // For Between the widened double bounds are turned into integer bounds once, so the
            // loop compares ints only.
            double lo = low - eps, hi = high + eps;
            // NaN bounds, or a range lying wholly outside int, produce no hits.
            if (double.IsNaN(lo) || double.IsNaN(hi) || lo > int.MaxValue || hi < int.MinValue)
                return;
            // Ceiling and Floor keep only whole values inside the band: low 2.5 and high 7.9 with
            // eps 0 give 3 through 7, and bounds past the int limits clamp to them.
            int iLo = lo <= int.MinValue ? int.MinValue : (int)Math.Ceiling(lo);
            int iHi = hi >= int.MaxValue ? int.MaxValue : (int)Math.Floor(hi);
            // A band with no whole number in it, such as 2.2 to 2.8, gives iLo 3 above iHi 2 and
            // no hits.
            if (iLo > iHi) return;
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (v >= iLo && v <= iHi)
                    hits.Add(new(baseAddr + i * 4L, ValType.Int32, v));
            }
        }
        else
        {
            for (int i = 0; i < span.Length; i++)
                hits.Add(new(baseAddr + i * 4L, ValType.Int32, span[i]));
        }
    }

    private static void ScanInt64(ReadOnlySpan<long> span, long baseAddr, ScanMode mode,
                                  double low, double high, double eps, List<FoundValue> hits)
    {
        if (mode == ScanMode.Exact)
        {
            // 9.223372036854775808e18 is 2^63, the first double above long.MaxValue, so the upper
            // test is strict to keep the cast in range.
            if (eps == 0 && low == Math.Truncate(low) && low >= long.MinValue && low < 9.223372036854775808e18)
            {
                ScanExactSimd(span, baseAddr, 8, (long)low, ValType.Int64, low, hits);
                return;
            }
            for (int i = 0; i < span.Length; i++)
            {
                // Outside the vectorized path each long is compared as a double.
                double v = span[i];
                if (Math.Abs(v - low) <= eps)
                    hits.Add(new(baseAddr + i * 8L, ValType.Int64, v));
            }
        }
        else if (mode == ScanMode.Between)
        {
            double lo = low - eps, hi = high + eps;
            // The same 2^63 bound marks a low end wholly above every long.
            if (double.IsNaN(lo) || double.IsNaN(hi) || lo >= 9.223372036854775808e18 || hi < long.MinValue)
                return;
            long iLo = lo <= long.MinValue ? long.MinValue : (long)Math.Ceiling(lo);
            // A high end at or past 2^63 clamps to long.MaxValue rather than casting out of range.
            long iHi = hi >= 9.223372036854775808e18 ? long.MaxValue : (long)Math.Floor(hi);
            if (iLo > iHi) return;
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (v >= iLo && v <= iHi)
                    hits.Add(new(baseAddr + i * 8L, ValType.Int64, v));
            }
        }
        else
        {
            for (int i = 0; i < span.Length; i++)
                hits.Add(new(baseAddr + i * 8L, ValType.Int64, span[i]));
        }
    }

    private static void ScanDouble(ReadOnlySpan<double> span, long baseAddr, ScanMode mode,
                                   double low, double high, double eps, List<FoundValue> hits)
    {
        if (mode == ScanMode.Exact)
        {
            // Doubles use eps directly with no magnitude widening; the default is 0.0001.
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (double.IsFinite(v) && Math.Abs(v - low) <= eps)
                    hits.Add(new(baseAddr + i * 8L, ValType.Double, v));
            }
        }
        else if (mode == ScanMode.Between)
        {
            double lo = low - eps, hi = high + eps;
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (double.IsFinite(v) && v >= lo && v <= hi)
                    hits.Add(new(baseAddr + i * 8L, ValType.Double, v));
            }
        }
        else
        {
            for (int i = 0; i < span.Length; i++)
            {
                var v = span[i];
                if (double.IsFinite(v))
                    hits.Add(new(baseAddr + i * 8L, ValType.Double, v));
            }
        }
    }

    /// <summary>
    /// Misaligned matching path: every byte offset in the owned range is decoded and tested.
    /// Chunk ownership still applies (each byte offset is counted by exactly one chunk per region).
    /// CPU-heavier than the aligned path; used only when <see cref="AlignedOnly"/> is off.
    /// </summary>
    private void ScanTypeUnaligned(ValType t, byte[] buf, long chunkBase, long readEnd, long emitBefore,
                                   ScanMode mode, double low, double high, List<FoundValue> hits)
    {
        // Only types wider than one byte reach here, by the check in ScanTypeChunk.
        int size = t.SizeInBytes();
        // Same owned-range rule as the aligned path, but with no rounding up to a word boundary,
        // so every byte offset up to lastOwned is a start.
        long lastOwned = Math.Min(readEnd - size, emitBefore - 1);   // inclusive byte offset
        // A window too small to hold one value adds nothing.
        if (chunkBase > lastOwned) return;

        // Tolerances are computed once per window, not per offset.
        double eps = EpsFor(t);
        double exact = ExactTol(t, eps, low);
        double lo = low - ExactTol(t, eps, low), hi = high + ExactTol(t, eps, high);
        // NaN bounds in Between mode can match nothing, so the window is skipped.
        if (mode == ScanMode.Between && (double.IsNaN(lo) || double.IsNaN(hi))) return;

        // Integer fast path: int64 exact (tolerance-free) and between compare as 64-bit values
        // with no per-offset double conversion; everything else decodes generically.
        bool exactInt64 = t == ValType.Int64 && mode == ScanMode.Exact && eps == 0
                          && low == Math.Truncate(low) && low >= long.MinValue && low < 9.223372036854775808e18;
        // exactValue is used only when exactInt64 holds; the zero otherwise is never compared.
        long exactValue = exactInt64 ? (long)low : 0L;
        // Between on Int64 always takes the integer path, with bounds clamped as in ScanInt64.
        bool betweenInt64 = t == ValType.Int64 && mode == ScanMode.Between;
        long ilo = 0, ihi = 0;
        if (betweenInt64)
        {
            // A band wholly outside the long range gives no hits.
            if (lo >= 9.223372036854775808e18 || hi < long.MinValue) return;
            ilo = lo <= long.MinValue ? long.MinValue : (long)Math.Ceiling(lo);
            ihi = hi >= 9.223372036854775808e18 ? long.MaxValue : (long)Math.Floor(hi);
            if (ilo > ihi) return;
        }

        // The buffer is indexed from chunkBase, so last is the final start offset within it.
        int last = (int)(lastOwned - chunkBase);
        var window = buf.AsSpan();
        for (int p = 0; p <= last; p++)
        {
            bool keep;
            double v;
            if (exactInt64 || betweenInt64)
            {
                // The 8 bytes at each offset are assembled with BitConverter, in machine byte
                // order, with no alignment needed.
                long iv = BitConverter.ToInt64(window.Slice(p, size));
                keep = exactInt64 ? iv == exactValue : iv >= ilo && iv <= ihi;
                v = iv;
            }
            else
            {
                // Other types are decoded from the byte slice at this offset, so overlapping
                // values at neighbouring offsets are each tested.
                v = t.ToNumeric(window.Slice(p, size));
                // Non-finite decodings are skipped in every mode, Unknown included.
                if (!double.IsFinite(v)) continue;
                keep = mode switch
                {
                    ScanMode.Exact => Math.Abs(v - low) <= exact,
                    ScanMode.Between => v >= lo && v <= hi,
                    _ => true,
                };
            }
            // Addresses are chunkBase plus the byte offset, so a hit at offset 3 of a chunk at
            // 0x1000 lands at 0x1003.
            if (keep) hits.Add(new FoundValue(chunkBase + p, t, v));
        }
    }
}
