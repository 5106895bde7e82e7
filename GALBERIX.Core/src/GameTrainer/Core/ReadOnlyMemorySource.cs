/*
 * Wraps an IMemorySource so code can inspect a live process without changing it. Reads and process
 * metadata are forwarded unchanged, so scans and heuristics see exactly what the wrapped source
 * would return. Each write is reported as a failed write by returning false. The caller keeps
 * ownership of the wrapped source and must dispose it.
 */
namespace GameTrainer.Core;

/// <summary>
/// Decorator that passes every read through to the wrapped source and refuses every write,
/// counting the refused attempts.
/// </summary>
internal sealed class ReadOnlyMemorySource : IMemorySource
{
    private readonly IMemorySource _inner;
    private int _refusedWrites;

    public ReadOnlyMemorySource(IMemorySource inner)
    {
        // A null source is rejected at construction, so every forwarded member can use _inner
        // without a check.
        _inner = inner ?? throw new ArgumentNullException(nameof(inner));
    }

    /// <summary>Write attempts refused since construction.</summary>
    public int RefusedWrites => Volatile.Read(ref _refusedWrites);

    public int ProcessId => _inner.ProcessId;
    public int Bitness => _inner.Bitness;
    public string MainModuleName => _inner.MainModuleName;

    public double Read(ValType type, long address) => _inner.Read(type, address);
    public long ReadPtr(long address) => _inner.ReadPtr(address);
    public int ReadBytes(long address, byte[] buffer, int count) => _inner.ReadBytes(address, buffer, count);
    public byte[] Snapshot(ValType type, long address) => _inner.Snapshot(type, address);
    public List<GameRange> EnumerateRegions(bool writableOnly = true, bool includeImages = true)
        => _inner.EnumerateRegions(writableOnly, includeImages);
    public List<ModuleRange> EnumerateModules() => _inner.EnumerateModules();

    /// <summary>
    /// Returns false just as a failed write would, so callers need no special handling.
    /// </summary>
    public bool Write(ValType type, long address, double value) => Refuse();
    public bool WriteBytes(long address, ReadOnlySpan<byte> data) => Refuse();

    private bool Refuse()
    {
        // Interlocked counts concurrent refusals from several threads correctly, and RefusedWrites
        // pairs with it through a volatile read.
        Interlocked.Increment(ref _refusedWrites);
        return false;
    }

    // The wrapped source is not disposed here.
    public void Dispose() { }
}
