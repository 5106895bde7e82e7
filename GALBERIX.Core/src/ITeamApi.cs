/*
 * Declares the HTTP contract for the game server's team, league, stadium, player, ladder, cup and
 * tutorial endpoints as a Refit interface, so the implementation is generated by Refit at runtime
 * rather than written by hand. Every method sends a POST to a relative path equal to its own name,
 * serializes the argument marked [Body] as the request content and deserializes the reply into the
 * method's return type. Each call must also be given a client version string and a capabilities
 * string, which Refit places in two custom request headers. Most endpoints send and receive the
 * same type, so a caller builds a partly filled object, posts it and gets an object of that type
 * back.
 */
using GALBERIX.Core.Json;
using GALBERIX.Core.Json.Member;
using Refit;
using System.Threading.Tasks;
using JsonCup = GALBERIX.Core.Json.JsonCup;
using JsonEmblem = GALBERIX.Core.Json.JsonEmblem;
using JsonLadder = GALBERIX.Core.Json.JsonLadder;
using JsonLadder_Team = GALBERIX.Core.Json.JsonLadder_Team;
using JsonMatchFormation = GALBERIX.Core.Json.JsonMatchFormation;
using JsonPlayer = GALBERIX.Core.Json.JsonPlayer;
using JsonSponsor = GALBERIX.Core.Json.JsonSponsor;
using JsonStadium = GALBERIX.Core.Json.JsonStadium;
using JsonTeam = GALBERIX.Core.Json.JsonTeam;
using JsonTeamLike = GALBERIX.Core.Json.JsonTeamLike;
using JsonTrikot = GALBERIX.Core.Json.JsonTrikot;

