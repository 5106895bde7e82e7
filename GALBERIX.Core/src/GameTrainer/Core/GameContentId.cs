/*
 * Derives a portable game id for generic engine hosts from one identifying file next to the
 * executable. Resolve prefers a store token the caller has already verified. Otherwise TryCompute
 * maps the executable name to a host rule, takes the first existing rule file that is not a link,
 * and returns a cached token keyed by path, size and write time, hashing only on a miss. Hash
 * streams at most MaxBytes through SHA-256 after a header of domain and relative path, so
 * identical bytes under different rule paths give different ids.
 */
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace GameTrainer.Core;

/// <summary>
/// The portable <c>file:</c> game identifier: generic engine hosts are identical
/// across titles, so the game itself is named by a bounded content hash of the
/// small file that identifies it.
/// </summary>
public static class GameContentId
{
    /// <summary>The unmistakable prefix; cannot collide with an auto store token.</summary>
    public const string Prefix = "file:";
    /// <summary>Refuse to hash anything this large.</summary>
    public const long MaxBytes = 64L * 1024 * 1024;

    /// <summary>Domain tag baked into every hash: a future rule change gets a new
    /// domain and can never collide with an old key.</summary>
    private const string Domain = "SoloTweak.ContentId.v1";

    /// <summary>
    /// Per-host identifying files, in preference order; the first one present is
    /// hashed. A generic host without one of these files never gets an id.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string[]> Rules =
        new Dictionary<string, string[]>(StringComparer.Ordinal)
        {
            ["game"]      = new[] { "www/data/System.json", "data/System.json", "Game.ini" },
            ["rpg_rt"]    = new[] { "RPG_RT.ldb", "RPG_RT.ini" },
            ["nw"]        = new[] { "package.json", "package.nw" },
            ["electron"]  = new[] { "resources/app.asar", "resources/app/package.json" },
        };

    /// <summary>(path, length, mtime-ticks) → token: re-hashing a multi-MB file on every
    /// call would be wasteful.</summary>
    private static readonly ConcurrentDictionary<(string, long, long), string> Cache = new();
    /// <summary>
    /// Incremented on every Hash call, including calls that return null because the file grew too
    /// large.
    /// </summary>
    private static int _hashCount;

    /// <summary>Full identifying-file hashes since process start (regression-test hook:
    /// a cache-warm second snapshot must leave this untouched).</summary>
    internal static int HashCount => Volatile.Read(ref _hashCount);

    /// <summary>
    /// Store-token precedence: a <see cref="CatalogKeys.IsStoreGameId"/> token wins;
    /// otherwise compute the content id. <paramref name="verifiedStoreGameId"/>
    /// must be a token already verified by the caller.
    /// </summary>
    public static string? Resolve(string exePath, string? verifiedStoreGameId)
        => CatalogKeys.IsStoreGameId(verifiedStoreGameId) ? verifiedStoreGameId : TryCompute(exePath);

    /// <summary>
    /// The content id for a session's executable, or <c>null</c> when the host is
    /// not a generic host, the identifying rule file for that host is missing,
    /// or any filesystem error occurs. Never throws.
    /// </summary>
    public static string? TryCompute(string exePath)
    {
        try
        {
            // Relative paths are rejected so the result never depends on the current directory.
            if (string.IsNullOrWhiteSpace(exePath) || !Path.IsPathFullyQualified(exePath)) return null;
            var host = CatalogKeys.NormalizeProcessName(Path.GetFileName(exePath));
            // Both checks must pass: a host that IsGenericHost accepts but that has no Rules entry
            // still gets no id.
            if (!CatalogKeys.IsGenericHost(host) || !Rules.TryGetValue(host, out var rels)) return null;
            var dir = Path.GetDirectoryName(exePath);
            if (dir is null) return null;
            foreach (var rel in rels)
            {
                // Rule paths are written with '/' and converted to the platform separator here.
                var file = new FileInfo(Path.Combine(dir, rel.Replace('/', Path.DirectorySeparatorChar)));
                // A missing file or link falls through to the next rule. For "game",
                // data/System.json is tried when www/data/System.json is absent.
                if (!file.Exists || file.Attributes.HasFlag(FileAttributes.ReparsePoint)) continue;  // no followed link
                // An oversized file stops the search with null instead of falling back to a later
                // rule.
                if (file.Length > GameContentId.MaxBytes) return null;  // refuse oversized files
                // A change to the file's size or write time misses the cache and forces a re-hash.
                var key = (file.FullName, file.Length, file.LastWriteTimeUtc.Ticks);
                if (Cache.TryGetValue(key, out var hit)) return hit;
                var hash = Hash(file, rel);
                if (hash is null) return null;
                // Clearing drops every entry at 64, so later calls re-hash. Two concurrent misses
                // may both hash the same file and store the same token.
                if (Cache.Count >= CacheSize) Cache.Clear();  // crude bound; entries are tiny
                Cache[key] = hash;
                return hash;
            }
            return null;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException
                                            or NotSupportedException or System.Security.SecurityException)
        { return null; }
    }

    /// <summary>Cache entry bound; the cache is cleared when it is reached.</summary>
    private const int CacheSize = 64;

    /// <summary>
    /// <c>SHA256("SoloTweak.ContentId.v1", rel, file bytes)</c>, first 16 bytes as
    /// lower hex. Reads exactly the rule file — never a tree scan.
    /// </summary>
    private static string? Hash(FileInfo file, string rel)
    {
        Interlocked.Increment(ref _hashCount);
        using var ih = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
        // Header bytes: the domain, a newline, the rule path, a newline, then the file content.
        ih.AppendData(Encoding.UTF8.GetBytes(Domain + "\n" + rel + "\n"));
        long read = 0;
        // The sharing flags let another process keep the file open for writing or deletion. That
        // is why the length is re-checked while reading.
        using var fs = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete, bufferSize: 80 * 1024);
        var buf = new byte[80 * 1024];
            int n;
            while ((n = fs.Read(buf, 0, buf.Length)) > 0)
            {
                // A file that grows past 64 MiB after the earlier length check returns null here,
                // and nothing is cached.
                if ((read += n) > GameContentId.MaxBytes) return null;
                ih.AppendData(buf, 0, n);
            }
            // 32 hex digits are the first 16 of the 32 digest bytes, so a token is "file:"
            // followed by 32 lowercase hex characters.
            return Prefix + Convert.ToHexStringLower(ih.GetHashAndReset()).Substring(0, 32);
    }
}
