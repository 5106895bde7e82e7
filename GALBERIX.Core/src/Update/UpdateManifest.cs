using System;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace GALBERIX.Core.Update
{
    // The release manifest the app checks for and fetches.
    //
    // One small JSON file, published every time a release is made:
    // https://cdn.vendor.example/windows/latest.json
    // It says which version is current, where to download it, its SHA-256 (so
    // a corrupted or tampered download is refused) and what changed.
    public sealed class UpdateManifest
    {
        public const string DefaultUrl = "https://cdn.vendor.example/windows/latest.json";

        // The app only downloads from the company's own CDN.
        public const string AllowedPrefix = "https://cdn.vendor.example/windows/";

        [JsonProperty("version")] public string Version;
        [JsonProperty("url")] public string Url;
        [JsonProperty("sha256")] public string Sha256;
        [JsonProperty("size")] public long Size;
        [JsonProperty("date")] public string Date;
        [JsonProperty("notes")] public string Notes;       // English
        [JsonProperty("notesHi")] public string NotesHi;   // Devanagari

        // The manifest, or null if the bytes are not one we will act on. A
        // broken manifest must mean "no update", never a bad one.
        public static UpdateManifest Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                UpdateManifest m = JsonConvert.DeserializeObject<UpdateManifest>(json);
                if (m == null) return null;
                if (ParseVersion(m.Version) == null) return null;
                if (string.IsNullOrEmpty(m.Url)) return null;
                if (!IsHex64(m.Sha256)) return null;
                return m;
            }
            catch (JsonException) { return null; }
        }

        // Major.Minor.Patch, an optional leading 'v', and an optional fourth
        // build number. Anything else is not a version we can compare.
        public static Version ParseVersion(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            string t = s.Trim().TrimStart('v', 'V');
            if (!System.Version.TryParse(t, out Version v)) return null;
            return new Version(v.Major, v.Minor, Math.Max(0, v.Build), Math.Max(0, v.Revision));
        }

        // True only when this manifest is a strictly newer build, its URL is
        // on the company's own CDN and it names an .exe.
        public bool IsUpdateFor(Version running, string allowedPrefix = AllowedPrefix)
        {
            Version v = ParseVersion(Version);
            if (v == null || running == null) return false;
            Version r = new Version(running.Major, running.Minor, Math.Max(0, running.Build), Math.Max(0, running.Revision));
            return v > r && Url.StartsWith(allowedPrefix, StringComparison.Ordinal) && Url.EndsWith(".exe", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsHex64(string s)
        {
            if (s == null || s.Length != 64) return false;
            foreach (char c in s) if (!Uri.IsHexDigit(c)) return false;
            return true;
        }

        // Lower-case hex of a file's SHA-256, streamed so a large file is not
        // read into memory.
        public static string FileSha256(string path)
        {
            using (SHA256 sha = SHA256.Create())
            using (FileStream stream = File.OpenRead(path))
                return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
        }

        // True when the file at path is exactly the file this manifest names:
        // same size (when given), same hash. One mismatch fails it, so a file
        // can never be installed unless its bytes are the company's bytes.
        public bool Matches(string path)
        {
            try
            {
                FileInfo f = new FileInfo(path);
                if (!f.Exists) return false;
                if (Size > 0 && f.Length != Size) return false;
                return string.Equals(FileSha256(path), Sha256, StringComparison.OrdinalIgnoreCase);
            }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }
    }
}
