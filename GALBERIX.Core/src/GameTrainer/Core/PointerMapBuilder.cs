/*
 * Builds a lookup from pointer values to the addresses that hold them. Every readable region is
 * scanned in parallel, and each aligned word whose value lands inside a known region is recorded
 * as a (value, slot) pair. The pairs end up in two parallel arrays sorted by value. Build drives
 * the sequence: MergeBounds turns the region list into sorted disjoint intervals,
 * CollectRegionPointers fills one buffer pair per region while updating a shared running count
 * that serves as a cap, and MergeAndSort concatenates and orders the buffers. Progress goes from 0
 * to 0.8 during collection, 0.85 before sorting and 1 at the end.
 */
using System.Buffers;
using System.Runtime.InteropServices;

namespace GameTrainer.Core;

/// <summary>Construction of the inverted pointer map: one parallel scan of the address space builds a
/// sorted flat index of every pointer found in memory (value + slot address, the two arrays sorted
/// together on value). Memory snapshot required: an unfrozen scan would race the game's writes.
/// No freeze here so this class stays testable without attaching a process.</summary>
internal static class PointerMapBuilder
{
    /// <summary>
    /// Number of address-range buckets used by the large-input sort, so bucket indices run from 0
    /// to 255.
    /// </summary>
    private const int BucketCount = 256;
    /// <summary>Below this, a single global <c>Array.Sort</c> is faster than the bucket sort.</summary>
    private const int ParallelSortThreshold = 1 << 16;

    /// <summary>Two-phase build, peak memory = the final arrays (~capacity x 16B at rest):
    /// phase 1 collects per-region buffers in parallel (bounded cap) then a deterministic merge;
    /// phase 2 distributes the entries into 256 buckets over the address range and sorts the
    /// buckets in parallel (the buckets are consecutive in the output, so they are never merged).</summary>
    public static PointerScanner.PointerMap Build(
        IMemorySource mem,
        long mapChunkBytes,
        long maxMapEntries,
        Action<string, double>? onProgress,
        CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        var regions = mem.EnumerateRegions(true, true);
        // With no regions the map is empty and both bounds are zero; this return also keeps
        // MergeBounds from indexing an empty list.
        if (regions.Count == 0)
        {
            return new PointerScanner.PointerMap(Array.Empty<long>(), Array.Empty<long>(), 0, 0);
        }
        // minAddr and maxAddr are the lowest start and the highest end over the merged intervals,
        // which lets a candidate outside them be rejected before the interval search.
        var bounds = MergeBounds(regions);
        var minAddr = bounds[0].Start;
        var maxAddr = bounds[^1].End;
        // Bitness is used as the pointer size in bytes, 4 or 8, which the 4-versus-8 branches
        // during collection rely on.
        var psize = mem.Bitness;

        onProgress?.Invoke(Loc.Pick("Cartographie mémoire…", "Mapping memory…"), 0);

        var completed = 0;
        var totalRegions = regions.Count;
        // Progress fires about once per 1/40 of the regions, and the last region always reports;
        // for example, 1000 regions give a step of 25.
        var step = Math.Max(1, totalRegions / 40);
        // For example, a maxMapEntries of 10 billion is clamped to 2,147,483,645.
        var effectiveCap = Math.Min(maxMapEntries, int.MaxValue - 2L); // the sort arrays are int-indexed
        var collected = 0L;
        var parts = regions.AsParallel().AsOrdered().WithCancellation(ct)
            .Select(range =>
            {
                // Each region gets its own lists, so the buffers need no locking. Only the
                // collected counter is shared, and it is updated atomically; once it passes the
                // cap, regions that have not started yet return empty immediately.
                var result = CollectRegionPointers(mem, range, psize, mapChunkBytes, minAddr, maxAddr,
                    bounds, () => Volatile.Read(ref collected) > effectiveCap,
                    delta => { if (delta > 0) { Interlocked.Add(ref collected, delta); } }, ct);
                var done = Interlocked.Increment(ref completed);
                if (done % step == 0 || done == totalRegions)
                {
                    onProgress?.Invoke(Loc.Pick("Cartographie mémoire…", "Mapping memory…"), 0.8 * done / totalRegions);
                }
                return result;
            })
            .Where(p => p.Values.Count > 0)
            .ToList();
        ct.ThrowIfCancellationRequested();
        var total = parts.Sum(p => (long)p.Values.Count);
        // A region can stop early once the counter passes the cap, which leaves total below the
        // true count. An empty map is therefore returned only when the counter never exceeded the
        // cap, so an aborted scan is reported as too large rather than as empty.
        if (total == 0 && !(Volatile.Read(ref collected) > effectiveCap))
        {
            return new PointerScanner.PointerMap(Array.Empty<long>(), Array.Empty<long>(), minAddr, maxAddr);
        }
        if (total > effectiveCap || Volatile.Read(ref collected) > effectiveCap)
        {
            throw new ExternalMemoryException(
                $"Pointer map too large ({Math.Max(total, Volatile.Read(ref collected)):N0} entries > cap {effectiveCap:N0}). Narrow the scan scope.");
        }

        onProgress?.Invoke(Loc.Pick("Tri des pointeurs…", "Sorting pointers…"), 0.85);
        // The cast to int holds because total is at most effectiveCap at this point.
        var (values, slots) = MergeAndSort(parts, (int)total, minAddr, maxAddr, ct);
        onProgress?.Invoke(Loc.Pick("Carte de pointeurs prête", "Pointer map ready"), 1);
        return new PointerScanner.PointerMap(values, slots, minAddr, maxAddr);
    }

