/*
 * Turns loose JSON into validated per-screen overrides, keeps only those that change the exam's
 * resolved rules, and layers them back onto those rules. Clean accepts only known values, then
 * DropExamValues nulls anything matching the exam, so a stored override always means a real
 * change. ToJson writes only the non-null fields. Apply gives a screen's effective rules.
 * RuleCodes and RulesFromCodes describe the backspace, stop-at-limit and double-space changes as
 * stable codes and English and Hindi phrases.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Typing
{
    /// Per-screen overrides of an exam's display and typing rules.
    public sealed class ScreenOverrides
    {
        /// <summary>
        /// Three modes are offered as choices, while validation in Clean uses the separate
        /// four-mode BackspaceModes list.
        /// </summary>
        public static readonly string[] BackspaceChoices =
        {
            "allowed", "current-word", "disabled"
        };

        /// <summary>
        /// Each field is null when the screen follows the exam; after Clean, Look is tcs or
        /// standard and Backspace is one of BackspaceModes.
        /// </summary>
        public string Look;
        public bool? ShowPassage;
        public bool? HighlightCurrentWord;
        public bool? WordMarks;
        public bool? StopAtLimit;
        public bool? BlockDoubleSpace;
        public string Backspace;

        private static readonly string[] BackspaceModes =
            { "allowed", "disabled", "current-word", "previous-word" };

        /// <summary>
        /// True when no field overrides anything, for example after Clean drops every value equal
        /// to the exam's.
        /// </summary>
        public bool IsEmpty =>
            Look == null && ShowPassage == null && HighlightCurrentWord == null &&
            WordMarks == null && StopAtLimit == null && BlockDoubleSpace == null &&
            Backspace == null;

        /// What a backspace mode looks like to a person.
        public static string BackspaceLabel(string mode)
        {
            // An unknown mode comes back unchanged, and a null mode returns null through the
            // default branch.
            switch (mode)
            {
                case "allowed": return "On";
                case "current-word": return "Only in the word being typed";
                case "previous-word": return "This word and the one before";
                case "disabled": return "Off";
                default: return mode;
            }
        }

        /// Normalise untrusted overrides. Values equal to the exam's are
        /// dropped so they are stored as nothing at all.
        public static ScreenOverrides Clean(ResolvedUi ui, JToken raw)
        {
            // Anything that is not a JSON object is read as an empty one, so every override ends
            // up null.
            var o = raw as JObject ?? new JObject();
            // Only genuine JSON booleans count; a string "true" or a number yields null and leaves
            // the rule to the exam.
            bool? tribool(string k) =>
                o[k]?.Type == JTokenType.Boolean ? (bool)o[k] : (bool?)null;
            ScreenOverrides b = new ScreenOverrides();

            // Look is kept only for the two known values; any other string or token type is
            // dropped.
            if (o["look"]?.Type == JTokenType.String && ((string)o["look"] == "tcs" || (string)o["look"] == "standard"))
            {
                b.Look = (string)o["look"];
            }
            b.ShowPassage = tribool("showPassage");
            b.HighlightCurrentWord = tribool("highlightCurrentWord");
            b.WordMarks = tribool("wordMarks");
            b.StopAtLimit = tribool("stopAtLimit");
            b.BlockDoubleSpace = tribool("blockDoubleSpace");
            if (o["backspace"]?.Type == JTokenType.String && BackspaceModes.Contains((string)o["backspace"]))
            {
                b.Backspace = (string)o["backspace"];
            }
            // Validated values equal to the exam's are removed in place before returning.
            return b.DropExamValues(ui);
        }

        /// Drop each override that resolves to what the exam says.
        public ScreenOverrides DropExamValues(ResolvedUi ui)
        {
            if (Look == ui.Look)
            {
                Look = null;
            }
            // ShowPassage is compared with true rather than an exam value, which matches Apply
            // treating a missing ShowPassage as true; only an explicit false survives.
            if (ShowPassage == true)
            {
                ShowPassage = null;
            }
            // A null bool? never equals the exam's bool, so unset fields stay null and only equal
            // values are cleared.
            if (HighlightCurrentWord == ui.HighlightCurrentWord)
            {
                HighlightCurrentWord = null;
            }
            if (WordMarks == ui.WordMarks)
            {
                WordMarks = null;
            }
            if (StopAtLimit == ui.StopAtLimit)
            {
                StopAtLimit = null;
            }
            if (BlockDoubleSpace == ui.BlockDoubleSpace)
            {
                BlockDoubleSpace = null;
            }
            if (Backspace == ui.Backspace)
            {
                Backspace = null;
            }
            return this;
        }

        /// <summary>
        /// Writes only the fields that are set, so empty overrides serialise to an empty object in
        /// the same key shape that Clean reads.
        /// </summary>
        public JObject ToJson()
        {
            var o = new JObject();
            if (Look != null) o["look"] = Look;
            if (ShowPassage != null) o["showPassage"] = ShowPassage.Value;
            if (HighlightCurrentWord != null) o["highlightCurrentWord"] = HighlightCurrentWord.Value;
            if (WordMarks != null) o["wordMarks"] = WordMarks.Value;
            if (Backspace != null) o["backspace"] = Backspace;
            if (StopAtLimit != null) o["stopAtLimit"] = StopAtLimit.Value;
            if (BlockDoubleSpace != null) o["blockDoubleSpace"] = BlockDoubleSpace.Value;
            return o;
        }

        /// <summary>
        /// A shallow copy is enough because every field is a string or a nullable bool.
        /// </summary>
        public ScreenOverrides Copy()
        {
            return (ScreenOverrides)MemberwiseClone();
        }

        /// The resolved display rules once overrides apply.
        public ResolvedUi Apply(ResolvedUi ui)
        {
            // Starts from ui.Copy() and writes each set override onto that result.
            ResolvedUi r = ui.Copy();

            if (Look != null)
            {
                r.Look = Look;
            }
            // ShowPassage is always assigned, and null means shown, so the exam's own ShowPassage
            // never carries through.
            r.ShowPassage = ShowPassage ?? true;
            if (HighlightCurrentWord != null)
            {
                r.HighlightCurrentWord = HighlightCurrentWord.Value;
            }
            if (WordMarks != null)
            {
                r.WordMarks = WordMarks.Value;
            }
            if (Backspace != null)
            {
                r.Backspace = Backspace;
            }
            if (StopAtLimit != null)
            {
                r.StopAtLimit = StopAtLimit.Value;
            }
            if (BlockDoubleSpace != null)
            {
                r.BlockDoubleSpace = BlockDoubleSpace.Value;
            }
            return r;
        }

        /// What these overrides do to a test's rules, as stable codes: one
        /// per changed rule.
        public List<string> RuleCodes(ResolvedUi ui)
        {
            // Look, ShowPassage, HighlightCurrentWord and WordMarks never produce codes. Example:
            // Backspace disabled against an exam that allows it, plus StopAtLimit true against
            // false, gives backspace:disabled then stopAtLimit:on, in this fixed order.
            List<string> o = new List<string>();

            if (Backspace != null && Backspace != ui.Backspace)
            {
                o.Add("backspace:" + Backspace);
            }
            if (StopAtLimit != null && StopAtLimit != ui.StopAtLimit)
            {
                o.Add("stopAtLimit:" + (StopAtLimit == true ? "on" : "off"));
            }
            if (BlockDoubleSpace != null && BlockDoubleSpace != ui.BlockDoubleSpace)
            {
                o.Add("blockDoubleSpace:" + (BlockDoubleSpace == true ? "on" : "off"));
            }
            return o;
        }

        /// Phrases keyed by rule code, English first, then Hindi.
        private static readonly Dictionary<string, string[]> RuleWords =
            new Dictionary<string, string[]>
            {
                ["backspace:allowed"] = new[] { "Backspace: on", "बैकस्पेस चालू" },
                ["backspace:disabled"] = new[] { "Backspace: off", "बैकस्पेस बंद" },
                ["backspace:current-word"] = new[] { "Backspace: only in the word being typed", "बैकस्पेस सिर्फ़ चालू शब्द में" },
                ["backspace:previous-word"] = new[] { "Backspace: this word and the one before", "बैकस्पेस इस और पिछले शब्द में" },
                ["stopAtLimit:on"] = new[] { "Typing stops at the input limit", "इनपुट सीमा पर टाइपिंग रुकती है" },
                ["stopAtLimit:off"] = new[] { "No stop at the input limit", "इनपुट सीमा पर टाइपिंग नहीं रुकती" },
                ["blockDoubleSpace:on"] = new[] { "Double space blocked", "डबल स्पेस बंद" },
                ["blockDoubleSpace:off"] = new[] { "Double space allowed", "डबल स्पेस चालू" },
            };

        /// Rows from codes, in the codes' order; unknown codes are skipped.
        public static List<RuleChange> RulesFromCodes(IEnumerable<string> codes)
        {
            // A null sequence gives an empty list. Key is the text before the first colon, so
            // stopAtLimit:on gives stopAtLimit. Codes missing from RuleWords are dropped.
            return (codes ?? Enumerable.Empty<string>())
                .Where(c => RuleWords.ContainsKey(c))
                .Select(c => new RuleChange
                {
                    Key = c.Split(':')[0],
                    Code = c,
                    En = RuleWords[c][0],
                    Hi = RuleWords[c][1],
                })
                .ToList();
        }

        /// The rule changes these overrides impose on one test: one row per
        /// changed rule.
        public List<RuleChange> RuleChanges(ResolvedUi ui)
        {
            // Rows follow RuleCodes' fixed order: backspace, then stop-at-limit, then double
            // space.
            return RulesFromCodes(RuleCodes(ui));
        }
    }
}
