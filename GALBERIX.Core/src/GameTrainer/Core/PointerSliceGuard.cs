/*
 * Decides whether writing a value of a given type at an address would overwrite part of a slot
 * that currently holds something that looks like a live pointer. It picks a dword walk when the
 * source reports Bitness 4 and a qword walk otherwise. Each walk reads every aligned slot the
 * value's bytes touch and tests it with a heuristic that also probes the pointed-to address for
 * readability. A slot can be excused when its live contents equal the cheat's own scan or write
 * value, so a real game number that happens to look like a pointer is not blocked. Slots that
 * cannot be read in full are skipped, not counted.
 */
using GameTrainer.Core.Native;

namespace GameTrainer.Core;

public static class PointerSliceGuard
{
    /// <summary>
    /// Has two roles: it is the shift that splits a qword into its 32-bit halves, and it is the
    /// largest allowed gap between a candidate's high half and the anchor address's high half.
    /// </summary>
    internal const int PointerHiBandSlack = 32;

    /// <summary>Checks a cheat's address, exempting its scan value and, for set/freeze/floor writes, its write value.</summary>
    public static bool IsPointerSlice(IMemorySource mem, CheatSpec cheat, long addr) =>
        IsPointerSlice(mem, cheat.Type, addr, cheat.ScanValue,
            cheat.Write.Operation is "set" or "freeze" or "floor" ? cheat.Write.Value : null);

    /// <summary>
    /// True when the value at <paramref name="addr"/> overlaps an aligned slot (a dword on 32-bit targets,
    /// a qword on 64-bit targets) that holds a readable pointer. On 32-bit targets a slot whose value matches
    /// <paramref name="exemptScan"/> or <paramref name="exemptWrite"/> is not counted; on 64-bit targets only
    /// an Int64 at the slot itself can be exempted.
    /// </summary>
    public static bool IsPointerSlice(IMemorySource mem, ValType type, long addr,
        double? exemptScan = null, double? exemptWrite = null)
    {
        // Negative addresses and addresses within 16 of long.MaxValue are reported as not a slice,
        // so the span end and slot stepping in the walks cannot overflow.
        if (addr is < 0 or > long.MaxValue - 16) return false;
        // Only Bitness 4 takes the 32-bit path; every other value is treated as a 64-bit target.
        return mem.Bitness == 4
            ? IsPointer32Slice(mem, type, addr, exemptScan, exemptWrite)
            : IsPointer64Slice(mem, type, addr, exemptScan, exemptWrite);
    }

    internal static bool LooksLike64BitPointer(IMemorySource mem, long anchorAddr, uint lo32, uint hi32)
    {
        // A zero low half or one that is not 4-byte aligned never counts as a pointer.
        if (lo32 == 0 || (lo32 & 3) != 0) return false;
        // The unsigned shift keeps the anchor's high 32 bits as a non-negative value; for example,
        // anchor 0x00007FF6_12340000 gives anchorHi 0x7FF6.
        long anchorHi = anchorAddr >>> PointerHiBandSlack;
        bool anchorCanonical = anchorHi < 0x80
            || (anchorHi >= 0x7FF0 && anchorHi <= 0x7FFF);
        // High halves 0x80 to 0x7FEF pass only when the anchor is canonical or lies within 32 of
        // the candidate. For example, with a non-canonical anchorHi of 0x9000, a hi32 of 0x9010
        // passes and a hi32 of 0x9100 fails.
        bool userHi = hi32 is >= 0x80 and <= 0x7FEF
            && (anchorCanonical || Math.Abs(hi32 - anchorHi) <= PointerHiBandSlack);
        // High halves 0x7FF0 to 0x7FFF pass whatever the anchor is.
        bool kernHi = hi32 >= 0x7FF0 && hi32 <= 0x7FFF;
        if (!userHi && !kernHi) return false;
        long candidate = ((long)hi32 << PointerHiBandSlack) | lo32;
        var probe = new byte[1];
        // The candidate is accepted when one byte can be read at it or, failing that, eight bytes
        // below it.
        return mem.ReadBytes(candidate, probe, 1) > 0
            || (candidate >= 8 && mem.ReadBytes(candidate - 8, probe, 1) > 0);
    }

