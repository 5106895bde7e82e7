/*
 * Defines the persisted profile model and its JSON load and save paths. FromJson, which Load uses,
 * and FromJsonStrict both cap input at 10 MiB and deserialize with camelCase names and string
 * enums. Both then run Normalize, which rejects a missing identity, too many tweaks, unknown value
 * types and out-of-range chains, and drops malformed provenance and launch data. Only FromJson
 * then moves legacy profile-level Source/CommunityId onto the tweaks. FromJsonStrict also rejects
 * unknown and duplicate properties and reports every parse failure as a FormatException.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameTrainer.Core;

/// <summary>A game profile: the target process, its known tweaks, and preferences.
/// Profiles round-trip through JSON (<c>ToJson</c>/<c>FromJson</c>).</summary>
public sealed class GameConfig
{
    /// <summary>Provenance token for community-catalog profiles.</summary>
    public const string SourceCommunity = "community";

    /// <summary>Upper bound a persisted launch count is clamped to.</summary>
    public const int MaxPlausibleLaunches = 1000;

    /// <summary>Longest persisted launch session Key; keys are ASCII letters/digits only.</summary>
    public const int MaxLaunchKeyLength = 64;

    /// <summary>
    /// Normalize requires Game and ProcessName to be non-blank and at most 256 characters, and
    /// otherwise fails the whole load.
    /// </summary>
    public required string Game { get; init; }                 // display id
    /// <summary>Optional display-only name. It never identifies or selects a game.</summary>
    public string? DisplayName { get; set; }
    /// <summary>User-facing name; falls back to <see cref="Game"/>.</summary>
    public string Title => string.IsNullOrEmpty(DisplayName) ? Game : DisplayName!;
    public required string ProcessName { get; init; }          // as observed (without .exe)
    /// <summary>Optional exact target identity.</summary>
    public GameTarget? Target { get; set; }
    /// <summary>Identity drift against the live process. Empty means exact/no target data.</summary>
    public List<string> CheckTarget(System.Diagnostics.Process p)
        => Target?.CompareToLive(p) ?? new();

    /// <summary>Serialize this config to a JSON string.</summary>
    public static string ToJson(GameConfig config, bool pretty = true) =>
        JsonSerializer.Serialize(config, Options(pretty));

    /// <summary>
    /// Compact catalog form: it uses the same naming and enum options, but omits every null
    /// property, not only those marked WhenWritingNull.
    /// </summary>
    public static string ToCatalogJson(GameConfig config)
    {
        // Options builds a new instance on each call, so changing it here affects no other
        // serializer call.
        var o = Options(false); o.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        return JsonSerializer.Serialize(config, o);
    }

    /// <summary>Parse a config from JSON.</summary>
    public static GameConfig FromJson(string json)
    {
        // This counts UTF-16 characters, not bytes. Load checks the file's byte length before
        // reading it.
        if (json.Length > 10 * 1024 * 1024)
            throw new FormatException(Loc.Pick($"Le fichier de profil dépasse la limite de {10 * 1024 * 1024 / 1048576} Mo.", $"Profile file exceeds the {10 * 1024 * 1024 / 1048576} MiB limit."));
        // A literal JSON null deserializes to null and becomes a FormatException. A JsonException
        // from malformed text is not wrapped on this path.
        var c = JsonSerializer.Deserialize<GameConfig>(json, Options(true))
                ?? throw new FormatException(Loc.Pick("Fichier de profil vide ou invalide.", "Empty or invalid profile file."));
        // Normalize runs first, so malformed Source/CommunityId values are discarded and null
        // tweaks removed before MoveLegacyProvenance copies anything onto the tweaks.
        c.Normalize();
        c.MoveLegacyProvenance();
        return c;
    }

    /// <summary>Strict import form for untrusted community profile text.</summary>
    public static GameConfig FromJsonStrict(string json)
    {
        if (json.Length > 10 * 1024 * 1024)
            throw new FormatException(Loc.Pick($"Le fichier de profil dépasse la limite de {10 * 1024 * 1024 / 1048576} Mo.", $"Profile file exceeds the {10 * 1024 * 1024 / 1048576} MiB limit."));
        // Any JSON property without a matching member throws, and so does a property repeated
        // within one object.
        var opts = Options(false); opts.UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow;
        opts.AllowDuplicateProperties = false;
        GameConfig c;
        try
        {
            // JsonException and ArgumentException are rewrapped so callers of the strict path only
            // need to catch FormatException.
            c = JsonSerializer.Deserialize<GameConfig>(json, opts)
                ?? throw new FormatException(Loc.Pick("Fichier de profil vide ou invalide.", "Empty or invalid profile file."));
        }
        catch (JsonException ex) { throw new FormatException(ex.Message, ex); }
        catch (ArgumentException ex) { throw new FormatException(ex.Message, ex); }
        // Profile-level Source/CommunityId are validated here but left on the profile, not moved
        // onto the tweaks.
        c.Normalize();
        return c;
    }

    // ── Shared trust normalization ─────────────────
    // Every accepted load path funnels through this so oversized profiles
    // and unknown ValType values never reach the engine.
    private void Normalize()
    {
        // These checks come before any repair, so a profile without identity is rejected outright.
        if (string.IsNullOrWhiteSpace(Game) || Game.Length > 256
            || string.IsNullOrWhiteSpace(ProcessName) || ProcessName.Length > 256)
            throw new FormatException(Loc.Pick("Ce profil n'a pas de jeu valide (Game/ProcessName).", "Profile has no valid Game/ProcessName."));
        // DisplayName is display-only, so it is truncated to 256 characters instead of being
        // rejected.
        if (DisplayName?.Length > 256)
            DisplayName = DisplayName[..(256)];
        // A JSON null for cheats leaves the list null. Null entries are removed before the count
        // check, so they do not count toward the 4096 limit.
        Cheats ??= new List<CheatSpec>();
        Cheats.RemoveAll(static c => c is null);
        if (Cheats.Count > 4096)
            throw new FormatException(Loc.Pick($"Ce profil contient {Cheats.Count} réglages (max {(4096)}).", $"Profile lists {Cheats.Count} tweaks (max {(4096)})."));
        // Each tweak's Normalize may throw, which rejects the whole profile.
        foreach (var c in Cheats) c.Normalize();
        NormalizeLocal();
    }

    /// <summary>Save this config to a JSON file.</summary>
    public void Save(string path, bool pretty = true) => AtomicFile.WriteAllText(path, ToJson(this, pretty));

    /// <summary>Load a config from a JSON file.</summary>
    public static GameConfig Load(string path)
    {
        // Checking the byte length first avoids reading an oversized file into memory.
        // FileInfo.Length throws if the file does not exist.
        if (new FileInfo(path).Length > 10 * 1024 * 1024)
            throw new FormatException(Loc.Pick($"Le fichier de profil dépasse la limite de {10 * 1024 * 1024 / 1048576} Mo.", $"Profile file exceeds the {10 * 1024 * 1024 / 1048576} MiB limit."));
        return FromJson(File.ReadAllText(path));
    }

    private static JsonSerializerOptions Options(bool pretty) => new()
    {
        WriteIndented = pretty,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Converters = { new JsonStringEnumConverter() },
    };
    /// <summary>Legacy profile-wide provenance; moved onto the tweaks on load.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Source { get; set; }
    /// <summary>
    /// Legacy profile-wide community id, handled together with Source.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? CommunityId { get; set; }
    /// <summary>
    /// Persisted, display-only community launch count, clamped to
    /// <see cref="MaxPlausibleLaunches"/>.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? PlausibleLaunches { get; set; }
    /// <summary>
    /// Persisted launch-session key (ASCII letters/digits, at most
    /// <see cref="MaxLaunchKeyLength"/> characters); display-only state.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? LastLaunchKey { get; set; }

    /// <summary>
    /// Not serialized. It tolerates a null Cheats list and null entries, so it also works on a
    /// profile that has not been normalized.
    /// </summary>
    [JsonIgnore]
    public bool HasLocalProvenance =>
        Source is not null || CommunityId is not null || PlausibleLaunches is not null ||
        LastLaunchKey is not null ||
        (Cheats ?? []).Any(c => c is not null && (c.Source is not null || c.CommunityId is not null));

    /// <summary>
    /// Example: with Source null and CommunityId "x", every tweak without its own Source gets
    /// Source "community" and CommunityId "x". Clearing both profile fields afterwards makes a
    /// second call a no-op.
    /// </summary>
    internal void MoveLegacyProvenance()
    {
        if (Source is null && CommunityId is null) return;
        string source = Source ?? SourceCommunity;
        string? id = CommunityId;
        // Items that already carry their own provenance keep it.
        foreach (var c in Cheats.Where(c => c is not null && c.Source is null)) { c!.Source = source; c.CommunityId = id; }
        Source = null; CommunityId = null;
    }

    /// <summary>Drop provenance and launch values that are not well-formed.</summary>
    private void NormalizeLocal()
    {
        // Malformed values are dropped silently, without failing the load.
        if (Source is not null && !IsSourceToken(Source)) Source = null;
        if (CommunityId is not null && !CatalogKeys.IsCatalogId(CommunityId)) CommunityId = null;
        foreach (var c in Cheats) c.NormalizeLocal();
        if (PlausibleLaunches is int n)
            PlausibleLaunches = n < 0 ? null : Math.Min(n, MaxPlausibleLaunches);
        // Example: "abc123" is kept, while "" and "ab-1" are dropped.
        if (LastLaunchKey is { } key &&
            (key.Length is 0 or > MaxLaunchKeyLength || !key.All(char.IsAsciiLetterOrDigit)))
            LastLaunchKey = null;
    }

    /// <summary>
    /// Example: "community" and "a_1" pass. "Community", "1abc" and a 33-character token fail.
    /// </summary>
    internal static bool IsSourceToken(string s) => s.Length is > 0 and <= 32 &&
        s[0] is >= 'a' and <= 'z' && s.All(static c => c is (>= 'a' and <= 'z') or (>= '0' and <= '9') or '_');
    /// <summary>
    /// Normalize replaces a deserialized null with an empty list and strips null entries.
    /// </summary>
    public List<CheatSpec> Cheats { get; set; } = new();
}

/// <summary>One known tweak: a name, a pointer chain, a type, and a write rule.</summary>
public sealed class CheatSpec
{
    public required string Name { get; set; }
    /// <summary>
    /// JsonStringEnumConverter also accepts integers, so Normalize rejects numeric values outside
    /// the defined enum members.
    /// </summary>
    public ValType Type { get; init; } = ValType.Single;

    /// <summary>Multi-level pointer chains, tried in order.</summary>
    public List<PointerSpec> Pointers { get; set; } = new();
    /// <summary><b>Legacy.</b> Single chain, used when <c>Pointers</c> is empty.</summary>
    public PointerSpec? Pointer { get; set; }

    /// <summary>The effective chain list in precedence order (Pointers first, else the legacy
    /// single pointer; empty when neither is set).</summary>
    [JsonIgnore] public IEnumerable<PointerSpec> EffectivePointers =>
        Pointers.Count > 0 ? Pointers : (Pointer is null ? [] : [Pointer]);

    /// <summary>Static address — used when <c>Pointer</c> is null.</summary>
    public long? AbsoluteAddress { get; init; }
    /// <summary>
    /// A JSON null is replaced with a default WriteSpec in Normalize.
    /// </summary>
    public WriteSpec Write { get; set; } = new();
    /// <summary>Hotkey spec (e.g. "Space" or "F5+F2"); "" = none. Default F5.</summary>
    public string Hotkey { get; set; } = "F5";
    /// <summary>True when this tweak is already on at launch (persisted).</summary>
    public bool Pinned { get; set; }
    /// <summary>Optional user opt-in to enable the tweak automatically.</summary>
    public bool AutoEnable { get; set; }
    /// <summary>Optional key cell offset; null/0 = no key.</summary>
    public int? KeyOffset { get; set; }
    /// <summary>Byte the key cell must hold; null/0 = no key.</summary>
    public int? KeyValue { get; set; }
    /// <summary>Extra chains that locate the same value.</summary>
    public List<PointerSpec> MirrorPointers { get; set; } = new();
    /// <summary>The value observed at scan time, if recorded.</summary>
    public double? ScanValue { get; init; }

    /// <summary>
    /// Repairs soft problems (operation, hotkey, blank-module chains, null lists) and throws
    /// FormatException for a bad name or type, non-finite numbers, too many chains or an
    /// out-of-bounds chain.
    /// </summary>
    internal void Normalize()
    {
        if (string.IsNullOrWhiteSpace(Name) || Name.Length > 256)
            throw new FormatException(Loc.Pick("Un réglage a un nom manquant ou trop long.", "A tweak has a missing or oversized name."));
        if (!Enum.IsDefined(Type))
            throw new FormatException(Loc.Pick($"Le réglage « {Name} » utilise un type inconnu ({Type}).", $"Tweak '{Name}' has unknown value type '{Type}'."));
        Pointers ??= new();
        MirrorPointers ??= new();
        Write ??= new WriteSpec();
        // Example: " Freeze " becomes "freeze", while "multiply" or null becomes "set".
        string op = Write.Operation?.Trim().ToLowerInvariant() ?? "";
        Write.Operation = op is "set" or "add" or "subtract" or "freeze" or "floor" or "ratchet" ? op : "set";
        if (!double.IsFinite(Write.Value) || !double.IsFinite(Write.Delta))
            throw new FormatException(Loc.Pick($"Le réglage « {Name} » a une valeur ou un écart non fini.", $"Tweak '{Name}' has a non-finite write value/delta."));
        // A null, whitespace or over-256-character hotkey becomes "", which means no hotkey.
        if (Hotkey is not { Length: > 0 and <= 256 } || string.IsNullOrWhiteSpace(Hotkey)) Hotkey = "";
        // Broken chains are removed before the 128-chain check, so they never count toward it.
        Pointers.RemoveAll(IsBrokenChain); MirrorPointers.RemoveAll(IsBrokenChain);
        if (Pointer is not null && IsBrokenChain(Pointer)) Pointer = null;
        if (Pointers.Count > 128 || MirrorPointers.Count > 128)
            throw new FormatException(Loc.Pick($"Le réglage « {Name} » contient trop de chaînes de pointeurs.", $"Tweak '{Name}' holds too many pointer chains."));
        // AllChains also covers MirrorPointers and the legacy Pointer, so every stored chain
        // passes the same bounds checks.
        foreach (var p in AllChains())
        {
            // Module is known to be non-blank here because IsBrokenChain already removed chains
            // without one.
            p.Offsets ??= new();
            if (p.Module.Length > 256 || p.Offsets.Count > 128)
                throw new FormatException(Loc.Pick($"Chaîne de pointeurs hors limites dans « {Name} ».", $"Pointer chain in '{Name}' is out of bounds."));
            if (!RipAnchor.IsValidAnchorFields(p.RootAob, p.RootAobDispOffset, p.RootAobInstrLength))
                throw new FormatException(Loc.Pick(
                    $"Ancre RootAob invalide ou hors limites dans « {Name} ».",
                    $"Pointer chain RootAob in '{Name}' is invalid or out of bounds."));
        }
    }

    /// <summary>A chain with a blank module is dropped on load rather than rejecting
    /// the whole file.</summary>
    private static bool IsBrokenChain(PointerSpec? p) =>
        p is null || string.IsNullOrWhiteSpace(p.Module);

    /// <summary>All chains of the tweak: <c>Pointers</c>, <c>MirrorPointers</c> and the
    /// legacy single <c>Pointer</c> when set.</summary>
    private IEnumerable<PointerSpec> AllChains()
    {
        // Order: Pointers, then MirrorPointers, then the legacy Pointer.
        foreach (var p in Pointers) yield return p;
        foreach (var p in MirrorPointers) yield return p;
        if (Pointer is not null) yield return Pointer;
    }
    /// <summary>Provenance token (e.g. "community"), or null.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Source { get; set; }
    /// <summary>Community catalog id, or null.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? CommunityId { get; set; }

    /// <summary>
    /// Example: Source null with a valid CommunityId gets Source "community". An invalid
    /// CommunityId is cleared first, so it never triggers that default.
    /// </summary>
    internal void NormalizeLocal()
    {
        if (Source is not null && !GameConfig.IsSourceToken(Source)) Source = null;
        if (CommunityId is not null && !CatalogKeys.IsCatalogId(CommunityId)) CommunityId = null;
        if (CommunityId is not null && Source is null) Source = "community";
    }
}

/// <summary>Logical pointer chain: root module+offset, then optional offsets.</summary>
public sealed class PointerSpec
{
    /// <summary>
    /// A chain whose Module is blank is removed on load.
    /// </summary>
    public required string Module { get; init; }
    public long ModuleOffset { get; init; }
    /// <summary>Serialized only when true.</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool TwinAtPlus4 { get; init; }
    /// <summary>
    /// RootAob is omitted when null, and the two numeric fields below are omitted when 0.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public string? RootAob { get; init; }
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public int RootAobDispOffset { get; init; }
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public int RootAobInstrLength { get; init; }
    /// <summary>
    /// A JSON null becomes an empty list in Normalize. More than 128 offsets rejects the profile.
    /// </summary>
    public List<int> Offsets { get; set; } = new();
}

/// <summary>
/// How a tweak writes its value. Normalize forces Operation to a known token and Value/Delta to
/// finite numbers.
/// </summary>
public sealed class WriteSpec
{
    /// <summary>
    /// Any other string, or null, is normalized to "set".
    /// </summary>
    public string Operation { get; set; } = "set"; // set | add | subtract | freeze | floor | ratchet
    public double Value { get; set; } = 9999;
    public int PeriodMs { get; init; } = 100;      // freeze/floor reapply interval
    public bool RestoreOnExit { get; init; } = true;
    /// <summary>Signed step for add/subtract; 0 = no step.</summary>
    public double Delta { get; set; }
}
