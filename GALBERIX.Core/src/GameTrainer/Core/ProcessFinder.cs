/*
 * Locates target processes and reports facts about the host and the target. Find treats a numeric
 * argument as a process id. Otherwise it strips a trailing ".exe", sorts every running process
 * into exact-name, partial-name or window-title buckets, and lets RankBest order them. It disposes
 * every Process it does not return, so callers own and must dispose the ones they receive.
 * WaitForAsync polls Find until something matches. The rest scans loaded module names for fixed
 * anti-cheat markers and uses advapi32 token calls, reporting every failure as false.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using GameTrainer.Core.Native;

namespace GameTrainer.Core;

public static class ProcessFinder
{
    public static List<Process> Find(string nameOrPid)
    {
        // Exact name first, then partial match, then window title.
        if (int.TryParse(nameOrPid, out int pid))
        {
            // GetProcessById throws ArgumentException when no process has that id, and that case
            // becomes an empty list.
            try { return new List<Process> { Process.GetProcessById(pid) }; }
            catch (ArgumentException) { return new List<Process>(); }
        }

        // For example, "Game.exe" becomes the needle "Game".
        string needle = nameOrPid.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)
            ? nameOrPid[..^4] : nameOrPid;

        var exact = new List<Process>();
        var partial = new List<Process>();
        var byTitle = new List<Process>();
        foreach (var p in Process.GetProcesses())
        {
            string procName, title;
            // Reading the name or title can throw when the process has exited or cannot be
            // queried; such processes are disposed and skipped.
            try { procName = p.ProcessName; title = p.MainWindowTitle; }
            catch { p.Dispose(); continue; }

            // Each process lands only in the first bucket whose test passes, and processes that
            // match nothing are disposed at once.
            if (procName.Equals(needle, StringComparison.OrdinalIgnoreCase)) exact.Add(p);
            else if (procName.Contains(needle, StringComparison.OrdinalIgnoreCase)) partial.Add(p);
            else if (title.Contains(needle, StringComparison.OrdinalIgnoreCase)) byTitle.Add(p);
            else p.Dispose();
        }

        bool explicitExe = nameOrPid.EndsWith(".exe", StringComparison.OrdinalIgnoreCase);
        var best = RankBest(exact, partial, byTitle, explicitExe, needle, SafeHasWindow, SafeName);
        // Process uses reference equality, so Except leaves out exactly the instances being
        // returned.
        foreach (var p in exact.Concat(partial).Concat(byTitle).Except(best))  // candidates RankBest dropped
            p.Dispose();

        return best;
    }

    /// <summary>
    /// Order match candidates. With an explicit ".exe" name only exact matches count, windowed first.
    /// Otherwise windowed partial matches named <c>needle-…Shipping</c> come first, followed by exact,
    /// other partial and title matches; without such variants exact matches win, then partial matches
    /// (windowed first), then title matches. Ties keep the enumeration order (stable sort).
    /// </summary>
    internal static List<T> RankBest<T>(List<T> exact, List<T> partial, List<T> byTitle,
        bool explicitExe, string needle, Func<T, bool> hasWindow, Func<T, string> name)
    {
        if (explicitExe)   // explicit <name>.exe: exact matches only
            return exact.OrderByDescending(hasWindow).ToList();
        // For example, with the needle "Game", a windowed partial match named
        // "Game-Win64-Shipping" counts as a sibling.
        var siblings = partial
            .Where(p => hasWindow(p) && IsShippingVariant(name(p), needle))
            .ToList();
        if (siblings.Count > 0)
            return siblings.Concat(exact.OrderByDescending(hasWindow))
                           .Concat(partial.Except(siblings).OrderByDescending(hasWindow))
                           .Concat(byTitle).ToList();
        if (exact.Count > 0)
            return exact.OrderByDescending(hasWindow).ToList();
        if (partial.Count > 0)
            return partial.OrderByDescending(hasWindow).ToList();
        // Title matches are returned in enumeration order, and the list may be empty.
        return byTitle;
    }

    public static bool IsShippingVariant(string procName, string needle)
        => procName.StartsWith(needle + "-", StringComparison.OrdinalIgnoreCase)
        && procName.Contains("Shipping", StringComparison.OrdinalIgnoreCase);

    // try/catch around a property that could in theory throw mid-teardown — a process can exit between
    // being listed and being queried for any of these, same race GetProcesses's own enumeration has.
    private static bool SafeHasWindow(Process p) { try { return p.MainWindowHandle != IntPtr.Zero; } catch { return false; } }
    /// <summary>
    /// An unreadable name becomes empty, which can never pass IsShippingVariant.
    /// </summary>
    private static string SafeName(Process p) { try { return p.ProcessName; } catch { return ""; } }

    /// <summary>
    /// Markers are matched as case-insensitive substrings of module names, so a short marker also
    /// matches any longer name that contains it.
    /// </summary>
    private static readonly string[] AntiCheatMarkers = { "EasyAntiCheat", "BEDaisy", "BEService", "vgc", "vgtray", "Fairfight", "PunkBuster", "nProtect", "xigncode", "GameGuard" };

    public static List<string> DetectAntiCheat(Process p)
    {
        // The success flag is dropped, so an unscannable process yields the same empty list as one
        // with no hits.
        TryDetectAntiCheat(p, out var hits);
        return hits;
    }

    /// <summary>
    /// Enumerate loaded modules for anti-cheat substrings. Returns <c>false</c> only when <see cref="Process.Modules"/>
    /// throws (AV/PPL host denies enumeration) — we cannot tell clean from unscannable.
    /// </summary>
    public static bool TryDetectAntiCheat(Process p, out List<string> hits)
    {
        // Modules matched before a failure stay in hits even when false is returned.
        hits = new List<string>();
        try
        {
            foreach (ProcessModule m in p.Modules)
                if (AntiCheatMarkers.Any(marker => m.ModuleName?.Contains(marker, StringComparison.OrdinalIgnoreCase) == true))
                    hits.Add(m.ModuleName);
            return true;
        }
        catch { return false; }
    }

    /// <summary>
    /// Enable SeDebugPrivilege on the current process token so the host can
    /// open high-integrity / SYSTEM targets (WerFault, UAC'd games). Returns false
    /// if the privilege isn't available (e.g. non-elevated host).
    /// </summary>
    public static bool TryEnableDebugPrivilege()
    {
        try
        {
            using var self = Process.GetCurrentProcess();
            // The current process's token is opened with adjust and query rights, and the token
            // handle is disposed by the using block below.
            if (!Advapi32.OpenProcessToken(self.Handle,
                    Advapi32.TOKEN_ADJUST_PRIVILEGES | Advapi32.TOKEN_QUERY,
                    out var token))
                return false;

            using (token)
            {
                // A null system name looks up the privilege on the local machine.
                if (!Advapi32.LookupPrivilegeValue(null, Advapi32.SE_DEBUG, out var luid)) return false;
                var tp = new Advapi32.TOKEN_PRIVILEGES
                {
                    PrivilegeCount = 1,
                    Privileges = new Advapi32.LUID_AND_ATTRIBUTES { Luid = luid, Attributes = Advapi32.SE_PRIVILEGE_ENABLED },
                };
                bool ok = Advapi32.AdjustTokenPrivileges(token, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
                // AdjustTokenPrivileges returns TRUE even when the privilege was NOT
                // enabled (ERROR_NOT_ALL_ASSIGNED = 1300 in the thread last-error) —
                // only GetLastError()==0 means the privilege is actually on.
                return ok && Marshal.GetLastWin32Error() == 0;
            }
        }
        catch { return false; }
    }

    /// <summary>True if the current host process token is elevated.</summary>
    public static bool IsElevated()
    {
        try
        {
            using var self = Process.GetCurrentProcess();
            if (!Advapi32.OpenProcessToken(self.Handle, Advapi32.TOKEN_QUERY, out var token))
                return false;
            using (token)
            {
                // TokenElevation fills a uint, and any nonzero value means the token is elevated.
                return Advapi32.GetTokenInformation(token, Advapi32.TokenElevation,
                           out uint elevation, sizeof(uint), out _)
                       && elevation != 0;
            }
        }
        catch { return false; }
    }

    public static async Task<Process> WaitForAsync(string name, CancellationToken ct, int pollMs = 1000)
    {
        while (true)
        {
            // Cancellation surfaces as OperationCanceledException, either here or from Task.Delay
            // while waiting.
            ct.ThrowIfCancellationRequested();
            var found = Find(name);
            if (found.Count > 0)
            {
                // Only the best-ranked process is kept; the others are disposed, and the caller
                // owns the one returned.
                for (int i = 1; i < found.Count; i++) found[i].Dispose();
                return found[0];
            }
            await Task.Delay(pollMs, ct);
        }
    }
}