    private static bool IsPointer64Slice(IMemorySource mem, ValType type, long addr,
        double? exemptScan, double? exemptWrite)
    {
        int size = type.SizeInBytes();
        long spanEnd = addr + size - 1;
        if (spanEnd < addr) return false;
        var slice = new byte[8];
        // The loop visits every aligned qword the value overlaps. For example, an Int32 at 0x1006
        // spans 0x1006 to 0x1009, so it checks both 0x1000 and 0x1008.
        for (long qw = addr & ~7L; qw <= (spanEnd & ~7L); qw += 8)
        {
            if (mem.ReadBytes(qw, slice, 8) < 8) continue;
            uint lo = BitConverter.ToUInt32(slice, 0);
            uint hi = BitConverter.ToUInt32(slice, 4);
            if (LooksLike64BitPointer(mem, qw, lo, hi))
            {
                if (type == ValType.Int64)
                {
                    // An Int64 is excused only when it starts exactly on the pointer-like qword
                    // and its live value matches an exemption; any other overlap blocks the write.
                    if (addr != qw || !MatchesInt64(BitConverter.ToInt64(slice, 0), exemptScan, exemptWrite))
                        return true;
                }
                else
                    return true;
            }
        }
        return false;
    }

    private static bool IsPointer32Slice(IMemorySource mem, ValType type, long addr,
        double? exemptScan, double? exemptWrite)
    {
        int size = type.SizeInBytes();
        long spanEnd = addr + size - 1;
        if (spanEnd < addr) return false;
        var slice = new byte[4];
        // For example, an Int32 at 0x1002 touches the dwords at 0x1000 and 0x1004, and each is
        // tested on its own.
        for (long dw = addr & ~3L; dw <= (spanEnd & ~3L); dw += 4)
        {
            if (mem.ReadBytes(dw, slice, 4) < 4) continue;
            uint v = BitConverter.ToUInt32(slice, 0);
            if (LooksLike32BitPointer(mem, v) && !ExemptDword32(mem, type, addr, dw, v, exemptScan, exemptWrite))
                return true;
        }
        return false;
    }

    private static bool LooksLike32BitPointer(IMemorySource mem, uint v)
    {
        // [64K-guard, 4 GB-guard) AND aligned AND target page readable.
        if (v < 0x10000u || v >= 0xFFFF0000u || (v & 3) != 0) return false;
        // Reads one byte at the candidate address; success means the target page is readable.
        var probe = new byte[1];
        return mem.ReadBytes(v, probe, 1) > 0;
    }

    /// <summary>
    /// Exemption values that are not finite or fall outside the type's numeric bounds are ignored.
    /// A match needs the two values to differ by less than 0.5, so a scan value of 100.4 excuses a
    /// live 100.
    /// </summary>
    private static bool MatchesExactInteger(ValType type, double actual,
        double? exemptScan, double? exemptWrite)
    {
        (double lo, double hi) = type.NumericBounds();
        if (exemptScan is { } s && double.IsFinite(s) && s >= lo && s <= hi
            && Math.Abs(s - actual) < 0.5) return true;
        return exemptWrite is { } w && double.IsFinite(w) && w >= lo && w <= hi
            && Math.Abs(w - actual) < 0.5;
    }

    /// <summary>True when the 8-byte live value matches the scan or write exemption.</summary>
    private static bool MatchesInt64(long live, double? exemptScan, double? exemptWrite)
    {
        // The tolerance grows with magnitude because a double cannot hold large longs exactly. For
        // example, a live value of 1e15 gets a tolerance of 1000, while small values keep 0.5.
        double tol = Math.Max(0.5, Math.Abs((double)live) * 1e-12);
        if (exemptScan is { } s && double.IsFinite(s) && Math.Abs(s - live) <= tol) return true;
        return exemptWrite is { } w && double.IsFinite(w) && Math.Abs(w - live) <= tol;
    }

