/*
 * Runtime helpers that read the settings Practice.Build writes: ResolvedUi.For merges a skin's
 * preset flags with the typed overrides found in a variant's Ui JSON. Backspace.EditFloor finds
 * how far back deletion may reach. WordsWithinLimit counts the words that fall inside a passage
 * limit. WarmupRules picks the warm-up duration and text for a variant.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GALBERIX.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Typing
{
	public static class Backspace
	{
		/// <summary>
		/// Matches runs of characters outside the listed whitespace set, so each match is one word
		/// with its start index.
		/// </summary>
		static readonly Regex NonSpace = new Regex("[^\\t\\n\\v\\f\\r \\u00A0\\u1680\\u2000-\\u200A\\u2028\\u2029\\u202F\\u205F\\u3000\\uFEFF]+", RegexOptions.CultureInvariant);
		public static int EditFloor(string text, int floor)
		{
			var ms = NonSpace.Matches(text);
			// If the text ends in whitespace, the last match is a finished word; otherwise it is
			// the word still being typed and is left out of the count.
			int editStart = (text == "" || Text.Js.IsWs(text[text.Length - 1])) ? ms.Count : ms.Count - 1;
			// Returns the start of the word before the one being typed, e.g. "ab cd ef" and "ab cd
			// " both give 3, the start of "cd"; it is never below floor, and it is 0 when there is
			// no earlier word.
			return System.Math.Max(floor, editStart > 0 ? ms[editStart - 1].Index : 0);
		}
	}

	public sealed class ResolvedUi
	{
		public bool Toolbar, KeyboardBar, GreenBox, HighlightCurrentWord, ShowKeystrokeCounter;
		public bool StopAtLimit, AllowRepeatPassage, PaperMode, WordMarks, BlockDoubleSpace;
		public bool LockSubmit, SubmitAtLimit;
		public string Look = "standard", SoundDefault = "off", Backspace = "allowed";
		public bool PassageScroll = true, FullscreenOnStart = true, FontResize = true;
		public bool LockSpaceAtEnd = true, ShowPassage = true;

		/// <summary>
		/// Every field is a bool or a string, so changing the copy's fields leaves the original
		/// unchanged.
		/// </summary>
		public ResolvedUi Copy() => (ResolvedUi)MemberwiseClone();

		public static ResolvedUi For(ExamVariant v)
		{
			var d = new ResolvedUi();
			// An unknown or null skin keeps the field defaults above.
			switch (v.Skin)
			{
				case "tcs":
					d.Look = "tcs"; d.GreenBox = true;
					break;
				case "upsssc":
					d.Toolbar = true; d.KeyboardBar = true; d.GreenBox = true;
					d.PassageScroll = false; d.HighlightCurrentWord = true;
					break;
				case "standard":
					d.Toolbar = true; d.GreenBox = true; d.PassageScroll = false;
					break;
				case "court":
					d.KeyboardBar = true;
					break;
				case "paper":
					d.Toolbar = true; d.PaperMode = true;
					break;
			}
			JObject ui = v.Ui ?? new JObject();
			// Overrides apply only when the JSON value has the matching type; otherwise the preset
			// value stays.
			bool B(string k, bool cur) => (ui.TryGetValue(k, out var t) && t.Type == JTokenType.Boolean) ? (bool)t : cur;
			string S(string k, string cur) => (ui.TryGetValue(k, out var t) && t.Type == JTokenType.String) ? (string)t : cur;
			d.Toolbar = B("toolbar", d.Toolbar);
			d.KeyboardBar = B("keyboardBar", d.KeyboardBar);
			d.GreenBox = B("greenBox", d.GreenBox);
			d.PassageScroll = B("passageScroll", d.PassageScroll);
			d.FullscreenOnStart = B("fullscreenOnStart", d.FullscreenOnStart);
			d.HighlightCurrentWord = B("highlightCurrentWord", d.HighlightCurrentWord);
			d.ShowKeystrokeCounter = B("showKeystrokeCounter", d.ShowKeystrokeCounter);
			d.SoundDefault = S("soundDefault", d.SoundDefault);
			d.Backspace = S("backspace", d.Backspace);
			d.LockSpaceAtEnd = B("lockSpaceAtEnd", d.LockSpaceAtEnd);
			d.StopAtLimit = B("stopAtLimit", d.StopAtLimit);
			d.AllowRepeatPassage = B("allowRepeatPassage", d.AllowRepeatPassage);
			d.PaperMode = B("paperMode", d.PaperMode);
			d.WordMarks = B("wordMarks", d.WordMarks);
			d.BlockDoubleSpace = B("blockDoubleSpace", d.BlockDoubleSpace);
			d.LockSubmit = B("lockSubmit", d.LockSubmit);
			d.SubmitAtLimit = B("submitAtLimit", d.SubmitAtLimit);
			// Look is never read from JSON, only from the skin, so this fallback runs last: for
			// the standard look, font resizing follows the final Toolbar value, and for "tcs" it
			// stays true.
			d.FontResize = (ui.TryGetValue("fontResize", out var fr) && fr.Type == JTokenType.Boolean) ? (bool)fr : (d.Look == "standard" ? d.Toolbar : d.FontResize);
			return d;
		}

		public static int WordsWithinLimit(string text, PassageSize passage)
		{
			List<string> words = Text.Js.SplitWords(Text.Js.Trim(text));
			// A size of 0 means no limit, and every word counts.
			if (passage.Size == 0) return words.Count;
			// Any unit other than "words" is measured in characters.
			if (passage.Unit == "words") return (int)System.Math.Min(words.Count, passage.Size);
			int chars = 0, count = 0;
			foreach (string w in words)
			{
				// A word counts if the limit is not yet reached when it starts, e.g. "ab cde f"
				// with limit 5: after "ab" chars is 3, after "cde" it is 7, so 2 words.
				if (chars >= passage.Size) break;
				count++;
				// Code points are counted, so characters outside the Basic Multilingual Plane
				// count once, and one more is added for the separating space.
				chars += Text.Js.CodePointCount(w) + 1;
			}
			return count;
		}
	}

	public sealed class RuleChange
	{
		public string Key, Code, En, Hi;
	}

	public static class WarmupRules
	{
		public const int WarmupSec = 60;

		public static readonly Dictionary<string, string> Text = new Dictionary<string, string>
		{
			["english"] = "The quick brown fox jumps over the lazy dog. The quick brown fox is quick and clever. A lazy dog lies quietly under a tree. Pack my box with five dozen liquor jugs. How quickly daft jumping zebras vex. Practice makes a person perfect. Typing regularly improves speed, accuracy, and confidence. Keep your fingers on the home row keys and type every word carefully.",
			["hindi"] = "भारत एक महान देश है। यहाँ की संस्कृति और इतिहास बहुत समृद्ध हैं। प्रत्येक विद्यार्थी को जीवन में सफलता प्राप्त करने के लिए नियमित अभ्यास करना चाहिए। टाइपिंग की गति बढ़ाने के साथ शुद्धता पर ध्यान देना भी आवश्यक है। परीक्षा के समय शांत रहें और दिए गए गद्यांश को ध्यानपूर्वक टाइप करें। निरंतर अभ्यास सफलता की कुंजी है।",
			["marathi"] = "महाराष्ट्र हे संतांचे आणि कष्टकऱ्यांचे राज्य आहे. प्रत्येक विद्यार्थ्याने रोज थोडा वेळ टंकलेखनाचा सराव केला पाहिजे. वेगाबरोबरच अचूकतेकडे लक्ष देणे तितकेच महत्त्वाचे आहे. परीक्षेच्या वेळी शांत राहा आणि दिलेला उतारा काळजीपूर्वक टाइप करा. बोटे नेहमी मधल्या ओळीवर ठेवा. नियमित सरावानेच यश मिळते."
		};

		public static System.Tuple<double, Passage> For(ExamVariant v)
		{
			// A variant with no Warmup object gets the 60-second default, while a Warmup with
			// DurationSec 0 or less turns warm-up off by returning null.
			double sec = v.Warmup != null ? v.Warmup.DurationSec : WarmupSec;
			if (sec <= 0) return null;
			// The fully qualified name is needed because the Text field of this class hides the
			// Text namespace here.
			string custom = v.Warmup?.Text == null ? "" : GALBERIX.Core.Text.Js.Trim(v.Warmup.Text);
			// Blank custom text falls back to the built-in text for the variant's language, or
			// English for a language with no entry.
			string text = custom.Length > 0 ? custom : (Text.TryGetValue(v.Language, out var t) ? t : Text["english"]);
			return System.Tuple.Create(sec, new Passage
			{
				Title = "Warm-up passage",
				Language = v.Language,
				Layout = "",
				Category = "warmup",
				Difficulty = "",
				Text = text
			});
		}
	}
}
