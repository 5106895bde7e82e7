using Newtonsoft.Json;

namespace GALBERIX.Core.Models
{
    // Defaults for the custom practice setup.
    public class CustomSetup
    {
        [JsonProperty("examDurationSec")] public double ExamDurationSec { get; set; }
        [JsonProperty("examSize")] public double ExamSize { get; set; }
    }
}
