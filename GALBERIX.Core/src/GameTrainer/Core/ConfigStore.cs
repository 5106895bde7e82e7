/*
 * Stores trainer profiles as trainer.json files under Root, in a game folder, then a build folder,
 * and reads them back. Find scans a game's folders and drops profiles bound to another store game,
 * and the static pick helpers then choose one for a running game. Every merging write goes through
 * SaveOrMergeCore: ResolveDestination picks the target file, possibly a legacy build folder of the
 * same build, and the merge keeps the file's hotkeys. AdoptForWrite then moves that legacy folder
 * to the current name. The _adopted map is the only mutable state: AdoptForWrite fills it and
 * ReplaceLoaded reads it, so an editor still holding the old path follows the move.
 */
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameTrainer.Core;

/// <summary>Répertoire des profils de trainers (par défaut <see cref="AppPaths.Trainers"/>).
/// Layout <c>&lt;jeu&gt;/&lt;build&gt;/trainer.json</c> + <c>cover.png</c>.</summary>
public sealed class ConfigStore
{
    public string Root { get; }
    /// <summary>
    /// Maps the full path of an adopted legacy trainer.json to the path it was moved to. Keys come
    /// from Full() and compare case-insensitively, so paths differing only in case find the same
    /// entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, string> _adopted = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// A null root falls back to AppPaths.Trainers; nothing is created on disk here.
    /// </summary>
    public ConfigStore(string? root = null) => Root = root ?? AppPaths.Trainers;

    /// <summary>
    /// The target's own StoreGameId is used as the verified id; the other overload still ignores it
    /// unless it passes IsStoreGameId.
    /// </summary>
    public IReadOnlyList<Entry> Find(GameTarget target) => Find(target, target.StoreGameId);

    /// <summary>Profiles of a game: its process-name folder, plus the store-keyed folder when the executable is a generic host.
    /// Profiles bound to another store game are left out. Verified store matches first, then exact builds.</summary>
    public IReadOnlyList<Entry> Find(GameTarget target, string? verifiedStoreGameId)
    {
        // The process name without extension is the game folder stem, e.g. "Game.exe" gives
        // "Game".
        var game = Path.GetFileNameWithoutExtension(target.ProcessName);
        var generic = CatalogKeys.IsGenericHost(target.ProcessName);
        // An id that fails IsStoreGameId counts as no verified id, so it neither adds a folder nor
        // filters profiles.
        var verified = CatalogKeys.IsStoreGameId(verifiedStoreGameId) ? verifiedStoreGameId : null;
        // The process-name folder is always searched, even for a generic host.
        var dirs = new List<string> { Path.Combine(Root, Sanitize(game)) };
        // The store-keyed folder is added only for a generic host with a verified id; Distinct
        // drops it when both names resolve to the same folder.
        if (generic && verified is not null)
            dirs.Add(Path.Combine(Root, GameFolder(game, target.ProcessName, verified)));
        // Missing folders are skipped and every build folder below is searched. Ordering puts
        // profiles bound to the verified store id first (only on a generic host), then exact
        // builds; both sorts are stable, so enumeration order breaks ties.
        return dirs.Distinct(StringComparer.OrdinalIgnoreCase).Where(Directory.Exists)
            .SelectMany(dir => Directory.EnumerateFiles(dir, "trainer.json", SearchOption.AllDirectories))
            .Select(f =>
            {
                // Any failure to read a file drops that profile silently instead of failing the
                // whole search.
                try
                {
                    var cfg = GameConfig.Load(f);
                    // A profile with no cheats is never offered. Neither is one that IsOtherGame
                    // marks as belonging to a different store game.
                    if (cfg.Cheats.Count == 0 || IsOtherGame(cfg.Target, generic, verified)) return null;
                    // A profile without a Target matches any build; otherwise CompareTo must
                    // report no differing fields.
                    var versionMatch = cfg.Target is null || cfg.Target.CompareTo(target).Count == 0;
                    return new Entry(f, cfg, versionMatch);
                }
                catch { return null; }
            })
            .OfType<Entry>()
            .OrderByDescending(e => generic && verified is not null && e.Config.Target?.StoreGameId == verified)
            .ThenByDescending(e => e.VersionMatch)
            .ToList();
    }

    /// <summary>
    /// Uses the live game's verified store id, which may differ from the target's own StoreGameId.
    /// </summary>
    public IReadOnlyList<Entry> Find(LiveGame live) => Find(live.Target, live.VerifiedStoreGameId);

