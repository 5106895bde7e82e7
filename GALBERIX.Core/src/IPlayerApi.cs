/*
 * Describes the player HTTP endpoints as a Refit interface. Each method POSTs its argument as the
 * serialized body to the route in its attribute, with the version and capabilities headers, and
 * every method returns the same type it sends. Two different player types are used:
 * Json.JsonPlayer for lookup and training, and Json.Member.JsonPlayer for renames, shirt numbers,
 * origin, healing and firing. Both are written namespace-qualified because both namespaces are
 * imported, which would make a bare JsonPlayer ambiguous. Transfers use JsonTransfermarket, and
 * training history and camps use their own types.
 */
using System.Threading.Tasks;
using Refit;
using GALBERIX.Core.Json;
using GALBERIX.Core.Json.Member;
using JsonPlayerTrainingHistory = GALBERIX.Core.Json.JsonPlayerTrainingHistory;

namespace GALBERIX.Core
{
    public interface IPlayerApi
    {
        [Post("/GetPlayer")]
        Task<Json.JsonPlayer> GetPlayer([Body]Json.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// Listing a player for sale and BidPlayer further down share JsonTransfermarket for both
        /// request and reply.
        /// </summary>
        [Post("/SellPlayer")]
        Task<JsonTransfermarket> SellPlayer([Body]JsonTransfermarket jsonTransfermarket, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// Name and shirt number each have a plain route and a separate Stars route; origin has
        /// only a Stars route, ChangePlayerOriginStars.
        /// </summary>
        [Post("/ChangePlayerName")]
        Task<Json.Member.JsonPlayer> ChangePlayerName([Body] Json.Member.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/ChangePlayerNameStars")]
        Task<Json.Member.JsonPlayer> ChangePlayerNameStars([Body] Json.Member.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/ChangePlayerShirtNr")]
        Task<Json.Member.JsonPlayer> ChangePlayerShirtNr([Body] Json.Member.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/ChangePlayerShirtNrStars")]
        Task<Json.Member.JsonPlayer> ChangePlayerShirtNrStars([Body] Json.Member.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/ChangePlayerOriginStars")]
        Task<Json.Member.JsonPlayer> ChangePlayerOriginStars([Body] Json.Member.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// SaveTraining uses Json.JsonPlayer, the same type as the team and individual training
        /// routes below, not the Member type used by the edits above.
        /// </summary>
        [Post("/SaveTraining")]
        Task<Json.JsonPlayer> SaveTraining([Body] Json.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/GetPlayerTrainingHistory")]
        Task<JsonPlayerTrainingHistory> GetPlayerTrainingHistory([Body] JsonPlayerTrainingHistory trainingHistory, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// Camp settings go as a JsonTeam_TrainingCamp rather than a player object.
        /// </summary>
        [Post("/SaveTrainingCamp")]
        Task<JsonTeam_TrainingCamp> SaveTrainingCamp([Body] JsonTeam_TrainingCamp trainingCamp, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// HealPlayer and FirePlayer take the Member player type, so a Json.JsonPlayer from
        /// GetPlayer cannot be passed to them directly.
        /// </summary>
        [Post("/HealPlayer")]
        Task<Json.Member.JsonPlayer> HealPlayer([Body]Json.Member.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
        [Post("/BidPlayer")]
        Task<JsonTransfermarket> BidPlayer([Body]JsonTransfermarket transfermarket, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
        [Post("/FirePlayer")]
        Task<Json.Member.JsonPlayer> FirePlayer([Body]Json.Member.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
        [Post("/SaveTeamTraining")]
        Task<Json.JsonPlayer> SaveTeamTraining([Body]Json.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
        [Post("/SaveIndividualPlayerTraining")]
        Task<Json.JsonPlayer> SaveIndividualPlayerTraining([Body]Json.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
        [Post("/RenewIndividualPlayerTraining")]
        Task<Json.JsonPlayer> RenewIndividualPlayerTraining([Body]Json.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
        /// <summary>
        /// The all-players renewal still takes a single Json.JsonPlayer body, like the
        /// single-player route above it.
        /// </summary>
        [Post("/RenewAllIndividualPlayerTraining")]
        Task<Json.JsonPlayer> RenewAllIndividualPlayerTraining([Body]Json.JsonPlayer jsonPlayer, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
    }
}
