/*
 * Maps action names to lists of virtual-key chords and answers two questions for each key event:
 * which action it triggers (Match) and whether it should be swallowed (ShouldSuppress). Chords
 * come from the built-in layouts, from text through Binding.TryParse, or from a JSON file through
 * Load and FromJson. FromJson caps sizes, drops null entries and back-fills any default action the
 * file lacks. ToString and VkName turn codes back into display text for Describe.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameTrainer.Core;

/// <summary>
/// Maps logical actions (up/down/undo/…) to key bindings + whether to suppress the
/// event (so the game doesn't also see it). Loaded from a JSON file;
/// missing → NUMPAD-friendly defaults.
///
/// Bindings are virtual-key based: each action gets a list of (vk + modifiers) candidates,
/// so a keyboard with a numpad and one without can both drive the same "up"/"down" action.
/// </summary>
public sealed class HotkeyMap
{
    /// <summary>
    /// Ctrl defaults to true, so new Binding(107) means Ctrl plus that key; a chord without Ctrl
    /// must pass Ctrl: false explicitly.
    /// </summary>
    public sealed record Binding(int Vk, bool Ctrl = true, bool Alt = false, bool Shift = false)
    {
        /// <summary>
        /// An init property, not a constructor parameter, so it is set through an object
        /// initializer, a with expression or JSON, and is false when omitted.
        /// </summary>
        public bool Suppress { get; init; }

        /// <summary>
        /// Modifiers are always written in Ctrl, Alt, Shift order; Binding(107) prints "Ctrl++",
        /// which TryParse reads back to the same chord.
        /// </summary>
        public override string ToString()
            => (Ctrl ? "Ctrl+" : "") + (Alt ? "Alt+" : "") + (Shift ? "Shift+" : "") + VkName(Vk);

        /// <summary>
        /// Parse a human-entered chord, e.g. "Ctrl+Shift+F8", "Alt+PgUp", "ctrl+f",
        /// "Ctrl++". Returns null when unparseable (caller keeps the old binding).
        /// Single letter = its key (Ctrl+F).
        /// </summary>
        public static Binding? TryParse(string? text)
        {
            // Null, empty or blank text yields null rather than a binding.
            if (string.IsNullOrWhiteSpace(text)) return null;
            string s = text.Trim();
            bool ctrl = false, alt = false, shift = false;
            // leading modifiers, "+" separated
            while (true)
            {
                int sep = s.IndexOf('+');
                // A '+' at index 0 or at the end is the key, not a separator: for "Ctrl++" the
                // first pass strips "Ctrl", then s is "+" with sep 0 and the loop stops.
                if (sep <= 0 || sep == s.Length - 1) break;
                string mod = s[..sep].Trim().ToLowerInvariant();
                bool isModifier = true;
                switch (mod)
                {
                    case "ctrl" or "control": ctrl = true; break;
                    case "alt": alt = true; break;
                    case "shift" or "maj": shift = true; break;
                    default: isModifier = false; break; // not a known modifier → rest is the key
                }
                // The unknown word and everything after it stay in s as key text, so "Foo+F1"
                // reaches the lookups whole and returns null.
                if (!isModifier) break;
                // Trimming here lets "Ctrl + F" parse the same as "Ctrl+F".
                s = s[(sep + 1)..].Trim();
            }
            // Uppercase ASCII letters and digits equal their VK codes, so "ctrl+f" becomes 'F' =
            // 70 with Ctrl.
            if (s.Length == 1 && char.IsLetterOrDigit(s[0]))
                return new Binding(char.ToUpperInvariant(s[0]), ctrl, alt, shift);
            // F1..F24 map to 0x70..0x87; F5 gives 0x70 + 4 = 0x74. A bare "F" has length 1 and was
            // already taken above as the letter.
            if (s.Length > 1 && (s[0] == 'F' || s[0] == 'f') && int.TryParse(s.AsSpan(1), out var f) && f is >= 1 and <= 24)
                return new Binding(0x70 + (f - 1), ctrl, alt, shift); // VK_F1 = 0x70
            // Num0..Num9 map to 0x60..0x69; "Num7" gives 0x67.
            if (s.StartsWith("Num", StringComparison.OrdinalIgnoreCase) && int.TryParse(s.AsSpan(3), out var nk) && nk is >= 0 and <= 9)
                return new Binding(0x60 + nk, ctrl, alt, shift); // VK_NUMPAD0 = 0x60
            // HexNumber parsing does not accept the "0x" prefix, hence slicing past it; "0xBB"
            // gives 187.
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                && int.TryParse(s.AsSpan(2), System.Globalization.NumberStyles.HexNumber, null, out var hex)
                && hex is > 0 and <= 254) // keep within the documented VK range
                return new Binding(hex, ctrl, alt, shift);
            // The dictionary compares case-insensitively, so "PGUP" and "pgup" both work; any
            // other text returns null.
            return NameToVk.TryGetValue(s, out var code) ? new Binding(code, ctrl, alt, shift) : null;
        }
    }

    // VK codes for symbolic keys, locale-independent (the '+'/'−' on numpad/AZERTY rows).
    private static readonly Dictionary<string, int> NameToVk = new(StringComparer.OrdinalIgnoreCase)
    {
        ["+"] = 107, ["-"] = 189, ["−"] = 109,
        ["×"] = 106, ["÷"] = 111, ["=+"] = 187,
        ["retour"] = 8, ["back"] = 8,
        ["tab"] = 9, ["entrée"] = 13, ["entree"] = 13,
        ["enter"] = 13, ["return"] = 13,
        ["espace"] = 32, ["space"] = 32,
        ["home"] = 36, ["end"] = 35, ["pgup"] = 33, ["pgdn"] = 34,
        ["←"] = 37, ["left"] = 37, ["gauche"] = 37,
        ["↑"] = 38, ["up"] = 38, ["haut"] = 38,
        ["→"] = 39, ["right"] = 39, ["droite"] = 39,
        ["↓"] = 40, ["down"] = 40, ["bas"] = 40,
        ["suppr"] = 46, ["del"] = 46, ["inser"] = 45, ["ins"] = 45, ["esc"] = 27,
    };

    /// <summary>
    /// Every default uses the Ctrl-only modifier from Binding's defaults, so Ctrl plus numpad '+'
    /// (107) or main-row '=+' (187) triggers up. A "map" in JSON replaces this dictionary
    /// wholesale, which is why FromJson re-adds absent actions.
    /// </summary>
    public Dictionary<string, List<Binding>> Map { get; set; } = new()
    {
        ["up"] = [new Binding(107), new Binding(187)],
        ["down"] = [new Binding(109), new Binding(189)],
        ["same"] = [new Binding(106)],
        ["changed"] = [new Binding(111)],
        ["undo"] = [new Binding(8)],
        ["finish"] = [new Binding(36)],
        ["try_keep"] = [new Binding(34)],
        ["overlay"] = [new Binding(120)],
        ["disable_all"] = [new Binding(121)],
        ["reset"] = [new Binding(35)],
    };

    /// <summary>Suppress EVERYTHING an active binding matches, regardless of per-binding
    /// flags.</summary>
    public bool SuppressAll { get; set; }

    /// <summary>Default layout — NUMPAD + F-keys, with main-row '=+'/'-' fallbacks for up/down.</summary>
    public static HotkeyMap Default() => new();

    /// <summary>Laptop AZERTY bindings: arrow keys for up/down/same/changed (plus the main-row
    /// '=+' for up), so a numpad-less keyboard still works.</summary>
    public static HotkeyMap LaptopAzerty() => new()
    {
        Map = new()
        {
            ["up"] = [new Binding(38), new Binding(187)],
            ["down"] = [new Binding(40)],
            ["same"] = [new Binding(39)],
            ["changed"] = [new Binding(37)],
            ["undo"] = [new Binding(8)],
            ["finish"] = [new Binding(36)],
            ["try_keep"] = [new Binding(34)],
            ["overlay"] = [new Binding(120)],
            ["disable_all"] = [new Binding(121)],
            ["reset"] = [new Binding(35)],
        },
    };

    /// <summary>
    /// Copies the dictionary and each list so edits to the clone's map leave this one intact;
    /// Binding instances are shared, as their properties are init-only.
    /// </summary>
    public HotkeyMap Clone() => new()
    {
        Map = Map.ToDictionary(kv => kv.Key, kv => kv.Value.ToList()),
        SuppressAll = SuppressAll,
    };

    /// <summary>
    /// Which action does this key combination trigger? ("up"/"down"/.../null).
    /// </summary>
    public string? Match(int vk, bool ctrl, bool alt, bool shift)
    {
        // Returns the first action in dictionary enumeration order with an exact match. Modifiers
        // must match both ways, so Ctrl+Shift+F9 does not match a Ctrl+F9 binding, and a chord
        // bound to two actions only ever fires one.
        foreach (var (action, binds) in Map)
            foreach (var b in binds)
                if (b.Vk == vk && b.Ctrl == ctrl && b.Alt == alt && b.Shift == shift)
                    return action;
        // No match means the event belongs to no action.
        return null;
    }

    /// <summary>Should this matched event be swallowed so the game doesn't see it?</summary>
    public bool ShouldSuppress(string action, int vk, bool ctrl, bool alt, bool shift)
    {
        // Checked before the action lookup, so with SuppressAll even an unknown action name
        // returns true.
        if (SuppressAll) return true;
        // An action with no entry never suppresses.
        if (!Map.TryGetValue(action, out var binds)) return false;
        // Only the exact chord counts: an action with one suppressed and one unsuppressed binding
        // swallows only the first.
        foreach (var b in binds)
            if (b.Vk == vk && b.Ctrl == ctrl && b.Alt == alt && b.Shift == shift && b.Suppress)
                return true;
        return false;
    }

    /// <summary>Human-readable summary of an action's bindings ("Ctrl++ / Ctrl+=+", "Alt+F5").</summary>
    public string Describe(string action)
        => Map.TryGetValue(action, out var binds) && binds.Count > 0
            ? string.Join(" / ", binds.Select(b => b.ToString()))
            : "—";

    /// <summary>Load hotkeys.json; missing/corrupt → defaults.</summary>
    public static HotkeyMap Load(string path)
    {
        try
        {
            var fi = new FileInfo(path);
            // A missing file returns defaults without touching the disk.
            if (!fi.Exists) return Default();
            // Files over 10 MiB get defaults directly, with no backup copy.
            if (fi.Length > 10 * 1024 * 1024) return Default();
            // Read errors, JSON errors and FromJson's FormatException caps all land in the catch
            // below.
            return FromJson(File.ReadAllText(path));
        }
        catch
        {
            // Copy an unreadable file aside before returning to Default, so a later save
            // doesn't destroy it.
            try { var fi = new FileInfo(path); if (fi.Exists && fi.Length <= 10 * 1024 * 1024) File.Copy(path, path + ".bak", true); } catch { /* best effort */ }
            // The .bak is overwritten on each failed load, so only the latest unreadable file is
            // kept.
            return Default();
        }
    }

    /// <summary>Write the map as indented JSON, atomically.</summary>
    public void Save(string path) => AtomicFile.WriteAllText(path, JsonSerializer.Serialize(this, JsonOpts));

    /// <summary>
    /// Shared by Save and FromJson so names round-trip; camelCase turns SuppressAll into
    /// "suppressAll" and Vk into "vk", while dictionary keys like "try_keep" stay unchanged.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOpts = new() { WriteIndented = true, PropertyNamingPolicy = JsonNamingPolicy.CamelCase };

    private static HotkeyMap FromJson(string json)
    {
        // Here the limit counts characters; Load's check counts bytes on disk.
        if (json.Length > 10 * 1024 * 1024)
            throw new FormatException("hotkeys.json is too large.");
        // A literal JSON null deserializes to null and falls back to defaults.
        var parsed = JsonSerializer.Deserialize<HotkeyMap>(json, JsonOpts) ?? Default();
        // "map": null becomes an empty map, so every default action is filled in below.
        parsed.Map ??= [];
        // More than 64 actions throws, which makes Load return defaults and back the file up.
        if (parsed.Map.Count > 64)
            throw new FormatException("hotkeys.json holds too many actions.");
        // Keys are copied first since the loop body writes Map[action].
        foreach (var action in parsed.Map.Keys.ToList())
        {
            parsed.Map[action] ??= [];
            // JSON null entries inside an action's array are dropped so Match and ShouldSuppress
            // can read every b.
            parsed.Map[action].RemoveAll(b => b is null);
            // More than 16 bindings in one action fails the whole load rather than truncating.
            if (parsed.Map[action].Count > 16)
                throw new FormatException($"Action '{action}' holds too many bindings.");
        }
        // Only absent actions are back-filled; an action present with an empty list stays unbound
        // and Describe shows "—". The lists come from a fresh Default(), so they are not shared.
        foreach (var (key, binds) in Default().Map)
            if (!parsed.Map.ContainsKey(key)) parsed.Map[key] = binds;
        return parsed;
    }

    /// <summary>Friendly name for a virtual-key code (for the UI: "F5", "Num3", "↑"…).</summary>
    public static string VkName(int vk) => vk switch
    {
        107 => "+", 187 => "=+", 109 => "−", 189 => "-",
        106 => "×", 111 => "÷",
        9 => "Tab", 13 => "Entrée", 32 => "Espace",
        36 => "Home", 35 => "End", 34 => "PgDn", 33 => "PgUp",
        37 => "←", 38 => "↑", 39 => "→", 40 => "↓",
        8 => "Retour", 46 => "Suppr", 45 => "Inser", 27 => "Esc",
        >= 112 and <= 135 => $"F{vk - 111}",
        >= 96 and <= 105 => $"Num{vk - 96}",
        >= 48 and <= 57 => $"{(char)vk}",
        >= 65 and <= 90 => $"{(char)vk}",
        _ => $"0x{vk:X2}",
    };
}
