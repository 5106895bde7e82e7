/*
 * Builds one list of installed games from user-added entries and the Steam, Epic and GOG install
 * records, and separately gathers raw store install records for store-ID lookup. Each store reader
 * finds its launcher's data through the registry or a fixed ProgramData folder. It then parses
 * manifests with a regex (VdfVal) or as JSON. When a record names no usable program, BiggestExe
 * picks one. Reads are best-effort: registry, file, regex-timeout and parse failures become a
 * skipped entry or an empty result. Config entries are linked to games by exe file name or
 * prettified title.
 */
using System.Text.RegularExpressions;

using System.Text.Json;
using Microsoft.Win32;
using static System.Environment;

namespace GameTrainer.Core;

/// <summary>Finds installed games across Steam, Epic and GOG, plus user-configured Local
/// games. Registry and filesystem logic only; no win32, so it stays unit-testable.</summary>
public static class GameDiscovery
{
    /// <summary>
    /// Bounds every regex match in this class to two seconds; each caller treats a timeout as "no
    /// value" rather than letting it escape.
    /// </summary>
    private static readonly TimeSpan RxTimeout = TimeSpan.FromSeconds(2);
    /// <summary>
    /// Captures each quoted "path" value in libraryfolders.vdf; the value must be non-empty, unlike
    /// VdfVal's pattern.
    /// </summary>
    private static readonly Regex SteamPathRx = new("\"path\"\\s+\"([^\"]+)\"", RegexOptions.Compiled, RxTimeout);

    /// <summary>
    /// AppId is filled only for Steam and GOG entries; the store readers here always leave
    /// Arguments and WorkingDir null.
    /// </summary>
    public sealed record DiscoveredGame(
        string Name,
        string? ExePath,
        string Source,
        int? AppId,
        string? Arguments = null,
        string? WorkingDir = null);

    /// <summary>
    /// Groups by name ignoring case and keeps one entry per group: Local first, then stores in
    /// alphabetical Source order. For example, "Portal" from both Steam and Epic keeps the Epic
    /// entry, since "Epic" sorts before "Steam".
    /// </summary>
    public static IReadOnlyList<DiscoveredGame> Discover() =>
        CustomGamesStore.ToDiscovered(null)
            .Concat(Steam()).Concat(Epic()).Concat(GOG())
            .GroupBy(g => g.Name, StringComparer.OrdinalIgnoreCase)
            .Select(g => g.OrderBy(x => x.Source == "Local" ? 0 : 1).ThenBy(x => x.Source).First())
            .OrderBy(g => g.Name)
            .ToList();

    public static IReadOnlyList<DiscoveredGame> Steam()
    {
        var list = new List<DiscoveredGame>();
        // Tries the per-user Steam path first, then the machine-wide 64-bit view key.
        var steamDir = RegStr(@"HKCU\SOFTWARE\Valve\Steam", "SteamPath") ??
                       RegStr(@"HKLM\SOFTWARE\WOW6432Node\Valve\Steam", "InstallPath");
        if (steamDir is null)
            return list;

        foreach (var library in SteamLibraries(steamDir))
        {
            var appsDir = Path.Combine(library, "steamapps");
            if (!Directory.Exists(appsDir)) continue;
            List<string> acfs;
            // Materialized inside the try so an access or IO failure on one library skips only
            // that library.
            try { acfs = Directory.EnumerateFiles(appsDir, "appmanifest_*.acf").ToList(); }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { continue; }
            foreach (var acf in acfs)
            {
                var txt = SafeRead(acf);
                if (txt is null) continue;
                var name = VdfVal(txt, "name");
                var instDir = VdfVal(txt, "installdir");
                // A missing appid gives null here, because int.TryParse fails on null.
                int? appId = int.TryParse(VdfVal(txt, "appid"), out var a) ? a : (int?)null;
                // Entries with no name or matching the non-game filter are dropped before any disk
                // scan.
                if (name is null || IsNonGameApp(name, appId)) continue;
                var full = instDir is null ? null : Path.Combine(appsDir, "common", instDir);
                var exe = full is null ? null : BiggestExe(full);
                // Only games with an existing program file are listed, so an empty install folder
                // yields nothing.
                if (exe is not null && File.Exists(exe))
                    list.Add(new DiscoveredGame(name, exe, "Steam", appId));
            }
        }
        return list;
    }

