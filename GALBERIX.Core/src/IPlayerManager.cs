/*
 * Declares player operations matching the player API method for method, except that it has no
 * SaveTraining. Each takes and returns the same request and reply types as the API, but without
 * the version and capabilities header arguments.
 */
using System.Threading.Tasks;
using GALBERIX.Core.Json;
using GALBERIX.Core.Json.Member;
using JsonPlayerTrainingHistory = GALBERIX.Core.Json.JsonPlayerTrainingHistory;

namespace GALBERIX.Core
{
	public interface IPlayerManager
	{
		/// <summary>
		/// A settable flag; nothing in this interface reads it or ties it to any method.
		/// </summary>
		bool UpdateBoardManager { get; set; }

		/// <summary>
		/// Json.JsonPlayer and Json.Member.JsonPlayer are different types, so check which one a
		/// method expects before passing a player along.
		/// </summary>
		Task<Json.JsonPlayer> GetPlayer(Json.JsonPlayer player);
		Task<JsonTransfermarket> SellPlayer(JsonTransfermarket transfermarket);
		Task<Json.Member.JsonPlayer> ChangePlayerName(Json.Member.JsonPlayer player);
		Task<Json.Member.JsonPlayer> ChangePlayerNameStars(Json.Member.JsonPlayer player);
		Task<Json.Member.JsonPlayer> ChangePlayerShirtNr(Json.Member.JsonPlayer player);
		Task<Json.Member.JsonPlayer> ChangePlayerShirtNrStars(Json.Member.JsonPlayer player);
		Task<Json.Member.JsonPlayer> ChangePlayerOriginStars(Json.Member.JsonPlayer player);
		Task<JsonPlayerTrainingHistory> GetPlayerTrainingHistory(JsonPlayerTrainingHistory playerTrainingHistory);
		Task<JsonTeam_TrainingCamp> SaveTrainingCamp(JsonTeam_TrainingCamp team_TrainingCamp);
		Task<Json.Member.JsonPlayer> HealPlayer(Json.Member.JsonPlayer jsonPlayer);
		Task<Json.Member.JsonPlayer> FirePlayer(Json.Member.JsonPlayer jsonPlayer);
		Task<JsonTransfermarket> BidPlayer(JsonTransfermarket transfermarket);
		Task<Json.JsonPlayer> SaveTeamTraining(Json.JsonPlayer player);
		Task<Json.JsonPlayer> SaveIndividualPlayerTraining(Json.JsonPlayer player);
		Task<Json.JsonPlayer> RenewIndividualPlayerTraining(Json.JsonPlayer player);
		Task<Json.JsonPlayer> RenewAllIndividualPlayerTraining(Json.JsonPlayer player);
	}
}
