/*
 * Declares the squad endpoints as a Refit interface, so Refit generates the HTTP client at
 * runtime. Each method sends a POST to its relative path on the client's base address. It
 * serializes the [Body] argument as the request body and copies the two string arguments into the
 * version and capabilities headers. Every call needs both header values, and each response is
 * deserialized into the declared type.
 */
using Refit;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface ISquadApi
    {
        /// <summary>
        /// Takes a plain RequestObject with no id, unlike the per-player calls below that send an
        /// IdRequest.
        /// </summary>
        [Post("/GetPlayers")]
        Task<SquadResponse> GetPlayers([Body]RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetTeamPlayers")]
        Task<TeamPlayersResponse> GetTeamPlayers([Body]IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetTrainingProgress")]
        Task<TrainingProgressResponse> GetTrainingProgress([Body]IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetPlayerStatistics")]
        Task<PlayerStatisticsResponse> GetPlayerStatistics([Body]IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// RenamePlayer and ChangeOrigin both return a TextResponse, while the other changes below
        /// return the bare ResponseObject or their own response types.
        /// </summary>
        [Post("/RenamePlayer")]
        Task<TextResponse> RenamePlayer([Body]RenameRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/ChangeOrigin")]
        Task<TextResponse> ChangeOrigin([Body]OriginRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The shirt number goes in a NumberRequest.
        /// </summary>
        [Post("/ChangeShirt")]
        Task<ResponseObject> ChangeShirt([Body]NumberRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/SellPlayer")]
        Task<ResponseObject> SellPlayer([Body]IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The TransfermarketRequest body is the only one here that is typed for a transfer-market
        /// listing.
        /// </summary>
        [Post("/SendToTransfermarket")]
        Task<TransfermarketPlayerResponse> SendToTransfermarket([Body]TransfermarketRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// Uses the same request and response types as GetPlayerContractCost, so the two differ
        /// only in their path.
        /// </summary>
        [Post("/ExtendPlayerContract")]
        Task<PlayerContractResponse> ExtendPlayerContract([Body]PlayerContractRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetPlayerContractCost")]
        Task<PlayerContractResponse> GetPlayerContractCost([Body]PlayerContractRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The UpgradeRequest body is separate from the IdRequest used by HealPlayer.
        /// </summary>
        [Post("/UpgradePlayer")]
        Task<UpgradeResponse> UpgradePlayer([Body]UpgradeRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/HealPlayer")]
        Task<ResponseObject> HealPlayer([Body]IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

    }
}