    /// <summary>Can this profile be applied to the running game: same process, and not bound to another store game.</summary>
    public static bool CanLoadOn(Entry e, LiveGame live)
        => TargetIdentity.SameProcess(e.Config.Target?.ProcessName ?? e.Config.ProcessName, live.Target.ProcessName)
           && !IsOtherGame(e.Config.Target, live.IsGenericHost,
                           CatalogKeys.IsStoreGameId(live.VerifiedStoreGameId) ? live.VerifiedStoreGameId : null);

    /// <summary>Profile to load when a watched game starts: the best match found, otherwise the watched one if it still fits
    /// (never on a generic host).</summary>
    public static Entry? PickForAutoWatch(IReadOnlyList<Entry> found, Entry watched, LiveGame live)
        => found.Count > 0 ? found[0]
            : !live.IsGenericHost && CanLoadOn(watched, live) ? watched : null;

    /// <summary>Profiles whose game, process name or display name matches a name typed by the user.</summary>
    public static IReadOnlyList<Entry> MatchByName(IEnumerable<Entry> entries, string name)
    {
        // Compares both the name as typed and its stem, so "game" and "game.exe" both match a
        // profile whose Game is "game". The display name is searched as a substring of the full
        // typed name.
        var stem = Path.GetFileNameWithoutExtension(name);
        return entries.Where(e =>
                e.Config.Game.Equals(name, StringComparison.OrdinalIgnoreCase)
                || e.Config.Game.Equals(stem, StringComparison.OrdinalIgnoreCase)
                || Path.GetFileNameWithoutExtension(e.Config.ProcessName).Equals(stem, StringComparison.OrdinalIgnoreCase)
                || e.Config.DisplayName is { } display && display.Contains(name, StringComparison.OrdinalIgnoreCase))
            .ToList();
    }

    /// <summary>Named profile to run: preferably one that was also found for the running game; otherwise the first named
    /// profile that fits (never on a generic host).</summary>
    public static Entry? PickForRun(IReadOnlyList<Entry> named, IReadOnlyList<Entry> found, LiveGame live)
    {
        // Full paths make relative or mixed-separator paths of the same file compare equal,
        // case-insensitively.
        var paths = named.Select(e => Path.GetFullPath(e.Path)).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // The found list is searched first, so Find's ordering decides between several named
        // profiles. The fallback to any named profile is skipped on a generic host, where a
        // process match alone does not identify the game.
        return found.FirstOrDefault(e => paths.Contains(Path.GetFullPath(e.Path)) && CanLoadOn(e, live))
            ?? (live.IsGenericHost ? null : named.FirstOrDefault(e => CanLoadOn(e, live)));
    }

    /// <summary>
    /// A profile with no store id is never another game. With a verified id, any different bound id
    /// excludes it. Without one, a bound profile is excluded only on a generic host. Example: bound
    /// "A", no verified id, generic host gives true; same on a non-generic host gives false.
    /// </summary>
    private static bool IsOtherGame(GameTarget? bound, bool generic, string? verified)
        => bound?.StoreGameId is { } id && (verified is not null ? id != verified : generic);

