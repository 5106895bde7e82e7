/*
 * Sends each ISquadApi squad request through a Refit request builder and returns a typed task for
 * the response. The builder reads the matching interface method's declaration, builds the HTTP
 * request and sends it over Client. Every method takes the same path: it looks up a request
 * function by method name and parameter types, invokes it with Client and the three arguments in
 * declared order, and casts the boxed result to the declared Task type. Each operation appears
 * twice, as a public method and as an explicit ISquadApi member, with identical bodies, and all of
 * them use the shared requestBuilder and Client members.
 */
using Refit;

using System.Threading.Tasks;
using GALBERIX.Core;

namespace Refit.Implementation
{
    internal static partial class Generated
    {
        private partial class GTCoreISquadApi
            : ISquadApi
        {

            /// <inheritdoc />
            public Task<GALBERIX.Core.SquadResponse> GetPlayers(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // The name "GetPlayers" and the type list {RequestObject, string, string} identify
                // the ISquadApi declaration whose attributes describe the request, so both must
                // stay in step with the interface. The returned delegate takes Client and an
                // object array whose slots follow that type list, so request, version and
                // capabilities are boxed in exactly that order. The delegate returns object, so
                // the cast to Task<SquadResponse> must match the interface's declared return type,
                // or it throws InvalidCastException here.
                return ((Task<GALBERIX.Core.SquadResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPlayers", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TeamPlayersResponse> GetTeamPlayers(GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // Unlike GetPlayers, this method takes an IdRequest, so the first entry of the
                // type list changes with the signature; the list describes the parameters and must
                // be edited together with them.
                return ((Task<GALBERIX.Core.TeamPlayersResponse>)requestBuilder.BuildRestResultFuncForMethod("GetTeamPlayers", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TrainingProgressResponse> GetTrainingProgress(GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // This has the same IdRequest, string, string shape as GetTeamPlayers, and only
                // the name string and the cast target differ. If a body is copied between the two
                // without changing both, the wrong request is sent or the cast fails.
                return ((Task<GALBERIX.Core.TrainingProgressResponse>)requestBuilder.BuildRestResultFuncForMethod("GetTrainingProgress", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.PlayerStatisticsResponse> GetPlayerStatistics(GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // The version and capabilities strings are forwarded untouched in slots 1 and 2;
                // how they appear in the HTTP request depends on the interface declaration, not on
                // anything done here.
                return ((Task<GALBERIX.Core.PlayerStatisticsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPlayerStatistics", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TextResponse> RenamePlayer(GALBERIX.Core.RenameRequest request, string version, string capabilities)
            {
                // Returns Task<TextResponse>, as ChangeOrigin does, so these two differ only in
                // the name string and the request type.
                return ((Task<GALBERIX.Core.TextResponse>)requestBuilder.BuildRestResultFuncForMethod("RenamePlayer", new global::System.Type[] { typeof(GALBERIX.Core.RenameRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TextResponse> ChangeOrigin(GALBERIX.Core.OriginRequest request, string version, string capabilities)
            {
                // The OriginRequest sits in slot 0 of the argument array because the type list
                // puts typeof(OriginRequest) first; reordering one without the other would pass
                // mismatched arguments.
                return ((Task<GALBERIX.Core.TextResponse>)requestBuilder.BuildRestResultFuncForMethod("ChangeOrigin", new global::System.Type[] { typeof(GALBERIX.Core.OriginRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.ResponseObject> ChangeShirt(GALBERIX.Core.NumberRequest request, string version, string capabilities)
            {
                // The NumberRequest is handed to the builder as an object like any other request,
                // and the result is cast to the plain Task<ResponseObject> declared for this call.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("ChangeShirt", new global::System.Type[] { typeof(GALBERIX.Core.NumberRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.ResponseObject> SellPlayer(GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // The task is returned without being awaited. Errors from sending or decoding
                // surface when the caller awaits it, while a failed lookup or a failed cast throws
                // synchronously from this call.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("SellPlayer", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TransfermarketPlayerResponse> SendToTransfermarket(GALBERIX.Core.TransfermarketRequest request, string version, string capabilities)
            {
                // This call pairs a TransfermarketRequest with a TransfermarketPlayerResponse, and
                // the cast target follows that declared response type.
                return ((Task<GALBERIX.Core.TransfermarketPlayerResponse>)requestBuilder.BuildRestResultFuncForMethod("SendToTransfermarket", new global::System.Type[] { typeof(GALBERIX.Core.TransfermarketRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.PlayerContractResponse> ExtendPlayerContract(GALBERIX.Core.PlayerContractRequest request, string version, string capabilities)
            {
                // ExtendPlayerContract and GetPlayerContractCost share both their request and
                // response types, so only the name string tells the builder which declaration, and
                // so which request, to use.
                return ((Task<GALBERIX.Core.PlayerContractResponse>)requestBuilder.BuildRestResultFuncForMethod("ExtendPlayerContract", new global::System.Type[] { typeof(GALBERIX.Core.PlayerContractRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.PlayerContractResponse> GetPlayerContractCost(GALBERIX.Core.PlayerContractRequest request, string version, string capabilities)
            {
                // Same shape as ExtendPlayerContract; a typo in this name string would make this
                // call look up the wrong interface method or none at all.
                return ((Task<GALBERIX.Core.PlayerContractResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPlayerContractCost", new global::System.Type[] { typeof(GALBERIX.Core.PlayerContractRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.UpgradeResponse> UpgradePlayer(GALBERIX.Core.UpgradeRequest request, string version, string capabilities)
            {
                // Takes an UpgradeRequest and casts the result to Task<UpgradeResponse>, the
                // response type declared for this operation.
                return ((Task<GALBERIX.Core.UpgradeResponse>)requestBuilder.BuildRestResultFuncForMethod("UpgradePlayer", new global::System.Type[] { typeof(GALBERIX.Core.UpgradeRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.ResponseObject> HealPlayer(GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // Takes the same IdRequest as SellPlayer and also yields Task<ResponseObject>, so
                // the name "HealPlayer" alone picks the declaration.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("HealPlayer", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<SquadResponse> GALBERIX.Core.ISquadApi.GetPlayers(RequestObject request, string version, string capabilities)
            {
                // Calls made through an ISquadApi reference come here rather than to the public
                // GetPlayers above, because an explicit implementation takes precedence in the
                // interface mapping. The public copy is used only when the call goes through the
                // class type. The two bodies match, so a change to one must be repeated in the
                // other.
                return ((Task<GALBERIX.Core.SquadResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPlayers", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<TeamPlayersResponse> GALBERIX.Core.ISquadApi.GetTeamPlayers(IdRequest request, string version, string capabilities)
            {
                // Interface callers of GetTeamPlayers reach this body, which must keep the same
                // name, type list and argument order as its public twin.
                return ((Task<GALBERIX.Core.TeamPlayersResponse>)requestBuilder.BuildRestResultFuncForMethod("GetTeamPlayers", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<TrainingProgressResponse> GALBERIX.Core.ISquadApi.GetTrainingProgress(IdRequest request, string version, string capabilities)
            {
                // Mirrors the public GetTrainingProgress; both resolve the same declaration and
                // send the same request.
                return ((Task<GALBERIX.Core.TrainingProgressResponse>)requestBuilder.BuildRestResultFuncForMethod("GetTrainingProgress", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<PlayerStatisticsResponse> GALBERIX.Core.ISquadApi.GetPlayerStatistics(IdRequest request, string version, string capabilities)
            {
                // Mirrors the public GetPlayerStatistics, with version and capabilities forwarded
                // in the same slots.
                return ((Task<GALBERIX.Core.PlayerStatisticsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPlayerStatistics", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<TextResponse> GALBERIX.Core.ISquadApi.RenamePlayer(RenameRequest request, string version, string capabilities)
            {
                // Interface calls to RenamePlayer resolve here and still cast to
                // Task<TextResponse>.
                return ((Task<GALBERIX.Core.TextResponse>)requestBuilder.BuildRestResultFuncForMethod("RenamePlayer", new global::System.Type[] { typeof(GALBERIX.Core.RenameRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<TextResponse> GALBERIX.Core.ISquadApi.ChangeOrigin(OriginRequest request, string version, string capabilities)
            {
                // Mirrors the public ChangeOrigin; the OriginRequest stays in slot 0 to match the
                // type list.
                return ((Task<GALBERIX.Core.TextResponse>)requestBuilder.BuildRestResultFuncForMethod("ChangeOrigin", new global::System.Type[] { typeof(GALBERIX.Core.OriginRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<ResponseObject> GALBERIX.Core.ISquadApi.ChangeShirt(NumberRequest request, string version, string capabilities)
            {
                // Mirrors the public ChangeShirt, returning the boxed task cast to
                // Task<ResponseObject>.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("ChangeShirt", new global::System.Type[] { typeof(GALBERIX.Core.NumberRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<ResponseObject> GALBERIX.Core.ISquadApi.SellPlayer(IdRequest request, string version, string capabilities)
            {
                // Interface calls to SellPlayer land here; the same synchronous-versus-awaited
                // split for errors applies as in the public version.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("SellPlayer", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<TransfermarketPlayerResponse> GALBERIX.Core.ISquadApi.SendToTransfermarket(TransfermarketRequest request, string version, string capabilities)
            {
                // Mirrors the public SendToTransfermarket with the same request and response
                // types.
                return ((Task<GALBERIX.Core.TransfermarketPlayerResponse>)requestBuilder.BuildRestResultFuncForMethod("SendToTransfermarket", new global::System.Type[] { typeof(GALBERIX.Core.TransfermarketRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<PlayerContractResponse> GALBERIX.Core.ISquadApi.ExtendPlayerContract(PlayerContractRequest request, string version, string capabilities)
            {
                // Mirrors the public ExtendPlayerContract; the name string is again the only thing
                // that separates it from GetPlayerContractCost.
                return ((Task<GALBERIX.Core.PlayerContractResponse>)requestBuilder.BuildRestResultFuncForMethod("ExtendPlayerContract", new global::System.Type[] { typeof(GALBERIX.Core.PlayerContractRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<PlayerContractResponse> GALBERIX.Core.ISquadApi.GetPlayerContractCost(PlayerContractRequest request, string version, string capabilities)
            {
                // Mirrors the public GetPlayerContractCost.
                return ((Task<GALBERIX.Core.PlayerContractResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPlayerContractCost", new global::System.Type[] { typeof(GALBERIX.Core.PlayerContractRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<UpgradeResponse> GALBERIX.Core.ISquadApi.UpgradePlayer(UpgradeRequest request, string version, string capabilities)
            {
                // Mirrors the public UpgradePlayer.
                return ((Task<GALBERIX.Core.UpgradeResponse>)requestBuilder.BuildRestResultFuncForMethod("UpgradePlayer", new global::System.Type[] { typeof(GALBERIX.Core.UpgradeRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<ResponseObject> GALBERIX.Core.ISquadApi.HealPlayer(IdRequest request, string version, string capabilities)
            {
                // Interface calls to HealPlayer resolve here, with a body identical to the public
                // HealPlayer.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("HealPlayer", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }
        }
    }
}