    /// <summary>Part buffers -> (values, slots) sorted ascending by value, allocation-lean.
    /// Small input: one <c>Array.Sort</c>. Big input: 256 address buckets (a pass building the
    /// histogram in parallel), a single parallel distribution (in-partition order preserved =
    /// deterministic, so equal values give the same slot regardless of DOP), then parallel
    /// in-place sorts of the disjoint bucket ranges. Source buffers are released per partition.</summary>
    internal static (long[] Values, long[] Slots) MergeAndSort(
        List<(List<long> Values, List<long> Slots)> parts, int total, long minAddr, long maxAddr,
        CancellationToken ct)
    {
        var values = new long[total];
        var slots = new long[total];
        // Below the threshold, or when the span is zero or negative and bucketing would divide by
        // zero, the buffers are copied back to back and sorted together, with values as keys and
        // slots reordered alongside.
        if (total < ParallelSortThreshold || maxAddr <= minAddr)
        {
            var o = 0;
            foreach (var (v, s) in parts)
            {
                ct.ThrowIfCancellationRequested();
                var vs = CollectionsMarshal.AsSpan(v);
                var ss = CollectionsMarshal.AsSpan(s);
                vs.CopyTo(values.AsSpan(o));
                ss.CopyTo(slots.AsSpan(o));
                o += vs.Length;
            }
            Array.Sort(values, slots);
            return (values, slots);
        }

        // span <= ulong.MaxValue / 255: the 64-bit multiply stays exact without 128-bit arithmetic
        // (128-bit is only needed for huge address spans, e.g. unlimited scans).
        var span = (ulong)(maxAddr - minAddr);
        // With 256 buckets the limit is ulong.MaxValue / 255, so any span up to about 7.2e16 uses
        // plain 64-bit multiplication.
        var fastMul = span <= ulong.MaxValue / (ulong)(BucketCount - 1);

        // 1) Per-partition histograms over the same bucket mapping.
        var partHistograms = new int[parts.Count][];
        // Each partition counts its values per bucket into its own array, so this loop writes
        // nothing shared.
        Parallel.For(0, parts.Count, new ParallelOptions { CancellationToken = ct }, pi =>
        {
            var h = new int[BucketCount];
            foreach (var v in CollectionsMarshal.AsSpan(parts[pi].Values))
            {
                h[BucketOf(v, minAddr, span, fastMul)]++;
            }
            partHistograms[pi] = h;
        });

        // 2) bucket b receives the contributions of every partition in order (deterministic slots).
        var bucketCounts = new int[BucketCount];
        var bucketStarts = new int[BucketCount];
        var partOffsets = new int[parts.Count][];
        for (var pi = 0; pi < parts.Count; pi++)
        {
            partOffsets[pi] = new int[BucketCount];
        }
        var start = 0;
        // Prefix sums lay out the output: bucket b starts after all lower buckets, and inside it
        // partition 0's entries come first, then partition 1's, and so on. For example, two
        // partitions holding 3 and 2 values in bucket 0 get offsets 0 and 3, and bucket 1 starts
        // at 5.
        for (var b = 0; b < BucketCount; b++)
        {
            bucketStarts[b] = start;
            var off = start;
            for (var pi = 0; pi < parts.Count; pi++)
            {
                partOffsets[pi][b] = off;
                off += partHistograms[pi][b];
            }
            bucketCounts[b] = off - start;
            start = off;
        }

        // 3) Distribution fused with the release of each partition's buffers.
        Parallel.For(0, parts.Count, new ParallelOptions { CancellationToken = ct }, pi =>
        {
            var offs = partOffsets[pi];
            var vs = CollectionsMarshal.AsSpan(parts[pi].Values);
            var ss = CollectionsMarshal.AsSpan(parts[pi].Slots);
            for (var k = 0; k < vs.Length; k++)
            {
                var b = BucketOf(vs[k], minAddr, span, fastMul);
                // Each partition owns its offset array and its own slice of every bucket, so
                // concurrent writes never overlap, and the post-increment keeps the partition's
                // order within the bucket.
                var dst = offs[b]++;
                values[dst] = vs[k];
                slots[dst] = ss[k];
            }
            // After this call every list in parts is empty, so callers cannot reuse their
            // contents.
            parts[pi].Values.Clear();
            parts[pi].Slots.Clear();
        });

        // 4) Sorting each bucket: disjoint value ranges (the concatenation stays ascending).
        Parallel.For(0, BucketCount, new ParallelOptions { CancellationToken = ct }, b =>
        {
            var count = bucketCounts[b];
            if (count > 1)
            {
                // BucketOf is monotonic in the value, so every value in bucket b is no greater
                // than any value in bucket b+1, and sorting each range alone gives a fully sorted
                // array.
                Array.Sort(values, slots, bucketStarts[b], count);
            }
        });
        return (values, slots);
    }

