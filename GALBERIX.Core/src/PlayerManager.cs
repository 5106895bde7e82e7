/*
 * Wraps the player endpoints of IPlayerApi: each public method hands its request object and the
 * matching _api method to the inherited ExecuteApiAsync and returns what that yields. Only
 * GetPlayer does more, storing a non-null result on the shared core helper service in one of two
 * slots chosen by UpdateBoardManager. Methods take either Json.JsonPlayer or
 * Json.Member.JsonPlayer, which are separate types, so callers must build the one each signature
 * names.
 */
using GALBERIX.Core.Json;
using GALBERIX.Core.Json.Member;
using System.Threading.Tasks;
using JsonPlayerTrainingHistory = GALBERIX.Core.Json.JsonPlayerTrainingHistory;

namespace GALBERIX.Core
{
    public class PlayerManager : BaseService<IPlayerApi>, IPlayerManager
    {
        /// <summary>
        /// GetPlayer reads this after its await, not when the call starts, so changing it while a
        /// request is in flight changes which slot gets the result. It defaults to true.
        /// </summary>
        public bool UpdateBoardManager { get; set; } = true;

        protected override string ServiceName
        {
            // Appends .svc to GameServices.PlayerService; a value that renders as Player gives
            // Player.svc.
            get { return string.Format("{0}.svc", GameServices.PlayerService); }
        }

        /// <summary>
        /// _api and _coreHelperService are not declared in this class, so they come from
        /// BaseService, which receives every injected service here.
        /// </summary>
        public PlayerManager(ICoreHelperService coreHelperService, ICrypterService crypterService, IDeviceService deviceService, IPopupService popupService, IAuthService authService) : base(coreHelperService, crypterService, deviceService, popupService, authService) { }

        public async Task<Json.JsonPlayer> GetPlayer(Json.JsonPlayer player)
        {
            var jsonPlayer = await ExecuteApiAsync(player, _api.GetPlayer);
            // A null result skips caching, leaves both helper slots as they were, and is returned
            // unchanged.
            if (jsonPlayer != null)
            {
                // True overwrites JsonPlayer and false overwrites JsonPlayerUI, so each non-null
                // result sets exactly one of the two.
                if (UpdateBoardManager)
                {
                    _coreHelperService.JsonPlayer = jsonPlayer;
                }
                else
                {
                    _coreHelperService.JsonPlayerUI = jsonPlayer;
                }
            }
            return jsonPlayer;
        }

        public async Task<JsonTransfermarket> SellPlayer(JsonTransfermarket transfermarket)
        {
            return await ExecuteApiAsync<JsonTransfermarket>(transfermarket, _api.SellPlayer);
        }

        public async Task<Json.Member.JsonPlayer> ChangePlayerName(Json.Member.JsonPlayer player)
        {
            return await ExecuteApiAsync<Json.Member.JsonPlayer>(player, _api.ChangePlayerName);
        }

        /// <summary>
        /// Each Stars variant calls its own endpoint with the same request type, so the method
        /// chosen alone decides which endpoint runs.
        /// </summary>
        public async Task<Json.Member.JsonPlayer> ChangePlayerNameStars(Json.Member.JsonPlayer player)
        {
            return await ExecuteApiAsync<Json.Member.JsonPlayer>(player, _api.ChangePlayerNameStars);
        }

        public async Task<Json.Member.JsonPlayer> ChangePlayerShirtNr(Json.Member.JsonPlayer player)
        {
            return await ExecuteApiAsync<Json.Member.JsonPlayer>(player, _api.ChangePlayerShirtNr);
        }

        public async Task<Json.Member.JsonPlayer> ChangePlayerShirtNrStars(Json.Member.JsonPlayer player)
        {
            return await ExecuteApiAsync<Json.Member.JsonPlayer>(player, _api.ChangePlayerShirtNrStars);
        }

        public async Task<Json.Member.JsonPlayer> ChangePlayerOriginStars(Json.Member.JsonPlayer player)
        {
            return await ExecuteApiAsync<Json.Member.JsonPlayer>(player, _api.ChangePlayerOriginStars);
        }

        public async Task<JsonPlayerTrainingHistory> GetPlayerTrainingHistory(JsonPlayerTrainingHistory playerTrainingHistory)
        {
            return await ExecuteApiAsync(playerTrainingHistory, _api.GetPlayerTrainingHistory);
        }

        public async Task<JsonTeam_TrainingCamp> SaveTrainingCamp(JsonTeam_TrainingCamp team_TrainingCamp)
        {
            return await ExecuteApiAsync<JsonTeam_TrainingCamp>(team_TrainingCamp, _api.SaveTrainingCamp);
        }

        public async Task<Json.Member.JsonPlayer> HealPlayer(Json.Member.JsonPlayer jsonPlayer)
        {
            return await ExecuteApiAsync(jsonPlayer, _api.HealPlayer);
        }

        public async Task<Json.Member.JsonPlayer> FirePlayer(Json.Member.JsonPlayer jsonPlayer)
        {
            return await ExecuteApiAsync(jsonPlayer, _api.FirePlayer);
        }

        public async Task<JsonTransfermarket> BidPlayer(JsonTransfermarket transfermarket)
        {
            return await ExecuteApiAsync(transfermarket, _api.BidPlayer);
        }

        /// <summary>
        /// These training methods take and return Json.JsonPlayer, unlike the name, shirt, origin,
        /// heal and fire methods above, which use Json.Member.JsonPlayer.
        /// </summary>
        public async Task<Json.JsonPlayer> SaveTeamTraining(Json.JsonPlayer player)
        {
            return await ExecuteApiAsync(player, _api.SaveTeamTraining);
        }

        public async Task<Json.JsonPlayer> SaveIndividualPlayerTraining(Json.JsonPlayer player)
        {
            return await ExecuteApiAsync(player, _api.SaveIndividualPlayerTraining);
        }

        public async Task<Json.JsonPlayer> RenewIndividualPlayerTraining(Json.JsonPlayer player)
        {
            return await ExecuteApiAsync(player, _api.RenewIndividualPlayerTraining);
        }

        public async Task<Json.JsonPlayer> RenewAllIndividualPlayerTraining(Json.JsonPlayer player)
        {
            return await ExecuteApiAsync(player, _api.RenewAllIndividualPlayerTraining);
        }
    }
}