    internal static List<string> SteamLibraries(string steamDir)
    {
        // The main Steam folder is always a candidate, even when libraryfolders.vdf is unreadable.
        var libs = new List<string> { steamDir };
        var vdf = Path.Combine(steamDir, "steamapps", "libraryfolders.vdf");
        var txt = SafeRead(vdf);
        if (txt is null) return libs;
        try
        {
            // The file stores backslashes doubled, so "D:\\\\Games" becomes "D:\\Games"; on a
            // timeout, paths added before it are kept.
            foreach (Match m in SteamPathRx.Matches(txt))
                libs.Add(m.Groups[1].Value.Replace(@"\\", @"\"));
        }
        catch (RegexMatchTimeoutException) { }
        // Duplicates and folders that no longer exist are removed after all paths are collected.
        return libs.Distinct().Where(Directory.Exists).ToList();
    }

    public static IReadOnlyList<DiscoveredGame> Epic()
    {
        var dir = Path.Combine(GetFolderPath(SpecialFolder.CommonApplicationData),
            "Epic", "EpicGamesLauncher", "Data", "Manifests");
        if (!Directory.Exists(dir)) return [];
        var list = new List<DiscoveredGame>();
        foreach (var file in Directory.EnumerateFiles(dir, "*.item"))
        {
            try
            {
                var txt = SafeRead(file);
                if (txt is null) continue;
                using var doc = JsonDocument.Parse(txt);
                var o = doc.RootElement;
                var name = o.TryGetProperty("DisplayName", out var d) ? d.GetString() : null;
                var loc = o.TryGetProperty("InstallLocation", out var l) ? l.GetString() : null;
                var lexe = o.TryGetProperty("LaunchExecutable", out var e) ? e.GetString() : null;
                if (name is null || loc is null || !Directory.Exists(loc)) continue;

                // Prefer LaunchExecutable; fall back to heuristic. Validate result.
                var exeRel = lexe?.TrimStart('/', '\\');
                var exe = string.IsNullOrWhiteSpace(exeRel) ? BiggestExe(loc) : Path.Combine(loc, exeRel);
                // A named program that is not on disk falls back to the size heuristic.
                if (exe is null || !File.Exists(exe)) exe = BiggestExe(loc);
                if (exe is null || !File.Exists(exe)) continue;

                list.Add(new DiscoveredGame(name, exe, "Epic", null));
            }
            catch { /* malformed manifest */ }
        }
        return list;
    }

    public static IReadOnlyList<DiscoveredGame> GOG()
    {
        var list = new List<DiscoveredGame>();
        // Registry access is Windows-only, so other platforms get an empty list.
        if (!OperatingSystem.IsWindows()) return list;
        using var k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\GOG.com\Games");
        if (k is null) return list;
        string[] subs;
        try { subs = k.GetSubKeyNames(); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or System.Security.SecurityException) { return list; }
        foreach (var sub in subs)
        {
            using var g = k.OpenSubKey(sub);
            // Subkeys without a string gameName are skipped; g is null when a subkey cannot be
            // opened.
            if (g?.GetValue("gameName") is not string name) continue;
            var path = g.GetValue("path") as string;
            // The registry "exe" value wins; otherwise the largest program under "path" is used.
            // The result is listed without checking that the file exists.
            var exe = g.GetValue("exe") as string ?? (path is null ? null : BiggestExe(path));
            // The subkey name is the GOG id when numeric, else null.
            list.Add(new DiscoveredGame(name, exe, "GOG", int.TryParse(sub, out var id) ? id : (int?)null));
        }
        return list;
    }

    /// <summary>Whether any config entry targets this game — by process name or title.</summary>
    public static bool HasTrainer(DiscoveredGame g, IReadOnlyList<ConfigStore.Entry> entries) =>
        entries.Any(e => Matches(g, e));

    /// <summary>The discovered game a config entry belongs to, if any (for exe/working-folder
    /// + store-ID defaults). Matches by process name or title, like <see cref="HasTrainer"/>.</summary>
    public static DiscoveredGame? MatchForTrainer(ConfigStore.Entry e, IEnumerable<DiscoveredGame> games) =>
        games.FirstOrDefault(g => Matches(g, e));

    private static bool Matches(DiscoveredGame g, ConfigStore.Entry e)
    {
        // Only the file name is compared, so "C:\\G\\game.exe" matches a ProcessName of
        // "GAME.EXE".
        var exeName = g.ExePath is null ? null : Path.GetFileName(g.ExePath);
        return (exeName is not null && string.Equals(e.Config.ProcessName, exeName, StringComparison.OrdinalIgnoreCase)) ||
               string.Equals(GameNaming.Prettify(e.Config.Game), GameNaming.Prettify(g.Name), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Any program whose file name contains one of these fragments, ignoring case, is never picked
    /// as the main program.
    /// </summary>
    private static readonly string[] IgnoredExeNameFragments =
    [
        "crashreport", "crashhandler", "unitycrash", "unins", "redist", "vcredist", "dxsetup", "dotnet",
        "easyanticheat", "anticheat", "beservice", "battleye", "installer", "setup", "updater", "modgen",
        "vconsole", "_debug", "uplay", "eosbootstrapper",
    ];

    /// <summary>
    /// Matched against the full path in both separator styles, so programs under jre or launcher
    /// folders are excluded.
    /// </summary>
    private static readonly string[] IgnoredExePathFragments = [@"\jre\", "/jre/", @"\launcher\", "/launcher/"];

    /// <summary>
    /// Excludes two specific Steam app ids and names containing Soundtrack, Redistributable or
    /// Dedicated Server, or exactly SteamVR.
    /// </summary>
    public static bool IsNonGameApp(string name, int? appId = null) =>
        appId is 228980 or 250820 ||
        name.Contains("Soundtrack", StringComparison.OrdinalIgnoreCase) ||
        name.Contains("Redistributable", StringComparison.OrdinalIgnoreCase) ||
        name.Equals("SteamVR", StringComparison.OrdinalIgnoreCase) ||
        name.Contains("Dedicated Server", StringComparison.OrdinalIgnoreCase);

    public static string? BiggestExe(string dir)
    {
        try
        {
            // Searches all subfolders. Names containing "-Shipping" rank first, then larger files
            // win. For example, a 60 MB Game-Win64-Shipping.exe beats a 200 MB Game.exe.
            return Directory.Exists(dir)
                ? Directory.EnumerateFiles(dir, "*.exe", SearchOption.AllDirectories)
                    .Where(f => !IgnoredExeNameFragments.Any(i => Path.GetFileName(f).Contains(i, StringComparison.OrdinalIgnoreCase)))
                    .Where(f => !IgnoredExePathFragments.Any(i => f.Contains(i, StringComparison.OrdinalIgnoreCase)))
                    .Select(f => new FileInfo(f))
                    .OrderByDescending(f => f.Name.Contains("-Shipping", StringComparison.OrdinalIgnoreCase))
                    .ThenByDescending(f => f.Length)
                    .Select(f => f.FullName)
                    .FirstOrDefault()
                : null;
        }
        catch { return null; }
    }

    // ---- Registry/file helpers (graceful on failure / off-platform) ----------
    internal static string? VdfVal(string txt, string key)
    {
        try
        {
            // Returns the first occurrence of the key in the file, matched as "key" then
            // whitespace then a quoted value. An empty value yields "" rather than null.
            var m = Regex.Match(txt, $"\"{Regex.Escape(key)}\"\\s+\"([^\"]*)\"", RegexOptions.None, RxTimeout);
            return m.Success ? m.Groups[1].Value : null;
        }
        catch (RegexMatchTimeoutException) { return null; }
    }

    /// <summary>Read a possibly-large manifest with a low-memory cap. Returns null on any
    /// recoverable IO/permission/malformed issue.</summary>
    private static string? SafeRead(string f)
    {
        // Files over 10 MiB (10,485,760 bytes) return null without being read; callers treat null
        // as unreadable.
        try { return new FileInfo(f).Length <= 10L * 1024 * 1024 ? File.ReadAllText(f) : null; }
        catch { return null; }
    }

    private static string? RegStr(string keyPath, string valueName)
    {
        if (!OperatingSystem.IsWindows()) return null;
        try
        {
            // "HKCU\\SOFTWARE\\Valve\\Steam" selects CurrentUser and opens
            // "SOFTWARE\\Valve\\Steam"; any other prefix maps to LocalMachine, always in the
            // 64-bit view.
            using var k = RegistryKey.OpenBaseKey(keyPath.StartsWith("HKCU", StringComparison.OrdinalIgnoreCase) ? RegistryHive.CurrentUser : RegistryHive.LocalMachine, RegistryView.Registry64)
                .OpenSubKey(keyPath[(keyPath.IndexOf('\\') + 1)..]);
            // Non-string values come back as null.
            return k?.GetValue(valueName) as string;
        }
        catch { return null; }
    }

    /// <summary>Deduces the real platform game ID (Steam appid / Epic catalog item id / GOG id)
    /// for the game installed at <paramref name="exePath"/> from the platform's own installed-
    /// game manifests/registry. Scans the installed store libraries once per call; batch callers
    /// should scan once via <see cref="StoreInstalls"/> and reuse it.</summary>
    public static string? VerifiedStoreGameId(string? exePath) =>
        string.IsNullOrWhiteSpace(exePath) ? null : StoreGameIdLocator.Deduce(exePath!, StoreInstalls());

    /// <summary>Scans the installed Steam/Epic/GOG libraries once and returns the raw installed
    /// entries for reuse across many exe paths, passing the result to
    /// <see cref="StoreGameIdLocator.Deduce"/>.
    ///
    /// Platform reads here are best-effort: a locked/corrupt/permission-denied read reduces
    /// evidence instead of aborting the scan. Oversized manifests are skipped before reading.
    /// Cancellation is not swallowed.</summary>
    public static IReadOnlyList<StoreInstall> StoreInstalls()
    {
        var installs = new List<StoreInstall>();
        // Each store has its own try, so a read failure in one store leaves the others' records
        // intact. Exceptions outside IsLocalReadFailure, such as cancellation, propagate.
        try { installs.AddRange(SteamInstalls()); } catch (Exception ex) when (IsLocalReadFailure(ex)) { }
        try { installs.AddRange(EpicInstalls()); } catch (Exception ex) when (IsLocalReadFailure(ex)) { }
        try { installs.AddRange(GogInstalls()); } catch (Exception ex) when (IsLocalReadFailure(ex)) { }
        return installs;
    }

    private static bool IsLocalReadFailure(Exception ex) =>
        ex is IOException or UnauthorizedAccessException or System.Security.SecurityException
            or ArgumentException or NotSupportedException or RegexMatchTimeoutException;

    /// <summary>
    /// Lazy iterator; its errors surface while AddRange enumerates it, inside the caller's try.
    /// </summary>
    private static IEnumerable<StoreInstall> SteamInstalls()
    {
        var steamDir = RegStr(@"HKCU\SOFTWARE\Valve\Steam", "SteamPath") ??
                       RegStr(@"HKLM\SOFTWARE\WOW6432Node\Valve\Steam", "InstallPath");
        if (steamDir is null)
            yield break;

        foreach (var library in SteamLibraries(steamDir))
        {
            var appsDir = Path.Combine(library, "steamapps");
            if (!Directory.Exists(appsDir)) continue;
            List<string> acfs;
            // The file list is built first because C# forbids yield return inside a try that has a
            // catch.
            try { acfs = Directory.EnumerateFiles(appsDir, "appmanifest_*.acf").ToList(); }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { continue; }
            foreach (var acf in acfs)
            {
                // The text may be null when the file is oversized or unreadable; it is passed on
                // as is.
                var installed = StoreGameIdLocator.FromSteamManifest(SafeRead(acf), appsDir);
                if (installed is not null) yield return installed;
            }
        }
    }

    private static IEnumerable<StoreInstall> EpicInstalls()
    {
        var dir = Path.Combine(GetFolderPath(SpecialFolder.CommonApplicationData), "Epic", "EpicGamesLauncher", "Data", "Manifests");
        if (!Directory.Exists(dir)) yield break;
        List<string> files;
        // Materialized up front for the same yield-inside-try rule.
        try { files = Directory.EnumerateFiles(dir, "*.item").ToList(); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { yield break; }
        foreach (var file in files)
        {
            var installed = StoreGameIdLocator.FromEpicManifest(SafeRead(file));
            if (installed is not null) yield return installed;
        }
    }

    private static List<StoreInstall> GogInstalls()
    {
        var list = new List<StoreInstall>();
        if (!OperatingSystem.IsWindows()) return list;
        using var k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\GOG.com\Games");
        if (k is null) return list;
        // No local catch: a failure listing subkeys reaches StoreInstalls and drops all GOG
        // records.
        foreach (var sub in k.GetSubKeyNames())
        {
            using var g = k.OpenSubKey(sub);
            // A subkey that fails to open passes null path and dependsOn values.
            var installed = StoreGameIdLocator.FromGog(sub, g?.GetValue("path") as string, g?.GetValue("dependsOn") as string);
            if (installed is not null) list.Add(installed);
        }
        return list;
    }
}