    /// <summary>
    /// Maps a value linearly onto 0..255: values at or below minAddr go to bucket 0, values at or
    /// past the span go to 255, and the rest go to d * 255 / span. For example, minAddr 0x1000,
    /// span 0x1000 and value 0x1800 give d = 0x800 and bucket 2048 * 255 / 4096 = 127.
    /// </summary>
    private static int BucketOf(long v, long minAddr, ulong span, bool fastMul)
    {
        if (v <= minAddr) { return 0; }
        var d = (ulong)(v - minAddr);
        if (d >= span) { return BucketCount - 1; }
        // UInt128 keeps d * 255 from overflowing when the span is too large for a 64-bit product.
        return fastMul ? (int)(d * (ulong)(BucketCount - 1) / span) : (int)((System.UInt128)d * (ulong)(BucketCount - 1) / span);
    }

    /// <summary>
    /// Sorts the regions by start and joins any that overlap or touch, so [0x1000,0x2000) and
    /// [0x2000,0x3000) become [0x1000,0x3000). It needs at least one region.
    /// </summary>
    private static (long Start, long End)[] MergeBounds(List<GameRange> regions)
    {
        var sorted = regions.Select(r => (Start: r.BaseAddress, End: r.End)).OrderBy(b => b.Start).ToArray();
        var merged = new List<(long Start, long End)>(sorted.Length);
        var cur = sorted[0];
        for (var i = 1; i < sorted.Length; i++)
        {
            if (sorted[i].Start <= cur.End)
            {
                cur.End = Math.Max(cur.End, sorted[i].End);
            }
            else
            {
                merged.Add(cur);
                cur = sorted[i];
            }
        }
        merged.Add(cur);
        return merged.ToArray();
    }

