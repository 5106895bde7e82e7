/*
 * Presents the squad operations with plain Guid and value arguments and no header strings. An
 * implementation that forwards to ISquadApi must wrap these arguments in request objects and
 * supply the version and capabilities values itself.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface ISquadService
    {
        Task<SquadResponse> GetPlayers();

        Task<TeamPlayersResponse> GetTeamPlayers(Guid teamId);

        Task<TrainingProgressResponse> GetTrainingProgress(Guid playerId);

        Task<PlayerStatisticsResponse> GetPlayerStatistics(Guid playerId);

        Task<TextResponse> RenamePlayer(Guid playerId, string name);

        Task<TextResponse> ChangeOrigin(Guid playerId, Guid originId);

        Task<ResponseObject> ChangeShirt(Guid playerId, int number);

        /// <summary>
        /// The listing has a duration in hours and a decimal offer.
        /// </summary>
        Task<TransfermarketPlayerResponse> SendToTransfermarket(Guid playerId, int hours, decimal offer);

        Task<ResponseObject> SellPlayer(Guid playerId);

        Task<PlayerContractResponse> ExtendPlayerContract(Guid playerId, bool isPremium, decimal salary);

        /// <summary>
        /// Returns the same response type as ExtendPlayerContract but takes only the player id.
        /// </summary>
        Task<PlayerContractResponse> GetContractRenewalCost(Guid playerId);

        /// <summary>
        /// Strength is a decimal while price is a long.
        /// </summary>
        Task<UpgradeResponse> UpgradePlayer(Guid playerId, decimal strength, long price);

        Task<ResponseObject> HealPlayer(Guid playerId);
    }
}
