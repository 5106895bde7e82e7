/*
 * Declares the team-side request surface as asynchronous calls. Each method takes one request
 * object from GALBERIX.Core.Json or its Member sub-namespace and returns a task of that same type,
 * so one type serves as both request and response. A caller fills the object, awaits the call and
 * reads the result from the returned object. Team, stadium and league reads also take an update
 * flag beside the request object. Several members exist in numbered variants, either next to an
 * unnumbered one or in its place.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface ITeamManager
	{
		Task<GALBERIX.Core.Json.JsonUser> SaveUser(GALBERIX.Core.Json.JsonUser user);
		Task<GALBERIX.Core.Json.JsonDefinitions> GetDefinitions(GALBERIX.Core.Json.JsonDefinitions definitions);
		/// <summary>
		/// GetTeam, GetStadium2 and the four league reads are the only members here with a bool
		/// update argument, passed alongside the request object rather than inside it.
		/// </summary>
		Task<GALBERIX.Core.Json.JsonTeam> GetTeam(GALBERIX.Core.Json.JsonTeam team, bool update);
		Task<GALBERIX.Core.Json.JsonRemoveEmails> RemoveEmails(GALBERIX.Core.Json.JsonRemoveEmails emails);
		/// <summary>
		/// There is no unnumbered GetStadium here; RenewStadiumGrass further down returns the same
		/// JsonStadium type without the update flag.
		/// </summary>
		Task<GALBERIX.Core.Json.JsonStadium> GetStadium2(GALBERIX.Core.Json.JsonStadium stadium, bool update);

		/// <summary>
		/// Press releases use the Member sub-namespace type for both creating and deleting, so a
		/// delete call sends the same object shape as a create.
		/// </summary>
		Task<GALBERIX.Core.Json.Member.JsonPressRelease> CreatePressRelease(GALBERIX.Core.Json.Member.JsonPressRelease pressRelease);
		Task<GALBERIX.Core.Json.Member.JsonPressRelease> DeletePressRelease(GALBERIX.Core.Json.Member.JsonPressRelease pressRelease);

		Task<GALBERIX.Core.Json.JsonTeamLike> DeleteTeamLike(GALBERIX.Core.Json.JsonTeamLike teamLike);



		Task<GALBERIX.Core.Json.JsonLeague> GetLeague(GALBERIX.Core.Json.JsonLeague league, bool update);
		Task<GALBERIX.Core.Json.JsonLeague> GetLeagueShort(GALBERIX.Core.Json.JsonLeague league, bool update);

		Task<GALBERIX.Core.Json.JsonLeague> GetLeagueMatches(GALBERIX.Core.Json.JsonLeague league, bool update);
		Task<GALBERIX.Core.Json.JsonLeague> GetLeagueGoalGetter(GALBERIX.Core.Json.JsonLeague league, bool update);

		Task<GALBERIX.Core.Json.JsonTeamLike> TeamLike(GALBERIX.Core.Json.JsonTeamLike teamLike);

		Task<GALBERIX.Core.Json.JsonMatchDetails> GetMatchDetails(GALBERIX.Core.Json.JsonMatchDetails matchDetails);

		/// <summary>
		/// ChangeStadiumName, both BuyStadiumBuilding variants and SpeedUpStadiumBuilding2 all
		/// exchange JsonStadiumAction, while ChangeTeamName uses JsonTeam like GetTeam.
		/// </summary>
		Task<GALBERIX.Core.Json.JsonStadiumAction> ChangeStadiumName(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction);
		Task<GALBERIX.Core.Json.JsonTeam> ChangeTeamName(GALBERIX.Core.Json.JsonTeam jsonTeam);
		Task<GALBERIX.Core.Json.JsonStadiumAction> BuyStadiumBuilding2(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction);
		Task<GALBERIX.Core.Json.JsonStadiumAction> BuyStadiumBuilding3(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction);
		Task<GALBERIX.Core.Json.JsonTrikot> SetTrikot(GALBERIX.Core.Json.JsonTrikot jsonTrikot);

		Task<GALBERIX.Core.Json.JsonEmblem> SetEmblem(GALBERIX.Core.Json.JsonEmblem jsonEmblem);

		Task<GALBERIX.Core.Json.Member.JsonYouthPlayer> GetYouthPlayer(GALBERIX.Core.Json.Member.JsonYouthPlayer jsonYouthPlayer);
		Task<GALBERIX.Core.Json.Member.JsonYouthPlayer> SpeedUpSpecialScout(GALBERIX.Core.Json.Member.JsonYouthPlayer jsonYouthPlayer);


		Task<GALBERIX.Core.Json.Member.JsonFriendSearch> FindFriend(GALBERIX.Core.Json.Member.JsonFriendSearch jsonFriendSearch);
		Task<GALBERIX.Core.Json.JsonSearchTransfermarket> SearchTransfermarket(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket);
		

		/// <summary>
		/// Bids are requested through a JsonPlayer, not a transfer-market type, and come back in
		/// that same JsonPlayer type.
		/// </summary>
		Task<GALBERIX.Core.Json.JsonPlayer> GetTransfermarketBids(GALBERIX.Core.Json.JsonPlayer jsonPlayer);

		Task<GALBERIX.Core.Json.JsonTestMatch> RunTestMatch (GALBERIX.Core.Json.JsonTestMatch jsonTestGame);
		Task<GALBERIX.Core.Json.JsonHtml> GetHtml (GALBERIX.Core.Json.JsonHtml jsonHtml);

		Task<GALBERIX.Core.Json.JsonLadder> GetLadders(GALBERIX.Core.Json.JsonLadder jsonLadder);
		/// <summary>
		/// Joining and leaving go through one member whose only input is the JsonLadder_Team
		/// object, so the choice of direction has to travel inside that object; the same holds for
		/// JoinLeaveLadder2.
		/// </summary>
		Task<GALBERIX.Core.Json.JsonLadder_Team> JoinLeaveLadder(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team);

		/// <summary>
		/// GetLadders2 and JoinLeaveLadder2 have the same signatures as their unnumbered versions,
		/// so callers choose the variant by name alone.
		/// </summary>
		Task<GALBERIX.Core.Json.JsonLadder> GetLadders2(GALBERIX.Core.Json.JsonLadder jsonLadder);
		Task<GALBERIX.Core.Json.JsonLadder_Team> GetLadderTeams2(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team);
		Task<GALBERIX.Core.Json.JsonLadder_Team> JoinLeaveLadder2(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team);
		Task<GALBERIX.Core.Json.JsonLadderChallenge> GetLadderChallenge2(GALBERIX.Core.Json.JsonLadderChallenge jsonLadderChallenge);

		Task<GALBERIX.Core.Json.JsonFriendly> CreateFriendly(GALBERIX.Core.Json.JsonFriendly jsonFriendly);

		Task<GALBERIX.Core.Json.JsonFriendly> DeleteFriendly(GALBERIX.Core.Json.JsonFriendly jsonFriendly);

		Task<GALBERIX.Core.Json.JsonFriendly> AcceptFriendly(GALBERIX.Core.Json.JsonFriendly jsonFriendly);
		Task<GALBERIX.Core.Json.Member.JsonMatch> EnableMatchPush(GALBERIX.Core.Json.Member.JsonMatch jsonMatch);

		Task<GALBERIX.Core.Json.JsonLadderChallenge> UpdateLadderMatches(GALBERIX.Core.Json.JsonLadderChallenge jsonLadderChallenge);

		Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer> RenewPlayerContract(GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer);
		Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer> UpgradePlayer2(GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer);
		Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer> SellPlayerToBank(GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer);

		Task<GALBERIX.Core.Json.JsonCup> GetCups(GALBERIX.Core.Json.JsonCup jsonCup);
		Task<GALBERIX.Core.Json.JsonSponsor> GetSponsorOffer(GALBERIX.Core.Json.JsonSponsor sponsor);
		Task<GALBERIX.Core.Json.JsonCup> GetCupMatches(GALBERIX.Core.Json.JsonCup jsonCupMatches);

		/// <summary>
		/// Two different JsonSponsorOffer types meet here: creating uses
		/// GALBERIX.Core.Json.JsonSponsorOffer and accepting uses
		/// GALBERIX.Core.Json.Member.JsonSponsorOffer. Both are fully qualified for that reason,
		/// and an object of one type cannot be passed to the other.
		/// </summary>
		Task<GALBERIX.Core.Json.JsonSponsorOffer> CreateNewSponsorOffer(GALBERIX.Core.Json.JsonSponsorOffer sponsorOffer);
		Task<GALBERIX.Core.Json.Member.JsonSponsorOffer> AcceptSponsorOffer(GALBERIX.Core.Json.Member.JsonSponsorOffer sponsorOffer);


		Task<GALBERIX.Core.Json.JsonMatchFormation> GetMatchFormation(GALBERIX.Core.Json.JsonMatchFormation matchFormation);
		Task<GALBERIX.Core.Json.JsonMatchFormation> SetMatchFormation(GALBERIX.Core.Json.JsonMatchFormation matchFormation);

		Task<GALBERIX.Core.Json.JsonBookings> GetBookings(GALBERIX.Core.Json.JsonBookings bookings);
		Task<GALBERIX.Core.Json.JsonBookingsHistory> GetBookingsHistory(GALBERIX.Core.Json.JsonBookingsHistory bookingsHistory);

		Task<GALBERIX.Core.Json.JsonStadiumAction> SpeedUpStadiumBuilding2(GALBERIX.Core.Json.JsonStadiumAction stadiumAction);

		Task<GALBERIX.Core.Json.JsonLeagueID> GetLeagueID(GALBERIX.Core.Json.JsonLeagueID leagueID);

		Task<GALBERIX.Core.Json.JsonStarsPurchase> StarsPurchase(GALBERIX.Core.Json.JsonStarsPurchase starsPurchase);

		Task<GALBERIX.Core.Json.JsonStadium> RenewStadiumGrass(GALBERIX.Core.Json.JsonStadium jsonStadium);

		/// <summary>
		/// Favourites are read and updated through JsonSearchTransfermarket, the same type
		/// SearchTransfermarket uses, so search and favourites share one request and result type.
		/// </summary>
		Task<GALBERIX.Core.Json.JsonSearchTransfermarket> UpdateTransfermarketFavourites(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket);
		Task<GALBERIX.Core.Json.JsonSearchTransfermarket> GetTransfermarketFavourites(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket);
	}
}
