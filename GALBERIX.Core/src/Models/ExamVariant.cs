using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace GALBERIX.Core.Models
{
    // One variant of an exam: paper × scheme × language/script = one attempt.
    public class ExamVariant
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("label")] public string Label { get; set; }
        [JsonProperty("language")] public string Language { get; set; } // english | hindi | marathi
        [JsonProperty("durationSec")] public double DurationSec { get; set; }
        [JsonProperty("targetWpm")] public double TargetWpm { get; set; }
        [JsonProperty("skin")] public string Skin { get; set; }

        /// <summary>How speed is computed; defaults to "duration".</summary>
        [JsonProperty("speedBasis")] public string SpeedBasis { get; set; } = "duration";

        [JsonProperty("keyboards")] public List<string> Keyboards { get; set; } = new List<string>();
        [JsonProperty("passage")] public PassageSize Passage { get; set; } = new PassageSize();
        /// <summary>Engine options.</summary>
        [JsonProperty("ui")] public JObject Ui { get; set; } = new JObject();
        [JsonProperty("warmup", NullValueHandling = NullValueHandling.Ignore)] public Warmup Warmup { get; set; }
        /// <summary>Custom setup defaults.</summary>
        [JsonProperty("custom", NullValueHandling = NullValueHandling.Ignore)] public CustomSetup Custom { get; set; }

        /// <summary>Scoring profiles for the headline score.</summary>
        [JsonProperty("profiles")] public List<ScoringProfile> Profiles { get; set; } = new List<ScoringProfile>();
    }
}
