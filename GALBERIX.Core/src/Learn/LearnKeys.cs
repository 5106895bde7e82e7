/*
 * Maps text to the physical key presses a lesson expects, and key ids to fingers, names and
 * labels. Reverse tables are built once from the Qwerty and Inscript layout tables and map each
 * single code point to a key code and a shift flag. LineUnits splits a line into target units and
 * gives each unit its key steps. The units are code points for qwerty, clusters for
 * mangal-inscript and Kruti parts for any other keyboard, and the whole line fails as soon as one
 * character has no key. Shifted steps take the right Shift for left-hand keys and the left Shift
 * otherwise. KeyLabels renders every Qwerty key through a layout and caches the result under a
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Keyboards;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Learn
{
    // Key ids: the key code, with a "+" suffix for shifted keys.
    public static partial class LearnKeys
    {
        /// <summary>
        /// True only when the code is in FingerOfCode and its finger id starts with "l". Unknown
        /// codes count as right-hand, so they get ShiftLeft.
        /// </summary>
        private static bool IsLeftHand(string code) => FingerOfCode.TryGetValue(code, out var f) && f.StartsWith("l");

        /// <summary>
        /// Walks the layout in its enumeration order, so when a character sits on several keys the
        /// first key seen keeps it. On each key the base character is registered before the shifted
        /// one. Labels that are not exactly one code point are skipped.
        /// </summary>
        private static Dictionary<string, (string Code, bool Shift)> BuildReverse(Dictionary<string, string[]> layout)
        {
            var rev = new Dictionary<string, (string Code, bool Shift)>();
            foreach (var kv in layout)
            {
                // Each layout entry must hold at least two labels, base then shifted, or indexing
                // throws.
                string baseCh = kv.Value[0], shifted = kv.Value[1];
                if (Js.CodePointCount(baseCh) == 1 && !rev.ContainsKey(baseCh)) rev[baseCh] = (kv.Key, false);
                if (Js.CodePointCount(shifted) == 1 && !rev.ContainsKey(shifted)) rev[shifted] = (kv.Key, true);
            }
            // Space is set last, so it overrides any entry the layout gave for " ".
            rev[" "] = ("Space", false);
            return rev;
        }

        private static readonly Dictionary<string, (string Code, bool Shift)> RevEnglish = BuildReverse(Layouts.Qwerty);
        private static readonly Dictionary<string, (string Code, bool Shift)> RevHindi = BuildReverse(Layouts.Inscript);

        /// <summary>
        /// Any language other than "english" uses the Hindi table. A character missing from the
        /// table yields null rather than throwing.
        /// </summary>
        public static (string Code, bool Shift)? KeyFor(string ch, string language) =>
            (language == "english" ? RevEnglish : RevHindi).TryGetValue(ch, out var k) ? k : ((string, bool)?)null;

        /// <summary>
        /// KeyId("KeyA", true) gives "KeyA+", and KeyId("KeyA", false) gives "KeyA".
        /// </summary>
        public static string KeyId(string code, bool shift) => shift ? code + "+" : code;

        /// <summary>
        /// Step("KeyA", true) gets ShiftCode "ShiftRight" because KeyA is a left-little key, and
        /// Step("KeyJ", true) gets "ShiftLeft". Unshifted steps have no ShiftCode.
        /// </summary>
        public static KeyStep Step(string code, bool shift = false) => new()
        {
            Id = KeyId(code, shift), Code = code, Shift = shift,
            ShiftCode = shift ? (IsLeftHand(code) ? "ShiftRight" : "ShiftLeft") : null,
        };

        /// <summary>
        /// This is the inverse of KeyId: "Digit5+" becomes Step("Digit5", true).
        /// </summary>
        public static KeyStep ParseKeyId(string id) =>
            Step(id.EndsWith("+") ? id.Substring(0, id.Length - 1) : id, id.EndsWith("+"));

        // Parses the shift suffix before the map lookup; unknown keys fall back to th.
        public static string FingerOf(string id) =>
            FingerOfCode.TryGetValue(id.EndsWith("+") ? id.Substring(0, id.Length - 1) : id, out var f) ? f : "th";

        private static KeyStep CharKey(string ch, string lang)
        {
            var k = KeyFor(ch, lang);
            return k == null ? null : Step(k.Value.Code, k.Value.Shift);
        }

        // One target unit's steps. Returns null when not producible exactly.
        public static List<TextUnit> LineUnits(string keyboard, string line, bool onePress = false)
        {
            // NFC first, so that canonically equivalent spellings reach the same single-code-point
            // entries in the reverse tables.
            string s = Js.Nfc(line);
            var units = new List<TextUnit>();
            // For qwerty, each code point is its own unit with exactly one step: "Hi" gives "H"
            // (KeyH+) and "i" (KeyI).
            if (keyboard == "qwerty")
            {
                foreach (string ch in Js.CodePoints(s))
                {
                    var k = CharKey(ch, "english");
                    // One unmappable character makes the whole line null rather than being
                    // skipped.
                    if (k == null) return null;
                    units.Add(new TextUnit { Text = ch, Keys = new List<KeyStep> { k } });
                }
                return units;
            }
            // For mangal-inscript, each cluster from RemingtonKeys.Clusters is one unit, and each
            // of its code points is one Inscript step. With onePress, shortcut runs inside the
            // cluster are collapsed.
            if (keyboard == "mangal-inscript")
            {
                foreach (string t in RemingtonKeys.Clusters(s))
                {
                    var steps = new List<KeyStep>();
                    foreach (string ch in Js.CodePoints(t))
                    {
                        var k = CharKey(ch, "hindi");
                        if (k == null) return null;
                        steps.Add(k);
                    }
                    units.Add(new TextUnit { Text = t, Keys = onePress ? JoinOnePress(steps) : steps });
                }
                return units;
            }
            // Any other keyboard goes through ToKrutiParts: part.C is the text shown, and part.K
            // holds the characters actually typed, looked up on the English table.
            var parts = RemingtonKeys.ToKrutiParts(s);
            if (parts == null) return null;
            foreach (var part in parts)
            {
                var steps = new List<KeyStep>();
                foreach (string ch in Js.CodePoints(part.K))
                {
                    var k = CharKey(ch, "english");
                    if (k == null) return null;
                    steps.Add(k);
                }
                units.Add(new TextUnit { Text = part.C, Keys = steps });
            }
            return units;
        }

        // Mangal one-touch: greedy shortcut replacement.
        private static readonly string[] OnePress = { "Digit5+", "Digit6+", "Digit7+", "Digit8+", "Digit3+", "Digit4+" };
        /// <summary>
        /// Greedy left-to-right pass over the steps. At each position the shortcuts are tried in
        /// OnePress order, and the first one ShortcutSteps accepts replaces its n steps with its
        /// own single step. Otherwise one step is copied through unchanged.
        /// </summary>
        private static List<KeyStep> JoinOnePress(List<KeyStep> keys)
        {
            var out_ = new List<KeyStep>();
            for (int i = 0; i < keys.Count;)
            {
                int n = 0;
                // The lambda assigns n as a side effect. FirstOrDefault stops at the first match,
                // so n then holds that shortcut's step count.
                string shortcut = OnePress.FirstOrDefault(k => (n = ShortcutSteps("mangal-inscript", k, keys, i)) > 0);
                if (shortcut != null) { out_.Add(ParseKeyId(shortcut)); i += n; }
                else out_.Add(keys[i++]);
            }
            return out_;
        }

        // Every needed key id is in `allowed`.
        public static bool TypeableWith(string keyboard, string text, ISet<string> allowed)
        {
            // Space counts as typeable whatever `allowed` holds, and a line LineUnits cannot
            // produce gives false. Units are built without onePress, so shortcut keys play no
            // part.
            var units = LineUnits(keyboard, text);
            return units != null && units.All(u => u.Keys.All(k => k.Code == "Space" || allowed.Contains(k.Id)));
        }

        // Buffer engines show the unit as rendered by the Remington engine.
        public static string RenderUnit(string layout, string unit) =>
            KeyboardEngine.For(layout).Kind == EngineKind.Buffer ? KeyboardEngine.Remington.Render(unit) : unit;

        // key id → [plain base, shifted] label as the layout renders it, cached per layout.
        private static readonly Dictionary<string, Dictionary<string, string[]>> LabelCache = new();
        /// <summary>
        /// The lock makes check, build and store one step, so concurrent callers never build the
        /// same layout twice. The dictionary returned is the shared cached instance.
        /// </summary>
        public static Dictionary<string, string[]> KeyLabels(string layout)
        {
            lock (LabelCache)
            {
                if (LabelCache.TryGetValue(layout, out var c)) return c;
                // Covers every Qwerty key code, base and shifted. A key with no unit is rendered
                // from "".
                c = Layouts.Qwerty.Keys.ToDictionary(code => code, code => new[]
                {
                    RenderUnit(layout, UnitFor(layout, code) ?? ""),
                    RenderUnit(layout, UnitFor(layout, code, true) ?? ""),
                });
                LabelCache[layout] = c;
                return c;
            }
        }

        // id → readable key name.
        public static string KeyName(string keyboard, string id)
        {
            // For qwerty, "KeyA+" gives "Shift + KeyA". On other keyboards the base character
            // follows in parentheses, as in "KeyA (x)".
            var (baseCh, code, shift) = KeyCap(keyboard, id);
            if (code == "Space") return "Space";
            string text = keyboard == "qwerty" ? code : code + " (" + baseCh + ")";
            return shift ? "Shift + " + text : text;
        }

        // Fingers.
        private static readonly (string Id, string[] Codes)[] FingerGroups =
        {
            ("lp", new[] { "Backquote", "Digit1", "KeyQ", "KeyA", "KeyZ", "ShiftLeft" }),
            ("lr", new[] { "Digit2", "KeyW", "KeyS", "KeyX" }),
            ("lm", new[] { "Digit3", "KeyE", "KeyD", "KeyC" }),
            ("li", new[] { "Digit4", "Digit5", "KeyR", "KeyT", "KeyF", "KeyG", "KeyV", "KeyB" }),
            ("ri", new[] { "Digit6", "Digit7", "KeyY", "KeyU", "KeyH", "KeyJ", "KeyN", "KeyM" }),
            ("rm", new[] { "Digit8", "KeyI", "KeyK", "Comma" }),
            ("rr", new[] { "Digit9", "KeyO", "KeyL", "Period" }),
            ("rp", new[] { "Digit0", "Minus", "Equal", "KeyP", "BracketLeft", "BracketRight", "Backslash", "Semicolon", "Quote", "Slash", "ShiftRight" }),
            ("th", new[] { "Space" }),
        };
        /// <summary>
        /// ToDictionary throws on a repeated code, so each code must belong to exactly one group.
        /// ShiftLeft and ShiftRight are included so Shift steps also have a finger.
        /// </summary>
        public static readonly Dictionary<string, string> FingerOfCode =
            FingerGroups.SelectMany(g => g.Codes.Select(c => (c, g.Id))).ToDictionary(x => x.c, x => x.Item2);
        /// <summary>
        /// Order runs from the left little finger to the right little finger, then the thumb.
        /// </summary>
        public static readonly string[] Fingers = { "lp", "lr", "lm", "li", "ri", "rm", "rr", "rp", "th" };
        public static readonly Dictionary<string, string> FingerName = new()
        {
            ["lp"] = "Left little", ["lr"] = "Left ring", ["lm"] = "Left middle", ["li"] = "Left index",
            ["ri"] = "Right index", ["rm"] = "Right middle", ["rr"] = "Right ring", ["rp"] = "Right little",
            ["th"] = "Thumb",
        };
        public static readonly HashSet<string> HomeKeys = new() { "KeyF", "KeyJ" };
        /// <summary>
        /// Each value is [English, Hindi], indexed the same way as the Title and Tip pairs.
        /// </summary>
        public static readonly Dictionary<string, string[]> FingerLabel = new()
        {
            ["lp"] = new[] { "Left little finger", "बायाँ हाथ · छोटी उंगली" },
            ["lr"] = new[] { "Left ring finger", "बायाँ हाथ · अनामिका" },
            ["lm"] = new[] { "Left middle finger", "बायाँ हाथ · बीच की उंगली" },
            ["li"] = new[] { "Left index finger", "बायाँ हाथ · तर्जनी" },
            ["ri"] = new[] { "Right index finger", "दायाँ हाथ · तर्जनी" },
            ["rm"] = new[] { "Right middle finger", "दायाँ हाथ · बीच की उंगली" },
            ["rr"] = new[] { "Right ring finger", "दायाँ हाथ · अनामिका" },
            ["rp"] = new[] { "Right little finger", "दायाँ हाथ · छोटी उंगली" },
            ["th"] = new[] { "Thumb", "अंगूठा" },
        };
    }
}
