/*
 * Keeps manually added executables as an indented JSON list, at AppPaths.CustomGames unless
 * another path is given. Add and Remove each load the whole list, change it in memory and save it
 * back, so every call rereads the file. ToDiscovered turns entries whose executable still exists
 * into Local discovery entries with no AppId. A missing, oversized or unreadable file reads as an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameTrainer.Core
{
    /// Local record of games added manually outside Steam. Adds as
    /// Discovery-shaped entries without an AppId.
    public static class CustomGamesStore
    {
        public sealed record CustomGame(string Name, string ExePath, string? Arguments = null, string? WorkingDir = null);

        /// <summary>
        /// Property names match in any casing on read.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOpts = new()
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
        };

        public static List<CustomGame> Load(string? path = null)
        {
            path ??= AppPaths.CustomGames;
            var file = new FileInfo(path);
            if (!file.Exists) return new List<CustomGame>();
            // Files over 10 MiB are treated as absent: they are neither read nor backed up.
            const int MaxBytes = 10 * 1024 * 1024;
            if (file.Length > MaxBytes) return new List<CustomGame>();
            try
            {
                string text = File.ReadAllText(path);
                var items = JsonSerializer.Deserialize<List<CustomGame>>(text, JsonOpts);
                // Null JSON or null array elements produce no entries, so callers never get a null
                // list or a null element.
                return items == null ? new List<CustomGame>() : items.Where(g => g != null).Cast<CustomGame>().ToList();
            }
            catch (Exception ex) when (ex is IOException || ex is System.UnauthorizedAccessException || ex is JsonException)
            {
                // On a read or parse failure, the file is copied to path.bak, overwriting any
                // earlier backup. A failed copy is ignored and an empty list is returned.
                try { File.Copy(path, path + ".bak", true); } catch { }
                return new List<CustomGame>();
            }
        }

        public static CustomGame Add(string exePath, string? displayName = null, string? arguments = null, string? workingDir = null, string? path = null)
        {
            if (string.IsNullOrWhiteSpace(exePath))
                throw new ArgumentException(Loc.Pick("Chemin d'exécutable vide.", "Executable path is empty."), nameof(exePath));
            // Whitespace and then surrounding double quotes are removed before the path is made
            // absolute; the extension and existence checks run on that full path.
            string full = Path.GetFullPath(exePath.Trim().Trim('\"'));
            if (!string.Equals(Path.GetExtension(full), ".exe", StringComparison.OrdinalIgnoreCase))
                throw new FormatException(Loc.Pick("Sélectionne un fichier exécutable (.exe).", "Select an executable file (.exe)."));
            if (!File.Exists(full))
                throw new FileNotFoundException(Loc.Pick("Exécutable introuvable.", "Executable not found."), full);
            string name = string.IsNullOrWhiteSpace(displayName)
                ? GameNaming.Prettify(Path.GetFileNameWithoutExtension(full))
                : displayName.Trim();
            path ??= AppPaths.CustomGames;
            var list = Load(path);
            // Blank arguments and a blank working directory are stored as null; the working
            // directory is made absolute but not checked for existence.
            var entry = new CustomGame(name, full, string.IsNullOrWhiteSpace(arguments) ? null : arguments.Trim(),
                string.IsNullOrWhiteSpace(workingDir) ? null : Path.GetFullPath(workingDir));
            
            // An entry with the same full path, compared case-insensitively, is replaced in place,
            // so re-adding an exe updates it without duplicating or moving it.
            int idx = list.FindIndex(g => string.Equals(g.ExePath, full, StringComparison.OrdinalIgnoreCase));
            if (idx >= 0)
                list[idx] = entry;
            else
                list.Add(entry);
                
            Save(list, path);
            return entry;
        }

        public static bool Remove(string exePath, string? path = null)
        {
            path ??= AppPaths.CustomGames;
            var list = Load(path);
            // The argument is compared as given, with no trimming or GetFullPath, so callers pass
            // the ExePath that Add stored; the file is rewritten only if something matched.
            int removed = list.RemoveAll(g => string.Equals(g.ExePath, exePath, StringComparison.OrdinalIgnoreCase));
            if (removed > 0) Save(list, path);
            return removed > 0;
        }

        public static IReadOnlyList<GameDiscovery.DiscoveredGame> ToDiscovered(string? path = null)
        {
            // Entries with a blank field or a vanished executable are skipped here but stay in the
            // saved file.
            return Load(path)
                .Where(g => !string.IsNullOrWhiteSpace(g.ExePath) && !string.IsNullOrWhiteSpace(g.Name) && File.Exists(g.ExePath))
                .Select(g => new GameDiscovery.DiscoveredGame(
                    Name: g.Name,
                    ExePath: g.ExePath,
                    Source: "Local",
                    AppId: null,
                    DefaultArgs: g.Arguments,
                    WorkingDir: g.WorkingDir
                ))
                .ToList();
        }

        private static void Save(List<CustomGame> list, string path)
        {
            AtomicFile.WriteAllText(path, JsonSerializer.Serialize(list, JsonOpts));
        }
    }
}
