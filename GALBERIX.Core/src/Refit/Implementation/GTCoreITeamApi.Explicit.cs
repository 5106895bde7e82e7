/*
 * Implements ITeamApi for Refit by turning each interface call into an HTTP request. Every method
 * packs its three arguments into an object array and asks the class's requestBuilder for a request
 * function keyed by method name and parameter types. It then invokes that function with Client and
 * casts the returned object to the interface's Task type. The methods are explicit interface
 * implementations, so they are reachable only through an ITeamApi reference. None awaits or
 * inspects the task, so results and exceptions surface only when the caller awaits it.
 */
namespace Refit.Implementation {
    internal static partial class Generated {
        private partial class GTCoreITeamApi : global::GALBERIX.Core.ITeamApi {
            
            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonFriendly> global::GALBERIX.Core.ITeamApi.CreateFriendly(global::GALBERIX.Core.Json.JsonFriendly jsonFriendly, string version, string capabilities)
            {
                // The order here must match the ITeamApi parameter order, since the arguments are
                // bound by position. When the method is passed to ExecuteApiAsync, version
                // receives the device app version and capabilities receives the fixed
                // comma-separated list.
                var arguments = new object[] { jsonFriendly, version, capabilities };
                // The lookup key is the name string plus the exact parameter types, and both must
                // agree with the ITeamApi declaration. A renamed or retyped interface method no
                // longer matches this string and array.
                var func = requestBuilder.BuildRestResultFuncForMethod("CreateFriendly", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonFriendly), typeof(string), typeof(string) });
                // func takes the HttpClient and the argument array and returns object. The cast
                // restores the Task<JsonFriendly> that the interface signature promises to
                // callers.
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonFriendly>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonFriendly> global::GALBERIX.Core.ITeamApi.DeleteFriendly(global::GALBERIX.Core.Json.JsonFriendly jsonFriendly, string version, string capabilities)
            {
                // DeleteFriendly takes and returns JsonFriendly, so _api.DeleteFriendly has the
                // Func<TResult, string, string, Task<TResult>> shape that ExecuteApiAsync expects,
                // with TResult as JsonFriendly.
                var arguments = new object[] { jsonFriendly, version, capabilities };
                var func = requestBuilder.BuildRestResultFuncForMethod("DeleteFriendly", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonFriendly), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonFriendly>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonFriendly> global::GALBERIX.Core.ITeamApi.AcceptFriendly(global::GALBERIX.Core.Json.JsonFriendly jsonFriendly, string version, string capabilities)
            {
                var arguments = new object[] { jsonFriendly, version, capabilities };
                // CreateFriendly, DeleteFriendly and AcceptFriendly have identical parameter
                // types. This name string is therefore the only thing that selects the accept
                // method's request function rather than one of the other two.
                var func = requestBuilder.BuildRestResultFuncForMethod("AcceptFriendly", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonFriendly), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonFriendly>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.Member.JsonMatch> global::GALBERIX.Core.ITeamApi.EnableMatchPush(global::GALBERIX.Core.Json.Member.JsonMatch jsonMatch, string version, string capabilities)
            {
                var arguments = new object[] { jsonMatch, version, capabilities };
                // The Type array names JsonMatch with its full Json.Member namespace, and the cast
                // below uses the same full name. Both must keep pointing at the type the interface
                // declares.
                var func = requestBuilder.BuildRestResultFuncForMethod("EnableMatchPush", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.Member.JsonMatch), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.Member.JsonMatch>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonMoney> global::GALBERIX.Core.ITeamApi.GetMoney(global::GALBERIX.Core.Json.JsonMoney money, string version, string capabilities)
            {
                // The parameter is called money, yet only its value goes into the array. Position,
                // not the local name, ties it to the first interface parameter.
                var arguments = new object[] { money, version, capabilities };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetMoney", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonMoney), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonMoney>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonStadium> global::GALBERIX.Core.ITeamApi.RenewStadiumGrass(global::GALBERIX.Core.Json.JsonStadium jsonStadium, string version, string capabilities)
            {
                var arguments = new object[] { jsonStadium, version, capabilities };
                // This method has the same three-step shape as the others. Only the name string,
                // the JsonStadium type in the array and the cast differ, and all three must change
                // together if the interface changes.
                var func = requestBuilder.BuildRestResultFuncForMethod("RenewStadiumGrass", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonStadium), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonStadium>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonSearchTransfermarket> global::GALBERIX.Core.ITeamApi.UpdateTransfermarketFavourites(global::GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket, string version, string capabilities)
            {
                var arguments = new object[] { jsonSearchTransfermarket, version, capabilities };
                // UpdateTransfermarketFavourites and GetTransfermarketFavourites take and return
                // the same JsonSearchTransfermarket type. Their name strings alone decide which
                // interface method, and so which HTTP request definition, is used.
                var func = requestBuilder.BuildRestResultFuncForMethod("UpdateTransfermarketFavourites", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonSearchTransfermarket), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonSearchTransfermarket>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonSearchTransfermarket> global::GALBERIX.Core.ITeamApi.GetTransfermarketFavourites(global::GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket, string version, string capabilities)
            {
                var arguments = new object[] { jsonSearchTransfermarket, version, capabilities };
                // If this string were copied from the update method above unchanged, every get
                // call would be built as an update request. The types would still match, so
                // nothing would flag it.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetTransfermarketFavourites", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonSearchTransfermarket), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonSearchTransfermarket>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonLadderChallenge> global::GALBERIX.Core.ITeamApi.UpdateLadderMatches(global::GALBERIX.Core.Json.JsonLadderChallenge jsonLadderChallenge, string version, string capabilities)
            {
                var arguments = new object[] { jsonLadderChallenge, version, capabilities };
                // JsonLadderChallenge is both argument and result, so this method also fits the
                // ExecuteApiAsync endpoint delegate with TResult as JsonLadderChallenge.
                var func = requestBuilder.BuildRestResultFuncForMethod("UpdateLadderMatches", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonLadderChallenge), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonLadderChallenge>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.Member.JsonExtendedPlayer> global::GALBERIX.Core.ITeamApi.RenewPlayerContract(global::GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonExtendedPlayer, version, capabilities };
                // RenewPlayerContract, UpgradePlayer2 and SellPlayerToBank all take and return
                // JsonExtendedPlayer from Json.Member. Only the name string separates the three
                // request definitions.
                var func = requestBuilder.BuildRestResultFuncForMethod("RenewPlayerContract", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.Member.JsonExtendedPlayer), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.Member.JsonExtendedPlayer>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.Member.JsonExtendedPlayer> global::GALBERIX.Core.ITeamApi.UpgradePlayer2(global::GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonExtendedPlayer, version, capabilities };
                // The name string must read exactly UpgradePlayer2, digit included, because it is
                // compared against the interface method name as it stands.
                var func = requestBuilder.BuildRestResultFuncForMethod("UpgradePlayer2", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.Member.JsonExtendedPlayer), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.Member.JsonExtendedPlayer>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.Member.JsonExtendedPlayer> global::GALBERIX.Core.ITeamApi.SellPlayerToBank(global::GALBERIX.Core.Json.Member.JsonExtendedPlayer jsonExtendedPlayer, string version, string capabilities)
            {
                var arguments = new object[] { jsonExtendedPlayer, version, capabilities };
                // The argument array is created anew on each call, so concurrent calls through the
                // same instance do not share argument storage.
                var func = requestBuilder.BuildRestResultFuncForMethod("SellPlayerToBank", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.Member.JsonExtendedPlayer), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.Member.JsonExtendedPlayer>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonCup> global::GALBERIX.Core.ITeamApi.GetCups(global::GALBERIX.Core.Json.JsonCup jsonCup, string version, string capabilities)
            {
                var arguments = new object[] { jsonCup, version, capabilities };
                // GetCups and GetCupMatches both use JsonCup for argument and result. They differ
                // only in the name string and in the local parameter name, which plays no part in
                // the lookup.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCups", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonCup), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonCup>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonCup> global::GALBERIX.Core.ITeamApi.GetCupMatches(global::GALBERIX.Core.Json.JsonCup jsonCupMatches, string version, string capabilities)
            {
                var arguments = new object[] { jsonCupMatches, version, capabilities };
                // Although the parameter is named jsonCupMatches, the Type array lists JsonCup,
                // because the key uses the declared type and not the parameter name.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCupMatches", new global::System.Type[] { typeof(global::GALBERIX.Core.Json.JsonCup), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonCup>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonMoney> global::GALBERIX.Core.ITeamApi.GetResources(global::GALBERIX.Core.ServiceObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // Here the request type, ServiceObject, differs from the result type, JsonMoney.
                // This method cannot be handed directly to ExecuteApiAsync, whose endpoint
                // delegate needs one TResult as both argument and result.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetResources", new global::System.Type[] { typeof(global::GALBERIX.Core.ServiceObject), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.Json.JsonMoney>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.PlayerContractData> global::GALBERIX.Core.ITeamApi.ExtendPlayerContract(global::GALBERIX.Core.PlayerContractInfo request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // PlayerContractInfo goes in and PlayerContractData comes back, so, like
                // GetResources, this method does not fit the single-type endpoint delegate that
                // ExecuteApiAsync takes.
                var func = requestBuilder.BuildRestResultFuncForMethod("ExtendPlayerContract", new global::System.Type[] { typeof(global::GALBERIX.Core.PlayerContractInfo), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.PlayerContractData>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.PlayerContractData> global::GALBERIX.Core.ITeamApi.GetPlayerContractCost(global::GALBERIX.Core.PlayerContractInfo request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // GetPlayerContractCost shares both types with ExtendPlayerContract. The name
                // string alone decides which of the two request definitions is used.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetPlayerContractCost", new global::System.Type[] { typeof(global::GALBERIX.Core.PlayerContractInfo), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.PlayerContractData>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.LineupStatusData> global::GALBERIX.Core.ITeamApi.GetLineupStatus(global::GALBERIX.Core.LineupStatusInfo request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // LineupStatusInfo goes in and LineupStatusData comes back. The array and cast
                // name these two types in the same positions as the interface declaration.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetLineupStatus", new global::System.Type[] { typeof(global::GALBERIX.Core.LineupStatusInfo), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.LineupStatusData>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.TutorialResponse> global::GALBERIX.Core.ITeamApi.GetTutorial(global::GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // GetTutorial, SkipTutorial and FinishTutorialStep all send RequestObject and
                // return TutorialResponse. The name string is the only difference among their
                // lookups.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetTutorial", new global::System.Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.TutorialResponse>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.TutorialResponse> global::GALBERIX.Core.ITeamApi.SkipTutorial(global::GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // The cast targets Task<TutorialResponse>, matching the interface. Changing the
                // interface return type without changing this cast would make the conversion fail
                // at run time.
                var func = requestBuilder.BuildRestResultFuncForMethod("SkipTutorial", new global::System.Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.TutorialResponse>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.TutorialResponse> global::GALBERIX.Core.ITeamApi.FinishTutorialStep(global::GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // The same rules hold as for the other tutorial methods: argument order, name
                // string and parameter types must mirror the FinishTutorialStep declaration in
                // ITeamApi.
                var func = requestBuilder.BuildRestResultFuncForMethod("FinishTutorialStep", new global::System.Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.TutorialResponse>)func(Client, arguments);
            }

            /// <inheritdoc />
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.TutorialResponse> global::GALBERIX.Core.ITeamApi.ResetTutorial(global::GALBERIX.Core.TutorialRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                // Unlike the other three tutorial methods, this one takes TutorialRequest, so its
                // Type array lists TutorialRequest. Listing RequestObject here would not match the
                // ResetTutorial declaration.
                var func = requestBuilder.BuildRestResultFuncForMethod("ResetTutorial", new global::System.Type[] { typeof(global::GALBERIX.Core.TutorialRequest), typeof(string), typeof(string) });
                return (global::System.Threading.Tasks.Task<global::GALBERIX.Core.TutorialResponse>)func(Client, arguments);
            }
        }
    }
}