    /// <summary>
    /// Binary search over the sorted disjoint intervals for one with Start &lt;= v &lt; End; the
    /// unsigned shift keeps the midpoint non-negative.
    /// </summary>
    private static bool PointsInside((long Start, long End)[] bounds, long v)
    {
        var lo = 0;
        var hi = bounds.Length - 1;
        while (lo <= hi)
        {
            var mid = (lo + hi) >>> 1;
            if (v < bounds[mid].Start)
            {
                hi = mid - 1;
            }
            else if (v >= bounds[mid].End)
            {
                lo = mid + 1;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the region in chunks of at most mapChunkBytes through a pooled buffer and records
    /// every aligned word that looks like a pointer into bounds. The first short or failed read
    /// ends the region, so memory after an unreadable chunk in that region is not scanned.
    /// </summary>
    private static (List<long> Values, List<long> Slots) CollectRegionPointers(
        IMemorySource mem, GameRange range, int psize, long mapChunkBytes, long minAddr, long maxAddr,
        (long Start, long End)[] bounds, Func<bool> overCap, Action<int> addCollected, CancellationToken ct)
    {
        var values = new List<long>();
        var slots = new List<long>();
        if (overCap())
        {
            return (values, slots);
        }
        // The buffer never needs to be larger than the region itself.
        var chunk = (int)Math.Min(mapChunkBytes, range.Size);
        var buf = ArrayPool<byte>.Shared.Rent(chunk);
        try
        {
            var addr = range.BaseAddress;
            while (addr < range.End)
            {
                ct.ThrowIfCancellationRequested();
                if (overCap())
                {
                    break;
                }
                var want = (int)Math.Min(chunk, range.End - addr);
                var got = mem.ReadBytes(addr, buf, want);
                // Fewer bytes than one pointer leaves nothing to decode, so the region ends here.
                if (got < psize)
                {
                    break;
                }
                var countBefore = values.Count;
                // first is addr rounded up to the next multiple of psize, and slot addresses are
                // computed from it so they stay aligned. For example, addr 0x1003 with psize 8
                // gives first 0x1008 and off 5.
                var first = addr + ((psize - addr % psize) % psize);
                var off = (int)(first - addr);
                var n = (got - off) / psize;
                if (psize == 8)
                {
                    var q = MemoryMarshal.Cast<byte, long>(buf.AsSpan(off, n * 8));
                    for (var i = 0; i < q.Length; i++)
                    {
                        var v = q[i];
                        // A value is kept when its low two bits are zero, it lies within [minAddr,
                        // maxAddr) and it falls inside a merged interval; the cheap range tests
                        // run before the binary search.
                        if ((v & 3) == 0 && v >= minAddr && v < maxAddr && PointsInside(bounds, v))
                        {
                            values.Add(v);
                            slots.Add(first + (i * 8));
                        }
                    }
                }
                else
                {
                    var q = MemoryMarshal.Cast<byte, uint>(buf.AsSpan(off, n * 4));
                    for (var i = 0; i < q.Length; i++)
                    {
                        var v = q[i];
                        // The uint value widens to long without sign extension, so the same bounds
                        // apply as in the 64-bit path.
                        if ((v & 3) == 0 && v >= minAddr && v < maxAddr && PointsInside(bounds, v))
                        {
                            values.Add(v);
                            slots.Add(first + (i * 4));
                        }
                    }
                }
                // Atomic window accounting so the cap can abort mid-scan even on a huge map.
                addCollected(values.Count - countBefore);
                // A read that returns fewer bytes than requested ends the region, because the next
                // chunk would start past data that was not read.
                if (got < want)
                {
                    break;
                }
                // Advancing by chunk matches want, since only the last chunk of a region can be
                // shorter.
                addr += chunk;
            }
        }
        finally
        {
            // The rented buffer goes back to the pool even when cancellation or a failed read
            // throws.
            ArrayPool<byte>.Shared.Return(buf);
        }
        return (values, slots);
    }
}
