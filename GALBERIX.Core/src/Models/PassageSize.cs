/*
 * Holds a passage length as a number plus its unit, which defaults to chars.
 */
using Newtonsoft.Json;

namespace GALBERIX.Core.Models { public class PassageSize
{
    [JsonProperty("size")] public double Size { get; set; }
    [JsonProperty("unit")] public string Unit { get; set; } = "chars"; // chars | words
} }
