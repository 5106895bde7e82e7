/*
 * Turns pasted text into stored practice passages and checks whether a chosen keyboard can type
 * them. Prepare clips the raw paste, detects and converts Krutidev-glyph text, picks Hindi or
 * English by counting letters, flows whitespace and applies Typeable's per-language replacements,
 * then cuts to MaxChars at a word. Untypeable and WithoutWords both work on decomposed characters:
 * the first lists characters missing from a cached per-keyboard set, and the second drops the
 * words that contain them. SplitParts and Sentences break long texts into parts, which OwnPassage
 * exposes under ids that ParseOwnId reads back, while Make, WithText and ForStore build and bound
 * the saved list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GALBERIX.Core.Keyboards;
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Typing
{
    // Own-text typing. A pasted passage is normalized, trimmed, and split
    // into parts when it is long. Pasted Krutidev becomes Unicode.
    public static class OwnText
    {
        /// <summary>
        /// Character class for one whitespace character, including no-break, ideographic and
        /// byte-order-mark spaces; it is concatenated into several patterns below.
        /// </summary>
        private const string Ws = "[\\t\\n\\v\\f\\r \u00A0\u1680\u2000-\u200A\u2028\u2029\u202F\u205F\u3000\uFEFF]";

        /// <summary>
        /// Used for both languages: dash variants become a hyphen, invisible joiners, direction
        /// marks and soft hyphens are deleted, and narrow or no-break spaces become plain spaces.
        /// </summary>
        private static readonly Dictionary<string, string> Common = new Dictionary<string, string> {
            ["—"] = "-", ["–"] = "-", ["‒"] = "-", ["−"] = "-", ["‐"] = "-", ["‑"] = "-",
            ["…"] = "...", ["\u200B"] = "", ["\u200C"] = "", ["\u200D"] = "", ["\u200E"] = "", ["\u200F"] = "",
            ["\u2060"] = "", ["\u00AD"] = "", ["\uFEFF"] = "", ["\u00A0"] = " ", ["\u2009"] = " ", ["\u202F"] = " ", ["\u2007"] = " ",
        };
        /// <summary>
        /// Used for English only: symbols and letters beyond plain ASCII are spelled out, and
        /// Cyrillic letters that look like Latin ones are replaced by those Latin letters.
        /// </summary>
        private static readonly Dictionary<string, string> English = new Dictionary<string, string> {
            ["°C"] = " degrees C", ["°F"] = " degrees F", ["°"] = " degrees", ["×"] = "x",
            ["·"] = "", ["‖"] = "", ["∆"] = "Delta", ["¥"] = "Yen ", ["ł"] = "l", ["Ł"] = "L",
            ["ı"] = "i", ["ø"] = "o", ["Ø"] = "O", ["æ"] = "ae", ["Æ"] = "AE", ["œ"] = "oe", ["Œ"] = "OE",
            ["ß"] = "ss", ["⁄"] = "/",
            ["А"] = "A", ["В"] = "B", ["С"] = "C", ["Е"] = "E", ["Н"] = "H", ["К"] = "K", ["М"] = "M",
            ["О"] = "O", ["Р"] = "P", ["Т"] = "T", ["Х"] = "X",
            ["а"] = "a", ["е"] = "e", ["о"] = "o", ["р"] = "p", ["с"] = "c", ["у"] = "y", ["х"] = "x", ["г"] = "r",
        };

        private static readonly Func<string, string> CommonFix = Replacer(Common);
        private static readonly Func<string, string> EnglishFix = Replacer(English);

        private static readonly Regex Rupee = new Regex("₹" + Ws + "*");

        private static readonly HashSet<string> KrutiWords = new HashSet<string> {
            "ds", "dh", "dk", "dks", "esa", "gS", "gSa", "gSA", "gSaA", "vkSj", "ls", "us",
            "ij", "Hkh", ";g", "fd", ",d", "bl", "Fkk", "Fkh", "fy,", "tks", "ugha", "dj", "gks",
        };

        private static readonly Regex Newlines = new Regex("\r\n?");
        private static readonly Regex Hyphen = new Regex("([a-z])-\n" + Ws + "*([a-z])");
        private static readonly Regex AnySpace = new Regex("[ \\x00-\\x1F\u00A0\u1680\u2000-\u200A\u2028\u2029\u202F\u205F\u3000\uFEFF\u007F]+");
        private static readonly Regex Danda = new Regex(Ws + "*\\|");
        private static readonly Regex SpaceBeforeStop = new Regex(Ws + "+([।,])");

        /// <summary>
        /// Counted in code points, so a supplementary character counts once.
        /// </summary>
        public const int MaxChars = 60000;
        public const int MinChars = 20;
        public const int Keep = 10;
        /// <summary>all own texts together, in characters</summary>
        public const int MaxStored = 400000;
        /// <summary>
        /// Code-point ceiling for one part: any text above it is split, and a small leftover merges
        /// into the previous part only while the result stays under it.
        /// </summary>
        private const int MaxPart = 20000;
        private const int PartChars = 3000;

        public const string OwnPrefix = "own-";
        /// <summary>
        /// Ordinal prefix check; null gives false.
        /// </summary>
        public static bool IsOwnId(string id) => id != null && id.StartsWith(OwnPrefix, StringComparison.Ordinal);

        private static Func<string, string> Replacer(Dictionary<string, string> map)
        {
            // Keys are joined longest first so a longer key wins over its prefix: in "30°C" the
            // "°C" entry matches and gives "30 degrees C", where "°" alone would give "30
            // degreesC".
            var re = new Regex(string.Join("|", map.Keys.OrderByDescending(k => k.Length).Select(Regex.Escape)), RegexOptions.CultureInvariant);
            return s => re.Replace(s, m => map[m.Value]);
        }

        private static string StripMarks(string s)
        {
            var sb = new StringBuilder(s.Length);
            // Decomposing splits an accented letter into its base letter plus a combining mark, so
            // dropping NonSpacingMark characters and recomposing turns "café" into "cafe".
            var d = s.Normalize(NormalizationForm.FormD);
            foreach (char c in d)
            {
                if (char.GetUnicodeCategory(c) != global::System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>Normalize so the machine can take the passage, without losing meaning.</summary>
        public static string Typeable(string language, string text)
        {
            // Hindi keeps its Devanagari combining signs, so it gets only the common replacements
            // plus the abbreviation sign mapped to a full stop.
            string t = CommonFix(text);
            if (language == "hindi")
            {
                return t.Replace("॰", ".");
            }
            // English is compatibility-normalized, then the common map runs again on that result;
            // a rupee sign and any whitespace after it become "Rs ", so "₹ 500" gives "Rs 500".
            t = Rupee.Replace(CommonFix(t.Normalize(NormalizationForm.FormKC)), "Rs ");
            return StripMarks(EnglishFix(t));
        }

        public static string DetectLanguage(string text)
        {
            int an = 0;
            int lat = 0;
            foreach (char c in text)
            {
                if (c >= 0x0900 && c <= 0x097F)
                {
                    an++;
                }
                else if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
                {
                    lat++;
                }
            }
            // Devanagari-block characters are counted against ASCII letters, and Hindi wins when
            // they exceed half the Latin count: 30 Devanagari and 50 Latin give 30 > 25, so Hindi.
            // Empty or letterless text gives 0 > 0, so English.
            return an > lat * 0.5 ? "hindi" : "english";
        }

        /// <summary>Text typed in the legacy Krutidev font: ASCII glyphs standing in for Hindi.</summary>
        public static bool LooksKruti(string text)
        {
            // Any real Devanagari means the text is already Unicode.
            if (text.Any(c => c >= 0x0900 && c <= 0x097F))
            {
                return false;
            }
            var words = Js.SplitWords(text);
            if (words.Count < 4)
            {
                return false;
            }
            var hit = words.Where(w => KrutiWords.Contains(w)).ToList();
            // Needs at least two distinct marker words and marker hits above 12% of all words: 20
            // words with 3 hits from 2 distinct markers gives 0.15, so true, while a single marker
            // repeated never qualifies.
            return new HashSet<string>(hit).Count >= 2 && (double)hit.Count / words.Count > 0.12;
        }

        /// <summary>
        /// Normalizes line ends and rejoins a lowercase word hyphenated across a line break
        /// ("exam-\nple" becomes "example"). It then collapses every run of spaces and control
        /// characters, newlines included, into one space and trims.
        /// </summary>
        public static string Flow(string text)
            => Js.Trim(AnySpace.Replace(Hyphen.Replace(Newlines.Replace(text, "\n"), "$1$2"), " "));

        public static Prepared Prepare(string raw)
        {
            // Clipping by UTF-16 length bounds the work on huge pastes; the clip is reported
            // through Cut even when the prepared text ends up short.
            string clipped = raw.Length > 120000 ? raw.Substring(0, 120000) : raw;
            bool kruti = LooksKruti(clipped);
            // Detection runs on the raw clip. Krutidev text is flowed before conversion, and any
            // other text goes on unflowed.
            string flown = kruti ? KrutiDev.ToUnicode(Flow(clipped)) : clipped;
            string language = kruti ? "hindi" : DetectLanguage(flown);
            // Flowing again after Typeable collapses spaces its replacements add, such as the
            // leading space of " degrees".
            string t = Flow(Typeable(language, Js.Nfc(Flow(flown))));
            if (language == "hindi")
            {
                // A pipe with any whitespace before it becomes a danda, then whitespace before a
                // danda or comma is removed, so "word | next" becomes "word। next" and "a , b"
                // becomes "a, b".
                t = SpaceBeforeStop.Replace(Danda.Replace(t, "।"), "$1");
            }
            bool cut = Js.CodePointCount(t) > MaxChars || raw.Length > clipped.Length;
            if (cut)
            {
                t = CutAtWord(t, MaxChars);
            }
            return new Prepared { Text = t, Language = language, Kruti = kruti, Cut = cut };
        }

        private static string CutAtWord(string text, int n)
        {
            var cp = Js.CodePoints(text);
            if (cp.Count <= n)
            {
                return text;
            }
            string cut = string.Concat(cp.Take(n));
            int at = cut.LastIndexOf(' ');
            // Backs up to the last space only when it lies past 80% of the cut's UTF-16 length.
            // With n=1000, a space at 950 gives a 950-character result, while a space at 700 keeps
            // the hard cut at 1000 rather than losing almost a third.
            return Js.Trim(at > 0 && at > cut.Length * 0.8 ? cut.Substring(0, at) : cut);
        }

        // ── can the machine type it? ────────────────────────────────────────

        private static IEnumerable<string> Ascii => Enumerable.Range(32, 95).Select(i => ((char)i).ToString());

        /// <summary>
        /// The sets hold decomposed code points, matching how Untypeable and WithoutWords decompose
        /// the text they check.
        /// </summary>
        private static HashSet<string> Charset(IEnumerable<string> parts)
        {
            var set = new HashSet<string>();
            foreach (string p in parts)
            {
                foreach (string c in Js.CodePoints(p.Normalize(NormalizationForm.FormD)))
                {
                    set.Add(c);
                }
            }
            return set;
        }

        private static readonly string[] Curly = { "‘", "’", "“", "”" };

        /// <summary>
        /// Each single key and key sequence goes through the Krutidev converter, so the set holds
        /// the Unicode characters that those keystrokes produce.
        /// </summary>
        private static readonly string[] RemingtonKeys = Ascii
            .Concat(Js.CodePoints("‚¨©¡ÈÊ±ÙäÑéàáâãºíØÝæçÁôêëìï«ÃÅÄ³÷¥è¶¸Þß¼½¾•ÜåŒªîÇ–—™"))
            .Concat(new[] {
                "vk", "vks", "vkS", "bZ", ",s", "[k", ".k", "/k", "'k", "\"k", "ks", "kS",
                "v‚", "Hk", "Fk", "?k", "{k", "fd", "dZ", "b±", "d+" }).ToArray();

        private static HashSet<string> Remington()
        {
            // Curly quotes are added as typeable. "f", "Z" and "Ç" are then removed, so any of
            // them found in a text is reported as untypeable.
            var set = Charset(RemingtonKeys.Select(KrutiDev.ToUnicode).Concat(Curly));
            foreach (string k in new[] { "f", "Z", "Ç" })
            {
                set.Remove(k);
            }
            return set;
        }

        /// <summary>
        /// Character sets by keyboard id, built on first use, shared by all callers and guarded by
        /// locking on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, HashSet<string>> Sets = new Dictionary<string, HashSet<string>>();

        private static HashSet<string> CanType(string keyboard)
        {
            switch (keyboard)
            {
                case "qwerty":
                    return Charset(Ascii.Concat(Curly));
                case "mangal-inscript":
                    return Charset(
                        Layouts.Inscript.Values.SelectMany(v => v)
                        .Concat(Layouts.InscriptAltGr.Values.SelectMany(v => v))
                        .Concat(new[] { " " })
                        .Concat(Curly));
                // Every other keyboard id falls back to the Remington set, cached under that id.
                default:
                    return Remington();
            }
        }

        /// <summary>Distinct characters (decomposed) the chosen machine cannot make, most common first.</summary>
        public static List<(string ch, int count)> Untypeable(string text, string keyboard)
        {
            HashSet<string> have;
            // The lock covers both lookup and build, so concurrent first calls for one keyboard
            // build its set once.
            lock (Sets)
            {
                if (!Sets.TryGetValue(keyboard, out have))
                {
                    Sets[keyboard] = have = CanType(keyboard);
                }
            }
            var order = new List<KeyValuePair<string, int>>();
            var seen = new Dictionary<string, int>();
            // Each missing character keeps the index of its first appearance in order, and repeats
            // increment that entry; newlines are never reported.
            foreach (string ch in Js.CodePoints(text.Normalize(NormalizationForm.FormD)))
            {
                if (ch == "\n" || have.Contains(ch))
                {
                    continue;
                }
                if (seen.TryGetValue(ch, out int i))
                {
                    order[i] = new KeyValuePair<string, int>(ch, order[i].Value + 1);
                }
                else
                {
                    seen[ch] = order.Count;
                    order.Add(new KeyValuePair<string, int>(ch, 1));
                }
            }
            // OrderByDescending is stable, so characters with equal counts stay in
            // first-appearance order.
            return order.OrderByDescending(kv => kv.Value).Select(kv => (kv.Key, kv.Value)).ToList();
        }

        /// <summary>The text without every word that carries one of these characters.</summary>
        public static string WithoutWords(string text, IList<string> chars)
        {
            // Splitting on whitespace runs and rejoining with single spaces also normalizes
            // spacing. Each character is matched ordinally against the word's decomposed form, the
            // same form in which Untypeable returns it.
            return string.Join(" ", Js.WsRun.Split(text).Where(w => !chars.Any(c =>
                w.Normalize(NormalizationForm.FormD).Contains(c))));
        }

        // ── long texts, in parts ────────────────────────────────────────────

        private static int Len(string s, string unit) => unit == "words" ? Js.SplitWords(s).Count : Js.CodePointCount(s);

        public static List<string> SplitParts(string text, double size = 0, string unit = "chars")
        {
            // Default size is 500 words or PartChars characters, never below 1. A text under 1.5
            // times the size and within MaxPart code points stays whole, so a 4400-character text
            // at the default 3000 is one part.
            double target = Math.Max(1, size > 0 ? size : unit == "words" ? 500 : PartChars);
            double cap = target * 1.5;
            if (Len(text, unit) < cap && Js.CodePointCount(text) <= MaxPart)
            {
                return new List<string> { text };
            }
            var parts = new List<string>();
            string cur = "";
            int curLen = 0;
            foreach (string sent in Sentences(text))
            {
                cur = cur != "" ? cur + " " + sent : sent;
                // In chars mode each sentence counts one extra for its joining space, which the -1
                // below discounts; a part closes once it reaches the target or passes 12000 code
                // points.
                curLen += Len(sent, unit) + (unit == "chars" ? 1 : 0);
                if (curLen - 1 >= target || Js.CodePointCount(cur) > 12000)
                {
                    parts.Add(cur); cur = ""; curLen = 0;
                }
            }
            if (cur != "")
            {
                // A leftover counts as small when it is below the target (if a size was given) or
                // below 40% of it (if not). A small leftover joins the previous part while both
                // together stay under MaxPart, so 1000 leftover characters at target 3000 (under
                // 1200) are appended.
                bool big = size > 0 ? Len(cur, unit) >= target : Len(cur, unit) >= target * 0.4;
                if (!big && parts.Count > 0 && Js.CodePointCount(parts[parts.Count - 1]) + Js.CodePointCount(cur) < MaxPart)
                {
                    parts[parts.Count - 1] += " " + cur;
                }
                else
                {
                    parts.Add(cur);
                }
            }
            return parts;
        }

        /// <summary>
        /// A sentence ends at . ! ? or a danda, optionally followed by one closing quote or
        /// bracket, and then whitespace.
        /// </summary>
        private static readonly Regex SentenceEnd = new Regex(@"([.!?।][""'”’)]?)" + Ws + "+");

        private static List<string> Sentences(string text)
        {
            var sents = new List<string>();
            // The whitespace after each sentence end becomes a newline to split on; empty pieces
            // are dropped below.
            foreach (string piece in SentenceEnd.Replace(text, "$1\n").Split('\n'))
            {
                string rest = piece;
                // Pieces over 1500 code points are cut into chunks of about 1000 at word
                // boundaries, so one long sentence cannot make a part oversized.
                while (Js.CodePointCount(rest) > 1500)
                {
                    string cut = CutAtWord(rest, 1000);
                    sents.Add(cut);
                    rest = Js.Trim(rest.Substring(cut.Length));
                }
                if (rest != "")
                {
                    sents.Add(rest);
                }
            }
            return sents;
        }

        // ── stored own texts ────────────────────────────────────────────────

        private static readonly Regex OwnIdRe = new Regex("^own-([a-z0-9]{4,20})\\.(\\d{1,4})$");

        public static Passage OwnPassage(OwnTextItem o, List<string> parts, int part)
        {
            // The part index is clamped into range: asking for part 5 of a three-part text gives
            // index 2, id suffix ".2" and title "(3/3)".
            int i = Math.Min(Math.Max(0, part), parts.Count - 1);
            return new Passage
            {
                Id = $"{OwnPrefix}{o.Id}.{i}",
                Title = parts.Count > 1 ? $"{o.Title} ({i + 1}/{parts.Count})" : o.Title,
                Language = o.Language,
                Layout = "",
                Category = "",
                Difficulty = "",
                Text = parts[i],
            };
        }

        public static (string id, int part)? ParseOwnId(string id)
        {
            // Accepts "own-", 4 to 20 lowercase letters or digits, a dot, then 1 to 4 digits:
            // "own-k3x9ab.2" gives ("k3x9ab", 2), and null or anything else gives null.
            var m = OwnIdRe.Match(id ?? "");
            return m.Success ? (m.Groups[1].Value, int.Parse(m.Groups[2].Value)) : ((string, int)?)null;
        }

        private static readonly Regex Ctl = new Regex("[\\t\\n\\v\\f\\r \u00A0\u1680\u2000-\u200A\u2028\u2029\u202F\u205F\u3000\uFEFF\0-\u001F]+");

        /// <summary>
        /// Whitespace and control-character runs become one space, and the trimmed result is
        /// limited to 80 code points, so no surrogate pair is split.
        /// </summary>
        public static string CleanTitle(string s) => string.Concat(Js.CodePoints(Js.Trim(Ctl.Replace(s ?? "", " "))).Take(80));

        /// <summary>
        /// Built from the first six whitespace-separated words and capped at 60 code points.
        /// </summary>
        public static string TitleOf(string text)
            => string.Concat(Js.CodePoints(CleanTitle(string.Join(" ", Js.WsRun.Split(text).Take(6)))).Take(60));

        /// <summary>
        /// Lowercase base 36 with the most significant digit first: 1295 = 35×36+35 gives "zz".
        /// </summary>
        public static string Base36(long n)
        {
            if (n == 0)
            {
                return "0";
            }
            const string digits = "0123456789abcdefghijklmnopqrstuvwxyz";
            var sb = new StringBuilder();
            while (n > 0)
            {
                sb.Insert(0, digits[(int)(n % 36)]);
                n /= 36;
            }
            return sb.ToString();
        }

        /// <summary>
        /// System.Random is not thread-safe, so each draw below is taken under a lock.
        /// </summary>
        private static readonly Random Rng = new Random();

        public static OwnTextItem Make(string title, string text, string language, long now)
        {
            int rnd;
            lock (Rng)
            {
                rnd = Rng.Next(36 * 36 * 36);
            }
            // The time in base 36 is followed by up to three base-36 random digits (below 36³ =
            // 46656); neither part is padded.
            string id = Base36(now) + Base36(rnd);
            string t = CleanTitle(title);
            return new OwnTextItem
            {
                Id = id,
                Title = t != "" ? t : TitleOf(text),
                Language = language,
                Text = text,
                Part = 0,
                At = now,
            };
        }

        /// <summary>The text put before the others, at most Keep, none twice.</summary>
        public static List<OwnTextItem> WithText(List<OwnTextItem> list, OwnTextItem o)
            => Enumerable.Concat(new[] { o }, list.Where(x => x.Id != o.Id)).Take(Keep).ToList();
        /// <summary>
        /// Keeps at most Keep items while the running total of text lengths stays within MaxStored,
        /// and the first item is kept regardless. Because room only falls, every item after the
        /// first overflow is dropped too: lengths 300000, 150000 and 10000 keep only the first.
        /// </summary>
        public static List<OwnTextItem> ForStore(List<OwnTextItem> list)
        {
            int room = MaxStored;
            return list.Take(Keep).Where((o, i) => (room -= o.Text.Length) >= 0 || i == 0).ToList();
        }
    }
}
