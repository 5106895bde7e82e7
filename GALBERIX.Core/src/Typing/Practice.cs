/*
 * Turns a learner's custom practice settings into a one-off exam definition and a passage lookup.
 * Sanitize rebuilds a PracticeConfig from raw JSON, checking each field against the allowed lists
 * and ranges and falling back to defaults field by field. ApplySource and WithKeyboard then keep
 * the rule preset, timing and target speed in step with the chosen published exam variant and
 * keyboard language. Build and Query read the final config, plus an optional RuleSource, to
 * produce the Exam/ExamVariant pair and the PassageQuery used to fetch text.
 */
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Typing
{
	public static class Practice
	{
		public const string Slug = "practice";
		public const string VariantId = "custom";
		public const int MinSec = 10;
		public const int MaxSec = 10800;

		public static readonly PracticeKeyboard[] Keyboards = new[]
		{
			new PracticeKeyboard { Id = "qwerty", Language = "english", En = "English", Hi = "अंग्रेज़ी", NoteEn = "Any English keyboard (QWERTY)", NoteHi = "कोई भी अंग्रेज़ी कीबोर्ड (QWERTY)" },
			new PracticeKeyboard { Id = "mangal-inscript", Language = "hindi", En = "Hindi · Mangal (Inscript)", Hi = "हिंदी · मंगल (इनस्क्रिप्ट)", NoteEn = "Unicode Inscript layout", NoteHi = "यूनिकोड इनस्क्रिप्ट लेआउट" },
			new PracticeKeyboard { Id = "krutidev", Language = "hindi", En = "Hindi · Kruti Dev", Hi = "हिंदी · कृतिदेव", NoteEn = "Remington Gail keys", NoteHi = "रेमिंगटन गेल की-बोर्ड" },
			new PracticeKeyboard { Id = "mangal-remington", Language = "hindi", En = "Hindi · Mangal (Remington Gail)", Hi = "हिंदी · मंगल (रेमिंगटन गेल)", NoteEn = "Remington keys, Unicode text", NoteHi = "रेमिंगटन कीज़, यूनिकोड टेक्स्ट" }
		};

		public static readonly double[] Durations = new[] { 0.5, 1, 2, 5, 10, 15, 20, 30 };
		public static readonly int[] Limits = new[] { 0, 1000, 1500, 2000, 2500, 3000, 4000 };
		public static readonly string[] Backspaces = new[] { "allowed", "disabled", "current-word", "previous-word" };
		public static readonly Dictionary<string, string> BackspaceLabel = new Dictionary<string, string>
		{
			["allowed"] = "Allowed",
			["disabled"] = "Off",
			["current-word"] = "Current word only",
			["previous-word"] = "Current and previous word"
		};

		/// <summary>
		/// Every id other than "qwerty" counts as Hindi, including unknown ids.
		/// </summary>
		public static string LanguageOf(string kb) => kb == "qwerty" ? "english" : "hindi";

		/// <summary>
		/// Minutes are rounded to whole seconds first, so 0.5 gives "30 sec", 2 gives "2 min" and
		/// 2.5 gives 150 seconds, "2 min 30 sec".
		/// </summary>
		public static string FmtDuration(double min)
		{
			long sec = (long)Text.Js.Round(min * 60);
			if (sec < 60) return sec + " sec";
			long m = sec / 60, s = sec % 60;
			return m + " min" + (s != 0 ? " " + s + " sec" : "");
		}

		public static PracticeConfig Default => new PracticeConfig();
		/// <summary>
		/// Unknown keyboard ids fall under Hindi here, so they get 30.
		/// </summary>
		public static double DefaultTarget(string kb) => LanguageOf(kb) == "hindi" ? 30 : 35;

		public static ScoringProfile StandardProfile => new ScoringProfile { Id = "standard", Label = "Net speed", Formula = "simple-net", Params = new JObject() };

		public static RuleSource FindSource(IList<RuleSource> sources, string rules)
		{
			// "standard" is the preset for no exam rules, so it maps to no source; any key not
			// found also yields null.
			if (rules == "standard") return null;
			return sources.FirstOrDefault(s => s.Key == rules);
		}

		/// <summary>
		/// Drafts and other non-published exams are skipped, and each published exam contributes
		/// one RuleSource per variant.
		/// </summary>
		public static List<RuleSource> RuleSources(IEnumerable<Exam> exams)
		{
			return exams
				.Where(e => e.Status == "published")
				.SelectMany(e => e.Variants.Select(v => new RuleSource { Slug = e.Slug, ShortName = e.ShortName, Variant = v }))
				.ToList();
		}

		// ---- Sanitize (untrusted config) ----
		public static PracticeConfig Sanitize(JToken raw)
		{
			// Anything other than a JSON object, including null, is read as an empty object, so
			// every field takes its default.
			JObject r = raw as JObject ?? new JObject();
			// Only real JSON booleans count; a string such as "true" or a number keeps the
			// default.
			bool Bool(string k, bool def) => (r[k] is JToken v && v.Type == JTokenType.Boolean) ? (bool)r[k] : def;
			bool IsNum(JToken f) => f != null && (f.Type == JTokenType.Integer || f.Type == JTokenType.Float);

			PracticeConfig d = Default;
			// The keyboard must be one of the ids listed in Keyboards; otherwise the default
			// keyboard is kept.
			string kb = (r["keyboard"] is JToken kv && kv.Type == JTokenType.String && Keyboards.Any(k => k.Id == (string)r["keyboard"])) ? (string)r["keyboard"] : d.Keyboard;

			// NaN marks a missing or non-numeric value so the range checks below reject it.
			double durMin = IsNum(r["durationMin"]) ? (double)r["durationMin"] : double.NaN;
			double tgt = IsNum(r["targetWpm"]) ? (double)r["targetWpm"] : double.NaN;

			return new PracticeConfig
			{
				Keyboard = kb,
				DurationMin = (!double.IsNaN(durMin) && !double.IsInfinity(durMin) && durMin * 60 >= MinSec && durMin * 60 <= MaxSec) ? Text.Js.Round(durMin * 60) / 60.0 : d.DurationMin,
				Rules = (r["rules"] is JToken rv && rv.Type == JTokenType.String && ((string)r["rules"]).Length < 120) ? (string)r["rules"] : d.Rules,
				Look = (r["look"] is JToken lv && lv.Type == JTokenType.String && ((string)r["look"] == "tcs" || (string)r["look"] == "standard")) ? (string)r["look"] : d.Look,
				Backspace = (r["backspace"] is JToken bv && bv.Type == JTokenType.String && Backspaces.Contains((string)r["backspace"])) ? (string)r["backspace"] : d.Backspace,
				Limit = (IsNum(r["limit"]) && Limits.Contains((int)(double)r["limit"]) && (double)r["limit"] % 1 == 0) ? (int)(double)r["limit"] : d.Limit,
				StopAtLimit = Bool("stopAtLimit", d.StopAtLimit),
				BlockDoubleSpace = Bool("blockDoubleSpace", d.BlockDoubleSpace),
				Highlight = Bool("highlight", d.Highlight),
				WordMarks = Bool("wordMarks", d.WordMarks),
				Helpers = Bool("helpers", d.Helpers),
				Sound = Bool("sound", d.Sound),
				Fullscreen = Bool("fullscreen", d.Fullscreen),
				OsInscript = Bool("osInscript", d.OsInscript),
				TargetWpm = (!double.IsNaN(tgt) && tgt >= 10 && tgt <= 100) ? Text.Js.Round(tgt) : DefaultTarget(kb)
			};
		}

		public static PracticeConfig ApplySource(PracticeConfig c, RuleSource s)
		{
			// With no source, only the rules and target change; duration, look and the other
			// toggles keep their current values.
			if (s == null)
			{
				return c.With(x =>
				{
					x.Rules = "standard";
					// When called from WithKeyboard, c already holds the new keyboard, so the
					// target follows the new language.
					x.TargetWpm = DefaultTarget(c.Keyboard);
				});
			}
			ResolvedUi ui = ResolvedUi.For(s.Variant);
			return c.With(x =>
			{
				x.Rules = s.Key;
				// Out-of-range variant durations keep the current duration instead of being
				// clamped.
				x.DurationMin = (s.Variant.DurationSec >= MinSec && s.Variant.DurationSec <= MaxSec) ? s.Variant.DurationSec / 60.0 : c.DurationMin;
				x.Look = ui.Look;
				x.Backspace = ui.Backspace;
				x.StopAtLimit = ui.StopAtLimit;
				x.BlockDoubleSpace = ui.BlockDoubleSpace;
				x.Highlight = ui.HighlightCurrentWord;
				x.WordMarks = ui.WordMarks;
				// The variant's target is copied even when it falls outside the 10..100 range that
				// Sanitize enforces.
				x.TargetWpm = s.Variant.TargetWpm;
			});
		}

		// Switch keyboard; on a language change, fall back to standard rules unless
		// the current rule preset matches the new language.
		public static PracticeConfig WithKeyboard(PracticeConfig c, string kb, IList<RuleSource> sources)
		{
			// FindSource is looked up with the old rule key, before any reset.
			PracticeConfig next = c.With(x => x.Keyboard = kb);
			RuleSource src = FindSource(sources, c.Rules);
			bool same = LanguageOf(kb) == LanguageOf(c.Keyboard);
			if (same) return next;
			if (src != null && src.Variant.Language == LanguageOf(kb)) return next;
			return ApplySource(next, null);
		}

		public static string KeyboardLabel(string kb)
		{
			switch (kb)
			{
				case "mangal-inscript": return "Hindi (Mangal Inscript)";
				case "krutidev": return "Hindi (Kruti Dev)";
				case "mangal-remington": return "Hindi (Mangal Remington)";
				// Unknown ids are labelled English, in line with the QWERTY fallback elsewhere.
				default: return "English";
			}
		}

		public static (Exam exam, ExamVariant variant) Build(PracticeConfig c, RuleSource source)
		{
			string lang = LanguageOf(c.Keyboard);
			// A source for the other language is ignored, so the practice runs on plain rules.
			RuleSource src = (source != null && source.Variant.Language == lang) ? source : null;
			// Without a source the StopAtLimit setting is ignored: stopping happens exactly when a
			// character limit is set.
			bool stop = src != null ? c.StopAtLimit : c.Limit > 0;

			// The variant's Ui is deep-cloned so the writes below never touch the shared published
			// variant.
			JObject ui = src != null ? (JObject)(src.Variant.Ui ?? new JObject()).DeepClone() : new JObject();
			string srcLook = src != null ? ResolvedUi.For(src.Variant).Look : null;
			// A "tcs" look always wins; otherwise the source's own skin is kept only when that
			// source resolves to the standard look, and every other case gets "standard".
			string skin = c.Look == "tcs" ? "tcs" : (src != null && srcLook == "standard") ? src.Variant.Skin : "standard";

			bool allowRepeat = ui["allowRepeatPassage"] is JToken av && av.Type == JTokenType.Boolean && (bool)ui["allowRepeatPassage"];
			ui["backspace"] = c.Backspace;
			ui["stopAtLimit"] = stop;
			ui["blockDoubleSpace"] = c.BlockDoubleSpace;
			ui["highlightCurrentWord"] = c.Highlight;
			ui["wordMarks"] = c.WordMarks;
			ui["soundDefault"] = c.Sound ? "on" : "off";
			ui["fullscreenOnStart"] = c.Fullscreen;
			// Without a source, passages may repeat only when the run does not stop at the limit.
			ui["allowRepeatPassage"] = src != null ? (JToken)allowRepeat : !stop;
			ui["lockSubmit"] = false;
			ui["submitAtLimit"] = false;
			ui["paperMode"] = false;

			var variant = new ExamVariant
			{
				Id = VariantId,
				Label = src != null ? KeyboardLabel(c.Keyboard) + " · " + src.ShortName + " rules" : KeyboardLabel(c.Keyboard),
				Language = lang,
				Keyboards = new List<string> { c.Keyboard },
				DurationSec = Text.Js.Round(c.DurationMin * 60),
				Passage = src != null ? src.Variant.Passage : new PassageSize { Unit = "chars", Size = c.Limit },
				TargetWpm = c.TargetWpm,
				Skin = skin,
				Ui = ui,
				SpeedBasis = src != null ? src.Variant.SpeedBasis : "duration",
				Profiles = src != null ? src.Variant.Profiles : new List<ScoringProfile> { StandardProfile },
				Warmup = new Warmup { DurationSec = 0 }
			};
			var exam = new Exam
			{
				Slug = Slug,
				Name = "Custom typing practice",
				ShortName = "Custom Practice",
				Body = "GarsaRia",
				Category = "central",
				Variants = new List<ExamVariant> { variant },
				Content = new JObject(),
				LastVerifiedAt = "",
				Status = "published"
			};
			return (exam, variant);
		}

		public static PassageQuery Query(PracticeConfig c, RuleSource source)
		{
			string lang = LanguageOf(c.Keyboard);
			if (source != null && source.Variant.Language == lang)
			{
				// Any unit other than "chars" is treated as words.
				if (source.Variant.Passage.Unit == "chars")
					return new PassageQuery { Language = lang, Exam = source.Slug, MinChars = (int)source.Variant.Passage.Size };
				return new PassageQuery { Language = lang, Exam = source.Slug, MinWords = (int)source.Variant.Passage.Size };
			}
			// With no limit the query filters by language alone.
			if (c.Limit <= 0) return new PassageQuery { Language = lang };
			return new PassageQuery { Language = lang, MinChars = c.Limit };
		}
	}

	public sealed class PassageQuery
	{
		public string Language, Exam, Category;
		public int MinChars, MinWords;
		/// <summary>
		/// Null fields become empty segments, e.g. Hindi with a 1500-char limit gives
		/// "hindi|||1500|0".
		/// </summary>
		public string Key => $"{Language}|{Exam}|{Category}|{MinChars}|{MinWords}";
	}
}
