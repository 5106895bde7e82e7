using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Models
{
    // One scoring profile: a named, selectable way of computing this exam's headline score.

    public class ScoringProfile
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("label")] public string Label { get; set; }
        [JsonProperty("formula")] public string Formula { get; set; }
        [JsonProperty("params")] public JObject Params { get; set; } = new JObject();
    }
}
