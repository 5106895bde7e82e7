/*
 * Holds the practice sitting's settings as Newtonsoft JSON fields with fixed camel-case names; the
 * field initializers are the defaults. Two small records sit beside it, one pairing a rule slug
 * with an exam variant and one describing a keyboard option.
 */
using System;
using GALBERIX.Core.Models;
using Newtonsoft.Json;

namespace GALBERIX.Core.Typing
{
    /// <summary>The typing sitting's settings, as the practice store keeps them.</summary>
    public sealed class PracticeConfig
    {
        /// <summary>
        /// "qwerty" is one of the ids that OwnText's typeability check handles specially.
        /// </summary>
        [JsonProperty("keyboard")] public string Keyboard = "qwerty";
        [JsonProperty("limit")] public int Limit = 0;
        [JsonProperty("stopAtLimit")] public bool StopAtLimit = false;
        [JsonProperty("durationMin")] public double DurationMin = 10;
        [JsonProperty("blockDoubleSpace")] public bool BlockDoubleSpace = false;
        [JsonProperty("rules")] public string Rules = "standard";
        [JsonProperty("highlight")] public bool Highlight = false;
        [JsonProperty("wordMarks")] public bool WordMarks = false;
        [JsonProperty("helpers")] public bool Helpers = false;
        [JsonProperty("sound")] public bool Sound = false;
        [JsonProperty("look")] public string Look = "tcs";
        [JsonProperty("backspace")] public string Backspace = "allowed";
        [JsonProperty("fullscreen")] public bool Fullscreen = true;
        [JsonProperty("targetWpm")] public double TargetWpm = 35;
        [JsonProperty("osInscript")] public bool OsInscript = false;

        /// <summary>
        /// MemberwiseClone copies every field; all of them are strings, numbers or booleans, so the
        /// copy shares nothing mutable.
        /// </summary>
        public PracticeConfig Copy() => (PracticeConfig)MemberwiseClone();
        /// <summary>
        /// The change is applied to a fresh copy, leaving this instance untouched.
        /// </summary>
        public PracticeConfig With(Action<PracticeConfig> change) { var c = Copy(); change(c); return c; }
    }

    public sealed class RuleSource
    {
        public string Slug;
        public string ShortName;
        public ExamVariant Variant;
        /// <summary>
        /// Slug and variant id joined by a slash: slug "a" with variant id "b" gives "a/b".
        /// </summary>
        public string Key => Slug + "/" + Variant.Id;
    }

    public sealed class PracticeKeyboard
    {
        public string Id;
        public string Language;
        public string En, Hi;
        public string NoteEn, NoteHi;
    }
}
