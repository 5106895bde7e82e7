/*
 * Implements the ITeamApi client interface by turning each method call into an HTTP request
 * through Refit's request builder and returning the typed task it produces. Every method follows
 * the same path: it packs its three arguments into an object array, asks requestBuilder for the
 * request function matching its own name and parameter types, invokes that function with the
 * shared Client, and casts the result back to the declared task type. The requestBuilder and
 * Client members are shared by all methods, so every call goes through the same HTTP client and
 * request definitions. The first five methods are public, while the rest are explicit interface
 * implementations, reachable only through an ITeamApi reference.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using GALBERIX.CoreRefitInternalGenerated;

using Newtonsoft.Json;

using Refit;
namespace Refit.Implementation
{
#pragma warning disable
    static partial class Generated
    {
        partial class GTCoreITeamApi : GALBERIX.Core.ITeamApi
        {
            /// <summary>
            /// Public, so callable on the concrete class as well as through ITeamApi. The request
            /// function is looked up by the name "GetLineupStatus" plus the exact parameter type
            /// list, so renaming the interface method or changing a parameter type means updating
            /// both the string and the Type array here.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.LineupStatusData> GetLineupStatus(GALBERIX.Core.LineupStatusInfo request, string version, string capabilities)
            {
                // Positions in this array must line up with the Type array and with the interface
                // method's parameter order; the parameter names used in this class play no part,
                // only position does. The version and capabilities strings sit at index 1 and 2 in
                // every method of this class.
                var arguments = new object[] { request, version, capabilities };
                // The builder returns an untyped function; calling it with Client and the
                // arguments yields an object that is cast directly, not with as, so a return type
                // that disagrees with the interface surfaces as an InvalidCastException here
                // rather than as a null task.
                return ((Task<GALBERIX.Core.LineupStatusData>)requestBuilder.BuildRestResultFuncForMethod("GetLineupStatus", new Type[] { typeof(GALBERIX.Core.LineupStatusInfo), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// GetTutorial, SkipTutorial and FinishTutorialStep share the same parameter and return
            /// types (RequestObject in, TutorialResponse out), so the only thing telling their
            /// request definitions apart is the method-name string; a mistyped name that matches a
            /// sibling would still resolve and silently send the wrong request.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> GetTutorial(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return ((Task<GALBERIX.Core.TutorialResponse>)requestBuilder.BuildRestResultFuncForMethod("GetTutorial", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same shape as GetTutorial; the "SkipTutorial" string selects a different request
            /// definition while the types stay identical.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> SkipTutorial(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return ((Task<GALBERIX.Core.TutorialResponse>)requestBuilder.BuildRestResultFuncForMethod("SkipTutorial", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same shape as GetTutorial; "FinishTutorialStep" is the only distinguishing key for
            /// the lookup.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> FinishTutorialStep(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return ((Task<GALBERIX.Core.TutorialResponse>)requestBuilder.BuildRestResultFuncForMethod("FinishTutorialStep", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Unlike the other tutorial calls this one takes a TutorialRequest, so its Type array
            /// differs and must list TutorialRequest, not RequestObject, or the lookup targets a
            /// signature the interface does not have. It is the last public method before the
            /// explicit implementations begin.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> ResetTutorial(GALBERIX.Core.TutorialRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return ((Task<GALBERIX.Core.TutorialResponse>)requestBuilder.BuildRestResultFuncForMethod("ResetTutorial", new Type[] { typeof(GALBERIX.Core.TutorialRequest), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Explicit implementation: it cannot be called on the concrete class without first
            /// converting it to ITeamApi. The user object is sent and the task resolves to the
            /// JsonUser the server returns, which is a separate instance from the argument.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonUser> GALBERIX.Core.ITeamApi.SaveUser(GALBERIX.Core.Json.JsonUser user, string version, string capabilities)
            {
                // Argument order mirrors the interface signature: payload first, then version,
                // then capabilities, matching the Type array built on the next line.
                var arguments = new object[] { user, version, capabilities };
                // Lookup key is the pair ("SaveUser", [JsonUser, string, string]); both halves
                // must match the interface declaration.
                return ((Task<GALBERIX.Core.Json.JsonUser>)requestBuilder.BuildRestResultFuncForMethod("SaveUser", new Type[] { typeof(GALBERIX.Core.Json.JsonUser), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Request and response share the JsonTeam type, so callers pass a JsonTeam describing
            /// what to fetch and receive a fresh JsonTeam filled from the response.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonTeam> GALBERIX.Core.ITeamApi.GetTeam(GALBERIX.Core.Json.JsonTeam team, string version, string capabilities)
            {
                var arguments = new object[] { team, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonTeam>)requestBuilder.BuildRestResultFuncForMethod("GetTeam", new Type[] { typeof(GALBERIX.Core.Json.JsonTeam), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// The parameter is named team but its type is JsonRemoveEmails; only the type in the
            /// Type array and its position matter for the lookup, so the name can differ without
            /// effect.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonRemoveEmails> GALBERIX.Core.ITeamApi.RemoveEmail(GALBERIX.Core.Json.JsonRemoveEmails team, string version, string capabilities)
            {
                var arguments = new object[] { team, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonRemoveEmails>)requestBuilder.BuildRestResultFuncForMethod("RemoveEmail", new Type[] { typeof(GALBERIX.Core.Json.JsonRemoveEmails), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// GetLeague, GetLeagueShort, GetLeagueMatches and GetLeagueGoalGetter all take and
            /// return JsonLeague, so their Type arrays are identical and the name string is the
            /// sole selector among four request definitions.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLeague> GALBERIX.Core.ITeamApi.GetLeague(GALBERIX.Core.Json.JsonLeague league, string version, string capabilities)
            {
                var arguments = new object[] { league, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLeague>)requestBuilder.BuildRestResultFuncForMethod("GetLeague", new Type[] { typeof(GALBERIX.Core.Json.JsonLeague), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same JsonLeague signature as GetLeague; the "GetLeagueShort" string picks its own
            /// request definition.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLeague> GALBERIX.Core.ITeamApi.GetLeagueShort(GALBERIX.Core.Json.JsonLeague league, string version, string capabilities)
            {
                var arguments = new object[] { league, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLeague>)requestBuilder.BuildRestResultFuncForMethod("GetLeagueShort", new Type[] { typeof(GALBERIX.Core.Json.JsonLeague), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same JsonLeague signature as GetLeague; keep the string in step with the interface
            /// method name or the call resolves to another league request.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLeague> GALBERIX.Core.ITeamApi.GetLeagueMatches(GALBERIX.Core.Json.JsonLeague league, string version, string capabilities)
            {
                var arguments = new object[] { league, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLeague>)requestBuilder.BuildRestResultFuncForMethod("GetLeagueMatches", new Type[] { typeof(GALBERIX.Core.Json.JsonLeague), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Last of the four JsonLeague calls; as with the others, changing the signature in
            /// ITeamApi requires changing this Type array too.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLeague> GALBERIX.Core.ITeamApi.GetLeagueGoalGetter(GALBERIX.Core.Json.JsonLeague league, string version, string capabilities)
            {
                var arguments = new object[] { league, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLeague>)requestBuilder.BuildRestResultFuncForMethod("GetLeagueGoalGetter", new Type[] { typeof(GALBERIX.Core.Json.JsonLeague), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// JsonMatchDetails is both the request payload and the response type, following the
            /// same echo pattern as the other explicit methods.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonMatchDetails> GALBERIX.Core.ITeamApi.GetMatchDetails(GALBERIX.Core.Json.JsonMatchDetails matchDetails, string version, string capabilities)
            {
                var arguments = new object[] { matchDetails, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonMatchDetails>)requestBuilder.BuildRestResultFuncForMethod("GetMatchDetails", new Type[] { typeof(GALBERIX.Core.Json.JsonMatchDetails), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// The JsonTeamLike argument and the resolved value are distinct objects; the task's
            /// value comes from the response, not from mutating the argument.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonTeamLike> GALBERIX.Core.ITeamApi.TeamLike(GALBERIX.Core.Json.JsonTeamLike teamLike, string version, string capabilities)
            {
                var arguments = new object[] { teamLike, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonTeamLike>)requestBuilder.BuildRestResultFuncForMethod("TeamLike", new Type[] { typeof(GALBERIX.Core.Json.JsonTeamLike), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Looked up under "GetStadium2" with a JsonStadium parameter; the numeric suffix is
            /// part of the key and must match the interface name exactly.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadium> GALBERIX.Core.ITeamApi.GetStadium2(GALBERIX.Core.Json.JsonStadium stadium, string version, string capabilities)
            {
                var arguments = new object[] { stadium, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadium>)requestBuilder.BuildRestResultFuncForMethod("GetStadium2", new Type[] { typeof(GALBERIX.Core.Json.JsonStadium), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// ChangeStadiumName, BuyStadiumBuilding2, BuyStadiumBuilding3 and
            /// SpeedUpStadiumBuilding2 all use JsonStadiumAction in and out, so these four are told
            /// apart only by their name strings.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadiumAction> GALBERIX.Core.ITeamApi.ChangeStadiumName(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadiumAction, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadiumAction>)requestBuilder.BuildRestResultFuncForMethod("ChangeStadiumName", new Type[] { typeof(GALBERIX.Core.Json.JsonStadiumAction), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Shares the JsonTeam signature with GetTeam; the "ChangeTeamName" string is what
            /// separates the two request definitions.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonTeam> GALBERIX.Core.ITeamApi.ChangeTeamName(GALBERIX.Core.Json.JsonTeam jsonTeam, string version, string capabilities)
            {
                var arguments = new object[] { jsonTeam, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonTeam>)requestBuilder.BuildRestResultFuncForMethod("ChangeTeamName", new Type[] { typeof(GALBERIX.Core.Json.JsonTeam), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same JsonStadiumAction signature as ChangeStadiumName; the name must include the "2"
            /// suffix to reach this definition rather than BuyStadiumBuilding3.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadiumAction> GALBERIX.Core.ITeamApi.BuyStadiumBuilding2(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadiumAction, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadiumAction>)requestBuilder.BuildRestResultFuncForMethod("BuyStadiumBuilding2", new Type[] { typeof(GALBERIX.Core.Json.JsonStadiumAction), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// "BuyStadiumBuilding3" differs from the previous method only in its suffix, so a
            /// one-character slip in either string would route one call through the other's request
            /// definition.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadiumAction> GALBERIX.Core.ITeamApi.BuyStadiumBuilding3(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadiumAction, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadiumAction>)requestBuilder.BuildRestResultFuncForMethod("BuyStadiumBuilding3", new Type[] { typeof(GALBERIX.Core.Json.JsonStadiumAction), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Last of the JsonStadiumAction group; same lookup rule by name and the identical type
            /// list.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadiumAction> GALBERIX.Core.ITeamApi.SpeedUpStadiumBuilding2(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadiumAction, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadiumAction>)requestBuilder.BuildRestResultFuncForMethod("SpeedUpStadiumBuilding2", new Type[] { typeof(GALBERIX.Core.Json.JsonStadiumAction), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Takes and returns JsonSponsor; the sponsor offer calls that follow use different
            /// types.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSponsor> GALBERIX.Core.ITeamApi.GetSponsorOffer(GALBERIX.Core.Json.JsonSponsor sponsor, string version, string capabilities)
            {
                var arguments = new object[] { sponsor, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonSponsor>)requestBuilder.BuildRestResultFuncForMethod("GetSponsorOffer", new Type[] { typeof(GALBERIX.Core.Json.JsonSponsor), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Uses GALBERIX.Core.Json.Member.JsonSponsorOffer, a different type from the
            /// GALBERIX.Core.Json.JsonSponsorOffer used by CreateNewSponsorOffer; the full
            /// namespace in the Type array must match the interface declaration or the lookup finds
            /// no matching method.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonSponsorOffer> GALBERIX.Core.ITeamApi.AcceptSponsorOffer(GALBERIX.Core.Json.Member.JsonSponsorOffer sponsorOffer, string version, string capabilities)
            {
                var arguments = new object[] { sponsorOffer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonSponsorOffer>)requestBuilder.BuildRestResultFuncForMethod("AcceptSponsorOffer", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonSponsorOffer), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Uses the JsonSponsorOffer from GALBERIX.Core.Json, not the Member one; the two share
            /// a simple name, so the fully qualified names here keep them apart.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSponsorOffer> GALBERIX.Core.ITeamApi.CreateNewSponsorOffer(GALBERIX.Core.Json.JsonSponsorOffer sponsorOffer, string version, string capabilities)
            {
                var arguments = new object[] { sponsorOffer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonSponsorOffer>)requestBuilder.BuildRestResultFuncForMethod("CreateNewSponsorOffer", new Type[] { typeof(GALBERIX.Core.Json.JsonSponsorOffer), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// CreatePressRelease and DeletePressRelease share the Member.JsonPressRelease
            /// signature; only the name string decides whether the create or delete request is
            /// built.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonPressRelease> GALBERIX.Core.ITeamApi.CreatePressRelease(GALBERIX.Core.Json.Member.JsonPressRelease pressRelease, string version, string capabilities)
            {
                var arguments = new object[] { pressRelease, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonPressRelease>)requestBuilder.BuildRestResultFuncForMethod("CreatePressRelease", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonPressRelease), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same types as CreatePressRelease; the "DeletePressRelease" key selects the delete
            /// definition.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonPressRelease> GALBERIX.Core.ITeamApi.DeletePressRelease(GALBERIX.Core.Json.Member.JsonPressRelease pressRelease, string version, string capabilities)
            {
                var arguments = new object[] { pressRelease, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonPressRelease>)requestBuilder.BuildRestResultFuncForMethod("DeletePressRelease", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonPressRelease), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// GetMatchFormation and SetMatchFormation both exchange JsonMatchFormation, so the
            /// read and the write are distinguished purely by the name passed to the builder.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonMatchFormation> GALBERIX.Core.ITeamApi.GetMatchFormation(GALBERIX.Core.Json.JsonMatchFormation matchFormation, string version, string capabilities)
            {
                var arguments = new object[] { matchFormation, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonMatchFormation>)requestBuilder.BuildRestResultFuncForMethod("GetMatchFormation", new Type[] { typeof(GALBERIX.Core.Json.JsonMatchFormation), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same JsonMatchFormation signature as GetMatchFormation; the "SetMatchFormation"
            /// string selects the write definition.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonMatchFormation> GALBERIX.Core.ITeamApi.SetMatchFormation(GALBERIX.Core.Json.JsonMatchFormation matchFormation, string version, string capabilities)
            {
                var arguments = new object[] { matchFormation, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonMatchFormation>)requestBuilder.BuildRestResultFuncForMethod("SetMatchFormation", new Type[] { typeof(GALBERIX.Core.Json.JsonMatchFormation), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Takes and returns JsonBookings; the history call after it uses its own
            /// JsonBookingsHistory type.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonBookings> GALBERIX.Core.ITeamApi.GetBookings(GALBERIX.Core.Json.JsonBookings bookings, string version, string capabilities)
            {
                var arguments = new object[] { bookings, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonBookings>)requestBuilder.BuildRestResultFuncForMethod("GetBookings", new Type[] { typeof(GALBERIX.Core.Json.JsonBookings), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Has its own JsonBookingsHistory type in both positions, so its Type array cannot
            /// collide with GetBookings even if the names were confused.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonBookingsHistory> GALBERIX.Core.ITeamApi.GetBookingsHistory(GALBERIX.Core.Json.JsonBookingsHistory bookingsHistory, string version, string capabilities)
            {
                var arguments = new object[] { bookingsHistory, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonBookingsHistory>)requestBuilder.BuildRestResultFuncForMethod("GetBookingsHistory", new Type[] { typeof(GALBERIX.Core.Json.JsonBookingsHistory), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Request and response are both JsonLeagueID, a type separate from the JsonLeague used
            /// by the league calls above.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLeagueID> GALBERIX.Core.ITeamApi.GetLeagueID(GALBERIX.Core.Json.JsonLeagueID leagueID, string version, string capabilities)
            {
                var arguments = new object[] { leagueID, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLeagueID>)requestBuilder.BuildRestResultFuncForMethod("GetLeagueID", new Type[] { typeof(GALBERIX.Core.Json.JsonLeagueID), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// The JsonStarsPurchase argument is forwarded as is; this class performs no validation
            /// and relies entirely on the request function to send it.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStarsPurchase> GALBERIX.Core.ITeamApi.StarsPurchase(GALBERIX.Core.Json.JsonStarsPurchase starsPurchase, string version, string capabilities)
            {
                var arguments = new object[] { starsPurchase, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStarsPurchase>)requestBuilder.BuildRestResultFuncForMethod("StarsPurchase", new Type[] { typeof(GALBERIX.Core.Json.JsonStarsPurchase), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Takes and returns JsonTrikot; the lookup key is ("SetTrikot", [JsonTrikot, string,
            /// string]).
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonTrikot> GALBERIX.Core.ITeamApi.SetTrikot(GALBERIX.Core.Json.JsonTrikot jsonTrikot, string version, string capabilities)
            {
                var arguments = new object[] { jsonTrikot, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonTrikot>)requestBuilder.BuildRestResultFuncForMethod("SetTrikot", new Type[] { typeof(GALBERIX.Core.Json.JsonTrikot), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same pattern as SetTrikot with JsonEmblem; neither method shares types with another
            /// in this class.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonEmblem> GALBERIX.Core.ITeamApi.SetEmblem(GALBERIX.Core.Json.JsonEmblem jsonEmblem, string version, string capabilities)
            {
                var arguments = new object[] { jsonEmblem, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonEmblem>)requestBuilder.BuildRestResultFuncForMethod("SetEmblem", new Type[] { typeof(GALBERIX.Core.Json.JsonEmblem), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// GetYouthPlayer and SpeedUpSpecialScout both use Member.JsonYouthPlayer, so the name
            /// string alone separates these two request definitions.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonYouthPlayer> GALBERIX.Core.ITeamApi.GetYouthPlayer(GALBERIX.Core.Json.Member.JsonYouthPlayer jsonYouthPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonYouthPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonYouthPlayer>)requestBuilder.BuildRestResultFuncForMethod("GetYouthPlayer", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonYouthPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same Member.JsonYouthPlayer signature as GetYouthPlayer; the "SpeedUpSpecialScout"
            /// key picks its own definition.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonYouthPlayer> GALBERIX.Core.ITeamApi.SpeedUpSpecialScout(GALBERIX.Core.Json.Member.JsonYouthPlayer jsonYouthPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonYouthPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonYouthPlayer>)requestBuilder.BuildRestResultFuncForMethod("SpeedUpSpecialScout", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonYouthPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Uses the Member namespace's JsonFriendSearch; the Type array must name that exact
            /// type for the lookup to succeed.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonFriendSearch> GALBERIX.Core.ITeamApi.FindFriend(GALBERIX.Core.Json.Member.JsonFriendSearch jsonFriendSearch, string version, string capabilities)
            {
                var arguments = new object[] { jsonFriendSearch, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonFriendSearch>)requestBuilder.BuildRestResultFuncForMethod("FindFriend", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonFriendSearch), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Takes and returns JsonSearchTransfermarket; the spelling in both the type and the
            /// method string must match the interface exactly.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSearchTransfermarket> GALBERIX.Core.ITeamApi.SearchTransfermarket(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket, string version, string capabilities)
            {
                var arguments = new object[] { jsonSearchTransfermarket, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonSearchTransfermarket>)requestBuilder.BuildRestResultFuncForMethod("SearchTransfermarket", new Type[] { typeof(GALBERIX.Core.Json.JsonSearchTransfermarket), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Takes a JsonPlayer and resolves to a JsonPlayer; it is the only method in this class
            /// that uses that type, so its Type array is unique.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonPlayer> GALBERIX.Core.ITeamApi.GetTransfermarketBids(GALBERIX.Core.Json.JsonPlayer jsonPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonPlayer>)requestBuilder.BuildRestResultFuncForMethod("GetTransfermarketBids", new Type[] { typeof(GALBERIX.Core.Json.JsonPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// The parameter is named jsonTestGame while the type is JsonTestMatch; as elsewhere,
            /// only position and type reach the builder.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonTestMatch> GALBERIX.Core.ITeamApi.RunTestMatch(GALBERIX.Core.Json.JsonTestMatch jsonTestGame, string version, string capabilities)
            {
                var arguments = new object[] { jsonTestGame, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonTestMatch>)requestBuilder.BuildRestResultFuncForMethod("RunTestMatch", new Type[] { typeof(GALBERIX.Core.Json.JsonTestMatch), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Takes and returns JsonHtml; like every method here, the returned task is passed
            /// through unawaited, so any failure is seen by the caller when it awaits the result.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonHtml> GALBERIX.Core.ITeamApi.GetHtml(GALBERIX.Core.Json.JsonHtml jsonHtml, string version, string capabilities)
            {
                var arguments = new object[] { jsonHtml, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonHtml>)requestBuilder.BuildRestResultFuncForMethod("GetHtml", new Type[] { typeof(GALBERIX.Core.Json.JsonHtml), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// GetLadders and GetLadders2 both take and return JsonLadder; the "2" suffix in the
            /// name string is the only difference between their lookups.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder> GALBERIX.Core.ITeamApi.GetLadders(GALBERIX.Core.Json.JsonLadder jsonLadder, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder>)requestBuilder.BuildRestResultFuncForMethod("GetLadders", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// JoinLeaveLadder, GetLadderTeams2 and JoinLeaveLadder2 all use JsonLadder_Team in
            /// both positions, so these three rely on exact name strings to reach their own request
            /// definitions.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder_Team> GALBERIX.Core.ITeamApi.JoinLeaveLadder(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder_Team, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder_Team>)requestBuilder.BuildRestResultFuncForMethod("JoinLeaveLadder", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder_Team), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Same JsonLadder signature as GetLadders; dropping the suffix here would silently
            /// build the GetLadders request instead.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder> GALBERIX.Core.ITeamApi.GetLadders2(GALBERIX.Core.Json.JsonLadder jsonLadder, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder>)requestBuilder.BuildRestResultFuncForMethod("GetLadders2", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Shares the JsonLadder_Team signature with both JoinLeaveLadder methods;
            /// "GetLadderTeams2" is its distinct key.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder_Team> GALBERIX.Core.ITeamApi.GetLadderTeams2(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder_Team, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder_Team>)requestBuilder.BuildRestResultFuncForMethod("GetLadderTeams2", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder_Team), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Differs from JoinLeaveLadder only by the "2" suffix in the name; the types are
            /// identical, so the string must be kept exact.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder_Team> GALBERIX.Core.ITeamApi.JoinLeaveLadder2(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder_Team, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder_Team>)requestBuilder.BuildRestResultFuncForMethod("JoinLeaveLadder2", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder_Team), typeof(string), typeof(string) })(Client, arguments));
            }
            /// <summary>
            /// Takes and returns JsonLadderChallenge, a type no other method here uses; it follows
            /// the same pack, look up, invoke and cast sequence as every method above.
            /// </summary>
            System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadderChallenge> GALBERIX.Core.ITeamApi.GetLadderChallenge2(GALBERIX.Core.Json.JsonLadderChallenge jsonLadderChallenge, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadderChallenge, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadderChallenge>)requestBuilder.BuildRestResultFuncForMethod("GetLadderChallenge2", new Type[] { typeof(GALBERIX.Core.Json.JsonLadderChallenge), typeof(string), typeof(string) })(Client, arguments));
            }
        }
    }
#pragma warning restore
}