    private static bool ExemptDword32(IMemorySource mem, ValType type, long addr, long dwordAddr, uint dword,
        double? exemptScan, double? exemptWrite)
    {
        // An Int32 is excused only through its own dword, never through a neighbouring slot it
        // overlaps.
        if (type == ValType.Int32)
            return dwordAddr == addr && MatchesExactInteger(type, (int)dword, exemptScan, exemptWrite);
        // A 4-aligned Int64 can be excused through either of its two dwords, but the match is made
        // against the full 8-byte value re-read from addr.
        if (type == ValType.Int64 && (addr & 3) == 0 && (dwordAddr == addr || dwordAddr == addr + 4))
        {
            var slot = new byte[8];
            return mem.ReadBytes(addr, slot, 8) == 8
                && MatchesInt64(BitConverter.ToInt64(slot, 0), exemptScan, exemptWrite);
        }
        if (type is not (ValType.Single or ValType.Double)) return false;

        // Float slots are exempt only when the live value fits the scale of the exemption values.
        double scale = Math.Max(exemptScan is { } s && double.IsFinite(s) ? Math.Abs(s) : 0,
                                exemptWrite is { } w && double.IsFinite(w) ? Math.Abs(w) : 0);
        // When both exemption values are missing, non-finite or zero, float slots are never
        // excused.
        if (scale <= 0) return false;

        // A Single is checked only through its own dword. IsNormal rejects zero, subnormals,
        // infinities and NaN, and these are never excused.
        if (type == ValType.Single && dwordAddr == addr)
        {
            float f = BitConverter.UInt32BitsToSingle(dword);
            return float.IsNormal(f) && MatchesFloatScale((double)f, exemptScan, exemptWrite, scale);
        }
        // A Double needs 4-byte alignment and is matched on its full 8 bytes, whichever of its
        // dwords looked like a pointer.
        if (type == ValType.Double && (dwordAddr == addr || dwordAddr == addr + 4) && (addr & 3) == 0)
        {
            var slice = new byte[8];
            if (mem.ReadBytes(addr, slice, 8) < 8) return false;
            double d = BitConverter.ToDouble(slice, 0);
            return double.IsNormal(d) && MatchesFloatScale(d, exemptScan, exemptWrite, scale);
        }
        return false;
    }

    private static bool MatchesFloatScale(double live, double? exemptScan, double? exemptWrite,
        double refScale)
    {
        // A negative live value is excused only when at least one exemption value is itself
        // negative.
        bool negativeExemption = (exemptScan is { } s && s < 0) || (exemptWrite is { } w && w < 0);
        if (live < 0 && !negativeExemption) return false;

        // Relative 1e-4 tolerance around the cheat's value, for values of at least 1e-4.
        if (exemptScan is { } se && double.IsFinite(se) && Math.Abs(se) >= 1e-4
            && Math.Abs(live - se) <= Math.Abs(se) * 1e-4) return true;
        if (exemptWrite is { } we && double.IsFinite(we) && Math.Abs(we) >= 1e-4
            && Math.Abs(live - we) <= Math.Abs(we) * 1e-4) return true;

        // Otherwise the value is excused when it falls inside a band set by the exemption scale.
        // For example, refScale 100 gives lo 0.01 and hi 100000, and refScale 1 gives lo 0.01 and
        // hi 10.
        double absLive = Math.Abs(live);
        double lo = Math.Min(1e-2, refScale * 1e-2);
        double hi = refScale <= 1.5 ? 10.0 : Math.Min(1e7, Math.Max(1000.0, refScale * 1000.0));
        return absLive >= lo && absLive <= hi;
    }
}
