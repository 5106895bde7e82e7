/*
 * Keeps a JSON file beside the trainer that maps each cheat name to a list of pointer chains, so
 * chains that resolved in an earlier session can be tried again. Load reads the whole file through
 * LoadAll and returns one cheat's list. Save reads the whole map, replaces that cheat's entry and
 * writes everything back, so the two methods share state only through the file on disk. LoadAll
 * limits what it accepts: file size, entries per cheat, module-name length and offset count. I/O
 * and JSON errors are swallowed on both paths, so a missing or broken file behaves as an empty
 * cache.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameTrainer.Core;

/// <summary>Persistence of pointer chains validated in a past live session.</summary>
public static class PointerCacheStore
{
    private static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
    };

    /// <summary>Sidecar cap per cheat: bounds the disk and memory footprint of an attacker-inflated
    /// pointer-cache.json (entries are LRU-ordered, most recently validated first).</summary>
    public const int MaxCachedChainsPerCheat = 512;

    /// <summary>
    /// When GetDirectoryName returns null, as for a root path, the file goes in the current
    /// directory instead.
    /// </summary>
    public static string CachePathFor(string trainerPath)
        => Path.Combine(Path.GetDirectoryName(trainerPath) ?? ".", "pointer-cache.json");

    public static List<PointerSpec> Load(string trainerPath, string cheatName)
    {
        if (string.IsNullOrWhiteSpace(trainerPath) || string.IsNullOrWhiteSpace(cheatName)) { return new(); }
        return LoadAll(CachePathFor(trainerPath)).TryGetValue(cheatName, out var chains) ? chains : new();
    }

    public static void Save(string trainerPath, string cheatName, IEnumerable<PointerSpec> chains)
    {
        if (string.IsNullOrWhiteSpace(trainerPath) || string.IsNullOrWhiteSpace(cheatName)) { return; }
        var path = CachePathFor(trainerPath);
        try
        {
            var all = LoadAll(path);
            // The incoming order is kept: nulls and entries without a module are dropped,
            // duplicates are detected by the chain's text form so the first occurrence wins, and
            // only the first MaxCachedChainsPerCheat survive.
            all[cheatName] = chains
                .Where(p => p is not null && !string.IsNullOrWhiteSpace(p.Module))
                .DistinctBy(p => new PointerChain(p.Module, p.ModuleOffset, p.Offsets).ToString())
                .Take(MaxCachedChainsPerCheat)
                .ToList();
            // Every other cheat's entries from LoadAll are written back unchanged, so each save
            // rewrites the whole file.
            AtomicFile.WriteAllText(path, JsonSerializer.Serialize(all, Json));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException)
        {
            // The cache is an optimization only: never blocks Apply for an unwritable folder.
        }
    }

    private static Dictionary<string, List<PointerSpec>> LoadAll(string path)
    {
        // Cheat names match case-insensitively, so when the file holds both "Health" and "health",
        // the later one replaces the earlier.
        var map = new Dictionary<string, List<PointerSpec>>(StringComparer.OrdinalIgnoreCase);
        try
        {
            var info = new FileInfo(path);
            // A file above 10 MiB is never read and counts as an empty cache.
            if (!info.Exists || info.Length > 10 * 1024 * 1024) { return map; }
            var parsed = JsonSerializer.Deserialize<Dictionary<string, List<PointerSpec>>>(File.ReadAllText(path), Json);
            if (parsed is null) { return map; }
            foreach (var (name, chains) in parsed)
            {
                if (string.IsNullOrWhiteSpace(name) || chains is null) { continue; }
                var kept = new List<PointerSpec>();
                foreach (var spec in chains)
                {
                    if (kept.Count >= MaxCachedChainsPerCheat) { break; }
                    if (spec is null || string.IsNullOrWhiteSpace(spec.Module) || spec.Module.Length > 256) { continue; }
                    // A missing offsets array becomes an empty chain, which Resolve treats as the
                    // value sitting directly at module base plus ModuleOffset.
                    spec.Offsets ??= new();
                    if (spec.Offsets.Count > 128) { continue; }
                    // A hand-edited sidecar must not skip the RIP-anchor validation at Apply.
                    if (!RipAnchor.IsValidAnchorFields(spec.RootAob, spec.RootAobDispOffset, spec.RootAobInstrLength))
                    {
                        // Only the module-relative fields are copied and the root AOB fields are
                        // dropped, so an entry with inconsistent anchor data is still kept as a
                        // plain chain.
                        kept.Add(new PointerSpec { Module = spec.Module, ModuleOffset = spec.ModuleOffset, Offsets = spec.Offsets });
                        continue;
                    }
                    kept.Add(spec);
                }
                map[name] = kept;
            }
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException) { }
        return map;
    }
}
