/*
 * Wraps the squad backend for a team's players and for per-player actions. These read training
 * progress, statistics and contract cost, and perform renaming, changing origin or shirt number,
 * listing on the transfer market, selling, renewing a contract, upgrading and healing. Every
 * method builds a small request keyed by the player or team Guid and forwards it through the base
 * class CallApi.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class SquadService : NewBackendService<ISquadApi>, ISquadService
    {
        protected override string ServiceName => "Squad";

        public async Task<SquadResponse> GetPlayers()
        {
            // An empty RequestObject, rather than null, lets the compiler infer the type
            // arguments.
            return await CallApi(_api.GetPlayers, new RequestObject(), true);
        }

        public async Task<TeamPlayersResponse> GetTeamPlayers(Guid teamId)
        {
            return await CallApi(
                _api.GetTeamPlayers,
                new IdRequest { Id = teamId },
                true);
        }

        public async Task<TrainingProgressResponse> GetTrainingProgress(Guid playerId)
        {
            return await CallApi(
                _api.GetTrainingProgress,
                new IdRequest { Id = playerId },
                true);
        }

        public async Task<PlayerStatisticsResponse> GetPlayerStatistics(Guid playerId)
        {
            return await CallApi(
                _api.GetPlayerStatistics,
                new IdRequest { Id = playerId },
                true);
        }

        public async Task<TextResponse> RenamePlayer(Guid playerId, string name)
        {
            return await CallApi(
                _api.RenamePlayer,
                new RenameRequest { Id = playerId, Name = name },
                true);
        }

        public async Task<TextResponse> ChangeOrigin(Guid playerId, Guid originId)
        {
            // originId is sent in the request's CountryId field.
            return await CallApi(
                _api.ChangeOrigin,
                new OriginRequest { Id = playerId, CountryId = originId },
                true);
        }

        public async Task<ResponseObject> ChangeShirt(Guid playerId, int number)
        {
            return await CallApi(
                _api.ChangeShirt,
                new NumberRequest { Id = playerId, Number = number },
                true);
        }

        /// <summary>
        /// hours and offer are sent as passed; no range is checked here.
        /// </summary>
        public async Task<TransfermarketPlayerResponse> SendToTransfermarket(Guid playerId, int hours, decimal offer)
        {
            return await CallApi(
                _api.SendToTransfermarket,
                new TransfermarketRequest { Id = playerId, Hours = hours, Offer = offer },
                true);
        }

        public async Task<ResponseObject> SellPlayer(Guid playerId)
        {
            return await CallApi(
                _api.SellPlayer,
                new IdRequest { Id = playerId },
                true);
        }

        /// <summary>
        /// isPremium is sent as PremiumRenewal, and salary is sent unchanged.
        /// </summary>
        public async Task<PlayerContractResponse> ExtendPlayerContract(Guid playerId, bool isPremium, decimal salary)
        {
            return await CallApi(
                _api.ExtendPlayerContract,
                new PlayerContractRequest { PlayerID = playerId, PremiumRenewal = isPremium, Salary = salary },
                true);
        }

        public async Task<PlayerContractResponse> GetContractRenewalCost(Guid playerId)
        {
            // The cost lookup reuses PlayerContractRequest with only PlayerID set and leaves the
            // renewal and salary fields unset.
            return await CallApi(
                _api.GetPlayerContractCost,
                new PlayerContractRequest { PlayerID = playerId },
                true);
        }

        public async Task<UpgradeResponse> UpgradePlayer(Guid playerId, decimal strength, long price)
        {
            // IsPremium is always true here, so every upgrade sent through this method is marked
            // premium.
            return await CallApi(
                _api.UpgradePlayer,
                new UpgradeRequest { Id = playerId, Strength = strength, Price = price, IsPremium = true },
                true);
        }

        public async Task<ResponseObject> HealPlayer(Guid playerId)
        {
            return await CallApi(
                _api.HealPlayer,
                new IdRequest { Id = playerId },
                true);
        }
    }
}