    /// <summary>Game folder name: the sanitized game name, or for a generic host the store-keyed game key. When sanitizing
    /// altered the key (or it holds capitals, for case-insensitive file systems), a short hash of the key keeps it unique.</summary>
    internal static string GameFolder(string game, string processName, string? storeGameId)
    {
        // A non-generic host, or one whose GameKey is null, keeps the plain sanitized game name.
        if (!CatalogKeys.IsGenericHost(processName) || CatalogKeys.GameKey(processName, storeGameId) is not { } key)
            return Sanitize(game);
        var folder = Sanitize(key);
        // The suffix is the first 8 hex characters of SHA-256 over the UTF-8 key. It is added when
        // Sanitize changed more than ':' to '-', or when the key has ASCII capitals. Two keys
        // differing only in case would otherwise share one folder on a case-insensitive file
        // system.
        if (folder != key.Replace(':', '-') || key.Any(char.IsAsciiLetterUpper))
            folder += "_" + Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(key)))[..8];
        return folder;
    }

    /// <summary>Imports the cheats the user kept in a community preview. Only cheats of the served trainer are accepted;
    /// for an exact build the previewed trainer must be the served one.</summary>
    public CommunityImportResult ImportPreviewed(CommunityImportDecision decision, GameConfig previewed, CommunityPreviewResult preview)
    {
        // Requires CanProceed, a served trainer and a community id; anything else throws before
        // any file is read or written.
        if (decision is not { CanProceed: true, Trainer: { } served, CommunityId: { } communityId })
            throw new InvalidOperationException("Only an Import or MigrateFromNearBuild verdict is imported.");
        ArgumentNullException.ThrowIfNull(previewed);
        // Only the Import verdict demands digest equality between previewed and served. Other
        // verdicts may import a differing previewed trainer, limited by the name check below.
        if (decision.Verdict == CommunityImportVerdict.Import && CommunityPreview.Digest(previewed) != CommunityPreview.Digest(served))
            throw new InvalidOperationException("An exact build imports the served trainer itself.");
        var selected = CommunityPreview.SelectedCopy(previewed, preview);
        // Names are compared ordinally and case-sensitively, so a cheat differing from a served
        // one only in case is rejected.
        var servedNames = served.Cheats.Select(c => c.Name).ToHashSet(StringComparer.Ordinal);
        if (!selected.Cheats.All(c => servedNames.Contains(c.Name)))
            throw new InvalidOperationException("A previewed cheat is not part of the served trainer.");
        // The live target is passed only for the Import verdict, letting PrepareImport bind the
        // profile to the running build.
        return ImportCommunity(selected, communityId, decision.LocalStoreGameId, ExactLive(decision));
    }

    private static GameTarget? ExactLive(CommunityImportDecision d)
        => d.Verdict == CommunityImportVerdict.Import ? d.Live : null;

    /// <summary>The existing profile a community import would merge into, or null when there is none (or it cannot be read).</summary>
    public GameConfig? ImportDestination(CommunityImportDecision decision, GameConfig previewed)
    {
        // An invalid decision or null preview returns null instead of throwing, unlike
        // ImportPreviewed.
        if (decision is not { CanProceed: true, CommunityId: { } communityId } || previewed is null) return null;
        try
        {
            // Runs the same preparation and destination resolution as a real import, without
            // writing. When a legacy file would be adopted, that file is the one a merge would
            // read.
            var (path, adoptFrom) = ResolveDestination(PrepareImport(previewed, communityId, decision.LocalStoreGameId, ExactLive(decision)));
            var file = adoptFrom ?? path;
            // Validation errors from PrepareImport and read errors all fall into the catch and
            // yield null.
            return File.Exists(file) ? GameConfig.Load(file) : null;
        }
        catch (Exception ex) when (ex is FormatException or IOException or UnauthorizedAccessException
                                       or NotSupportedException or ArgumentException or JsonException) { return null; }
    }

    /// <summary>Merges a community trainer: cheats whose name the local profile already has are skipped, the others get
    /// free hotkeys, are tagged with their community origin, start disabled and restore memory on exit.</summary>
    internal CommunityImportResult ImportCommunity(GameConfig trainer, string communityId, string? localVerifiedStoreGameId, GameTarget? exactLive = null)
    {
        // PrepareImport returns a private deep copy, so the callbacks below may trim and edit it
        // without touching the caller's trainer.
        var incoming = PrepareImport(trainer, communityId, localVerifiedStoreGameId, exactLive);
        var skipped = new List<string>();
        var (config, path) = SaveOrMergeCore(incoming,
            beforeMerge: existing =>
            {
                // Names match case-insensitively, as in SaveOrMergeCore. A null existing profile
                // means every incoming cheat is new.
                var known = (existing?.Cheats ?? new List<CheatSpec>()).Select(c => c.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
                skipped.AddRange(incoming.Cheats.Where(c => known.Contains(c.Name)).Select(c => c.Name));
                incoming.Cheats.RemoveAll(c => known.Contains(c.Name));
                // Throwing inside beforeMerge aborts SaveOrMergeCore before anything is written.
                // Example: existing "God Mode", incoming "god mode" and "Ammo" gives skipped ["god
                // mode"] and imports only Ammo.
                if (incoming.Cheats.Count == 0)
                    throw new InvalidOperationException(Loc.F("Prev.Skipped", string.Join(", ", skipped)));
                // Hotkeys are assigned before the merge, so they already avoid the existing keys
                // and the merge's collision step leaves them alone.
                AssignDefaultHotkeys(incoming, existing);
            },
            afterMerge: _ =>
            {
                // afterMerge may receive the merged existing config, but it edits incoming.Cheats.
                // Every same-name cheat was removed earlier, so the merge appended these same
                // objects and the edits reach the written file.
                foreach (var c in incoming.Cheats)
                {
                    c.Source = "community";
                    c.CommunityId = communityId;
                    c.AutoEnable = false;
                    var write = c.Write;
                    // A fresh WriteSpec copies only Operation, Value, Delta and PeriodMs and
                    // forces RestoreOnExit; any other WriteSpec property is not carried over.
                    c.Write = new WriteSpec
                    {
                        Operation = write.Operation, Value = write.Value, Delta = write.Delta,
                        PeriodMs = write.PeriodMs, RestoreOnExit = true,
                    };
                }
            });
        // Imported names are what remains after skipping, in incoming order.
        return new CommunityImportResult(config, path, skipped, incoming.Cheats.Select(c => c.Name).ToList());
    }

    /// <summary>Validates the ids and returns a copy of the trainer bound to the local store id (and to the live build when it is the same).</summary>
    private static GameConfig PrepareImport(GameConfig trainer, string communityId, string? localVerifiedStoreGameId, GameTarget? exactLive)
    {
        ArgumentNullException.ThrowIfNull(trainer);
        // Both ids are checked before copying, so a bad id fails without any work done.
        if (!CatalogKeys.IsCatalogId(communityId))
            throw new FormatException(Loc.Pick("Identifiant de catalogue invalide.", "Invalid catalog id."));
        if (localVerifiedStoreGameId is not null && !CatalogKeys.IsStoreGameId(localVerifiedStoreGameId))
            throw new FormatException(Loc.Pick("Identifiant de boutique invalide.", "Invalid store id."));
        var copy = GameConfig.FromJson(GameConfig.ToJson(trainer, true));   // deep copy: the caller's trainer stays untouched
        // Without a game key no folder name can be formed for this process and store id, so the
        // import is refused.
        if (CatalogKeys.GameKey(copy.ProcessName, localVerifiedStoreGameId) is null)
            throw new FormatException(Loc.Pick("Ce jeu partage son exécutable avec d'autres jeux : identifiant de boutique requis.",
                                               "This game shares its executable with other games: a store id is required."));
        var target = copy.Target;
        // When the live exe is the same build, its target fields are recorded instead of the
        // community ones.
        if (exactLive is not null && TargetIdentity.SameBuild(target, exactLive)) target = exactLive;
        // StoreGameId is always the local verified id, possibly null; a store binding carried by
        // the community trainer is never kept.
        copy.Target = new GameTarget
        {
            ProcessName = target?.ProcessName ?? copy.ProcessName,
            FileVersion = target?.FileVersion,
            ProductVersion = target?.ProductVersion,
            ExeSize = target?.ExeSize,
            StoreGameId = localVerifiedStoreGameId,
        };
        return copy;
    }

    /// <summary>New cheats without a hotkey get the first free key among F5..F12 (none when all are taken).</summary>
    private static void AssignDefaultHotkeys(GameConfig incoming, GameConfig? existing)
    {
        var current = existing?.Cheats ?? new List<CheatSpec>();
        var known = current.Select(c => c.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // Keys already held by existing or incoming cheats are reserved, compared
        // case-insensitively.
        var used = current.Concat(incoming.Cheats).Select(c => c.Hotkey).Where(h => h.Length > 0)
                          .ToHashSet(StringComparer.OrdinalIgnoreCase);
        // Only cheats without a key and with no same-name cheat in the existing profile are
        // filled; same-name cheats take the existing key during the merge.
        foreach (var spec in incoming.Cheats.Where(c => c.Hotkey.Length == 0 && !known.Contains(c.Name)))
        {
            // Range(5, 8) yields F5 to F12. Example: F5 and F6 used gives F7. When all eight are
            // taken, the hotkey stays empty.
            spec.Hotkey = Enumerable.Range(5, 8).Select(n => $"F{n}").FirstOrDefault(k => !used.Contains(k)) ?? "";
            if (spec.Hotkey.Length > 0) used.Add(spec.Hotkey);
        }
    }

    /// <summary>Étiquette de version pour le nom de dossier : même build → même dossier.
    /// Les builds inconnus sont distinguées par la taille du fichier, pour ne pas écraser un réglage d'un autre build.</summary>
    public static string VersionTag(GameTarget? t) =>
        Sanitize(t?.FileVersion ?? t?.ProductVersion ?? (t?.ExeSize is { } s ? $"build-{s}" : "unknown"));

    /// <summary>Build folder name: the trimmed version (<see cref="TargetIdentity.FolderVersion"/>) and the exe size,
    /// or <see cref="VersionTag"/> when either is unknown.</summary>
    public static string FolderTag(GameTarget? t)
    {
        // Example: a folder version "1.2" and ExeSize 1048576 give "1.2_1048576". If either is
        // missing, VersionTag uses FileVersion, then ProductVersion, then "build-<size>", then
        // "unknown".
        var version = TargetIdentity.FolderVersion(t);
        return Sanitize(version is not null && t?.ExeSize is { } s ? $"{version}_{s}" : VersionTag(t));
    }

    /// <summary>Same as <see cref="FolderTag"/> with the untrimmed version: a legacy folder name checked by <see cref="ResolveDestination"/>.</summary>
    private static string UntrimmedFolderTag(GameTarget? t)
    {
        // Same shape as FolderTag but with the raw FileVersion or ProductVersion.
        // ResolveDestination uses it to recognise older folder names.
        var version = t?.FileVersion ?? t?.ProductVersion;
        return version is not null && t?.ExeSize is { } s ? Sanitize($"{version}_{s}") : VersionTag(t);
    }

    /// <summary>
    /// Root/&lt;game folder&gt;/&lt;build tag&gt;/trainer.json. The game folder uses the target's
    /// store id, so a generic host without one falls back to the game name.
    /// </summary>
    internal string PathFor(GameConfig cfg)
        => Path.Combine(Root, GameFolder(cfg.Game, cfg.ProcessName, cfg.Target?.StoreGameId), FolderTag(cfg.Target), "trainer.json");

    /// <summary>
    /// Writes straight to the computed path: no legacy lookup and no merge, so an existing profile
    /// there is replaced.
    /// </summary>
    public string Save(GameConfig cfg)
    {
        var path = PathFor(cfg);
        cfg.Save(path);
        return path;
    }

    /// <summary>Save. If a profile already exists for the same game/version/size, its file takes precedence: we merge our cheats
    /// into it so that its hotkeys don't disappear (same-name cheats keep theirs, conflicting keys move to a free F5..F12).</summary>
    public (GameConfig Config, string Path) SaveOrMerge(GameConfig incoming) => SaveOrMergeCore(incoming, null, null);

    /// <summary><paramref name="beforeMerge"/> sees the existing profile (null when absent or unreadable);
    /// <paramref name="afterMerge"/> sees the config about to be written.</summary>
    private (GameConfig Config, string Path) SaveOrMergeCore(GameConfig incoming, Action<GameConfig?>? beforeMerge, Action<GameConfig>? afterMerge)
    {
        // Launch fields are cleared on the incoming config before any write, on every branch.
        incoming.PlausibleLaunches = null;
        incoming.LastLaunchKey = null;
        incoming.MoveLegacyProvenance();
        var (dir, adoptFrom) = ResolveDestination(incoming);
        // dir holds the full trainer.json path from PathFor, not a folder. When a legacy profile
        // is found, path points at that older file instead.
        var path = adoptFrom ?? dir;
        if (File.Exists(path))
        {
            GameConfig? existing = null;
            // Only parse errors are caught. On them the file is copied to .bak, existing stays
            // null, and the code falls through to write incoming to dir. I/O errors propagate.
            try { existing = GameConfig.Load(path); }
            catch (Exception ex) when (ex is JsonException or FormatException or NotSupportedException)
            {
                // Corrupted profile: archive it to .bak and continue.
                File.Copy(path, path + ".bak", overwrite: true);
            }
            beforeMerge?.Invoke(existing);
            if (existing is not null)
            {
                // The existing display name wins; the incoming one only fills an empty slot.
                existing.DisplayName ??= incoming.DisplayName;
                existing.PlausibleLaunches = null;
                existing.LastLaunchKey = null;
                existing.Target = TargetIdentity.MergeTarget(existing.Target, incoming.Target);
                // Existing cheats without a key put "" in this set, so an incoming new cheat with
                // no key is treated as a collision and gets a free F-key.
                var usedKeys = existing.Cheats.Select(c => c.Hotkey).ToHashSet(StringComparer.OrdinalIgnoreCase);
                foreach (var c in incoming.Cheats)
                {
                    // A same-name cheat replaces the old one in place, keeping its list position
                    // and the user's Hotkey, Pinned and AutoEnable.
                    var sameName = existing.Cheats.FindIndex(x => string.Equals(x.Name, c.Name, StringComparison.OrdinalIgnoreCase));
                    if (sameName >= 0)
                    {
                        var cur = existing.Cheats[sameName];
                        c.Hotkey = cur.Hotkey; c.Pinned = cur.Pinned; c.AutoEnable = cur.AutoEnable;
                        existing.Cheats[sameName] = c;
                    }
                    else
                    {
                        // Example: used {F5, F6}, incoming F5 becomes F7. When F5 to F12 are all
                        // used, the conflicting key is kept.
                        if (usedKeys.Contains(c.Hotkey))  // unoccupied F5..F12
                            c.Hotkey = Enumerable.Range(5, 8).Select(n => $"F{n}").FirstOrDefault(k => !usedKeys.Contains(k)) ?? c.Hotkey;
                        // Recording the key stops a later incoming cheat in this loop from taking
                        // it.
                        usedKeys.Add(c.Hotkey);
                        existing.Cheats.Add(c);
                    }
                }
                afterMerge?.Invoke(existing);
                // When a legacy file was merged, its folder is moved to the current name first. If
                // the move fails, the write goes back into the legacy file.
                path = AdoptForWrite(adoptFrom, dir);
                existing.Save(path);
                return (existing, path);
            }
        }
        else beforeMerge?.Invoke(null);
        // Reached when there is no file at path or it failed to parse. Incoming is written to the
        // current path, and no legacy folder is moved on this branch.
        afterMerge?.Invoke(incoming);
        incoming.Save(dir);
        return (incoming, dir);
    }

    /// <summary>The same on-disk profile? Case-insensitive, separator-insensitive (<c>C:/Games/X</c> vs <c>C:\Games\X</c>).</summary>
    public static bool IsSameFile(string? a, string? b)
    {
        // Two blank or null paths are not the same file.
        if (string.IsNullOrWhiteSpace(a) || string.IsNullOrWhiteSpace(b)) return false;
        // Comparison is case-insensitive on every file system, so two files differing only in case
        // on a case-sensitive disk compare equal.
        try { return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase); }
        catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException
                                       or System.Security.SecurityException) { return false; }
    }

    /// <summary>The config the caller holds after a write: the written one when it landed on the loaded file, else the loaded one.</summary>
    public static GameConfig LoadedAfterWrite(string? loadedPath, GameConfig loaded, string writtenPath, GameConfig written)
        => IsSameFile(loadedPath, writtenPath) ? written : loaded;

    /// <summary>The editor's copy after a save: the written config and path when they replace the loaded file (the same file,
    /// or the folder it was adopted into); otherwise the loaded ones unchanged.</summary>
    /// <returns>The config and path the editor should now hold.</returns>
    public (GameConfig Config, string Path) ReplaceLoaded(string? loadedPath, GameConfig loaded, string writtenPath, GameConfig written)
        => IsSameFile(loadedPath, writtenPath) || loadedPath is not null && IsSameFile(_adopted.GetValueOrDefault(Full(loadedPath)), writtenPath)
            ? (written, writtenPath) : (loaded, loadedPath!);

    /// <summary>
    /// An unnormalizable path is returned as given, so _adopted lookups simply miss.
    /// </summary>
    private static string Full(string p) { try { return Path.GetFullPath(p); } catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException) { return p; } }

    /// <summary>Lists all trainers in the repository (the Trainers folder), regardless of the game/version.</summary>
    public IReadOnlyList<Entry> ListAll()
    {
        // A missing repository yields an empty list rather than an exception.
        if (!Directory.Exists(Root)) return Array.Empty<Entry>();
        // Every entry is marked as a version match since no build is queried. Empty or unreadable
        // profiles are dropped, and the rest are sorted by Game.
        return Directory.EnumerateFiles(Root, "trainer.json", SearchOption.AllDirectories)
            .Select(f => { try { var cfg = GameConfig.Load(f); return cfg.Cheats.Count > 0 ? new Entry(f, cfg, true) : null; } catch { return null; } })
            .OfType<Entry>().OrderBy(e => e.Config.Game).ToList();
    }

    /// <summary>Path of the cover associated with a profile (same folder as the profile).</summary>
    public string CoverPath(Entry e) => Path.Combine(Path.GetDirectoryName(e.Path)!, "cover.png");

    public void Rename(Entry e, string displayName)
    {
        // A blank name after trimming clears DisplayName to null. The profile is rewritten at its
        // current path, not re-resolved.
        e.Config.DisplayName = displayName.Trim() is { Length: > 0 } s ? s : null;
        e.Config.Save(e.Path);
    }

    /// <summary>Exports one profile to an arbitrary file (shareable). Disk I/O exception if destination unwritable: the caller displays it.</summary>
    public static void ExportTo(GameConfig cfg, string destPath)
    {
        // Only a blank path is rejected here; any other invalid destination fails inside cfg.Save.
        if (string.IsNullOrWhiteSpace(destPath))
            throw new ArgumentException(Loc.Pick("Chemin d'export vide.", "Export path is empty."), nameof(destPath));
        cfg.Save(destPath);
    }

    /// <summary>Imports a shared profile file and merges it into the repository (same rule as <see cref="SaveOrMerge"/>).</summary>
    /// <exception cref="FileNotFoundException">Absent/incorrect path: the standard exception is displayed as is by the caller.</exception>
    public (GameConfig Config, string Path) ImportFrom(string sourcePath)
    {
        if (string.IsNullOrWhiteSpace(sourcePath) || !File.Exists(sourcePath))
            throw new FileNotFoundException(Loc.Pick("Fichier de profil introuvable.", "Profile file not found."), sourcePath);
        var cfg = GameConfig.Load(sourcePath);                     // exception on unreadable/invalid JSON
        // Game and ProcessName are required because PathFor builds the folder names from them.
        if (string.IsNullOrWhiteSpace(cfg.Game) || string.IsNullOrWhiteSpace(cfg.ProcessName))
            throw new FormatException(Loc.Pick("Ce fichier ne contient pas de jeu valide (Game / ProcessName manquant).",
                                               "This file has no valid game identity (missing Game / ProcessName)."));
        if (cfg.Cheats.Count == 0)
            throw new FormatException(Loc.Pick("Ce fichier de profil ne contient aucun réglage.", "This profile file contains no tweaks."));
        // The destination comes from the file's own game and target fields, never from where the
        // source file lies.
        return SaveOrMerge(cfg);
    }

    /// <summary>Old builds in the same game folder: every profile of a game folder except the most recent one (by file date).</summary>
    public static List<Entry> FindOldBuilds(IEnumerable<Entry> entries)
        => entries.GroupBy(e => GameDirOf(e.Path), StringComparer.OrdinalIgnoreCase)
                  .Where(g => g.Count() > 1)                                   // several builds of the same game
                  .SelectMany(g => g.OrderByDescending(e => SafeWriteTime(e.Path)).Skip(1)).ToList();

    /// <summary>Game folder = parent of the <c>&lt;build&gt;</c> folder containing the file, as a full normalized path.</summary>
    private static string GameDirOf(string trainerPath)
    {
        // Example: Root/Game/1.2_100/trainer.json gives the full path of Root/Game. On a path
        // error the trainer path itself is the key, so that entry forms its own group.
        try { return Path.GetFullPath(Path.GetDirectoryName(Path.GetDirectoryName(trainerPath)) ?? trainerPath); }
        catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException) { return trainerPath; }
    }
    /// <summary>
    /// A time that cannot be read becomes MinValue, so FindOldBuilds ranks that file oldest and
    /// lists it as an old build.
    /// </summary>
    private static DateTime SafeWriteTime(string path) { try { return File.GetLastWriteTimeUtc(path); } catch { return DateTime.MinValue; } }

    public void Delete(Entry e)
    {
        // The cover and pointer cache are removed even when the profile file is already gone.
        if (File.Exists(e.Path)) File.Delete(e.Path);
        var cover = CoverPath(e); if (File.Exists(cover)) File.Delete(cover);
        var cache = PointerCacheStore.CachePathFor(e.Path); if (File.Exists(cache)) File.Delete(cache);
        // Clean the now-empty <build> folder and then the <game> one (not above).
        var dir = Path.GetDirectoryName(e.Path)!;
        // The build folder is visited before the game folder, so a game folder that held only this
        // build becomes empty and goes too. Folders still holding other builds or files stay.
        var gameDir = Path.GetDirectoryName(dir)!;
        foreach (var d in new[] { dir, gameDir })
            if (Directory.Exists(d) && !Directory.EnumerateFileSystemEntries(d).Any()) Directory.Delete(d);
    }

    private static string Sanitize(string s)
    {
        var invalid = Path.GetInvalidFileNameChars();
        // Invalid file-name characters become '-'. ".." becomes "--" so a name can never form a
        // parent-folder segment, and leading or trailing spaces and dots are trimmed.
        var clean = new string(s.Select(c => invalid.Contains(c) ? '-' : c).ToArray())
                        .Replace("..", "--").Trim(' ', '.');
        if (clean.Length == 0) return "unknown";
        // Names over 128 characters are cut, then re-trimmed so the cut cannot leave a trailing
        // dot or space.
        if (clean.Length > 128) clean = clean[..128].TrimEnd(' ', '.');
        var dos = clean.Split('.')[0].ToUpperInvariant();                   // first .-segment: CON.tar.gz counts as CON
        // Reserved device names: CON, PRN, AUX, NUL, and COM or LPT followed by one digit.
        // Example: "com1" gives "com1_", and "nul.txt" gives "nul_.txt".
        var reserved = dos is "CON" or "PRN" or "AUX" or "NUL"
            || (dos.Length == 4 && (dos.StartsWith("COM") || dos.StartsWith("LPT")) && char.IsDigit(dos[3]));
        if (!reserved) return clean;
        var dot = clean.IndexOf('.');                                       // neutralize on the first .: CON_.tar.gz
        return dot >= 0 ? clean[..dot] + "_" + clean[dot..] : clean + "_";
    }

    /// <summary>Destination of a save: the selection path, plus a legacy profile of the same build (older folder name next to it)
    /// when the destination folder does not exist yet, so that profile is merged and adopted rather than orphaned.</summary>
    private (string Dir, string? AdoptFrom) ResolveDestination(GameConfig incoming)
    {
        var path = PathFor(incoming);
        var dir = Path.GetDirectoryName(path)!;
        // Legacy names are looked for only when the current build folder does not exist yet, and
        // only when the profile has a target to compare against.
        if (Directory.Exists(dir) || incoming.Target is not { } inc) return (path, null);
        // Legacy folder names: the untrimmed tag, then the bare version tag.
        foreach (var tag in new[] { UntrimmedFolderTag(inc), VersionTag(inc) })
        {
            // Siblings share the game folder of the current destination, so only the build folder
            // name differs.
            var sib = Path.Combine(Path.GetDirectoryName(dir)!, tag);
            var sibFile = Path.Combine(sib, "trainer.json");
            // IsSameFile compares case-insensitively, so on a case-insensitive disk a legacy tag
            // differing only in case is the destination itself and is skipped.
            if (!File.Exists(sibFile) || IsSameFile(sib, dir)) continue;      // nothing there, or the destination itself on a case-insensitive FS
            try
            {
                var sibCfg = GameConfig.Load(sibFile);
                // Both the exe size and every compared target field must agree before a legacy
                // profile is adopted. Read failures fall through to the next tag.
                if (sibCfg.Target is { } st && st.ExeSize == inc.ExeSize && st.CompareTo(inc).Count == 0)
                    return (path, sibFile);                                  // another profile of the same build: merge here
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or JsonException
                                           or FormatException or NotSupportedException) { }
        }
        // Returns the trainer.json path, despite the tuple's Dir name.
        return (path, null);
    }

    /// <summary>Save we are about to write into <paramref name="legacyFile"/> (an older folder): move its build folder to the
    /// <paramref name="path"/> folder name and remember the adoption. If the move is refused, the save simply stays in place.</summary>
    private string AdoptForWrite(string? legacyFile, string path)
    {
        if (legacyFile is null) return path;           // no legacy profile to adopt
        try
        {
            // The whole build folder moves, so cover.png and any other files in it follow the
            // profile. ResolveDestination only adopted when the target folder was missing; if it
            // exists by now, the move throws and the save stays in place.
            Directory.Move(Path.GetDirectoryName(legacyFile)!, Path.GetDirectoryName(path)!);
            _adopted[Full(legacyFile)] = path;         // the loaded object must follow, or its next save recreates the old name
            return path;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { return legacyFile; }
    }

    /// <summary>A profile found on disk; <c>VersionMatch</c> tells whether its target matches the queried build.</summary>
    public sealed record Entry(string Path, GameConfig Config, bool VersionMatch);
}
