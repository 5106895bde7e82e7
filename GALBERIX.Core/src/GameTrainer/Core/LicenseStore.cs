/*
 * Keeps one licence key and a free-trial counter in a JSON file, verifies the key into a cached
 * result, and answers Pro and feature-access questions from that cache under one lock. The
 * constructor loads the file and reconciles three trial counts: the plain file count, a
 * DPAPI-protected token in the same file, and a per-user registry mirror. It keeps the largest, so
 * deleting or editing one source only lowers that source, never the effective count.
 * TryConsumeWatchBoxTrial, Activate and Deactivate change state and the file inside the lock, then
 * raise Changed after releasing it. Every trial count is clamped to 0..MaxFreeWatchBoxTrials and
 * encoded by one shared codec.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameTrainer.Core;

/// <summary>
/// Owns the license state: load/save, key verification, entitlement checks, DPAPI trial tokens.
/// </summary>
/// <remarks>
/// UI state comes from <see cref="Changed"/> + dispatcher marshal (done in the UI layer).
/// </remarks>
public sealed class LicenseStore
{
    /// <summary>Hard cap per Watchbox entrypoint for non-Pro users.</summary>
    public const int MaxFreeWatchBoxTrials = 2;
    /// <summary>Defensive upper bound for the license file before parsing.</summary>
    private const int MaxFileBytes = 65_536;
    /// <summary>
    /// Leading byte of the five-byte trial plaintext; a decoded blob whose first byte differs
    /// counts as 0.
    /// </summary>
    private const byte TrialTokenVersion = 1;
    /// <summary>
    /// Size ceiling for a protected trial blob, checked on decode and on the registry size query
    /// before any buffer is allocated.
    /// </summary>
    private const int MaxTrialBlobBytes = 4096;

    /// <summary>Fires after any state change (Activate/Deactivate/trial consume).</summary>
    public event Action? Changed;

    /// <summary>
    /// Guards _state and _cached together; every public read and write takes it, and Changed is
    /// raised only after it is released so handlers can call back into the store.
    /// </summary>
    private readonly object _gate = new();
    private readonly string _path;
    private readonly byte[] _publicKeySpki;
    private readonly DateTimeOffset _appBuildUtc;
    private readonly Func<bool> _integrityCheck;          // injectable for tests (default: AuthenticodeGuard)
    private readonly ITrialCounterMirror _trialMirror;    // injectable for tests (null-mirror on non-Windows)
    /// <summary>
    /// _state is the mutable persisted shape; _cached is the verification result for
    /// _state.LicenseKey and must be replaced whenever the key changes, as Activate and Deactivate
    /// do.
    /// </summary>
    private PersistedLicenseState _state;
    private LicenseVerificationResult _cached;

    /// <summary>Creates a store backed by the canonical license file. Test hooks: key/build/integrity/mirror.</summary>
    public LicenseStore(string? path = null, byte[]? publicKeySpki = null, DateTimeOffset? appBuildUtc = null,
        Func<bool>? integrityCheck = null, ITrialCounterMirror? trialMirror = null)
    {
        _path = path ?? AppPaths.License;
        // An explicit argument wins, then the test override, then the built-in value; the build
        // time below follows the same order.
        _publicKeySpki = publicKeySpki
            ?? LicenseTestKeyFactory.TryReadTestSpkiOverride()
            ?? LicenseCrypto.DefaultPublicKeySpki;
        _appBuildUtc = appBuildUtc
            ?? LicenseTestKeyFactory.TryReadTestBuildUtcOverride()
            ?? LicenseCrypto.AppBuildUtc;
        _integrityCheck = integrityCheck ?? AuthenticodeGuard.IsCurrentProcessTrusted;
        // The mirror is chosen from the raw path argument, not _path, so any explicitly supplied
        // path disables the registry mirror.
        _trialMirror = trialMirror ?? ResolveDefaultMirror(path);
        // Trial counts are settled before Evaluate runs; Evaluate also runs the integrity check,
        // so a failing check leaves the store at IntegrityError from construction.
        _state = LoadAndReconcileState(_path, _trialMirror);
        _cached = Evaluate(_state.LicenseKey);
    }

    // --------------------------- read-only UI surface ---------------------------

    /// <summary>Current verification result (cheap, from cache).</summary>
    public LicenseVerificationResult Status { get { lock (_gate) return _cached; } }

    /// <summary>True when a valid ST1 key grants active Pro features.</summary>
    public bool IsPro { get { lock (_gate) return _cached.IsProActive; } }

    /// <summary>The raw persisted ST1 key token (null when none activated). Used by the activate-then-verify path.</summary>
    public string? RawLicenseKey { get { lock (_gate) return _state.LicenseKey; } }

    /// <summary>Watchbox trials already spent (Free/Evaluation only).</summary>
    public int WatchBoxTrialsUsed { get { lock (_gate) return _state.WatchBoxTrialsUsed; } }

    /// <summary>Watchbox trials remaining. Pro reports int.MaxValue.</summary>
    public int WatchBoxTrialsRemaining
    {
        get
        {
            // Example: with a cap of 2 and one trial used this reports 1; Math.Max keeps the
            // answer at 0 or more.
            lock (_gate)
                return _cached.IsProActive ? int.MaxValue : Math.Max(0, MaxFreeWatchBoxTrials - _state.WatchBoxTrialsUsed);
        }
    }

    /// <summary>Feature entitlement: Pro + optional explicit feature list.</summary>
    public bool HasAccess(ProFeature feature)
    {
        lock (_gate)
        {
            // Any status other than Valid, including an expired perpetual key, denies every
            // feature.
            if (!_cached.IsProActive)
                return false;
            List<string>? features = _cached.Payload?.Features;
            // An absent or empty list means an active key grants everything.
            if (features is null || features.Count == 0)
                return true;
            // Compares against the enum member's name ignoring case; a list holding "*" or the
            // feature's name in any casing grants it, while a list of other names denies it.
            return features.Any(f => string.Equals(f, feature.ToString(), StringComparison.OrdinalIgnoreCase)
                || string.Equals(f, "*", StringComparison.Ordinal));
        }
    }

    // --------------------------- Watchbox trial consumption ---------------------------

    /// <summary>Consumes one Watchbox trial. Pro no-ops (true). False when exhausted.</summary>
    public bool TryConsumeWatchBoxTrial()
    {
        var changed = false;
        bool granted;
        lock (_gate)
        {
            // Pro users never touch the counter, the file or the mirror.
            if (_cached.IsProActive)
                return true;
            // §F2: reconcile against the install-lifetime mirror first — a deleted/tampered license.json can
            // only RESET the in-file count, never the installation's anti-abuse floor.
            var mirrorRead = Math.Clamp(_trialMirror.Read(), 0, MaxFreeWatchBoxTrials);
            // Example: the file reads 0 after the JSON was deleted but the mirror reads 1, so
            // effective is 1 and a granted trial writes 2.
            var effective = Math.Max(_state.WatchBoxTrialsUsed, mirrorRead);
            if (effective >= MaxFreeWatchBoxTrials)
            {
                // The file is rewritten only when its count lags the cap, so repeated refusals do
                // not save on every call; the mirror is not written on this path.
                if (_state.WatchBoxTrialsUsed != MaxFreeWatchBoxTrials)
                {
                    _state.WatchBoxTrialsUsed = MaxFreeWatchBoxTrials;
                    _state.WatchBoxTrialsToken = ProtectTrialToken(MaxFreeWatchBoxTrials);
                    SaveState(_path, _state);
                    changed = true;
                }
                granted = false;
            }
            else
            {
                // Counting up from effective rather than the file value keeps the mirror floor in
                // force.
                _state.WatchBoxTrialsUsed = effective + 1;
                _state.WatchBoxTrialsToken = ProtectTrialToken(_state.WatchBoxTrialsUsed);
                // The mirror is written before the file; both writes absorb IO failures, so the
                // in-memory count still advances if either fails.
                _trialMirror.Write(_state.WatchBoxTrialsUsed);
                SaveState(_path, _state);
                changed = true;
                granted = true;
            }
        }

        if (changed)
            Changed?.Invoke();
        return granted;
    }

    // --------------------------- activate / deactivate ---------------------------

    /// <summary>
    /// Verifies and persists a key. Malformed ST1 shape fails closed with Invalid(Malformed);
    /// wrong-but-well-formed keys never corrupt the current state.
    /// </summary>
    public LicenseVerificationResult Activate(string rawKey)
    {
        // On a TryCompact failure this returns None for blank input and Malformed otherwise,
        // without touching state or raising Changed.
        if (!LicenseCrypto.TryCompact(rawKey, out string cleanKey))
        {
            return new LicenseVerificationResult(
                string.IsNullOrWhiteSpace(rawKey) ? LicenseValidationStatus.None : LicenseValidationStatus.Malformed,
                null,
                "Expected ST1-<payload>.<signature> format.");
        }

        // Evaluate runs outside the lock so verification does not block readers; the result is
        // applied only after the cached state is re-checked inside the lock.
        LicenseVerificationResult result = Evaluate(cleanKey);

        // Never downgrade an already-Pro install to an expired-perpetual key.
        if (result.IsProActive || result.IsPerpetualExpired)
        {
            lock (_gate)
            {
                // If the install is already Pro and the new key only verifies as expired
                // perpetual, the result is returned but the key is not stored.
                if (_cached.IsProActive && !result.IsProActive)
                    return result;
                _state.LicenseKey = cleanKey;
                _cached = result;
                SaveState(_path, _state);
            }
            // Fires even when the same key is activated again, since nothing compares it with the
            // stored key before saving.
            Changed?.Invoke();
        }

        // Any other status, such as Malformed or IntegrityError from Evaluate, arrives here with
        // the stored key and cache unchanged.
        return result;
    }

    /// <summary>Clears the stored license key and returns the store to Free state.</summary>
    public void Deactivate()
    {
        var changed = false;
        lock (_gate)
        {
            // With no stored key this neither saves nor fires Changed; the trial count is never
            // reset, so a former Pro user returns to whatever trials remain.
            if (!string.IsNullOrEmpty(_state.LicenseKey))
            {
                _state.LicenseKey = null;
                _cached = new LicenseVerificationResult(LicenseValidationStatus.None, null);
                SaveState(_path, _state);
                changed = true;
            }
        }

        if (changed)
            Changed?.Invoke();
    }

    // --------------------------- verification + persistence ---------------------------

    private LicenseVerificationResult Evaluate(string? rawKey)
    {
        // The integrity check runs first on every evaluation, so its failure masks even a blank
        // key.
        if (!_integrityCheck())
            return new LicenseVerificationResult(LicenseValidationStatus.IntegrityError, null, "Binary integrity check failed.");
        if (string.IsNullOrWhiteSpace(rawKey))
            return new LicenseVerificationResult(LicenseValidationStatus.None, null);
        // Try the native verifier first; fall back to the managed verifier when it yields no result.
        return NativeLicenseBridge.TryVerifyDefault(rawKey, _publicKeySpki, _appBuildUtc)
            ?? LicenseCrypto.Verify(rawKey, _publicKeySpki, _appBuildUtc, null);
    }

    /// <summary>
    /// Each source is clamped before comparison, so an out-of-range value in any one of them cannot
    /// push the result past the cap.
    /// </summary>
    private static PersistedLicenseState LoadAndReconcileState(string path, ITrialCounterMirror mirror)
    {
        PersistedLicenseState state = LoadState(path);
        var resetUsed = Math.Clamp(state.WatchBoxTrialsUsed, 0, MaxFreeWatchBoxTrials);
        var tokenUsed = UnprotectTrialToken(state.WatchBoxTrialsToken);
        // §F2: the install-lifetime mirror is the anti-abuse floor — a deleted/tampered license.json plus a
        // cleared DPAPI token can only RESET the in-file count to 0, never the mirror's value.
        var mirrorUsed = Math.Clamp(mirror.Read(), 0, MaxFreeWatchBoxTrials);
        var effective = Math.Max(resetUsed, Math.Max(tokenUsed, mirrorUsed));
        // When every source reads 0 nothing is written, so loading a fresh install creates neither
        // a file nor a registry value.
        if (effective > 0)
        {
            // The existing token is reused when it already encodes the effective count, avoiding a
            // needless rewrite.
            var desiredToken = effective == tokenUsed ? state.WatchBoxTrialsToken : ProtectTrialToken(effective);
            // Example: file 1, token 0 from another user, mirror 2 gives effective 2; a new token
            // is made and the file saved, while the mirror already matches and is left alone.
            var restampNeeded = effective != resetUsed || !string.Equals(desiredToken, state.WatchBoxTrialsToken, StringComparison.Ordinal);
            state.WatchBoxTrialsUsed = effective;
            if (restampNeeded)
            {
                state.WatchBoxTrialsToken = desiredToken;
                SaveState(path, state);
            }
            // The mirror is only ever raised here, never lowered.
            if (effective > mirrorUsed)
                mirror.Write(effective);
        }
        return state;
    }

    // §F2 null object: non-Windows / explicit test path — in-memory only, zero side effects.
    private sealed class NullTrialMirror : ITrialCounterMirror
    {
        public static readonly NullTrialMirror Instance = new();
        public int Read() => 0;
        public void Write(int count) { }
    }

    private static ITrialCounterMirror ResolveDefaultMirror(string? explicitPath)
    {
        // Never write the per-user HKCU mirror for a test/override store (explicit path or home dir) —
        // parallel tests must not race a shared per-user key.
        if (!OperatingSystem.IsWindows() || explicitPath is not null)
            return NullTrialMirror.Instance;
        // Either home-directory override also disables the mirror, matching the rule for an
        // explicit path.
        if (!string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("SOLOTWEAK_HOME")) ||
            !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("GAMETRAINER_HOME")))
        {
            return NullTrialMirror.Instance;
        }
        return WindowsRegistryTrialMirror.Instance;
    }

    /// <summary>
    /// Shared by load and save; case-insensitive matching lets property names in any casing load.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOpts = new()
    {
        WriteIndented = true,
        PropertyNameCaseInsensitive = true
    };

    /// <summary>
    /// Every handled failure returns a fresh empty state instead of throwing, so a bad file does
    /// not stop construction; reconciliation with the token and mirror then restores the trial
    /// count.
    /// </summary>
    private static PersistedLicenseState LoadState(string path)
    {
        try
        {
            var info = new FileInfo(path);
            if (!info.Exists)
                return new PersistedLicenseState();
            // An oversized file is ignored without a backup, and the next save overwrites it.
            if (info.Length > MaxFileBytes)
                return new PersistedLicenseState();
            string json = File.ReadAllText(path);
            var parsed = JsonSerializer.Deserialize<PersistedLicenseState>(json, JsonOpts);
            // A JSON literal null deserialises to null; the file is copied to .bak before being
            // treated as empty, so the next save does not destroy its contents.
            if (parsed is null)
            {
                try { File.Copy(path, path + ".bak", overwrite: true); } catch { }
                return new PersistedLicenseState();
            }
            // An edited file claiming a negative or very large count loads as 0 or the cap.
            parsed.WatchBoxTrialsUsed = Math.Clamp(parsed.WatchBoxTrialsUsed, 0, MaxFreeWatchBoxTrials);
            return parsed;
        }
        catch (Exception ex) when (ex is JsonException or FormatException)
        {
            // Unparsable content gets the same .bak copy, and a failure to copy is ignored.
            try
            {
                if (File.Exists(path))
                    File.Copy(path, path + ".bak", overwrite: true);
            }
            catch { }
            return new PersistedLicenseState();
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // IO and access errors return an empty state without attempting a backup.
            return new PersistedLicenseState();
        }
    }

    private static void SaveState(string path, PersistedLicenseState state)
    {
        // Only IO and access errors are absorbed; any other exception propagates to the caller,
        // which for this class's callers means from inside the lock.
        try
        {
            string json = JsonSerializer.Serialize(state, JsonOpts);
            AtomicFile.WriteAllText(path, json);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Persistence is best-effort; the in-memory state stays authoritative for this session.
        }
    }

    // --------------------------- DPAPI trial token (v1) ---------------------------

    /// <summary>
    /// Per-user DPAPI blob over an explicit versioned plaintext. A token from another
    /// install fails to unprotect and reads as 0 — accepted limitation.
    /// </summary>
    internal static string? ProtectTrialToken(int count)
    {
        // Null off Windows or on protection failure; the file then carries no token, and the plain
        // count is its only trial record.
        byte[]? blob = ProtectTrialBlob(count);
        return blob is null ? null : Convert.ToBase64String(blob);
    }

    internal static int UnprotectTrialToken(string? token)
    {
        // Blank or oversized text counts as 0, as does invalid Base64 below; a 0 only lowers this
        // one source, so the other sources still set the floor.
        if (string.IsNullOrWhiteSpace(token) || token.Length > 8192)
            return 0;
        try { return UnprotectTrialBlob(Convert.FromBase64String(token)); }
        catch (FormatException) { return 0; }
    }

    /// <summary>
    /// Protects a trial count as the install-lifetime mirror blob (v1 DPAPI CurrentUser over the same explicit
    /// versioned plaintext as the license token). Null off-Windows or on DPAPI failure.
    /// </summary>
    internal static byte[]? ProtectTrialBlob(int count)
    {
        if (!OperatingSystem.IsWindows())
            return null;
        // Clamped before encoding so a blob never claims more than the cap.
        var clamped = Math.Clamp(count, 0, MaxFreeWatchBoxTrials);
        // Plaintext is a version byte followed by a little-endian Int32; count 2 becomes 01 02 00
        // 00 00.
        byte[] plain = new byte[1 + sizeof(int)];
        plain[0] = TrialTokenVersion;
        System.Buffers.Binary.BinaryPrimitives.WriteInt32LittleEndian(plain.AsSpan(1, sizeof(int)), clamped);
        // Any exception becomes null, and the plaintext buffer is zeroed on every path.
        try { return InstallIdentity.Dpapi.Protect(plain, TrialEntropy); }
        catch { return null; }
        finally { Array.Clear(plain); }
    }

    /// <summary>Inverse of <see cref="ProtectTrialBlob"/>; unknown version/length/blob → 0 (reset-only impact).</summary>
    internal static int UnprotectTrialBlob(byte[]? blob)
    {
        if (!OperatingSystem.IsWindows() || blob is null || blob.Length == 0 || blob.Length > MaxTrialBlobBytes)
            return 0;
        byte[]? plain = null;
        try
        {
            plain = InstallIdentity.Dpapi.Unprotect(blob, TrialEntropy);
            // Wrong length or version is rejected before reading, so a blob of another layout
            // decodes as 0.
            if (plain is null || plain.Length != 1 + sizeof(int) || plain[0] != TrialTokenVersion)
                return 0;
            var used = System.Buffers.Binary.BinaryPrimitives.ReadInt32LittleEndian(plain.AsSpan(1, sizeof(int)));
            // Clamped again so a decoded out-of-range count cannot raise the effective count above
            // the cap.
            return Math.Clamp(used, 0, MaxFreeWatchBoxTrials);
        }
        catch { return 0; }
        finally
        {
            if (plain is not null) Array.Clear(plain);
        }
    }

    // --------------------------- persisted JSON shape ---------------------------

    /// <summary>Persisted JSON shape.</summary>
    private sealed class PersistedLicenseState
    {
        public string? LicenseKey { get; set; }
        /// <summary>
        /// Plain copy of the count; load takes the maximum of this, the token and the mirror, so
        /// lowering it alone has no effect.
        /// </summary>
        public int WatchBoxTrialsUsed { get; set; }
        // Thin DPAPI CurrentUser blob over {v:1, used}. Null on non-Windows (file is the truth).
        public string? WatchBoxTrialsToken { get; set; }
    }

    // §F2 install-lifetime trial mirror (Windows-only, never the machine-shared HKLM, best-effort every op):
    //   HKCU\Software\SoloTweak WbT (REG_BINARY) = DPAPI-CurrentUser v1 blob over {v=1, used:int32} with its
    //   own entropy (shared codec: ProtectTrialBlob/UnprotectTrialBlob). Test isolation: the constructor
    //   takes explicit keys; only ONE production instance + test-delete cleanup exist.
    internal sealed class WindowsRegistryTrialMirror : ITrialCounterMirror
    {
        /// <summary>
        /// The only production instance, used only when ResolveDefaultMirror selects the registry.
        /// </summary>
        public static readonly WindowsRegistryTrialMirror Instance = new("Software\\SoloTweak", "WbT");

        private static readonly nint HkeyCurrentUser = unchecked((nint)(int)0x80000001);
        /// <summary>
        /// Limits RegGetValueW to binary values, so a value of another type makes the call fail and
        /// Read return 0.
        /// </summary>
        private const uint RrfRtRegBinary = 0x00000008;
        /// <summary>
        /// Only set-value access is requested when the key is created or opened for writing.
        /// </summary>
        private const uint KeySetValue = 0x0002;
        private const uint RegBinary = 3;

        private readonly string _subKey;
        private readonly string _valueName;

        internal WindowsRegistryTrialMirror(string subKey, string valueName)
        {
            _subKey = subKey;
            _valueName = valueName;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        private static extern int RegGetValueW(nint hkey, string subKey, string value, uint flags, out uint type, byte[]? data, ref uint cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        private static extern int RegCreateKeyExW(nint hkey, string subKey, uint reserved, string? lpClass, uint options, uint samDesired, nint securityAttr, out nint phkResult, out uint disposition);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        private static extern int RegSetValueExW(nint hkey, string valueName, uint reserved, uint type, byte[] data, uint cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        private static extern int RegDeleteKeyW(nint hkey, string subKey);

        [DllImport("advapi32.dll", ExactSpelling = true)]
        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        private static extern int RegCloseKey(nint hkey);

        /// <summary>
        /// Uses the two-call pattern: the first call reports the size and the second fills the
        /// buffer, with size updated to the bytes actually returned.
        /// </summary>
        public int Read()
        {
            if (!OperatingSystem.IsWindows())
                return 0;
            try
            {
                uint size = 0;
                // Size query (null buffer). Absent key/value → 0. A blob beyond 4 KB is bogus → 0.
                if (RegGetValueW(HkeyCurrentUser, _subKey, _valueName, RrfRtRegBinary, out uint type, null, ref size) != 0
                    || size == 0 || size > MaxTrialBlobBytes)
                    return 0;
                var data = new byte[size];
                if (RegGetValueW(HkeyCurrentUser, _subKey, _valueName, RrfRtRegBinary, out type, data, ref size) != 0 || size == 0)
                    return 0;
                // Trims the buffer when the second call returned fewer bytes than the first
                // reported.
                if ((uint)data.Length > size)
                    Array.Resize(ref data, (int)size);
                // Shares the file token's codec, so a blob with a wrong version or length, or one
                // another user protected, reads as 0.
                return UnprotectTrialBlob(data);
            }
            catch { return 0; } // best-effort; any failure == no memory of past trials == no harm
        }

        /// <summary>
        /// Overwrites the value unconditionally; the mirror stays monotonic only because both
        /// callers write a count at least as high as the one they read.
        /// </summary>
        public void Write(int count)
        {
            if (!OperatingSystem.IsWindows())
                return;
            var blob = ProtectTrialBlob(count);
            // Nothing is written off Windows or when protection fails, and any earlier value stays
            // in place.
            if (blob is null || blob.Length == 0)
                return;
            nint hkey = 0;
            try
            {
                // RegCreateKeyExW opens the key or creates it; the value is set only when that
                // succeeds, and the set call's result is not checked.
                if (RegCreateKeyExW(HkeyCurrentUser, _subKey, 0, null, 0, KeySetValue, 0, out hkey, out _) == 0 && hkey != 0)
                    RegSetValueExW(hkey, _valueName, 0, RegBinary, blob, (uint)blob.Length);
            }
            catch { } // best-effort — failure degrades to in-file-only behavior
            finally
            {
                // The handle is closed in finally even if setting the value throws.
                if (hkey != 0)
                    RegCloseKey(hkey);
            }
        }

        /// <summary>Test-only cleanup of the per-run unique HKCU subkey. Never touches the production key.</summary>
        internal void DeleteKeyForTests()
        {
            if (!OperatingSystem.IsWindows())
                return;
            // The return code is ignored, so a failed cleanup passes silently.
            try { RegDeleteKeyW(HkeyCurrentUser, _subKey); }
            catch { }
        }
    }

    /// <summary>
    /// Passed to both Protect and Unprotect; changing it makes every existing token and mirror blob
    /// decode as 0.
    /// </summary>
    private static readonly byte[] TrialEntropy = "SoloTweak.WatchBoxTrial.v1"u8.ToArray();
}
