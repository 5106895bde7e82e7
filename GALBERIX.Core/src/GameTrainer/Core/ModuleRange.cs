/*
 * Half-open address range of one module: End is exclusive, so Contains(Base + Size) is false.
 */
namespace GameTrainer.Core;

/// <summary>
/// One loaded module: [Base, Base+Size). An address inside this range belongs to the
/// module image, not the heap.
/// </summary>
public sealed record ModuleRange(string Name, long Base, long Size)
{
    public long End => Base + Size;
    public bool Contains(long address) => address >= Base && address < End;
}
