/*
 * Holds a module-relative pointer chain, walks it in the target process and looks up the module
 * base address that the walk needs. ModuleBase supplies the base for a named module. Resolve adds
 * ModuleOffset to that base, then for each offset reads a pointer at the current address and adds
 * the offset. ToString gives the chain's text form, which the cache store also uses as a duplicate
 * key.
 */
namespace GameTrainer.Core;

/// <summary>Resolution + serialization of a runtime pointer chain (Cheat Engine Module + offset +
/// offsets style). No VM address is ever persisted: an in-game "Save Manager" restoring an old save
/// moves the objects and invalidates absolute addresses.</summary>
public sealed record PointerChain(string Module, long ModuleOffset, IReadOnlyList<int> Offsets)
{
    /// <summary>Walks the chain and returns the final absolute address. Throws <see cref="ExternalMemoryException"/>
    /// when an intermediate pointer is null/misaligned, which is the normal outcome right after the
    /// save has been restored (the caller must then invalidate its address cache).</summary>
    public long Resolve(IMemorySource mem, long moduleBase)
    {
        // Upper bound for any valid address: 4 GiB for 32-bit targets and 2^47 otherwise; every
        // step is checked against it.
        var max = mem.Bitness == 4 ? 0x1_0000_0000L : 0x8000_0000_0000L;
        var current = moduleBase + ModuleOffset;
        // Because ModuleOffset is non-negative, current < moduleBase can only mean the sum wrapped
        // around.
        if (moduleBase <= 0 || ModuleOffset < 0 || current <= 0 || current < moduleBase || current >= max)
        {
            throw new ExternalMemoryException($"Pointer chain root overflow ({Module}+0x{ModuleOffset:X}).");
        }
        foreach (var offset in Offsets)
        {
            var pointer = mem.ReadPtr(current);
            if (pointer <= 0 || pointer >= max)
            {
                throw new ExternalMemoryException($"Invalid pointer in chain {this} at 0x{current:X} (0x{pointer:X}).");
            }
            // Offsets are signed, so a step may move backward: pointer 0x2000 with offset -0x10
            // gives 0x1FF0. With no offsets the result is moduleBase + ModuleOffset itself.
            current = pointer + offset;
            if (current <= 0 || current >= max)
            {
                throw new ExternalMemoryException($"Invalid pointer arithmetic in chain {this} (0x{pointer:X} + {offset}).");
            }
        }
        return current;
    }

    public override string ToString()
        => $"{Module}+0x{ModuleOffset:X}" + (Offsets.Count == 0 ? "" : " -> " + string.Join(" -> ", Offsets.Select(o => $"0x{o:X}")));
}

/// <summary>Looks up the base address of a loaded module of the target process.</summary>
public static class PointerResolver
{
    public static long ModuleBase(IMemorySource mem, string moduleName)
    {
        // Uses the first module whose name matches case-insensitively and that
        // GameMemory.BelongsToTarget accepts for this bitness.
        var module = mem.EnumerateModules().FirstOrDefault(m =>
            string.Equals(m.Name, moduleName, StringComparison.OrdinalIgnoreCase)
            && GameMemory.BelongsToTarget(m, mem.Bitness));
        if (module is null)
        {
            throw new ExternalMemoryException($"Module '{moduleName}' is not loaded in process {mem.ProcessId}.");
        }
        return module.Base;
    }
}
