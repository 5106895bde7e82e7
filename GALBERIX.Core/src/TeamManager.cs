/*
 * Wraps the team web service so callers get typed request and response calls, and keeps the app's
 * shared cached game state in step with the answers. Each public method hands its request object
 * and one endpoint of the inherited _api to the inherited ExecuteApiAsync and gets the typed
 * response back. Some methods then copy the response into _coreHelperService: a full replace of
 * JsonTeam, JsonLeague, JsonStadium, JsonCup, JsonSponsor or JsonBookings, a merge of one list
 * into an object already cached, or a full team refresh through GetTeam. Methods with an update
 * flag write either the main cached copy (true) or a separate UI copy (false). Merge methods
 * expect the object they write into to be loaded first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALBERIX.Core.Json;
using GALBERIX.Core.Json.Member;
using JsonCup = GALBERIX.Core.Json.JsonCup;
using JsonLadder = GALBERIX.Core.Json.JsonLadder;
using JsonLadder_Team = GALBERIX.Core.Json.JsonLadder_Team;
using JsonMatchFormation = GALBERIX.Core.Json.JsonMatchFormation;
using JsonPlayer = GALBERIX.Core.Json.JsonPlayer;
using JsonSponsor = GALBERIX.Core.Json.JsonSponsor;
using JsonStadium = GALBERIX.Core.Json.JsonStadium;
using JsonTeam = GALBERIX.Core.Json.JsonTeam;
using JsonTeamLike = GALBERIX.Core.Json.JsonTeamLike;

namespace GALBERIX.Core
{
    /// <summary>
    /// The base class is bound to ITeamApi, so _api exposes the team endpoints and ServiceName
    /// chooses the service file; most members are one-line forwards and hold no state of their own.
    /// </summary>
    public class TeamManager : BaseService<ITeamApi>, ITeamManager
    {

        /// <summary>
        /// Five of the seven services go to the base constructor; only the notification and
        /// authentication services are kept here, for GetDefinitions.
        /// </summary>
        public TeamManager(ICoreHelperService coreHelperService,
            ICrypterService crypterService, IDeviceService deviceService,
            IPopupService popupService, IAuthService authService,
            ILocalNotificationService localNotificationService, 
            IAuthenticationService authenticationService ) : base(coreHelperService, crypterService, deviceService, popupService, authService)
        {
            _localNotificationService = localNotificationService;
            _authenticationService = authenticationService;
        }

        /// <summary>
        /// Used only by GetDefinitions, to update local notifications after new definitions arrive.
        /// </summary>
        private readonly ILocalNotificationService _localNotificationService;
        /// <summary>
        /// GetDefinitions fetches through this service rather than through this class's own _api.
        /// </summary>
        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// The team service name with ".svc" appended.
        /// </summary>
        protected override string ServiceName => $"{GameServices.TeamService}.svc";

        /// <summary>
        /// The cache is updated only when a response comes back with an empty ErrorMessage, so a
        /// failed save leaves the old user in place. It is written to both JsonUser and
        /// JsonTeam.User so the two views agree, which needs JsonTeam to be set already; otherwise
        /// the second assignment throws.
        /// </summary>
        public async Task<JsonUser> SaveUser(JsonUser user)
        {
            JsonUser newUser = await ExecuteApiAsync(user, _api.SaveUser);
            if (newUser != null && string.IsNullOrEmpty(newUser.ErrorMessage))
            {
                _coreHelperService.JsonUser = newUser;
                _coreHelperService.JsonTeam.User = newUser;
            }
            return newUser;
        }

        public async Task<JsonDefinitions> GetDefinitions(JsonDefinitions definitions)
        {
            // To get filled they need to be instantiated. Otherwise they will stay at "null"
            definitions.Emblems = new List<Json.Member.JsonEmblem> { new Json.Member.JsonEmblem { } };
            definitions.Trikots = new List<Json.Member.JsonTrikot> { new Json.Member.JsonTrikot { } };

            // The list placeholders set above go out inside the request, and the returned object
            // becomes the new definitions.
            var newDef = await _authenticationService.GetDefinitions(definitions);

            // A null response leaves the cached definitions as they were and skips the
            // notification update.
            if (newDef != null)
            {
                _coreHelperService.JsonDefinitions = newDef;
                // Runs only after the new definitions are cached, so the update works from them.
                _localNotificationService.UpdateNewSeason();
            }
            return newDef;
        }

        /// <summary>
        /// With update true the main cached team and user are replaced; with false only the UI
        /// copies change, so a screen can show another team without overwriting the player's own.
        /// The returned object is the one that was cached.
        /// </summary>
        public async Task<JsonTeam> GetTeam(JsonTeam team, bool update)
        {
            JsonTeam newJsonTeam = null;
            newJsonTeam = await ExecuteApiAsync(team, _api.GetTeam);

            if (newJsonTeam != null)
            {
                // Runs for both values of update: the auth token is set from the response's user,
                // and a response with no User sets the token to null.
                ComponentFactory.Resolve<IAuthService>().Token = newJsonTeam.User?.Token;
                if (update)
                {
                    // The special offer date is parsed only when the team has a non-empty
                    // StarterPackageDate; otherwise the earlier value stays.
                    if (newJsonTeam.Team != null && !string.IsNullOrEmpty(newJsonTeam.Team.StarterPackageDate))
                    {
                        _coreHelperService.SpecialOfferDate = _coreHelperService.ParseDate(newJsonTeam.Team.StarterPackageDate);
                    }
                    _coreHelperService.JsonTeam = newJsonTeam;
                    _coreHelperService.JsonUser = newJsonTeam.User;
                }
                else
                {
                    _coreHelperService.JsonTeamUI = newJsonTeam;
                    _coreHelperService.JsonUserUI = newJsonTeam.User;
                }
            }
            return newJsonTeam;
        }

        /// <summary>
        /// The only method here that catches exceptions: any failure is sent to analytics and the
        /// caller gets null instead of an exception.
        /// </summary>
        public async Task<JsonRemoveEmails> RemoveEmails(JsonRemoveEmails emails)
        {
            JsonRemoveEmails newJsonRemoveEmails = null;
            try
            {
                newJsonRemoveEmails = await ExecuteApiAsync(emails, _api.RemoveEmail);
            }
            catch (Exception e)
            {
                AppAnalytics.Instance.TrackError(e);
            }
            return newJsonRemoveEmails;
        }

        /// <summary>
        /// Same pattern as GetTeam: update true replaces the main cached stadium, false only the UI
        /// copy, and a null response changes neither.
        /// </summary>
        public async Task<JsonStadium> GetStadium2(JsonStadium stadium, bool update)
        {
            JsonStadium newJsonStadium = await ExecuteApiAsync(stadium, _api.GetStadium2);
            if (newJsonStadium != null)
            {
                if (update)
                {
                    _coreHelperService.JsonStadium = newJsonStadium;
                }
                else
                {
                    _coreHelperService.JsonStadiumUI = newJsonStadium;
                }
            }
            return newJsonStadium;
        }

        /// <summary>
        /// On success the whole team is fetched again with update true, so the cached team, user
        /// and auth token are replaced before the press-release response is returned.
        /// </summary>
        public async Task<JsonPressRelease> CreatePressRelease(JsonPressRelease pressRelease)
        {
            var newpressRelease = await ExecuteApiAsync(pressRelease, _api.CreatePressRelease);
            if (newpressRelease != null && string.IsNullOrEmpty(newpressRelease.ErrorMessage))
            {
                await GetTeam(new JsonTeam(), true);
            }
            return newpressRelease;
        }

        /// <summary>
        /// Success is judged the same way as in CreatePressRelease, and a success is followed by a
        /// full team refresh with update true.
        /// </summary>
        public async Task<JsonPressRelease> DeletePressRelease(JsonPressRelease pressRelease)
        {
            JsonPressRelease newPressRelease = await ExecuteApiAsync(pressRelease, _api.CreatePressRelease);
            if (newPressRelease != null && string.IsNullOrEmpty(newPressRelease.ErrorMessage))
            {
                await GetTeam(new JsonTeam(), true);
            }
            return newPressRelease;
        }

        /// <summary>
        /// Unlike TeamLike, a success here refreshes the whole cached team through GetTeam instead
        /// of copying only the TeamLikes list.
        /// </summary>
        public async Task<JsonTeamLike> DeleteTeamLike(JsonTeamLike teamLike)
        {
            JsonTeamLike newTeamLike = await ExecuteApiAsync(teamLike, _api.TeamLike);
            if (newTeamLike != null && string.IsNullOrEmpty(newTeamLike.ErrorMessage))
            {
                await GetTeam(new JsonTeam(), true);
            }
            return newTeamLike;
        }

        /// <summary>
        /// The full league replaces either the main or the UI cached league depending on update; a
        /// null response changes nothing.
        /// </summary>
        public async Task<JsonLeague> GetLeague(JsonLeague league, bool update)
        {
            JsonLeague newJsonLeague = await ExecuteApiAsync(league, _api.GetLeague);
            if (newJsonLeague != null)
            {
                if (update)
                {
                    _coreHelperService.JsonLeague = newJsonLeague;
                }
                else
                {
                    _coreHelperService.JsonLeagueUI = newJsonLeague;
                }
            }
            return newJsonLeague;
        }

        /// <summary>
        /// Sends the request to the same endpoint and writes the same cache targets as GetLeague.
        /// </summary>
        public async Task<JsonLeague> GetLeagueShort(JsonLeague league, bool update)
        {
            JsonLeague newJsonLeague = await ExecuteApiAsync(league, _api.GetLeague);
            if (newJsonLeague != null)
            {
                if (update)
                {
                    _coreHelperService.JsonLeague = newJsonLeague;
                }
                else
                {
                    _coreHelperService.JsonLeagueUI = newJsonLeague;
                }
            }

            return newJsonLeague;
        }

        /// <summary>
        /// Only the Matches list is copied into a league already cached, so GetLeague must have
        /// filled JsonLeague (update true) or JsonLeagueUI (false) first, or the assignment throws.
        /// </summary>
        public async Task<JsonLeague> GetLeagueMatches(JsonLeague league, bool update)
        {
            JsonLeague newJsonLeague = await ExecuteApiAsync(league, _api.GetLeagueMatches);
            if (newJsonLeague != null)
            {
                if (update)
                {
                    _coreHelperService.JsonLeague.Matches = newJsonLeague.Matches;
                }
                else
                {
                    _coreHelperService.JsonLeagueUI.Matches = newJsonLeague.Matches;
                }
            }
            return newJsonLeague;
        }

        /// <summary>
        /// Like GetLeagueMatches, this merges just GoalGetters and needs the matching cached league
        /// to exist.
        /// </summary>
        public async Task<JsonLeague> GetLeagueGoalGetter(JsonLeague league, bool update)
        {
            JsonLeague newJsonLeague = await ExecuteApiAsync(league, _api.GetLeagueGoalGetter);
            if (newJsonLeague != null)
            {
                if (update)
                {
                    _coreHelperService.JsonLeague.GoalGetters = newJsonLeague.GoalGetters;
                }
                else
                {
                    _coreHelperService.JsonLeagueUI.GoalGetters = newJsonLeague.GoalGetters;
                }
            }
            return newJsonLeague;
        }

        /// <summary>
        /// Any non-null response copies its TeamLikes onto the cached team, even one carrying an
        /// ErrorMessage; JsonTeam must already be loaded.
        /// </summary>
        public async Task<JsonTeamLike> TeamLike(JsonTeamLike teamLike)
        {
            JsonTeamLike newTeamLike = await ExecuteApiAsync(teamLike, _api.TeamLike);
            if (newTeamLike != null)
            {
                _coreHelperService.JsonTeam.TeamLikes = newTeamLike.TeamLikes;
            }
            return newTeamLike;
        }

        /// <summary>
        /// Like the methods that follow without their own comment, this returns the service
        /// response as is and leaves the cache untouched; the caller decides what to refresh.
        /// </summary>
        public async Task<JsonMatchDetails> GetMatchDetails(JsonMatchDetails matchDetails)
        {
            return await ExecuteApiAsync(matchDetails, _api.GetMatchDetails);
        }

        public async Task<JsonStadiumAction> ChangeStadiumName(JsonStadiumAction jsonStadiumAction)
        {
            return await ExecuteApiAsync(jsonStadiumAction, _api.ChangeStadiumName);
        }

        public async Task<JsonTeam> ChangeTeamName(JsonTeam jsonTeam)
        {
            return await ExecuteApiAsync(jsonTeam, _api.ChangeTeamName);
        }

        public async Task<JsonStadiumAction> BuyStadiumBuilding2(JsonStadiumAction jsonStadiumAction)
        {
            return await ExecuteApiAsync(jsonStadiumAction, _api.BuyStadiumBuilding2);
        }

        public async Task<JsonStadiumAction> BuyStadiumBuilding3(JsonStadiumAction jsonStadiumAction)
        {
            return await ExecuteApiAsync(jsonStadiumAction, _api.BuyStadiumBuilding3);
        }

        /// <summary>
        /// The request and response type come from the Json namespace, which is named in full here
        /// because Json.Member also defines a JsonTrikot.
        /// </summary>
        public async Task<Json.JsonTrikot> SetTrikot(Json.JsonTrikot jsonTrikot)
        {
            return await ExecuteApiAsync(jsonTrikot, _api.SetTrikot);
        }

        /// <summary>
        /// Json.JsonEmblem is named in full for the same reason, since Json.Member holds a
        /// JsonEmblem of its own.
        /// </summary>
        public async Task<Json.JsonEmblem> SetEmblem(Json.JsonEmblem jsonEmblem)
        {
            return await ExecuteApiAsync(jsonEmblem, _api.SetEmblem);
        }

        public async Task<JsonYouthPlayer> GetYouthPlayer(JsonYouthPlayer jsonYouthPlayer)
        {
            return await ExecuteApiAsync(jsonYouthPlayer, _api.GetYouthPlayer);
        }

        public async Task<JsonYouthPlayer> SpeedUpSpecialScout(JsonYouthPlayer jsonYouthPlayer)
        {
            return await ExecuteApiAsync(jsonYouthPlayer, _api.SpeedUpSpecialScout);
        }

        public async Task<JsonFriendSearch> FindFriend(JsonFriendSearch jsonFriendSearch)
        {
            return await ExecuteApiAsync(jsonFriendSearch, _api.FindFriend);
        }

        public async Task<JsonSearchTransfermarket> SearchTransfermarket(JsonSearchTransfermarket jsonSearchTransfermarket)
        {
            return await ExecuteApiAsync(jsonSearchTransfermarket, _api.SearchTransfermarket);
        }

        public async Task<JsonPlayer> GetTransfermarketBids(JsonPlayer jsonPlayer)
        {
            return await ExecuteApiAsync(jsonPlayer, _api.GetTransfermarketBids);

        }

        public async Task<JsonTestMatch> RunTestMatch(JsonTestMatch jsonTestGame)
        {
            return await ExecuteApiAsync(jsonTestGame, _api.RunTestMatch);
        }

        public async Task<JsonHtml> GetHtml(JsonHtml jsonHtml)
        {
            return await ExecuteApiAsync(jsonHtml, _api.GetHtml);
        }

        /// <summary>
        /// GetLadders and GetLadders2 call two different endpoints with the same request type;
        /// neither stores the result.
        /// </summary>
        public async Task<JsonLadder> GetLadders(JsonLadder jsonLadder)
        {
            return await ExecuteApiAsync(jsonLadder, _api.GetLadders);
        }

        public async Task<JsonLadder_Team> JoinLeaveLadder(JsonLadder_Team jsonLadder_Team)
        {
            return await ExecuteApiAsync(jsonLadder_Team, _api.JoinLeaveLadder);
        }

        public async Task<JsonLadder> GetLadders2(JsonLadder jsonLadder)
        {
            return await ExecuteApiAsync(jsonLadder, _api.GetLadders2);
        }

        public async Task<JsonLadder_Team> GetLadderTeams2(JsonLadder_Team jsonLadder_Team)
        {
            return await ExecuteApiAsync(jsonLadder_Team, _api.GetLadderTeams2);
        }

        public async Task<JsonLadder_Team> JoinLeaveLadder2(JsonLadder_Team jsonLadder_Team)
        {
            return await ExecuteApiAsync(jsonLadder_Team, _api.JoinLeaveLadder2);
        }

        /// <summary>
        /// A non-null response writes its LadderMatches into the cached team's Team, so JsonTeam
        /// and its Team must already be loaded.
        /// </summary>
        public async Task<JsonLadderChallenge> GetLadderChallenge2(JsonLadderChallenge jsonLadderChallenge)
        {
            JsonLadderChallenge challenge = await ExecuteApiAsync(jsonLadderChallenge, _api.GetLadderChallenge2);
            if (challenge != null)
            {
                _coreHelperService.JsonTeam.Team.LadderMatches = challenge.LadderMatches;
            }
            return challenge;
        }

        public async Task<JsonFriendly> CreateFriendly(JsonFriendly jsonFriendly)
        {
            return await ExecuteApiAsync(jsonFriendly, _api.CreateFriendly);
        }

        public async Task<JsonFriendly> DeleteFriendly(JsonFriendly jsonFriendly)
        {
            return await ExecuteApiAsync(jsonFriendly, _api.DeleteFriendly);
        }

        public async Task<JsonFriendly> AcceptFriendly(JsonFriendly jsonFriendly)
        {
            return await ExecuteApiAsync(jsonFriendly, _api.AcceptFriendly);
        }

        public async Task<JsonMatch> EnableMatchPush(JsonMatch jsonMatch)
        {
            return await ExecuteApiAsync(jsonMatch, _api.EnableMatchPush);
        }

        public async Task<JsonLadderChallenge> UpdateLadderMatches(JsonLadderChallenge jsonLadderChallenge)
        {
            return await ExecuteApiAsync(jsonLadderChallenge, _api.UpdateLadderMatches);
        }

        public async Task<JsonExtendedPlayer> RenewPlayerContract(JsonExtendedPlayer jsonExtendedPlayer)
        {
            return await ExecuteApiAsync(jsonExtendedPlayer, _api.RenewPlayerContract);
        }

        public async Task<JsonExtendedPlayer> UpgradePlayer2(JsonExtendedPlayer jsonExtendedPlayer)
        {
            return await ExecuteApiAsync(jsonExtendedPlayer, _api.UpgradePlayer2);
        }

        public async Task<JsonExtendedPlayer> SellPlayerToBank(JsonExtendedPlayer jsonExtendedPlayer)
        {
            return await ExecuteApiAsync(jsonExtendedPlayer, _api.SellPlayerToBank);
        }

        /// <summary>
        /// Any non-null cup response replaces the cached cup data; there is no main or UI split
        /// here.
        /// </summary>
        public async Task<JsonCup> GetCups(JsonCup jsonCup)
        {
            JsonCup jsonCupResult = await ExecuteApiAsync(jsonCup, _api.GetCups);
            if (jsonCupResult != null)
            {
                _coreHelperService.JsonCup = jsonCupResult;
            }
            return jsonCupResult;
        }
        /// <summary>
        /// Any non-null response replaces the cached sponsor, including one that reports an error.
        /// </summary>
        public async Task<JsonSponsor> GetSponsorOffer(JsonSponsor sponsor)
        {
            JsonSponsor jsonSponsorResult = await ExecuteApiAsync(sponsor, _api.GetSponsorOffer);
            if (jsonSponsorResult != null)
            {
                _coreHelperService.JsonSponsor = jsonSponsorResult;
            }
            return jsonSponsorResult;
        }

        /// <summary>
        /// Unlike GetCups, cup matches are returned without being cached.
        /// </summary>
        public async Task<JsonCup> GetCupMatches(JsonCup jsonCupMatches)
        {
            return await ExecuteApiAsync(jsonCupMatches, _api.GetCupMatches);
        }

        /// <summary>
        /// Creating an offer uses the Json.JsonSponsorOffer type, while accepting one uses the
        /// Json.Member type of the same name.
        /// </summary>
        public async Task<Json.JsonSponsorOffer> CreateNewSponsorOffer(Json.JsonSponsorOffer sponsorOffer)
        {
            return await ExecuteApiAsync(sponsorOffer, _api.CreateNewSponsorOffer);
        }

        public async Task<Json.Member.JsonSponsorOffer> AcceptSponsorOffer(Json.Member.JsonSponsorOffer sponsorOffer)
        {
            return await ExecuteApiAsync(sponsorOffer, _api.AcceptSponsorOffer);
        }

        public async Task<JsonMatchFormation> GetMatchFormation(JsonMatchFormation matchFormation)
        {
            return await ExecuteApiAsync(matchFormation, _api.GetMatchFormation);
        }

        public async Task<JsonMatchFormation> SetMatchFormation(JsonMatchFormation matchFormation)
        {
            return await ExecuteApiAsync(matchFormation, _api.SetMatchFormation);
        }

        /// <summary>
        /// Replaces the cached bookings on any non-null response; GetBookingsHistory below leaves
        /// the cache untouched.
        /// </summary>
        public async Task<JsonBookings> GetBookings(JsonBookings bookings)
        {
            JsonBookings jsonBookingsResult = null;
            jsonBookingsResult = await ExecuteApiAsync(bookings, _api.GetBookings);
            if (jsonBookingsResult != null)
            {
                _coreHelperService.JsonBookings = jsonBookingsResult;
            }
            return jsonBookingsResult;
        }

        public async Task<JsonBookingsHistory> GetBookingsHistory(JsonBookingsHistory bookingsHistory)
        {
            return await ExecuteApiAsync(bookingsHistory, _api.GetBookingsHistory);
        }

        /// <summary>
        /// Returns the stadium action response as is; the cached stadium is changed only by a later
        /// GetStadium2 call.
        /// </summary>
        public async Task<JsonStadiumAction> SpeedUpStadiumBuilding2(JsonStadiumAction stadiumAction)
        {
            return await ExecuteApiAsync(stadiumAction, _api.SpeedUpStadiumBuilding2);
        }

        public async Task<JsonLeagueID> GetLeagueID(JsonLeagueID leagueID)
        {
            return await ExecuteApiAsync(leagueID, _api.GetLeagueID);
        }

        public async Task<JsonStarsPurchase> StarsPurchase(JsonStarsPurchase starsPurchase)
        {
            return await ExecuteApiAsync(starsPurchase, _api.StarsPurchase);
        }

        public async Task<JsonStadium> RenewStadiumGrass(JsonStadium jsonStadium)
        {
            return await ExecuteApiAsync(jsonStadium, _api.RenewStadiumGrass);
        }

        /// <summary>
        /// Update and get for favourites share one request type and differ only in endpoint;
        /// neither is cached here.
        /// </summary>
        public async Task<JsonSearchTransfermarket> UpdateTransfermarketFavourites(JsonSearchTransfermarket jsonSearchTransfermarket)
        {
            return await ExecuteApiAsync(jsonSearchTransfermarket, _api.UpdateTransfermarketFavourites);
        }

        public async Task<JsonSearchTransfermarket> GetTransfermarketFavourites(JsonSearchTransfermarket jsonSearchTransfermarket)
        {
            return await ExecuteApiAsync(jsonSearchTransfermarket, _api.GetTransfermarketFavourites);
        }
    }
}
