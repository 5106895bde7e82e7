#pragma warning disable
namespace GameTrainer.Core
{
    using System.Text.Json.Serialization;
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
    [JsonSerializable(typeof(LicensePayload))]
    [JsonSerializable(typeof(LicenseCrypto.RawPayloadDto))]
    internal sealed partial class LicenseJsonContext : JsonSerializerContext
    {
    }
}
#pragma warning restore
