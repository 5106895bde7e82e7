using System;
using Newtonsoft.Json;

namespace GALBERIX.Core.Api
{
    /// <summary>One sign-in of this person's, as the settings list it.
    /// `current` marks the one the asking token holds.</summary>
    public sealed class SessionInfo
    {
        [JsonProperty("id")] public string Id;
        [JsonProperty("userAgent")] public string UserAgent;
        [JsonProperty("ipPrefix")] public string IpPrefix;
        [JsonProperty("createdAt")] public DateTime CreatedAt;
        [JsonProperty("lastSeenAt")] public DateTime LastSeenAt;
        [JsonProperty("current")] public bool Current;
    }
}
