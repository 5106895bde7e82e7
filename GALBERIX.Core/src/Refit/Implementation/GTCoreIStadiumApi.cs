/*
 * Sends IStadiumApi stadium requests by passing each call to a Refit request builder, which reads
 * the matching interface declaration, sends the request over the stored HttpClient and yields a
 * typed task. The constructor stores the client and the builder, and every method then looks up a
 * request function by name and parameter types, calls it with Client and its three arguments, and
 * casts the boxed result to the declared Task type. Each operation is written both as a public
 * method and as an explicit IStadiumApi member with the same body, and interface calls bind to the
 * explicit ones.
 */
using Refit;

using System.Threading.Tasks;
using GALBERIX.Core;

namespace Refit.Implementation
{
    internal static partial class Generated
    {
        /// <summary>
        /// These attributes keep the class out of coverage results, hide it from editor member
        /// lists, and mark it as non-user code, so a debugger set to user code only steps past it.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::GALBERIX.CoreRefitInternalGenerated.Preserve]
        [global::System.Diagnostics.DebuggerNonUserCode]
        private class GTCoreIStadiumApi
            : IStadiumApi
        {

            /// <summary>
            /// Set once in the constructor and never reassigned. Every method dereferences it on
            /// its first step, so if the constructor receives null, each call throws
            /// NullReferenceException.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// Has a getter only and is assigned in the constructor. Each request function receives
            /// it as its first argument, so every call shares this one HttpClient and whatever base
            /// address and default headers it carries.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Stores both arguments without checking them. Nothing in this class disposes the
            /// client, so its lifetime stays with whoever created it.
            /// </summary>
            public GTCoreIStadiumApi(global::System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            /// <inheritdoc />
            public Task<GALBERIX.Core.StadiumResponse> GetStadium(GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // Example: GetStadium(req, v, c) looks up "GetStadium" with {IdRequest, string,
                // string}, then invokes the delegate with Client and {req, v, c}. The boxed result
                // is cast to Task<StadiumResponse>, and that cast must match the interface's
                // declared return type.
                return ((Task<GALBERIX.Core.StadiumResponse>)requestBuilder.BuildRestResultFuncForMethod("GetStadium", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.ValueResponse> RenewGrass(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // Takes a plain RequestObject and returns a ValueResponse task; the type list
                // begins with typeof(RequestObject) to match that parameter.
                return ((Task<GALBERIX.Core.ValueResponse>)requestBuilder.BuildRestResultFuncForMethod("RenewGrass", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.ResponseObject> RenameStadium(GALBERIX.Core.TextRequest request, string version, string capabilities)
            {
                // The TextRequest carries the new name, and the response is only a
                // Task<ResponseObject>.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("RenameStadium", new global::System.Type[] { typeof(GALBERIX.Core.TextRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TextResponse> Build(GALBERIX.Core.OrderRequest request, string version, string capabilities)
            {
                // Both the name "Build" and the type list must match the interface; BuildPlaces
                // has a different name and request type and resolves separately.
                return ((Task<GALBERIX.Core.TextResponse>)requestBuilder.BuildRestResultFuncForMethod("Build", new global::System.Type[] { typeof(GALBERIX.Core.OrderRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.StadiumPlacesResponse> BuildPlaces(GALBERIX.Core.StadiumPlacesRequest request, string version, string capabilities)
            {
                // Pairs a StadiumPlacesRequest with a StadiumPlacesResponse; the argument array
                // follows the type list, with the request first and then version and capabilities.
                return ((Task<GALBERIX.Core.StadiumPlacesResponse>)requestBuilder.BuildRestResultFuncForMethod("BuildPlaces", new global::System.Type[] { typeof(GALBERIX.Core.StadiumPlacesRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.ResponseObject> Speedup(GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // The task is returned without being awaited, so request failures appear when the
                // caller awaits it, while a failed lookup or cast throws immediately.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("Speedup", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.UnderConstructionResponse> GetUnderConstruction(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // Shares the RequestObject parameter shape with RenewGrass; only the name and the
                // cast target separate the two.
                return ((Task<GALBERIX.Core.UnderConstructionResponse>)requestBuilder.BuildRestResultFuncForMethod("GetUnderConstruction", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<StadiumResponse> GALBERIX.Core.IStadiumApi.GetStadium(IdRequest request, string version, string capabilities)
            {
                // Calls through an IStadiumApi reference reach this body rather than the public
                // GetStadium, because explicit implementations win in the interface mapping. The
                // two copies must be kept identical.
                return ((Task<GALBERIX.Core.StadiumResponse>)requestBuilder.BuildRestResultFuncForMethod("GetStadium", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<ValueResponse> GALBERIX.Core.IStadiumApi.RenewGrass(RequestObject request, string version, string capabilities)
            {
                // Mirrors the public RenewGrass, casting to Task<ValueResponse>.
                return ((Task<GALBERIX.Core.ValueResponse>)requestBuilder.BuildRestResultFuncForMethod("RenewGrass", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<ResponseObject> GALBERIX.Core.IStadiumApi.RenameStadium(TextRequest request, string version, string capabilities)
            {
                // Mirrors the public RenameStadium.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("RenameStadium", new global::System.Type[] { typeof(GALBERIX.Core.TextRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<TextResponse> GALBERIX.Core.IStadiumApi.Build(OrderRequest request, string version, string capabilities)
            {
                // Mirrors the public Build; the same name string selects the same declaration.
                return ((Task<GALBERIX.Core.TextResponse>)requestBuilder.BuildRestResultFuncForMethod("Build", new global::System.Type[] { typeof(GALBERIX.Core.OrderRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<StadiumPlacesResponse> GALBERIX.Core.IStadiumApi.BuildPlaces(StadiumPlacesRequest request, string version, string capabilities)
            {
                // Mirrors the public BuildPlaces with the same argument order.
                return ((Task<GALBERIX.Core.StadiumPlacesResponse>)requestBuilder.BuildRestResultFuncForMethod("BuildPlaces", new global::System.Type[] { typeof(GALBERIX.Core.StadiumPlacesRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<ResponseObject> GALBERIX.Core.IStadiumApi.Speedup(IdRequest request, string version, string capabilities)
            {
                // Mirrors the public Speedup.
                return ((Task<GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("Speedup", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            Task<UnderConstructionResponse> GALBERIX.Core.IStadiumApi.GetUnderConstruction(RequestObject request, string version, string capabilities)
            {
                // Mirrors the public GetUnderConstruction.
                return ((Task<GALBERIX.Core.UnderConstructionResponse>)requestBuilder.BuildRestResultFuncForMethod("GetUnderConstruction", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }
        }
    }
}
