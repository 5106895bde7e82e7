/*
 * Holds a warmup's duration in seconds and its text, both read from JSON.
 */
using Newtonsoft.Json;

namespace GALBERIX.Core.Models
{
    public class Warmup
    {
        [JsonProperty("durationSec")] public double DurationSec { get; set; }
        [JsonProperty("text")] public string Text { get; set; }
    }
}
