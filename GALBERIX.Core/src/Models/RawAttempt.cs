using Newtonsoft.Json;
using System.Collections.Generic;

namespace GALBERIX.Core.Models
{
    /// <summary>
    /// A saved test attempt (wire shape). Persisted with its field names (elapsedSec,
    /// backspaces, keyPresses, …) — never change them.
    /// </summary>
    public class RawAttempt
    {
        [JsonProperty("elapsedSec")] public double ElapsedSec { get; set; }
        [JsonProperty("backspaces")] public int Backspaces { get; set; }
        [JsonProperty("keyPresses")] public int KeyPresses { get; set; }
        [JsonProperty("rawKeys", NullValueHandling = NullValueHandling.Ignore)] public int? RawKeys { get; set; }
        [JsonProperty("typedRaw", NullValueHandling = NullValueHandling.Ignore)] public string TypedRaw { get; set; }
        [JsonProperty("originalRaw", NullValueHandling = NullValueHandling.Ignore)] public string OriginalRaw { get; set; }
        [JsonProperty("language")] public string Language { get; set; }
        [JsonProperty("pauses", NullValueHandling = NullValueHandling.Ignore)] public int? Pauses { get; set; }
        [JsonProperty("pausedSec", NullValueHandling = NullValueHandling.Ignore)] public double? PausedSec { get; set; }
        /// <summary>Per-second progress timeline of the attempt.</summary>
        [JsonProperty("timeline", NullValueHandling = NullValueHandling.Ignore)] public List<int> Timeline { get; set; }

        /// <summary>Which passage source this attempt served.</summary>
        [JsonProperty("startToken", NullValueHandling = NullValueHandling.Ignore)] public string StartToken { get; set; }

        // Non-empty defaults so deserialized attempts never carry nulls here.
        [JsonProperty("original")] public string Original { get; set; } = "";
        [JsonProperty("typed")] public string Typed { get; set; } = "";

        public RawAttempt Clone() => (RawAttempt)MemberwiseClone();
    }
}
