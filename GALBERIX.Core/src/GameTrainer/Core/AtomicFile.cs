/*
 * Writes files by staging content in a uniquely named temp file beside the destination, then
 * moving or replacing it into place, so readers see either the old file or the complete new one.
 * WriteAllText and Write overwrite, TryCreateNew publishes only when the destination is absent,
 * and ReplaceWithBackup keeps the prior content at a backup path. Temp names combine the full
 * path, the process id and a fresh GUID, so concurrent callers never share one. Every path deletes
 * its temp on the way out.
 */
namespace GameTrainer.Core;

/// <summary>Write-then-replace file writes so a crash can never leave a truncated store.</summary>
public static class AtomicFile
{
    public static void WriteAllText(string path, string content) =>
        Write(path, tmp => File.WriteAllText(tmp, content));

    /// <summary>
    /// Atomic create-if-absent: the content is fully written and flushed to a unique temp file,
    /// then exclusively published via a no-overwrite <see cref="File.Move(string,string,bool)"/>.
    /// Exactly one concurrent first writer wins the publish; no reader ever observes a
    /// truncated/locked first write. Returns false when the destination already exists
    /// (lost the race). The temp file is best-effort cleaned up on every path.
    /// </summary>
    public static bool TryCreateNew(string path, string content)
    {
        // Resolved first so the temp file is created beside the destination.
        var full = Path.GetFullPath(path);
        var tmp = WriteFlushedTemp(full, content);
        try
        {
            // A no-overwrite move fails if another writer published first.
            File.Move(tmp, full, overwrite: false);
            return true;
        }
        catch (IOException) when (File.Exists(full))
        {
            // Only an IOException with the destination now present counts as losing the race;
            // other failures propagate.
            return false;
        }
        finally
        {
            // After a successful move the temp no longer exists, so this only removes it when the
            // move failed.
            DeleteQuietly(tmp);
        }
    }

    /// <summary>
    /// Atomically publish <paramref name="content"/> at <paramref name="path"/>, preserving the
    /// existing content at <paramref name="path"/> as <paramref name="backupPath"/> (single-slot
    /// rollback via <see cref="File.Replace(string,string,string?)"/>). Unlike
    /// <see cref="Write"/>, a crash at any point leaves BOTH the prior content (at either path)
    /// and the new content recoverable — there is never a window without a complete source.
    /// </summary>
    public static void ReplaceWithBackup(string path, string content, string backupPath)
    {
        var full = Path.GetFullPath(path);
        var tmp = WriteFlushedTemp(full, content);
        try
        {
            // File.Replace needs the destination to exist already; the backup path receives its
            // previous content.
            File.Replace(tmp, full, Path.GetFullPath(backupPath));
        }
        finally
        {
            DeleteQuietly(tmp);
        }
    }

    /// <summary>Writes and flushes+closes a unique temp file, deleting it best-effort on failure.</summary>
    private static string WriteFlushedTemp(string full, string content)
    {
        var dir = Path.GetDirectoryName(full);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);

        // For example settings.json.1234.<32 hex digits>.tmp; the .tmp suffix is what MigrateFrom
        // skips.
        var tmp = $"{full}.{Environment.ProcessId}.{Guid.NewGuid():N}.tmp";
        try
        {
            // CreateNew refuses an existing file, and FileShare.None keeps other handles out while
            // writing.
            using (var stream = new FileStream(tmp, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                // Encodes as UTF-8 without a byte-order mark.
                stream.Write(new System.Text.UTF8Encoding(false).GetBytes(content));
                // Flushing to disk before the move keeps a crash from publishing a file whose
                // bytes never reached storage.
                stream.Flush(flushToDisk: true);
            }
        }
        catch
        {
            DeleteQuietly(tmp);
            throw;
        }
        return tmp;
    }

    /// <summary>
    /// Only IO and access errors are swallowed, so cleanup never hides the caller's outcome.
    /// </summary>
    private static void DeleteQuietly(string tmp)
    {
        try
        {
            if (File.Exists(tmp))
                File.Delete(tmp);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }

    /// <summary>
    /// Stage content through <paramref name="writeTemp"/> (which must create the given temp path),
    /// then atomically move it over <paramref name="path"/>. On any failure the temp file is
    /// deleted (best effort) and the exception propagates, leaving <paramref name="path"/>
    /// untouched.
    /// </summary>
    public static void Write(string path, Action<string> writeTemp)
    {
        var full = Path.GetFullPath(path);
        var dir = Path.GetDirectoryName(full);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);

        // Concurrent writers must not share one temp file (a fixed name could be deleted by the
        // first writer's cleanup while the other still holds the handle); unique per call.
        var tmp = $"{full}.{Environment.ProcessId}.{Guid.NewGuid():N}.tmp";
        try
        {
            writeTemp(tmp);
            // The overwrite replaces any existing file in a single move.
            File.Move(tmp, full, overwrite: true);
        }
        catch
        {
            try
            {
                if (File.Exists(tmp))
                    File.Delete(tmp);
            }
            catch
            {
                // Best-effort cleanup; the original exception carries the real story.
            }

            // A bare throw rethrows the original exception with its stack intact.
            throw;
        }
    }
}
