using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Api
{
    /// <summary>The signed-in account as GET /me answers it; its fields are
    /// kept as the server sends them.</summary>
    public sealed class Me
    {
        [JsonExtensionData] public IDictionary<string, JToken> Fields = new Dictionary<string, JToken>();
    }
}