namespace GALBERIX.Core
{
	/// <summary>
	/// Obtain an instance from Refit's generator (for example RestService.For) with the server's
	/// base address; each path below is appended to that address. For Task&lt;T&gt; methods, Refit
	/// throws ApiException when the server answers with a non-success status, so awaiting any of
	/// these calls can throw instead of returning a value.
	/// </summary>
	public interface ITeamApi
	{
		/// <summary>
		/// The two header values are passed per call rather than fixed on the interface, so every
		/// caller must supply them again on each request.
		/// </summary>
		[Post("/SaveUser")]
		Task<JsonUser> SaveUser([Body] JsonUser user, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// The posted JsonTeam acts as the query, and the server's reply is deserialized into a new
		/// JsonTeam.
		/// </summary>
		[Post("/GetTeam")]
		Task<JsonTeam> GetTeam([Body] JsonTeam team, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The parameter name has no effect on the request, because the [Body] attribute alone
        /// makes this JsonRemoveEmails object the request content.
        /// </summary>
        [Post("/RemoveEmail")]
        Task<JsonRemoveEmails> RemoveEmail([Body] JsonRemoveEmails team, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The four league calls all send and return JsonLeague, so only the path chosen, and not
        /// the type, tells the server which view of the league to produce.
        /// </summary>
        [Post("/GetLeague")]
		Task<JsonLeague> GetLeague([Body] JsonLeague league, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetLeagueShort")]
		Task<JsonLeague> GetLeagueShort([Body] JsonLeague league, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetLeagueMatches")]
		Task<JsonLeague> GetLeagueMatches([Body] JsonLeague league, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetLeagueGoalGetter")]
		Task<JsonLeague> GetLeagueGoalGetter([Body] JsonLeague league, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Match details are requested by posting a JsonMatchDetails, and the server's answer is
		/// returned as the same type.
		/// </summary>
		[Post("/GetMatchDetails")]
		Task<JsonMatchDetails> GetMatchDetails([Body] JsonMatchDetails matchDetails, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/TeamLike")]
		Task<JsonTeamLike> TeamLike([Body] JsonTeamLike teamLike, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Suffixes such as 2 and 3 are part of the literal path, so BuyStadiumBuilding2 and
		/// BuyStadiumBuilding3 reach different server endpoints even though they share the same
		/// signature.
		/// </summary>
		[Post("/GetStadium2")]
		Task<JsonStadium> GetStadium2([Body] JsonStadium stadium, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Stadium renaming, building purchases and speed-ups all exchange JsonStadiumAction, while
		/// reading the stadium itself uses JsonStadium.
		/// </summary>
		[Post("/ChangeStadiumName")]
		Task<JsonStadiumAction> ChangeStadiumName([Body] JsonStadiumAction jsonStadiumAction, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// Team renaming reuses the full JsonTeam type for both the request and the reply.
        /// </summary>
        [Post("/ChangeTeamName")]
		Task<JsonTeam> ChangeTeamName([Body] JsonTeam jsonTeam, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/BuyStadiumBuilding2")]
		Task<JsonStadiumAction> BuyStadiumBuilding2([Body] JsonStadiumAction jsonStadiumAction, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/BuyStadiumBuilding3")]
		Task<JsonStadiumAction> BuyStadiumBuilding3([Body] JsonStadiumAction jsonStadiumAction, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/SpeedUpStadiumBuilding2")]
		Task<JsonStadiumAction> SpeedUpStadiumBuilding2([Body] JsonStadiumAction jsonStadiumAction, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


		[Post("/GetSponsorOffer")]
		Task<JsonSponsor> GetSponsorOffer([Body] JsonSponsor sponsor, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Two distinct JsonSponsorOffer types exist. Accepting an offer uses the one in
		/// Json.Member, and creating one uses the one in Json, so each is written with its
		/// namespace prefix (resolved relative to GALBERIX.Core).
		/// </summary>
		[Post("/AcceptSponsorOffer")]
		Task<Json.Member.JsonSponsorOffer> AcceptSponsorOffer([Body] Json.Member.JsonSponsorOffer sponsorOffer, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/CreateNewSponsorOffer")]
		Task<Json.JsonSponsorOffer> CreateNewSponsorOffer([Body] Json.JsonSponsorOffer sponsorOffer, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


		/// <summary>
		/// Creating and deleting a press release both post a JsonPressRelease, and the path alone
		/// decides which action the server takes.
		/// </summary>
		[Post("/CreatePressRelease")]
		Task<JsonPressRelease> CreatePressRelease([Body] JsonPressRelease pressRelease, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/DeletePressRelease")]
		Task<JsonPressRelease> DeletePressRelease([Body] JsonPressRelease pressRelease, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Reading and saving the formation share JsonMatchFormation, so an object returned by
		/// GetMatchFormation can be changed and posted back through SetMatchFormation.
		/// </summary>
		[Post("/GetMatchFormation")]
		Task<JsonMatchFormation> GetMatchFormation([Body] JsonMatchFormation matchFormation, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/SetMatchFormation")]
		Task<JsonMatchFormation> SetMatchFormation([Body] JsonMatchFormation matchFormation, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// The current bookings and the booking history use separate types, JsonBookings and
		/// JsonBookingsHistory.
		/// </summary>
		[Post("/GetBookings")]
		Task<JsonBookings> GetBookings([Body] JsonBookings bookings, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetBookingsHistory")]
		Task<JsonBookingsHistory> GetBookingsHistory([Body] JsonBookingsHistory bookingsHistory, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetLeagueID")]
		Task<JsonLeagueID> GetLeagueID([Body] JsonLeagueID leagueID, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// The purchase is posted as a JsonStarsPurchase, and the server's reply is deserialized
		/// into the same type.
		/// </summary>
		[Post("/StarsPurchase")]
		Task<JsonStarsPurchase> StarsPurchase([Body] JsonStarsPurchase starsPurchase, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


		[Post("/SetTrikot")]
		Task<JsonTrikot> SetTrikot([Body] JsonTrikot jsonTrikot, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/SetEmblem")]
		Task<JsonEmblem> SetEmblem([Body] JsonEmblem jsonEmblem, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Both youth player calls exchange JsonYouthPlayer; SpeedUpSpecialScout differs only in
		/// its path.
		/// </summary>
		[Post("/GetYouthPlayer")]
		Task<JsonYouthPlayer> GetYouthPlayer([Body] JsonYouthPlayer jsonYouthPlayer, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/SpeedUpSpecialScout")]
		Task<JsonYouthPlayer> SpeedUpSpecialScout([Body] JsonYouthPlayer jsonYouthPlayer, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


		[Post("/FindFriend")]
		Task<JsonFriendSearch> FindFriend([Body] JsonFriendSearch jsonFriendSearch, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


		/// <summary>
		/// A search is sent as a JsonSearchTransfermarket, and the results come back in the same
		/// type. The favourites endpoints further down reuse this type.
		/// </summary>
		[Post("/SearchTransfermarket")]
		Task<JsonSearchTransfermarket> SearchTransfermarket([Body] JsonSearchTransfermarket jsonSearchTransfermarket, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Bids are requested per player, so this call posts and returns a JsonPlayer rather than a
		/// transfer market search object.
		/// </summary>
		[Post("/GetTransfermarketBids")]
		Task<JsonPlayer> GetTransfermarketBids([Body] JsonPlayer jsonPlayer, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// The body parameter is named jsonTestGame, but its type and the returned type are both
		/// JsonTestMatch.
		/// </summary>
		[Post("/RunTestMatch")]
		Task<JsonTestMatch> RunTestMatch([Body] JsonTestMatch jsonTestGame, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


		[Post("/GetHtml")]
		Task<JsonHtml> GetHtml([Body] JsonHtml jsonHtml, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


		/// <summary>
		/// The ladder list exists in two path versions, GetLadders and GetLadders2, with identical
		/// types. The caller chooses the server endpoint only by which method it calls.
		/// </summary>
		[Post("/GetLadders")]
		Task<JsonLadder> GetLadders([Body] JsonLadder jsonLadder, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Joining and leaving a ladder happen through one call per path version, and both exchange
		/// JsonLadder_Team.
		/// </summary>
		[Post("/JoinLeaveLadder")]
		Task<JsonLadder_Team> JoinLeaveLadder([Body] JsonLadder_Team jsonLadder_Team, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetLadders2")]
		Task<JsonLadder> GetLadders2([Body] JsonLadder jsonLadder, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetLadderTeams2")]
		Task<JsonLadder_Team> GetLadderTeams2([Body] JsonLadder_Team jsonLadder_Team, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/JoinLeaveLadder2")]
		Task<JsonLadder_Team> JoinLeaveLadder2([Body] JsonLadder_Team jsonLadder_Team, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// The ladder challenge is read through GetLadderChallenge2 and updated through
		/// UpdateLadderMatches, and both use JsonLadderChallenge.
		/// </summary>
		[Post("/GetLadderChallenge2")]
		Task<JsonLadderChallenge> GetLadderChallenge2([Body] JsonLadderChallenge jsonLadderChallenge, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Creating, deleting and accepting a friendly all post a JsonFriendly, and the path
		/// decides the action.
		/// </summary>
		[Post("/CreateFriendly")]
		Task<JsonFriendly> CreateFriendly([Body] JsonFriendly jsonFriendly, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/DeleteFriendly")]
		Task<JsonFriendly> DeleteFriendly([Body] JsonFriendly jsonFriendly, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/AcceptFriendly")]
		Task<JsonFriendly> AcceptFriendly([Body] JsonFriendly jsonFriendly, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Match push is enabled by posting a JsonMatch, and the reply is returned as a JsonMatch.
		/// </summary>
		[Post("/EnableMatchPush")]
		Task<JsonMatch> EnableMatchPush([Body] JsonMatch jsonMatch, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// GetMoney sends a JsonMoney, while GetResources sends a ServiceObject. Both return
		/// JsonMoney.
		/// </summary>
		[Post("/GetMoney")]
		Task<JsonMoney> GetMoney([Body] JsonMoney money, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


		/// <summary>
		/// Renewing the grass returns the whole JsonStadium rather than a JsonStadiumAction.
		/// </summary>
		[Post("/RenewStadiumGrass")]
		Task<JsonStadium> RenewStadiumGrass([Body] JsonStadium jsonStadium, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Updating and reading favourites use the same transfer market search type as
		/// SearchTransfermarket.
		/// </summary>
		[Post("/UpdateTransfermarketFavourites")]
		Task<JsonSearchTransfermarket> UpdateTransfermarketFavourites([Body] JsonSearchTransfermarket jsonSearchTransfermarket, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetTransfermarketFavourites")]
		Task<JsonSearchTransfermarket> GetTransfermarketFavourites([Body] JsonSearchTransfermarket jsonSearchTransfermarket, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/UpdateLadderMatches")]
		Task<JsonLadderChallenge> UpdateLadderMatches([Body] JsonLadderChallenge jsonLadderChallenge, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Renewing, upgrading and selling a player to the bank all exchange JsonExtendedPlayer,
		/// and only the path differs.
		/// </summary>
		[Post("/RenewPlayerContract")]
		Task<JsonExtendedPlayer> RenewPlayerContract([Body] JsonExtendedPlayer jsonExtendedPlayer, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/UpgradePlayer2")]
		Task<JsonExtendedPlayer> UpgradePlayer2([Body] JsonExtendedPlayer jsonExtendedPlayer, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/SellPlayerToBank")]
		Task<JsonExtendedPlayer> SellPlayerToBank([Body] JsonExtendedPlayer jsonExtendedPlayer, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// GetCups and GetCupMatches both send and return JsonCup, differing only in path.
        /// </summary>
        [Post("/GetCups")]
        Task<JsonCup> GetCups([Body] JsonCup jsonCup, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


        [Post("/GetCupMatches")]
        Task<JsonCup> GetCupMatches([Body] JsonCup jsonCupMatches, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The request body is a ServiceObject rather than a JsonMoney, so this call's request type
        /// differs from its response type.
        /// </summary>
        [Post("/GetResources")]
        Task<JsonMoney> GetResources([Body] ServiceObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// ExtendPlayerContract and GetPlayerContractCost share PlayerContractInfo as the request
        /// and PlayerContractData as the response, and only the path separates them.
        /// </summary>
        [Post("/ExtendPlayerContract")]
        Task<PlayerContractData> ExtendPlayerContract([Body] PlayerContractInfo request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetPlayerContractCost")]
        Task<PlayerContractData> GetPlayerContractCost([Body] PlayerContractInfo request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The request is sent as a LineupStatusInfo and the answer arrives as LineupStatusData,
        /// which are two separate types.
        /// </summary>
        [Post("/GetLineupStatus")]
        Task<LineupStatusData> GetLineupStatus([Body] LineupStatusInfo request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// Three tutorial calls take a RequestObject, and all four return TutorialResponse.
        /// </summary>
        [Post("/GetTutorial")]
        Task<TutorialResponse> GetTutorial([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/SkipTutorial")]
        Task<TutorialResponse> SkipTutorial([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/FinishTutorialStep")]
        Task<TutorialResponse> FinishTutorialStep([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// ResetTutorial takes a TutorialRequest, which differs from the RequestObject used by the
        /// other tutorial calls.
        /// </summary>
        [Post("/ResetTutorial")]
        Task<TutorialResponse> ResetTutorial([Body] TutorialRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);


    }
}
