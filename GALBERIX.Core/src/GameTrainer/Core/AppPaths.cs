/*
 * Resolves the per-user folder that holds all mutable settings, and copies a fixed set of settings
 * files once from an older config folder into it. Home takes the first non-blank of two
 * environment overrides and makes it absolute. It falls back to a folder under local application
 * data when neither is set or the value can't be made into a full path. Every derived file path
 * hangs off Home, so each read follows the current environment. MigrateFrom records each source
 * folder it sweeps in a log inside the target, and that log keeps later calls from copying again.
 */
namespace GameTrainer.Core;

/// <summary>Sole source of truth for per-user, LOCAL-ONLY app state (netcode §2).</summary>
public static class AppPaths
{
    public const string BrandName = "JalriTia";
    public const string ProfileExtension = ".jalritia";
    /// <summary>Optional power-user override of the per-user home.</summary>
    public const string HomeVariable = "GAMETRAINER_HOME";
    /// <summary>Branded override alias of the same home.</summary>
    public const string BrandHomeVariable = "JALRITIA_HOME";
    private const string MigrationLog = "migrations.txt";

    /// <summary>
    /// Per-user home, NOT the install tree: the app ships inside installer-managed
    /// <c>Program Files</c>, whose content is mirrored/compared (symlinks, AppLocker) and can be
    /// wiped, which would destructively diverge the real config from its duplicate (RUB-0400).
    /// Mutable state lives here; the packaged install root is never written to. The brand override
    /// (<see cref="BrandHomeVariable"/>) is consulted first, then the legacy
    /// <see cref="HomeVariable"/>; see <see cref="MigrateFrom"/>.
    /// </summary>
    public static string Home
    {
        get
        {
            // Nothing is cached: each read of Home re-reads the environment, and the fallback is
            // built first so the catch below can return it.
            var fallback = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                BrandName);
            // The brand variable wins when both are set; a value of only spaces or quotes counts
            // as unset, so the other one is tried.
            var candidate = FirstNonBlank(
                Environment.GetEnvironmentVariable(BrandHomeVariable),
                Environment.GetEnvironmentVariable(HomeVariable));
            if (string.IsNullOrWhiteSpace(candidate))
                return fallback;
            // Never let a hostile/garbage store env value (traversal, newlines, NUL) become the
            // LOCAL-ONLY trust anchor. A malformed override degrades to the safe default rather
            // than crashing startup.
            try { return Path.GetFullPath(candidate); }
            catch (Exception ex) when (ex is ArgumentException or NotSupportedException or
                                       PathTooLongException or System.Security.SecurityException)
            {
                // Only these four exception kinds fall back to the default; any other exception
                // from GetFullPath reaches the caller.
                return fallback;
            }
        }
    }

    /// <summary>True when a power user pinned <see cref="Home"/> via a home override; the
    /// legacy-machine migration is then skipped unconditionally (RUB-0400).</summary>
    public static bool IsCustomHomeOverride =>
        FirstNonBlank(
            Environment.GetEnvironmentVariable(BrandHomeVariable),
            Environment.GetEnvironmentVariable(HomeVariable)) is not null;

    /// <summary>
    /// Built from a literal folder name, independent of BrandName and of both overrides.
    /// </summary>
    public static string LegacyGameTrainerHome =>
        Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "GameTrainer");

    /// <summary>
    /// Each of these recomputes Home on access; the trainers folder and the first three JSON names
    /// must match IsLibraryItem for migration to copy them.
    /// </summary>
    public static string Trainers => Path.Combine(Home, "trainers");
    public static string Hotkeys => Path.Combine(Home, "hotkeys.json");
    public static string UiState => Path.Combine(Home, "ui-state.json");
    public static string CustomGames => Path.Combine(Home, "custom-games.json");
    public static string License => Path.Combine(Home, "license.json");
    public static string Identity => Path.Combine(Home, "identity.json");

    private static string? FirstNonBlank(params string?[] candidates)
    {
        foreach (var raw in candidates)
        {
            // Whitespace is trimmed first, then quotes at either end, so "C:\Data" becomes C:\Data
            // and a value of "  " is skipped as blank.
            var trimmed = raw?.Trim().Trim('"');
            if (!string.IsNullOrWhiteSpace(trimmed))
                return trimmed;
        }
        // Null is what both Home and IsCustomHomeOverride read as no override.
        return null;
    }

    /// <summary>
    /// One-time, idempotent adoption of a legacy <c>Configs</c> directory (RUB-0400): copies any
    /// file that does not already exist into <paramref name="home"/>, preserving relative paths.
    /// Returns the number of files copied. A migrations.txt log beside the new home prevents
    /// re-copying sources (and any files they later gained), so deletions performed in the new
    /// home are respected and a home pinned to the legacy dir copies nothing.
    /// </summary>
    public static int MigrateFrom(string legacyConfigsDir, string? home = null)
    {
        // A blank source means nothing to migrate, and the method returns before Home is even
        // resolved.
        if (string.IsNullOrWhiteSpace(legacyConfigsDir))
            return 0;
        home ??= Home;

        try
        {
            var legacy = NormalizeDirPath(legacyConfigsDir);
            // Both sides are normalized alike so the equality check and the log lookup compare
            // like with like: C:\Old\ and C:\Old both become C:\Old.
            var target = NormalizeDirPath(home);
            if (!Directory.Exists(legacy)) return 0;
            // A target equal to the source would copy files onto themselves; this returns 0
            // without writing the log.
            if (string.Equals(legacy, target, StringComparison.OrdinalIgnoreCase)) return 0;

            var log = Path.Combine(target, MigrationLog);
            // Log lines are normalized before lookup, so hand-edited lines with spaces or trailing
            // separators still match; a listed source returns 0 even if it gained files since.
            if (File.Exists(log) &&
                File.ReadAllLines(log).Select(NormalizeLogLine).ToHashSet(StringComparer.OrdinalIgnoreCase)
                    .Contains(legacy))
                return 0;

            var copied = 0;
            // IgnoreInaccessible keeps one unreadable subfolder from aborting the whole
            // enumeration.
            var enumOpts = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
            foreach (var src in Directory.EnumerateFiles(legacy, "*", enumOpts))
            {
                var relative = Path.GetRelativePath(legacy, src);
                // Files ending in .tmp, such as AtomicFile's staging files, are never copied.
                if (src.EndsWith(".tmp", StringComparison.OrdinalIgnoreCase)) continue;
                // Only the trainers tree and three named JSON files qualify; license.json and
                // identity.json are never copied.
                if (!IsLibraryItem(relative)) continue;
                var dest = Path.Combine(target, relative);
                if (File.Exists(dest)) continue; // never overwrite user data
                try
                {
                    // Creates nested folders such as trainers\sub first; if the destination
                    // appears meanwhile, File.Copy throws and the catch turns that into a skip.
                    Directory.CreateDirectory(Path.GetDirectoryName(dest)!);
                    File.Copy(src, dest);
                    copied++;
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    // skip unreadable items; keep the sweep best-effort
                }
            }

            // Created here too so the log can be written even when nothing was copied.
            Directory.CreateDirectory(target);
            // The source is logged after every sweep, even one with skipped items, so those items
            // aren't retried on later calls.
            File.AppendAllLines(log, new[] { legacy });
            return copied;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or
                                   ArgumentException or NotSupportedException)
        {
            // A failure here returns 0 while keeping files already copied; the source stays
            // unlogged, so a later call sweeps again and skips the existing files.
            return 0;
        }
    }

    private static string NormalizeDirPath(string path)
    {
        var full = Path.GetFullPath(path);
        var root = Path.GetPathRoot(full);
        // Trailing separators are dropped except on a root, so C:\ stays C:\ rather than becoming
        // C:, which means the drive's current directory.
        return !string.Equals(full, root, StringComparison.OrdinalIgnoreCase)
            ? full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
            : full;
    }

    /// <summary>
    /// Normalize a migrations.txt line via the same canonical form written at the log site. A log
    /// line is user-editable (it lives inside the per-user home, which isn't a trust boundary);
    /// an unnormalizable one must never throw out of <see cref="MigrateFrom"/>.
    /// </summary>
    private static string NormalizeLogLine(string line)
    {
        var trimmed = line.Trim();
        // A blank line maps to empty, which never equals a normalized source.
        if (trimmed.Length == 0) return string.Empty;
        try
        {
            return NormalizeDirPath(trimmed);
        }
        catch (Exception ex) when (ex is ArgumentException or NotSupportedException or
                                   PathTooLongException)
        {
            // An unnormalizable line keeps its trimmed raw form, which matches only if it already
            // equals the normalized source.
            return trimmed.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }
    }

    private static bool IsLibraryItem(string relative)
    {
        // Relative paths use the platform separator, as GetRelativePath yields them:
        // trainers\a.json qualifies, a file named trainers.json does not.
        return relative.StartsWith("trainers" + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
            || relative.Equals("hotkeys.json", StringComparison.OrdinalIgnoreCase)
            || relative.Equals("ui-state.json", StringComparison.OrdinalIgnoreCase)
            || relative.Equals("custom-games.json", StringComparison.OrdinalIgnoreCase);
    }
}
