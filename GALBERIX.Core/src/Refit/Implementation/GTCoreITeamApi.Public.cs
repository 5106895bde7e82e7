/*
 * Implements ITeamApi's team operations as thin Refit client methods. Each method puts its
 * payload, version and capabilities into an object array. It then asks requestBuilder for the
 * delegate registered under a literal method name and an exact parameter Type array, invokes that
 * delegate with Client, and casts the returned object to the declared task type. None of the
 * methods awaits, validates or changes the data itself, so building, sending and parsing the
 * request all happen inside the delegate. Every method therefore relies on the name literal and
 * the Type array matching an ITeamApi member exactly.
 */
namespace Refit.Implementation
{
#pragma warning disable
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Runtime.ExceptionServices;

    using Refit;

    internal static partial class Generated
    {
        partial class GTCoreITeamApi : GALBERIX.Core.ITeamApi
        {
            /// <summary>
            /// ChangeTeamName shows the pattern every method below repeats. The lookup key is the
            /// string "ChangeTeamName" plus the types JsonTeam, string and string. If the method is
            /// renamed, or a parameter type is changed, without editing both literals in the body,
            /// the code still compiles but the lookup misses when the method is called.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonTeam> ChangeTeamName(GALBERIX.Core.Json.JsonTeam jsonTeam, string version, string capabilities)
            {
                // The delegate binds values by position against the parameter types passed on the
                // next line, so this order must stay payload, version, capabilities. Version and
                // capabilities are both strings, so swapping them would still compile and cast,
                // but each value would land in the other's slot.
                var arguments = new object[] { jsonTeam, version, capabilities };
                // BuildRestResultFuncForMethod runs on every call and returns a delegate typed to
                // give back object. Invoking it with Client and the array yields the request task,
                // and the cast restores Task<JsonTeam>. The task goes back unawaited, so the
                // caller observes its outcome. If the object is not that task type, the cast
                // throws InvalidCastException here.
                return ((Task<GALBERIX.Core.Json.JsonTeam>)requestBuilder.BuildRestResultFuncForMethod("ChangeTeamName", new Type[] { typeof(GALBERIX.Core.Json.JsonTeam), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// BuyStadiumBuilding2 and BuyStadiumBuilding3 have identical signatures, so only the
            /// name literal separates their lookups. If one body is copied into the other and the
            /// string is left unchanged, both methods resolve to the same interface member.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadiumAction> BuyStadiumBuilding2(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadiumAction, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadiumAction>)requestBuilder.BuildRestResultFuncForMethod("BuyStadiumBuilding2", new Type[] { typeof(GALBERIX.Core.Json.JsonStadiumAction), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// The same JsonStadiumAction type is the request payload, the Type array entry and the
            /// cast target. A type change on the interface member must be made in all three places.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadiumAction> BuyStadiumBuilding3(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadiumAction, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadiumAction>)requestBuilder.BuildRestResultFuncForMethod("BuyStadiumBuilding3", new Type[] { typeof(GALBERIX.Core.Json.JsonStadiumAction), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// SpeedUpStadiumBuilding2 also takes and returns JsonStadiumAction, the third method
            /// on that type. It is distinguished from the two purchase methods only by its name
            /// literal.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadiumAction> SpeedUpStadiumBuilding2(GALBERIX.Core.Json.JsonStadiumAction jsonStadiumAction, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadiumAction, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadiumAction>)requestBuilder.BuildRestResultFuncForMethod("SpeedUpStadiumBuilding2", new Type[] { typeof(GALBERIX.Core.Json.JsonStadiumAction), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// The parameter here is called sponsor rather than following the json prefix used
            /// elsewhere. Parameter names play no part in this lookup, because the key holds only
            /// the method name and the types.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSponsor> GetSponsorOffer(GALBERIX.Core.Json.JsonSponsor sponsor, string version, string capabilities)
            {
                var arguments = new object[] { sponsor, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonSponsor>)requestBuilder.BuildRestResultFuncForMethod("GetSponsorOffer", new Type[] { typeof(GALBERIX.Core.Json.JsonSponsor), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// The types here come from the Json.Member namespace, while CreateNewSponsorOffer
            /// below uses a JsonSponsorOffer from the Json namespace. The typeof and the cast must
            /// keep the full namespace so each method's lookup key names the type its own interface
            /// member declares.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonSponsorOffer> AcceptSponsorOffer(GALBERIX.Core.Json.Member.JsonSponsorOffer sponsorOffer, string version, string capabilities)
            {
                // Worked example: a call with offer o, "v" and "c" produces the array [o, "v",
                // "c"]. The lookup key is then ("AcceptSponsorOffer", [Member.JsonSponsorOffer,
                // string, string]).
                var arguments = new object[] { sponsorOffer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonSponsorOffer>)requestBuilder.BuildRestResultFuncForMethod("AcceptSponsorOffer", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonSponsorOffer), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// This method uses Json.JsonSponsorOffer, not the Member type used by
            /// AcceptSponsorOffer. Shortening the names to JsonSponsorOffer with a using directive
            /// would make the two ambiguous, or would silently bind to the wrong one.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSponsorOffer> CreateNewSponsorOffer(GALBERIX.Core.Json.JsonSponsorOffer sponsorOffer, string version, string capabilities)
            {
                var arguments = new object[] { sponsorOffer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonSponsorOffer>)requestBuilder.BuildRestResultFuncForMethod("CreateNewSponsorOffer", new Type[] { typeof(GALBERIX.Core.Json.JsonSponsorOffer), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// CreatePressRelease and DeletePressRelease share the Member.JsonPressRelease
            /// signature. Each returns whatever JsonPressRelease the delegate's task produces, not
            /// the object that was passed in.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonPressRelease> CreatePressRelease(GALBERIX.Core.Json.Member.JsonPressRelease pressRelease, string version, string capabilities)
            {
                var arguments = new object[] { pressRelease, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonPressRelease>)requestBuilder.BuildRestResultFuncForMethod("CreatePressRelease", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonPressRelease), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// Only the name literal "DeletePressRelease" separates this lookup from
            /// CreatePressRelease's. A typo here would redirect the call, or make the lookup miss.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonPressRelease> DeletePressRelease(GALBERIX.Core.Json.Member.JsonPressRelease pressRelease, string version, string capabilities)
            {
                var arguments = new object[] { pressRelease, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonPressRelease>)requestBuilder.BuildRestResultFuncForMethod("DeletePressRelease", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonPressRelease), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetMatchFormation and SetMatchFormation both send and receive JsonMatchFormation.
            /// The reading call still needs a payload object, because the interface member takes
            /// one as its first parameter.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonMatchFormation> GetMatchFormation(GALBERIX.Core.Json.JsonMatchFormation matchFormation, string version, string capabilities)
            {
                var arguments = new object[] { matchFormation, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonMatchFormation>)requestBuilder.BuildRestResultFuncForMethod("GetMatchFormation", new Type[] { typeof(GALBERIX.Core.Json.JsonMatchFormation), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonMatchFormation> SetMatchFormation(GALBERIX.Core.Json.JsonMatchFormation matchFormation, string version, string capabilities)
            {
                var arguments = new object[] { matchFormation, version, capabilities };
                // Worked example: the key is ("SetMatchFormation", [JsonMatchFormation, string,
                // string]). The delegate's task is cast to Task<JsonMatchFormation> and handed
                // back without awaiting.
                return ((Task<GALBERIX.Core.Json.JsonMatchFormation>)requestBuilder.BuildRestResultFuncForMethod("SetMatchFormation", new Type[] { typeof(GALBERIX.Core.Json.JsonMatchFormation), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetBookings and GetBookingsHistory use separate types, JsonBookings and
            /// JsonBookingsHistory. Their lookup keys therefore differ in both the name and the
            /// first type.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonBookings> GetBookings(GALBERIX.Core.Json.JsonBookings bookings, string version, string capabilities)
            {
                var arguments = new object[] { bookings, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonBookings>)requestBuilder.BuildRestResultFuncForMethod("GetBookings", new Type[] { typeof(GALBERIX.Core.Json.JsonBookings), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonBookingsHistory> GetBookingsHistory(GALBERIX.Core.Json.JsonBookingsHistory bookingsHistory, string version, string capabilities)
            {
                var arguments = new object[] { bookingsHistory, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonBookingsHistory>)requestBuilder.BuildRestResultFuncForMethod("GetBookingsHistory", new Type[] { typeof(GALBERIX.Core.Json.JsonBookingsHistory), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// The payload type JsonLeagueID is also the result type. A caller reads the returned
            /// object from the task rather than from the instance it passed in.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLeagueID> GetLeagueID(GALBERIX.Core.Json.JsonLeagueID leagueID, string version, string capabilities)
            {
                var arguments = new object[] { leagueID, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLeagueID>)requestBuilder.BuildRestResultFuncForMethod("GetLeagueID", new Type[] { typeof(GALBERIX.Core.Json.JsonLeagueID), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// StarsPurchase follows the same three-argument pattern as the other methods. Any
            /// failure inside the request reaches the caller through the returned
            /// Task&lt;JsonStarsPurchase&gt;, because nothing here catches exceptions.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStarsPurchase> StarsPurchase(GALBERIX.Core.Json.JsonStarsPurchase starsPurchase, string version, string capabilities)
            {
                var arguments = new object[] { starsPurchase, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStarsPurchase>)requestBuilder.BuildRestResultFuncForMethod("StarsPurchase", new Type[] { typeof(GALBERIX.Core.Json.JsonStarsPurchase), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// SetTrikot and SetEmblem each use their own payload type. Their lookup keys differ in
            /// both parts, unlike the same-signature pairs in this class.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonTrikot> SetTrikot(GALBERIX.Core.Json.JsonTrikot jsonTrikot, string version, string capabilities)
            {
                var arguments = new object[] { jsonTrikot, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonTrikot>)requestBuilder.BuildRestResultFuncForMethod("SetTrikot", new Type[] { typeof(GALBERIX.Core.Json.JsonTrikot), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonEmblem> SetEmblem(GALBERIX.Core.Json.JsonEmblem jsonEmblem, string version, string capabilities)
            {
                var arguments = new object[] { jsonEmblem, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonEmblem>)requestBuilder.BuildRestResultFuncForMethod("SetEmblem", new Type[] { typeof(GALBERIX.Core.Json.JsonEmblem), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetYouthPlayer and SpeedUpSpecialScout both take and return Member.JsonYouthPlayer,
            /// so their keys differ only in the name literal.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonYouthPlayer> GetYouthPlayer(GALBERIX.Core.Json.Member.JsonYouthPlayer jsonYouthPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonYouthPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonYouthPlayer>)requestBuilder.BuildRestResultFuncForMethod("GetYouthPlayer", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonYouthPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonYouthPlayer> SpeedUpSpecialScout(GALBERIX.Core.Json.Member.JsonYouthPlayer jsonYouthPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonYouthPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonYouthPlayer>)requestBuilder.BuildRestResultFuncForMethod("SpeedUpSpecialScout", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonYouthPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// FindFriend sends Member.JsonFriendSearch and gets the same type back. The namespace
            /// prefix has to match the one in the interface declaration for the typeof key to line
            /// up.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonFriendSearch> FindFriend(GALBERIX.Core.Json.Member.JsonFriendSearch jsonFriendSearch, string version, string capabilities)
            {
                var arguments = new object[] { jsonFriendSearch, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonFriendSearch>)requestBuilder.BuildRestResultFuncForMethod("FindFriend", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonFriendSearch), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// JsonSearchTransfermarket is shared by SearchTransfermarket,
            /// UpdateTransfermarketFavourites and GetTransfermarketFavourites. All three lookups
            /// rely on the name literal alone to pick their member.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSearchTransfermarket> SearchTransfermarket(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket, string version, string capabilities)
            {
                var arguments = new object[] { jsonSearchTransfermarket, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonSearchTransfermarket>)requestBuilder.BuildRestResultFuncForMethod("SearchTransfermarket", new Type[] { typeof(GALBERIX.Core.Json.JsonSearchTransfermarket), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetTransfermarketBids is keyed on JsonPlayer, not on a transfer-market type.
            /// Whatever bid data comes back arrives as the JsonPlayer the task resolves to.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonPlayer> GetTransfermarketBids(GALBERIX.Core.Json.JsonPlayer jsonPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonPlayer>)requestBuilder.BuildRestResultFuncForMethod("GetTransfermarketBids", new Type[] { typeof(GALBERIX.Core.Json.JsonPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// The parameter is named jsonTestGame while its type is JsonTestMatch. Only the type
            /// enters the key, so the name difference has no effect on which member is resolved.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonTestMatch> RunTestMatch(GALBERIX.Core.Json.JsonTestMatch jsonTestGame, string version, string capabilities)
            {
                var arguments = new object[] { jsonTestGame, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonTestMatch>)requestBuilder.BuildRestResultFuncForMethod("RunTestMatch", new Type[] { typeof(GALBERIX.Core.Json.JsonTestMatch), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetHtml returns JsonHtml through the same cast. Any content carried in the response
            /// is whatever the delegate puts into that object.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonHtml> GetHtml(GALBERIX.Core.Json.JsonHtml jsonHtml, string version, string capabilities)
            {
                var arguments = new object[] { jsonHtml, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonHtml>)requestBuilder.BuildRestResultFuncForMethod("GetHtml", new Type[] { typeof(GALBERIX.Core.Json.JsonHtml), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetLadders and GetLadders2 both use JsonLadder, so their keys differ only by the
            /// trailing 2 in the name literal.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder> GetLadders(GALBERIX.Core.Json.JsonLadder jsonLadder, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder>)requestBuilder.BuildRestResultFuncForMethod("GetLadders", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// JoinLeaveLadder, GetLadderTeams2 and JoinLeaveLadder2 all take and return
            /// JsonLadder_Team. The underscore is part of the type name and must appear in the
            /// typeof and the cast exactly as declared.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder_Team> JoinLeaveLadder(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder_Team, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder_Team>)requestBuilder.BuildRestResultFuncForMethod("JoinLeaveLadder", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder_Team), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// The second ladder listing has its own name literal. Editing GetLadders' body alone
            /// leaves this method unchanged, and the same holds the other way round.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder> GetLadders2(GALBERIX.Core.Json.JsonLadder jsonLadder, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder>)requestBuilder.BuildRestResultFuncForMethod("GetLadders2", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder_Team> GetLadderTeams2(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder_Team, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder_Team>)requestBuilder.BuildRestResultFuncForMethod("GetLadderTeams2", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder_Team), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// JoinLeaveLadder2 differs from JoinLeaveLadder only in the name literal, so each call
            /// resolves the interface member bearing that exact name.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadder_Team> JoinLeaveLadder2(GALBERIX.Core.Json.JsonLadder_Team jsonLadder_Team, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadder_Team, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadder_Team>)requestBuilder.BuildRestResultFuncForMethod("JoinLeaveLadder2", new Type[] { typeof(GALBERIX.Core.Json.JsonLadder_Team), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetLadderChallenge2 and UpdateLadderMatches share JsonLadderChallenge. Because the
            /// types match, a wrong name literal in either method would still pass the cast and go
            /// unnoticed until the response is used.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadderChallenge> GetLadderChallenge2(GALBERIX.Core.Json.JsonLadderChallenge jsonLadderChallenge, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadderChallenge, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadderChallenge>)requestBuilder.BuildRestResultFuncForMethod("GetLadderChallenge2", new Type[] { typeof(GALBERIX.Core.Json.JsonLadderChallenge), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// CreateFriendly, DeleteFriendly and AcceptFriendly all use JsonFriendly for both the
            /// request and the result. Three lookups rely on their name literals alone.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonFriendly> CreateFriendly(GALBERIX.Core.Json.JsonFriendly jsonFriendly, string version, string capabilities)
            {
                var arguments = new object[] { jsonFriendly, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonFriendly>)requestBuilder.BuildRestResultFuncForMethod("CreateFriendly", new Type[] { typeof(GALBERIX.Core.Json.JsonFriendly), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonFriendly> DeleteFriendly(GALBERIX.Core.Json.JsonFriendly jsonFriendly, string version, string capabilities)
            {
                var arguments = new object[] { jsonFriendly, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonFriendly>)requestBuilder.BuildRestResultFuncForMethod("DeleteFriendly", new Type[] { typeof(GALBERIX.Core.Json.JsonFriendly), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// AcceptFriendly builds a fresh argument array on each call. No state is kept between
            /// calls besides requestBuilder and Client.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonFriendly> AcceptFriendly(GALBERIX.Core.Json.JsonFriendly jsonFriendly, string version, string capabilities)
            {
                var arguments = new object[] { jsonFriendly, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonFriendly>)requestBuilder.BuildRestResultFuncForMethod("AcceptFriendly", new Type[] { typeof(GALBERIX.Core.Json.JsonFriendly), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// EnableMatchPush takes Member.JsonMatch, from the Member namespace rather than Json.
            /// That namespace has to be kept in the Type array for the key to match.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonMatch> EnableMatchPush(GALBERIX.Core.Json.Member.JsonMatch jsonMatch, string version, string capabilities)
            {
                var arguments = new object[] { jsonMatch, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonMatch>)requestBuilder.BuildRestResultFuncForMethod("EnableMatchPush", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonMatch), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetMoney and GetResources both resolve to Task&lt;JsonMoney&gt; but send different
            /// payload types. Their keys differ in both the name and the first type.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonMoney> GetMoney(GALBERIX.Core.Json.JsonMoney money, string version, string capabilities)
            {
                var arguments = new object[] { money, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonMoney>)requestBuilder.BuildRestResultFuncForMethod("GetMoney", new Type[] { typeof(GALBERIX.Core.Json.JsonMoney), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// RenewStadiumGrass is keyed on JsonStadium, a different type from the
            /// JsonStadiumAction used by the building methods above.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonStadium> RenewStadiumGrass(GALBERIX.Core.Json.JsonStadium jsonStadium, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadium, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonStadium>)requestBuilder.BuildRestResultFuncForMethod("RenewStadiumGrass", new Type[] { typeof(GALBERIX.Core.Json.JsonStadium), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// UpdateTransfermarketFavourites reuses the search type as its payload. Its key is
            /// ("UpdateTransfermarketFavourites", [JsonSearchTransfermarket, string, string]).
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSearchTransfermarket> UpdateTransfermarketFavourites(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket, string version, string capabilities)
            {
                var arguments = new object[] { jsonSearchTransfermarket, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonSearchTransfermarket>)requestBuilder.BuildRestResultFuncForMethod("UpdateTransfermarketFavourites", new Type[] { typeof(GALBERIX.Core.Json.JsonSearchTransfermarket), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSearchTransfermarket> GetTransfermarketFavourites(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket, string version, string capabilities)
            {
                var arguments = new object[] { jsonSearchTransfermarket, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonSearchTransfermarket>)requestBuilder.BuildRestResultFuncForMethod("GetTransfermarketFavourites", new Type[] { typeof(GALBERIX.Core.Json.JsonSearchTransfermarket), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// UpdateLadderMatches hands back the JsonLadderChallenge that the delegate's task
            /// produces. The caller's object is only passed in, never returned from here.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonLadderChallenge> UpdateLadderMatches(GALBERIX.Core.Json.JsonLadderChallenge jsonLadderChallenge, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadderChallenge, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonLadderChallenge>)requestBuilder.BuildRestResultFuncForMethod("UpdateLadderMatches", new Type[] { typeof(GALBERIX.Core.Json.JsonLadderChallenge), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// RenewPlayerContract, UpgradePlayer2 and SellPlayerToBank all take and return
            /// Member.JsonExtendedPlayer. Each depends on its own name literal for the lookup.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer> RenewPlayerContract(GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonExtendedPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer>)requestBuilder.BuildRestResultFuncForMethod("RenewPlayerContract", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonExtendedPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer> UpgradePlayer2(GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonExtendedPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer>)requestBuilder.BuildRestResultFuncForMethod("UpgradePlayer2", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonExtendedPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// SellPlayerToBank returns the task without awaiting it, like every method here. A
            /// caller that never awaits the result will not see a failure it reports.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer> SellPlayerToBank(GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonExtendedPlayer, version, capabilities };
                return ((Task<GALBERIX.Core.Json.Member.JsonExtendedPlayer>)requestBuilder.BuildRestResultFuncForMethod("SellPlayerToBank", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonExtendedPlayer), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetCups and GetCupMatches both use JsonCup. The latter's parameter is named
            /// jsonCupMatches, but only its type enters the key.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonCup> GetCups(GALBERIX.Core.Json.JsonCup jsonCup, string version, string capabilities)
            {
                var arguments = new object[] { jsonCup, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonCup>)requestBuilder.BuildRestResultFuncForMethod("GetCups", new Type[] { typeof(GALBERIX.Core.Json.JsonCup), typeof(string), typeof(string) })(Client, arguments));
            }
            
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonCup> GetCupMatches(GALBERIX.Core.Json.JsonCup jsonCupMatches, string version, string capabilities)
            {
                var arguments = new object[] { jsonCupMatches, version, capabilities };
                return ((Task<GALBERIX.Core.Json.JsonCup>)requestBuilder.BuildRestResultFuncForMethod("GetCupMatches", new Type[] { typeof(GALBERIX.Core.Json.JsonCup), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetResources is one of three methods whose request and response types differ. It
            /// sends ServiceObject and casts to Task&lt;JsonMoney&gt;, so the Type array names the
            /// request type while the cast names the response type.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonMoney> GetResources(GALBERIX.Core.ServiceObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // Worked example: the key is ("GetResources", [ServiceObject, string, string]). If
                // the delegate's object were a Task<ServiceObject> instead, this cast would throw
                // InvalidCastException.
                return ((Task<GALBERIX.Core.Json.JsonMoney>)requestBuilder.BuildRestResultFuncForMethod("GetResources", new Type[] { typeof(GALBERIX.Core.ServiceObject), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// ExtendPlayerContract and GetPlayerContractCost both send PlayerContractInfo and
            /// receive PlayerContractData. Changing either side on the interface means editing the
            /// return type, the typeof entry and the cast together.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.PlayerContractData> ExtendPlayerContract(GALBERIX.Core.PlayerContractInfo request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return ((Task<GALBERIX.Core.PlayerContractData>)requestBuilder.BuildRestResultFuncForMethod("ExtendPlayerContract", new Type[] { typeof(GALBERIX.Core.PlayerContractInfo), typeof(string), typeof(string) })(Client, arguments));
            }
            
            /// <summary>
            /// GetPlayerContractCost shares its exact signature with ExtendPlayerContract, so the
            /// name literal alone separates a cost query from an extension.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.PlayerContractData> GetPlayerContractCost(GALBERIX.Core.PlayerContractInfo request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // The cast targets PlayerContractData while the Type array lists
                // PlayerContractInfo. Mixing the two up would either miss the lookup or throw at
                // the cast.
                return ((Task<GALBERIX.Core.PlayerContractData>)requestBuilder.BuildRestResultFuncForMethod("GetPlayerContractCost", new Type[] { typeof(GALBERIX.Core.PlayerContractInfo), typeof(string), typeof(string) })(Client, arguments));
            }
        }
    }
}
#pragma warning restore
