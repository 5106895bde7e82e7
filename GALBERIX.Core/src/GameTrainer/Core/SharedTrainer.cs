/*
 * Checks a cheat profile against the catalog's rules and wraps it in an envelope that can be
 * signed. Create runs a fixed sequence of steps: it round-trips the trainer through the strict
 * parser and the catalog writer, runs the full gate (TryParseTrainer, Check, CheckIdentity),
 * checks the envelope identity and the wire size, and finally builds the canonical payload. A
 * returned envelope has therefore passed every check a signer depends on. CanonicalPayload joins
 * fixed fields with LF and encodes them with StrictUtf8, and PayloadSha256 hashes those bytes.
 * ContentSha256 separately hashes an order-independent view of the game key and chains, for
 * duplicate detection. Every grammar, cap and helper is static, so no mutable state is shared
 * between calls.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace GameTrainer.Core;

/// <summary>
/// One entry of the public trainer catalog: an AOB-scan trainer that opens on another player's
/// machine. The payload covers the operation semantics plus the envelope fields the server
/// reads, so neither can be altered in transit.
/// </summary>
public sealed partial record SharedTrainer
{
    /// <summary>
    /// Schema defaults to this value, and it becomes the second line of the canonical payload, so
    /// changing it changes every payload hash.
    /// </summary>
    public const int SchemaVersion = 1;

    /// <summary>Upper bound before parsing: the catalog is 256 KiB by definition.</summary>
    public const int MaxBytes = 256 * 1024;

    /// <summary>Domain separator of the signed payload.</summary>
    public const string PayloadDomain = "SoloTweak.SharedTrainer.v1";

    /// <summary>Base64url characters of a signature (no padding): 86 characters.</summary>
    public const int SignatureLength = 86;

    /// <summary>The UTC grammar of the envelope.</summary>
    public const string UtcFormat = "yyyy-MM-dd'T'HH:mm:ss.fffffff'Z'";

    /// <summary>Caps mirrored from the server ingest; the app enforces them BEFORE
    /// signing so a submission can never be refused by the server afterwards.</summary>
    public const int MaxCheats = 32;
    /// <summary>
    /// Applied per cheat to the primary and the mirror chain lists separately, so one cheat can
    /// carry up to 24 of each.
    /// </summary>
    public const int MaxChainsPerCheat = 24;
    /// <summary>
    /// Used as the label limit in IsLabel and as the process name limit passed to IsFileName.
    /// </summary>
    public const int MaxLabelLength = 64;
    /// <summary>
    /// The module regex allows one leading character, up to 122 middle characters, one trailing
    /// character and a four-character extension, which adds up to this same 128.
    /// </summary>
    public const int MaxModuleLength = 128;
    /// <summary>
    /// Check treats both bounds as inclusive: 50 and 5000 pass, while 49 and 5001 are refused as
    /// trainer_period.
    /// </summary>
    public const int MinPeriodMs = 50;
    public const int MaxPeriodMs = 5000;
    /// <summary>
    /// IsWellFormedKey accepts only keys of exactly this length.
    /// </summary>
    public const int AuthorKeyLength = 122; // Base64url characters, RFC 4648.

    /// <summary>
    /// Written as an invariant-culture integer on its own payload line.
    /// </summary>
    public int Schema { get; init; } = SchemaVersion;
    /// <summary>
    /// Not part of the canonical payload; FitsWire reserves 26 characters for it when measuring.
    /// </summary>
    public string? Id { get; init; }
    /// <summary>
    /// Must be exactly the catalog writer's output, or Check refuses it as trainer_not_normalized.
    /// </summary>
    public required string TrainerJson { get; init; }
    /// <summary>
    /// The third payload line; CheckEnvelopeIdentity requires it to agree with the trainer's own
    /// target store id.
    /// </summary>
    public string? StoreGameId { get; init; }
    public required string AuthorKey { get; init; }
    /// <summary>
    /// Create stores this in UTC, and FormatUtc renders it at a fixed width for the payload.
    /// </summary>
    public required DateTimeOffset CreatedUtc { get; init; }
    /// <summary>
    /// Not covered by the payload; null is the unsigned shape that IsWellFormedSig accepts.
    /// </summary>
    public string? Sig { get; init; }

    /// <summary>A signature is EXACTLY 86 characters of the Base64url alphabet.
    /// Null is the unsigned shape and is accepted.</summary>
    public static bool IsWellFormedSig(string? sig)
        => sig is null || sig.Length == SignatureLength && sig.All(c
            => (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '_');

    /// <summary>Builds the signable envelope from an already sanitized trainer.</summary>
    /// <exception cref="ArgumentNullException"><paramref name="sanitized"/> is null.</exception>
    /// <exception cref="FormatException">The trainer cannot pass the full declared catalog grammar.</exception>
    public static SharedTrainer Create(GameConfig sanitized, string? storeGameId, string authorKey, DateTimeOffset createdUtc)
    {
        // The author key is checked before any trainer work, so a bad key is reported as
        // author_key even when the trainer is also invalid.
        ArgumentNullException.ThrowIfNull(sanitized);
        if (!IsWellFormedKey(authorKey)) throw Refused("author_key");
        // Unpaired surrogates cannot become a signed UTF-8 byte sequence that a server could store
        // and later serve losslessly. Reject them while the local object still has its exact value.
        if (!AllStrings(sanitized).All(IsValidUtf16)) throw Refused("trainer_encoding");
        // Receives the writer's output from the write, strict-parse, write round trip, so only
        // what the strict parser keeps survives.
        string trainer;
        try
        {
            // Prove the final concrete shape, not whether SoloTweak itself created it.
            trainer = GameConfig.ToCatalogJson(GameConfig.FromJsonStrict(GameConfig.ToCatalogJson(sanitized)));
        }
        catch (Exception error) when (error is ArgumentException or InvalidOperationException or NullReferenceException or System.Text.Json.JsonException)
        {
            // These parser and writer failures all collapse into one trainer_invalid refusal; any
            // other exception type propagates unchanged.
            throw new FormatException("Trainer cannot be shared: trainer_invalid.", error);
        }

        // Re-checks the round-tripped text with the same gate that consumers apply, so Create can
        // never accept what TryParseTrainer refuses.
        if (!TryParseTrainer(trainer, out GameConfig? parsed, out string? reason)) throw Refused(reason!);
        // Needs the parsed config from the gate, so it must run after TryParseTrainer.
        string? identity = CheckEnvelopeIdentity(parsed!, storeGameId);
        if (identity != null) throw Refused(identity);

        // Single-line fields, and the cap: over 256 KiB it is always refused, so refuse early.
        var envelope = new SharedTrainer
        {
            TrainerJson = trainer, StoreGameId = storeGameId,
            AuthorKey = authorKey, CreatedUtc = createdUtc.ToUniversalTime(),
        };
        // Must run after the envelope exists, because it measures the serialized envelope rather
        // than the trainer alone.
        if (!FitsWire(envelope)) throw Refused("envelope_size");
        // The exact canonical payload must also be one strict UTF-8 sequence before local signing.
        CanonicalPayload(envelope);
        // The envelope is returned with no Sig and no Id.
        return envelope;
    }

    /// <summary>True when the signed envelope, and the largest served row built from it, still fit
    /// the public wire limit. Measured with a full-length signature, id and store id list.</summary>
    public static bool FitsWire(SharedTrainer t)
    {
        // Fills Sig and Id at full length, so that adding the real signature and id later cannot
        // push an accepted envelope over the limit.
        var probe = t with { Sig = new string('A', SignatureLength), Id = new string('0', 26) };
        // Models the largest served row: eight store ids, each a prefix plus a 96-character padded
        // index (index 3 becomes 95 'a' characters followed by '3').
        var row = new CatalogServedTrainer(
            new string('0', 26), t.TrainerJson, default, t.StoreGameId)
        {
            GameStoreGameIds = Enumerable.Range(0, 8)
                .Select(i => "battlenet:" + i.ToString(CultureInfo.InvariantCulture).PadLeft(96, 'a'))
                .ToArray(),
        };
        // Both the probe and the row must serialize to at most MaxBytes; a serializer failure
        // counts as not fitting instead of throwing.
        try { return CatalogWire.Serialize(probe).Length <= MaxBytes && CatalogWire.Serialize(row).Length <= MaxBytes; }
        catch (Exception error) when (error is ArgumentException or InvalidOperationException) { return false; }
    }

    /// <summary>The ingest identity check as an envelope-only predicate: the wire envelope carries
    /// the store id OUTSIDE the trainer JSON, so it must agree with the trainer's own target.
    /// A generic host cannot name a game alone and needs a matching store id.</summary>
    /// <exception cref="ArgumentNullException"><paramref name="parsed"/> is null.</exception>
    public static string? CheckEnvelopeIdentity(GameConfig parsed, string? storeGameId)
    {
        // Returns a refusal code, or null when the envelope and trainer agree; it never throws for
        // a bad identity.
        ArgumentNullException.ThrowIfNull(parsed);
        // A malformed envelope store id is refused before the host is looked at.
        if (storeGameId is not null && !CatalogKeys.IsStoreGameId(storeGameId)) return "trainer_store_id";
        // When CatalogKeys.GameKey yields no key for this process and store id, the entry is
        // refused as trainer_generic_host.
        if (CatalogKeys.GameKey(parsed.ProcessName, storeGameId) is null) return "trainer_generic_host";
        string? target = parsed.Target?.StoreGameId;
        // For a generic host, the target store id must equal the envelope's exactly, where both
        // null counts as equal. For other hosts a null target passes with any envelope id, but a
        // target of "x" paired with a null envelope id is refused.
        if (CatalogKeys.IsGenericHost(parsed.ProcessName) ? target != storeGameId : target is not null && target != storeGameId)
            return "trainer_store_id";
        // Null means the identity is consistent.
        return null;
    }

    /// <summary>The <see cref="FormatException"/> a caller throws so it can never
    /// build a submission the server would refuse.</summary>
    private static FormatException Refused(string code) => new("Trainer cannot be shared: " + code + ".");

    /// <summary>Every string the envelope will carry.</summary>
    private static IEnumerable<string?> AllStrings(GameConfig c)
    {
        // Nulls are yielded as well; IsValidUtf16 treats them as valid, so absent fields never
        // fail the encoding check.
        yield return c.Game;
        yield return c.ProcessName;
        yield return c.DisplayName;
        yield return c.Target?.ProcessName;
        yield return c.Target?.FileVersion;
        yield return c.Target?.ProductVersion;
        // Runs before the strict parse, so null lists are treated as empty instead of being
        // dereferenced.
        foreach (var ch in c.Cheats ?? [])
        {
            // Null cheats are skipped here and are left for the later strict parse to judge.
            if (ch is null) continue;
            yield return ch.Name;
            yield return ch.Hotkey;
            yield return ch.Write?.Operation;
            foreach (var p in ch.Pointers ?? []) { yield return p?.Module; yield return p?.RootAob; }
            foreach (var p in ch.MirrorPointers ?? []) { yield return p?.Module; yield return p?.RootAob; }
            // The single pointer is covered too.
            if (ch.Pointer is { } single) { yield return single.Module; yield return single.RootAob; }
        }
    }

    /// <summary>True when the signature is still fresh enough to be sent: the creation instant lies
    /// within the freshness window on either side of now.</summary>
    public static bool IsFresh(DateTimeOffset createdUtc, DateTimeOffset nowUtc)
        => (createdUtc - nowUtc).Duration() <= Freshness;

    /// <summary>The 10-minute window applied when the upload is prepared.</summary>
    public static readonly System.TimeSpan Freshness = System.TimeSpan.FromMinutes(10);

    /// <summary>
    /// Canonical bytes the signature covers:
    /// UTF-8, LF line endings, no trailing newline — the domain tag, the schema, the optional
    /// store game id (an empty line when absent), the author key, the creation instant, and the
    /// trainer JSON exactly as the JSON writer produced it. Top-level fields such as Id are storage
    /// projection and are intentionally not part of this byte table.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="t"/> is null.</exception>
    /// <exception cref="FormatException">A field is empty, spans several lines or breaks its grammar.</exception>
    public static byte[] CanonicalPayload(SharedTrainer t)
    {
        // Refuses empty or multi-line fields so that each field takes exactly one line and the
        // boundaries between fields cannot be shifted.
        ArgumentNullException.ThrowIfNull(t);
        RequireSingleLine(t.AuthorKey, "AuthorKey");
        RequireSingleLine(t.TrainerJson, "TrainerJson");
        // Reserves room for the JSON plus the short header lines.
        var sb = new StringBuilder(t.TrainerJson.Length + 256);
        sb.Append(PayloadDomain).Append('\n');
        // Invariant culture keeps the digits the same on every machine.
        sb.Append(t.Schema.ToString(CultureInfo.InvariantCulture)).Append('\n');
        // A store id outside the grammar throws here, even when Create did not build this
        // envelope.
        if (t.StoreGameId is not null && !CatalogKeys.IsStoreGameId(t.StoreGameId))
            throw new FormatException("Catalog field 'StoreGameId' does not follow the store id grammar.");
        // The store game id is the third canonical line; an empty line when absent.
        sb.Append((t.StoreGameId?.Length > 0 ? t.StoreGameId : "")).Append('\n');
        sb.Append(t.AuthorKey).Append('\n');
        // The fixed-width timestamp keeps the same instant byte-identical on every machine.
        sb.Append(FormatUtc(t.CreatedUtc)).Append('\n');
        // The trainer JSON comes last, with no trailing newline, so the payload ends on its final
        // byte.
        sb.Append(t.TrainerJson);
        // Throws FormatException if an unpaired surrogate remains anywhere in the assembled text.
        return StrictBytes(sb.ToString());
    }

    /// <summary>SHA-256 of the canonical payload, lowercase hex.</summary>
    public static string PayloadSha256(SharedTrainer t) => Hex(SHA256.HashData(CanonicalPayload(t)));

    /// <summary>UTC with 7 fractional digits, the catalog's fixed width = 28 bytes.</summary>
    public static string FormatUtc(DateTimeOffset utc)
        => utc.ToUniversalTime().ToString(UtcFormat, CultureInfo.InvariantCulture);

    /// <summary>
    /// SHA-256 yields 32 bytes, which becomes 64 lowercase hex characters.
    /// </summary>
    internal static string Hex(byte[] hash) => Convert.ToHexString(hash).ToLowerInvariant();

    /// <summary>One definition of the signed payload encoding. <see cref="Encoding.UTF8"/> is
    /// deliberately NOT usable here: its replacement fallback turns an unpaired surrogate into
    /// U+FFFD, so two distinct character sequences would share one signed byte string.</summary>
    internal static readonly UTF8Encoding StrictUtf8 = new(
        encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: true);

    /// <summary>The one encoder of every signed byte (<see cref="StrictUtf8"/>): unpaired
    /// surrogates throw instead of degrading to U+FFFD.</summary>
    /// <exception cref="FormatException">The string carries an unpaired surrogate.</exception>
    internal static byte[] StrictBytes(string s)
    {
        // Converts the encoder's fallback exception into the FormatException that callers of the
        // payload methods expect.
        try { return StrictUtf8.GetBytes(s); }
        catch (EncoderFallbackException error) { throw new FormatException("Catalog payload contains invalid UTF-16.", error); }
    }

    /// <summary>
    /// Uses the same strict encoder, but only counts bytes, so it tests encodability without
    /// building the output array.
    /// </summary>
    internal static bool IsValidUtf16(string? s)
    {
        // Absent fields carry no characters, so they count as valid.
        if (s is null) return true;
        try { StrictUtf8.GetByteCount(s); return true; }
        catch (EncoderFallbackException) { return false; }
    }

    /// <summary>
    /// Shared by CanonicalPayload for the AuthorKey and TrainerJson fields.
    /// </summary>
    internal static void RequireSingleLine(string value, string field)
    {
        // Either CR or LF is enough to refuse, and so is an empty value.
        if (string.IsNullOrEmpty(value) || value.AsSpan().IndexOfAny('\r', '\n') >= 0)
            throw new FormatException("Catalog field '" + field + "' is empty or spans several lines.");
    }

    /// <summary>Catalog grammar predicates exposed for the app's target tools, so the client
    /// uses the same grammars as the checks below.</summary>
    internal static bool IsCatalogModule(string? module)
        => module is not null && ModuleGrammar().IsMatch(module);

    /// <summary>
    /// Null is refused, not treated as a missing anchor.
    /// </summary>
    internal static bool IsCatalogAnchor(string? aob)
        => aob is not null && AnchorGrammar().IsMatch(aob);

    /// <summary>
    /// Null is refused before the length and character rules in IsLabel are applied.
    /// </summary>
    internal static bool IsCatalogLabel(string? label)
        => label is not null && IsLabel(label);

    /// <summary>
    /// Gives callers the same chain identity string that the duplicate check and the content hash
    /// use.
    /// </summary>
    internal static string CatalogChainKey(PointerSpec p) => ChainKey(p);

    // ----- the server's four grammars, declared ONCE for every client caller --------------

    // Declared culture-invariant.
    [GeneratedRegex(@"^[0-9A-Za-z.,+_ ()-]{1,64}\z", RegexOptions.CultureInvariant)]
    private static partial Regex VersionGrammar();

    // PE base name, server rules: two non-space ends and no '..' anywhere, .exe extension.
    [GeneratedRegex(@"^(?!.*\.\.)[0-9A-Za-z_()+,'&!-](?:[0-9A-Za-z._ ()+,'&!-]{0,58}[0-9A-Za-z_()+,'&!-])?\.[eE][xX][eE]\z", RegexOptions.CultureInvariant)]
    private static partial Regex ProcessNameGrammar();

    // Module: the name class without ',', WITH .exe/.dll extensions.
    [GeneratedRegex(@"^(?!.*\.\.)[0-9A-Za-z_()+'&!-](?:[0-9A-Za-z._ ()+'&!-]{0,122}[0-9A-Za-z_()+'&!-])?\.(?:[eE][xX][eE]|[dD][lL][lL])\z", RegexOptions.CultureInvariant)]
    private static partial Regex ModuleGrammar();

    // Anchor: one or more concrete 2-digit hex pairs or whole '??' wildcard pairs, single
    // spaces.
    [GeneratedRegex(@"^(?:[0-9A-F]{2}|\?\?)(?: (?:[0-9A-F]{2}|\?\?))*\z", RegexOptions.CultureInvariant)]
    private static partial Regex AnchorGrammar();

    /// <summary>
    /// A chain without an anchor must also have a zero displacement offset and a zero instruction
    /// length, so no leftover anchor data can hide in it.
    /// </summary>
    private static bool IsCanonicalAnchor(PointerSpec p)
        => p.RootAob is { } a ? AnchorGrammar().IsMatch(a)
                              : p.RootAobDispOffset == 0 && p.RootAobInstrLength == 0;

    /// <summary>Any verification key:
    /// exactly 122 characters of the Base64url alphabet.</summary>
    public static bool IsWellFormedKey(string? key)
        => key is { Length: AuthorKeyLength }
           && key.All(c => c is >= 'A' and <= 'Z' or >= 'a' and <= 'z' or >= '0' and <= '9' or '-' or '_');

    // =====================================================================
    // Sharing / catalog wire rules (the shared byte contract of every catalog consumer)
    // =====================================================================

    /// <summary>Validated parse for the public catalog gate. This session-free predicate uses the
    /// same structural/identity/content rules as <see cref="Create"/>; a signature deliberately
    /// remains outside this view.</summary>
    public static bool TryParseTrainer(string? trainerJson, out GameConfig? config, out string? reason)
    {
        // Cleared first, so a failed parse never leaves a partial config behind.
        config = null;
        try
        {
            // Check returns the first failing code, or null.
            reason = Check(trainerJson, out var parsed);
            // A config is handed out only when every rule passed.
            if (reason is null) config = parsed;
        }
        // Strict parse or catalog grammar failures.
        catch (Exception error) when (error is FormatException or ArgumentException or InvalidOperationException)
        { reason = "trainer_invalid"; }
        // True exactly when no reason was recorded.
        return reason is null;
    }

    /// <summary>Returns the first failing reason, or null when the JSON is wire-safe. A gate accepted
    /// by the client must not be refused by the server for a reason the client could have checked.</summary>
    private static string? Check(string? json, out GameConfig? parsed)
    {
        // Stays null on every refusal path.
        parsed = null;
        // Null or empty JSON is reported as a size failure.
        if (string.IsNullOrEmpty(json)) return "trainer_size";
        // Encoding is checked before size, because counting bytes with the strict encoder would
        // throw on an unpaired surrogate.
        if (!IsValidUtf16(json)) return "trainer_encoding";
        // The cap is on UTF-8 bytes, not characters: 100,000 three-byte characters come to 300,000
        // bytes and are refused.
        if (StrictUtf8.GetByteCount(json) > MaxBytes) return "trainer_size";
        GameConfig cfg;
        // Only FormatException is mapped here; other parse exceptions reach TryParseTrainer's
        // catch, which also reports trainer_invalid.
        try { cfg = GameConfig.FromJsonStrict(json); }
        catch (FormatException) { return "trainer_invalid"; }

        // The whole app writer is the signed byte contract.
        if (!string.Equals(GameConfig.ToCatalogJson(cfg), json, StringComparison.Ordinal))
            return "trainer_not_normalized";

        // Process, target, game and version rules come before any cheat is examined.
        string? identity = CheckIdentity(cfg);
        if (identity is not null) return identity;

        // The DisplayName carries the same label grammar as the cheat names.
        if (cfg.DisplayName is not null && !IsLabel(cfg.DisplayName)) return "trainer_label";

        // Catalog entries are portable and anonymous: no local session provenance.
        if (cfg.HasLocalProvenance) return "trainer_not_sanitized";

        // A trainer needs between 1 and 32 cheats.
        int cheats = cfg.Cheats.Count;
        if (cheats == 0 || cheats > MaxCheats) return "trainer_cheat_count";
        // Ingest duplicate_trainer_cheat_name, case-insensitively over the FormC-normalized names.
        if (cfg.Cheats.Select(c => NameKey(c.Name)).Distinct(StringComparer.OrdinalIgnoreCase).Count() != cfg.Cheats.Count)
            return "trainer_duplicate_name";

        // Returns the reason for the first cheat that fails; later cheats are not examined.
        foreach (CheatSpec ch in cfg.Cheats)
        {
            // Each cheat name follows the same label rules as DisplayName.
            if (!IsLabel(ch.Name)) return "trainer_label";
            // Local-only fields the server would not keep: signing them would sign bytes nobody serves.
            if (ch.AbsoluteAddress is not null || ch.Hotkey.Length > 0 || ch.Pinned || ch.AutoEnable || ch.Pointer is not null)
                return "trainer_not_sanitized"; // catalog rows are portable: no local pins, hotkeys or addresses
            // Mirror chains alone are not enough; at least one primary chain is required.
            if (ch.Pointers.Count == 0) return "trainer_no_portable_chain";
            if (ch.Pointers.Count > MaxChainsPerCheat || ch.MirrorPointers.Count > MaxChainsPerCheat)
                return "trainer_chain_count";
            // Module, anchor and duplicate checks all run over the primary and mirror chains
            // together.
            var chains = ch.Pointers.Concat(ch.MirrorPointers).ToList();
            // Modules must carry an .exe or .dll extension to pass.
            if (chains.Any(p => !ModuleGrammar().IsMatch(p.Module))) return "trainer_module";
            if (chains.Any(p => !IsCanonicalAnchor(p))
                || ch.Pointers.Any(p => p.TwinAtPlus4)
                || (ch.Type != ValType.Int32 && ch.MirrorPointers.Any(p => p.TwinAtPlus4)))
                return "trainer_anchor"; // anchor grammar + twins only on Int32 mirror chains
            // Ingest duplicate_pointer_chain over the chain identity.
            var keys = chains.Select(ChainKey).ToList();
            // Because both lists are combined first, a chain that appears in both Pointers and
            // MirrorPointers counts as a duplicate.
            if (keys.Distinct(StringComparer.Ordinal).Count() != keys.Count) return "trainer_duplicate_chain";
            // Read from Write, which the strict parse has already produced.
            int writeMs = ch.Write.PeriodMs;
            // The range is inclusive at both ends.
            if (writeMs is < MinPeriodMs or > MaxPeriodMs) return "trainer_period";
        }
        // Set only after every cheat has passed.
        parsed = cfg;
        return null;
    }

    /// <summary>The ingest identity rules: process name grammar, a target with a positive
    /// executable size and the same process name, the game named after the .exe, and the
    /// FileVersion/ProductVersion grammar.</summary>
    private static string? CheckIdentity(GameConfig cfg)
    {
        // The process name also feeds the target and game comparisons below.
        string process = cfg.ProcessName;
        // The regex caps the name at 64 characters (1 + 58 + 1 + 4); IsFileName adds the
        // forbidden-character and displayable-character rules.
        if (!ProcessNameGrammar().IsMatch(process) || !IsFileName(process, MaxLabelLength)) return "trainer_process_name";
        // A missing target fails the same check as a size of zero or less, or a target process
        // name that differs from this one.
        GameTarget? target = cfg.Target;
        // ExeSize is load-bearing: a sizeless row is refused at submit.
        if (target is null || target.ExeSize is not > 0 || !string.Equals(target.ProcessName, process, StringComparison.OrdinalIgnoreCase))
            return "trainer_target";
        // The exact whole-.exe derivation: no slug table, no other spelling.
        if (!string.Equals(cfg.Game, Path.GetFileNameWithoutExtension(process), StringComparison.OrdinalIgnoreCase))
            return "trainer_game";
        // Ingest version_shape: a version outside the grammar is refused.
        if ((target.FileVersion is not null && !VersionGrammar().IsMatch(target.FileVersion))
            || (target.ProductVersion is not null && !VersionGrammar().IsMatch(target.ProductVersion)))
            return "trainer_version";
        // Null means every identity rule passed.
        return null;
    }

    /// <summary>
    /// The length check comes first, so an empty string is refused without a scan.
    /// </summary>
    private static bool IsFileName(string s, int maxLength)
        => s.Length > 0 && s.Length <= maxLength
           && s.IndexOfAny(ForbiddenNameChars) < 0
           && IsDisplayable(s);

    /// <summary>
    /// These are the characters that path handling treats as separators or wildcards.
    /// </summary>
    private static readonly char[] ForbiddenNameChars = ['\\', '/', ':', '*', '?', '"', '<', '>', '|'];

    /// <summary>
    /// Used for cheat names and for DisplayName.
    /// </summary>
    private static bool IsLabel(string s)
    {
        // The length is measured in UTF-16 code units, not in visible characters.
        int n = s.Length;
        return n > 0 && n <= MaxLabelLength && IsDisplayable(s);
    }

    /// <summary>Non-empty and unchanged by a trim, not starting with a combining mark, and with no
    /// separator, control, format, surrogate or unassigned code unit nor invisible filler anywhere.</summary>
    private static bool IsDisplayable(string s)
    {
        // Leading or trailing whitespace fails: " a" trims to length 1, which differs from its
        // length of 2.
        if (s.Trim().Length != s.Length || s.Length == 0) return false;
        // Only the first character is tested for combining marks; a mark later in the string is
        // allowed by this check.
        switch (char.GetUnicodeCategory(s[0]))
        {
            case UnicodeCategory.NonSpacingMark:
            case UnicodeCategory.EnclosingMark:
                return false;
        }
        // One character in any listed category, or one invisible filler, makes the whole string
        // fail.
        return s.All(ch => !IsInvisibleFiller(ch)
                           && char.GetUnicodeCategory(ch) is not (
                               UnicodeCategory.SpaceSeparator or UnicodeCategory.LineSeparator
                               or UnicodeCategory.ParagraphSeparator or UnicodeCategory.Control
                               or UnicodeCategory.Format or UnicodeCategory.Surrogate
                               or UnicodeCategory.OtherNotAssigned));
    }

    /// <summary>Invisible fillers: the combining grapheme joiner, the Hangul, Khmer, Mongolian and
    /// Braille fillers, the Mongolian variation selectors U+180B..180F and the variation selectors
    /// FE00..FE0F.</summary>
    private static bool IsInvisibleFiller(char ch) => ch switch
    {
        '\u034F' or '\u115F' or '\u1160' or '\u17B4' or '\u17B5' or '\u180E' or '\u2800'
            or '\u3164' or '\uFFA0' => true,
        >= '\u180B' and <= '\u180F' => true,
        >= '\uFE00' and <= '\uFE0F' => true,
        _ => false,
    };

    /// <summary>Ingest content_duplicate: computed over the logical content (game key, per-cheat
    /// width and chains) only, order-independent.</summary>
    public static string ContentSha256(GameConfig cfg)
    {
        // Only the game key and the per-cheat widths and chains are hashed, so names, periods and
        // other fields do not affect it.
        ArgumentNullException.ThrowIfNull(cfg);
        // First line: the catalog game key, or the normalized process name when there is none.
        string[] lines = [CatalogKeys.GameKey(cfg.ProcessName, cfg.Target?.StoreGameId)
                          ?? CatalogKeys.NormalizeProcessName(cfg.ProcessName)];
        // Chains are sorted inside each cheat, and the cheat lines are sorted too, so reordering
        // cheats or chains gives the same hash. A Single cheat with no mirrors becomes
        // "f4|P:<keys>|M:".
        lines = lines.Concat(cfg.Cheats.Select(c => Width(c.Type) + "|P:" + Chains(c.Pointers) + "|M:" + Chains(c.MirrorPointers)).Order(StringComparer.Ordinal)).ToArray();
        // The lines are joined with LF and no trailing newline, then encoded with the strict
        // encoder.
        return Hex(SHA256.HashData(StrictBytes(string.Join('\n', lines))));
    }

    // Floats are "f4"/"f8"; every other type is "i" plus its size in bytes.
    private static string Width(ValType t) => t switch
    {
        ValType.Single => "f4", ValType.Double => "f8", _ => "i" + t.SizeInBytes().ToString(CultureInfo.InvariantCulture),
    };

    /// <summary>
    /// FormC makes a decomposed "e" plus combining acute equal to the precomposed "é". Every space
    /// separator becomes an ASCII space before the case-insensitive comparison.
    /// </summary>
    private static string NameKey(string name)
        => new(name.Normalize(NormalizationForm.FormC).Select(ch => char.GetUnicodeCategory(ch) == UnicodeCategory.SpaceSeparator ? ' ' : ch).ToArray());

    // Length-prefixed, so no module/offset content can forge a different chain set; the module
    // is compared lowercased.
    private static string ChainKey(PointerSpec p)
    {
        // Lowercasing makes "Game.exe" and "game.exe" the same module.
        string module = p.Module.ToLowerInvariant();
        // Module "a.dll" at offset 16 with offsets [8, 4] becomes "5:a.dll,16,2:8.4". The length
        // prefixes keep a module name containing commas from imitating other fields.
        return I(module.Length) + ":" + module + "," + I(p.ModuleOffset)
               + "," + I(p.Offsets.Count) + ":" + string.Join('.', p.Offsets.Select(o => I(o)));
    }

    /// <summary>
    /// The keys are sorted so list order does not matter; an empty list yields an empty string.
    /// </summary>
    private static string Chains(IEnumerable<PointerSpec> chains) => string.Join(';', chains.Select(ChainKey).Order(StringComparer.Ordinal));

    /// <summary>
    /// Invariant formatting keeps locale group separators and minus signs out of the keys.
    /// </summary>
    private static string I(long v) => v.ToString(CultureInfo.InvariantCulture);
}
