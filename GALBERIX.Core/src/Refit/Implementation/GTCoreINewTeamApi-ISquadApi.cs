/*
 * Implements several client interfaces as thin HTTP proxies over Refit. Every method packs its
 * three arguments into an object array and asks the IRequestBuilder for a request function,
 * identified by the method's name string and its declared parameter types. It runs that function
 * with the class's HttpClient and the array, then casts the result to the task type the interface
 * promises. No method awaits, inspects or wraps the task, so any failure from the request reaches
 * the caller only when the task is awaited. Each class holds one HttpClient and one
 * IRequestBuilder, set in its constructor and shared by all its calls, and the operations in the
 * classes shown with both forms appear twice: as a public method and as an explicit interface
 * implementation that sends the same request.
 */
using System;
using System.Net.Http;
using System.Reflection;
using Refit;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Net.WebSockets;
using System.Timers;

namespace Refit.Implementation {
    static partial class Generated {
        partial class GTCoreINewTeamApi
            :
                GALBERIX.Core.INewTeamApi {

            /// <summary>
            /// Public form of MarkAsRead. The name string and the Type array passed to the builder
            /// together form the key for the interface method whose routing and parameter rules are
            /// used, so both must match the interface declaration exactly: same name, same declared
            /// parameter types, same order.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> MarkAsRead(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // The array order must follow the declared parameter order, request then version
                // then capabilities, because the builder binds values to parameters by position;
                // for MarkAsRead(r, "a", "b") the array is {r, "a", "b"}, and swapping the two
                // strings would send each value in the other's place.
                var arguments = new object[] { request, version, capabilities };
                // The builder is asked for the function again on every call, and the function is
                // invoked at once with the shared Client. The cast throws InvalidCastException if
                // the returned object is not a Task of ResponseObject, for example if the
                // interface's return type changes and this cast does not.
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("MarkAsRead", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// MarkAllAsRead declares the IRequestObject interface rather than IdRequest, so its
            /// key uses typeof(IRequestObject). The key comes from these fixed typeof values, not
            /// from the runtime type of the argument, so passing an IdRequest instance still
            /// resolves to this method.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> MarkAllAsRead(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                // Same positional packing as the other methods; a null request is placed in the
                // array as is, and what the request function does with it is left to the builder.
                var arguments = new object[] { request, version, capabilities };
                // The result is returned without awaiting, so callers receive the same task the
                // request function produced and see its exceptions or cancellation directly.
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("MarkAllAsRead", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// DeleteMail has the same parameter types as MarkAsRead, so the two are told apart
            /// only by the name string; if this string still read "MarkAsRead" after editing, a
            /// call here would quietly send the MarkAsRead request instead.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> DeleteMail(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // Argument order follows the declaration, as in every method of these classes.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("DeleteMail", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// DeleteAllRead shares its parameter types with MarkAllAsRead, so again only the name
            /// string selects which request is built.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> DeleteAllRead(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("DeleteAllRead", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// The cast type here is AccomplishmentsResponse, so this line and the interface's
            /// return type must change together; a mismatch only shows up as an
            /// InvalidCastException at call time, not as a build error.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.AccomplishmentsResponse> GetAccomplishments(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.AccomplishmentsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetAccomplishments", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Same shape as GetAccomplishments, with FinanceHistoryResponse as the result type
            /// that the cast must match.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.FinanceHistoryResponse> GetFinanceHistory(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.FinanceHistoryResponse>)requestBuilder.BuildRestResultFuncForMethod("GetFinanceHistory", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// GetFinances returns FinancesResponse; note it differs from GetFinanceHistory only in
            /// name and result type, so both the string key and the cast must be kept in step with
            /// the interface.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.FinancesResponse> GetFinances(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.FinancesResponse>)requestBuilder.BuildRestResultFuncForMethod("GetFinances", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// ChangeTeamName takes a RenameRequest, which is why its Type array lists
            /// typeof(RenameRequest) first; changing the parameter type in the interface requires
            /// the same change here or the lookup will not find the method.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> ChangeTeamName(global::GALBERIX.Core.RenameRequest request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("ChangeTeamName", new global::System.Type[] { typeof(global::GALBERIX.Core.RenameRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit interface implementation, so callers reach GetTeamInfo through an
            /// INewTeamApi reference. It sends the request keyed by "GetTeamInfo" with an IdRequest
            /// and two strings, and the cast must match TeamDataResponse.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.TeamDataResponse> global::GALBERIX.Core.INewTeamApi.GetTeamInfo(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.TeamDataResponse>)requestBuilder.BuildRestResultFuncForMethod("GetTeamInfo", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// GetMyTeamInfo uses the same result type as GetTeamInfo but takes IRequestObject, so
            /// both the name string and the first Type entry distinguish it.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.TeamDataResponse> global::GALBERIX.Core.INewTeamApi.GetMyTeamInfo(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.TeamDataResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMyTeamInfo", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Returns ExtendedTeamDataResponse; the cast and the interface declaration must agree
            /// on this type.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ExtendedTeamDataResponse> global::GALBERIX.Core.INewTeamApi.GetMyTeamExtendedInfo(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ExtendedTeamDataResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMyTeamExtendedInfo", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// GetClubNews takes an IdRequest; its key is the name plus {IdRequest, string,
            /// string}.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ClubNewsResponse> global::GALBERIX.Core.INewTeamApi.GetClubNews(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ClubNewsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetClubNews", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// GetMyResources is keyed by name plus {IRequestObject, string, string} and cast to
            /// ResourcesResponse.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResourcesResponse> global::GALBERIX.Core.INewTeamApi.GetMyResources(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResourcesResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMyResources", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// GetMyMail is keyed by name plus {IRequestObject, string, string} and cast to
            /// MailResponse.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.MailResponse> global::GALBERIX.Core.INewTeamApi.GetMyMail(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.MailResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMyMail", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public MarkAsRead above. It uses the identical key and
            /// cast, so both paths send the same request; any change to one must be copied to the
            /// other, or callers holding the class and callers holding the interface would get
            /// different behaviour.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.INewTeamApi.MarkAsRead(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // Same positional packing as the public form.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("MarkAsRead", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public MarkAllAsRead; same key, same cast.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.INewTeamApi.MarkAllAsRead(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("MarkAllAsRead", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public DeleteMail; the name string is the only thing
            /// separating it from MarkAsRead.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.INewTeamApi.DeleteMail(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("DeleteMail", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public DeleteAllRead.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.INewTeamApi.DeleteAllRead(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("DeleteAllRead", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public GetAccomplishments.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.AccomplishmentsResponse> global::GALBERIX.Core.INewTeamApi.GetAccomplishments(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.AccomplishmentsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetAccomplishments", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public GetFinanceHistory.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.FinanceHistoryResponse> global::GALBERIX.Core.INewTeamApi.GetFinanceHistory(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.FinanceHistoryResponse>)requestBuilder.BuildRestResultFuncForMethod("GetFinanceHistory", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public GetFinances.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.FinancesResponse> global::GALBERIX.Core.INewTeamApi.GetFinances(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.FinancesResponse>)requestBuilder.BuildRestResultFuncForMethod("GetFinances", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public ChangeTeamName, keyed with typeof(RenameRequest).
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.INewTeamApi.ChangeTeamName(global::GALBERIX.Core.RenameRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("ChangeTeamName", new global::System.Type[] { typeof(global::GALBERIX.Core.RenameRequest), typeof(string), typeof(string) })(Client, arguments));
            }
        }
        
        /// <summary>
        /// Proxy for IScoutingApi built on the same pattern as the class above. The attributes keep
        /// it out of code-coverage reports, make the debugger treat it as non-user code, and hide
        /// it from editor completion lists.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [System.Diagnostics.DebuggerNonUserCode]
        [global::GALBERIX.CoreRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class GTCoreIScoutingApi
            :
                GALBERIX.Core.IScoutingApi {
            
            /// <summary>
            /// Read-only after construction; the same HttpClient is handed to every request
            /// function, so settings on it, such as its base address and default headers, apply to
            /// each call this class makes.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Readonly and assigned only in the constructor; every method asks it for the request
            /// function matching its own name and parameter types.
            /// </summary>
            readonly global::Refit.IRequestBuilder requestBuilder;

            /// <summary>
            /// Stores both dependencies as given, with no checks, so the caller must supply a
            /// client and builder that match IScoutingApi before any method is used.
            /// </summary>
            public GTCoreIScoutingApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Assigned before requestBuilder; nothing runs between the two, so the order has
                // no effect.
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// GetPlayers declares the concrete RequestObject, not IRequestObject as many methods
            /// in the class above do, so its key must list typeof(RequestObject); using the
            /// interface type here would not match the declaration.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse> GetPlayers(global::GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPlayers", new global::System.Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Instruct takes a ScoutingRequest and returns the same ScoutingResponse type as
            /// GetPlayers, so only the name and first parameter type separate the two keys.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse> Instruct(global::GALBERIX.Core.ScoutingRequest request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse>)requestBuilder.BuildRestResultFuncForMethod("Instruct", new global::System.Type[] { typeof(global::GALBERIX.Core.ScoutingRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Recruit takes an IdRequest and is cast to ScoutingResponse.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse> Recruit(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse>)requestBuilder.BuildRestResultFuncForMethod("Recruit", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Speedup takes an OrderRequest and, unlike the other three, is cast to the plain
            /// ResponseObject.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> Speedup(global::GALBERIX.Core.OrderRequest request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("Speedup", new global::System.Type[] { typeof(global::GALBERIX.Core.OrderRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public GetPlayers; same key and cast, so both paths send
            /// the same request.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse> global::GALBERIX.Core.IScoutingApi.GetPlayers(global::GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse>)requestBuilder.BuildRestResultFuncForMethod("GetPlayers", new global::System.Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public Instruct.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse> global::GALBERIX.Core.IScoutingApi.Instruct(global::GALBERIX.Core.ScoutingRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse>)requestBuilder.BuildRestResultFuncForMethod("Instruct", new global::System.Type[] { typeof(global::GALBERIX.Core.ScoutingRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public Recruit.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse> global::GALBERIX.Core.IScoutingApi.Recruit(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ScoutingResponse>)requestBuilder.BuildRestResultFuncForMethod("Recruit", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public Speedup.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.IScoutingApi.Speedup(global::GALBERIX.Core.OrderRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("Speedup", new global::System.Type[] { typeof(global::GALBERIX.Core.OrderRequest), typeof(string), typeof(string) })(Client, arguments));
            }
        }
        
        /// <summary>
        /// Proxy for IShopApi, with the same attributes and the same structure: one client and one
        /// builder shared by public methods and their explicit twins.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [System.Diagnostics.DebuggerNonUserCode]
        [global::GALBERIX.CoreRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class GTCoreIShopApi
            :
                GALBERIX.Core.IShopApi {
            
            /// <summary>
            /// Shared by every request function this class invokes.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Readonly and assigned only in the constructor.
            /// </summary>
            readonly global::Refit.IRequestBuilder requestBuilder;

            /// <summary>
            /// Stores the client and builder without checks; both must be set before any method is
            /// called.
            /// </summary>
            public GTCoreIShopApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// GetProducts takes IRequestObject and is cast to ProductsResponse.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ProductsResponse> GetProducts(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ProductsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetProducts", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// BuyProduct takes a ProductRequest and returns a plain ResponseObject.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> BuyProduct(global::GALBERIX.Core.ProductRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("BuyProduct", new global::System.Type[] { typeof(global::GALBERIX.Core.ProductRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// GetEquipment, BuyEquipment and UseEquipment all take EquipmentRequest, so
            /// BuyEquipment and UseEquipment, which also share a result type, differ only by name
            /// string; GetEquipment is further set apart by its EquipmentResponse cast.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.EquipmentResponse> GetEquipment(global::GALBERIX.Core.EquipmentRequest request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.EquipmentResponse>)requestBuilder.BuildRestResultFuncForMethod("GetEquipment", new global::System.Type[] { typeof(global::GALBERIX.Core.EquipmentRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// BuyEquipment: same parameter types as GetEquipment, but cast to ResponseObject.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> BuyEquipment(global::GALBERIX.Core.EquipmentRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("BuyEquipment", new global::System.Type[] { typeof(global::GALBERIX.Core.EquipmentRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// UseEquipment: identical key shape to BuyEquipment except the name, so the string
            /// must be exact.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> UseEquipment(global::GALBERIX.Core.EquipmentRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("UseEquipment", new global::System.Type[] { typeof(global::GALBERIX.Core.EquipmentRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// VerifyPurchase takes a VerifyPurchaseRequest and returns ResponseObject.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> VerifyPurchase(global::GALBERIX.Core.VerifyPurchaseRequest request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("VerifyPurchase", new global::System.Type[] { typeof(global::GALBERIX.Core.VerifyPurchaseRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public GetProducts.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ProductsResponse> global::GALBERIX.Core.IShopApi.GetProducts(global::GALBERIX.Core.IRequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ProductsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetProducts", new global::System.Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public BuyProduct.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.IShopApi.BuyProduct(global::GALBERIX.Core.ProductRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("BuyProduct", new global::System.Type[] { typeof(global::GALBERIX.Core.ProductRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public GetEquipment.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.EquipmentResponse> global::GALBERIX.Core.IShopApi.GetEquipment(global::GALBERIX.Core.EquipmentRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.EquipmentResponse>)requestBuilder.BuildRestResultFuncForMethod("GetEquipment", new global::System.Type[] { typeof(global::GALBERIX.Core.EquipmentRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public BuyEquipment.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.IShopApi.BuyEquipment(global::GALBERIX.Core.EquipmentRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("BuyEquipment", new global::System.Type[] { typeof(global::GALBERIX.Core.EquipmentRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public UseEquipment.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.IShopApi.UseEquipment(global::GALBERIX.Core.EquipmentRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("UseEquipment", new global::System.Type[] { typeof(global::GALBERIX.Core.EquipmentRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public VerifyPurchase.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.IShopApi.VerifyPurchase(global::GALBERIX.Core.VerifyPurchaseRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("VerifyPurchase", new global::System.Type[] { typeof(global::GALBERIX.Core.VerifyPurchaseRequest), typeof(string), typeof(string) })(Client, arguments));
            }
        }
        
        /// <summary>
        /// Proxy for ISponsorApi, following the same pattern of shared client and builder with
        /// paired public and explicit methods.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [System.Diagnostics.DebuggerNonUserCode]
        [global::GALBERIX.CoreRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class GTCoreISponsorApi
            :
                GALBERIX.Core.ISponsorApi {
            
            /// <summary>
            /// Passed to every request function this class runs.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Readonly and assigned only in the constructor.
            /// </summary>
            readonly global::Refit.IRequestBuilder requestBuilder;

            /// <summary>
            /// Stores both dependencies as given, without checks.
            /// </summary>
            public GTCoreISponsorApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// GetSponsors takes the concrete RequestObject and returns SponsorsResponse, the
            /// plural result type.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorsResponse> GetSponsors(global::GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetSponsors", new global::System.Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Accept returns the singular SponsorResponse, which differs from GetSponsors' result
            /// type by one letter, so the cast must be checked against the interface carefully.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorResponse> Accept(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorResponse>)requestBuilder.BuildRestResultFuncForMethod("Accept", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Negotiate takes an OrderRequest and returns SponsorResponse.
            /// </summary>
            public global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorResponse> Negotiate(global::GALBERIX.Core.OrderRequest request, string version, string capabilities)
            {
                // Packed in declared order for positional binding.
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorResponse>)requestBuilder.BuildRestResultFuncForMethod("Negotiate", new global::System.Type[] { typeof(global::GALBERIX.Core.OrderRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public GetSponsors.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorsResponse> global::GALBERIX.Core.ISponsorApi.GetSponsors(global::GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetSponsors", new global::System.Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public Accept.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorResponse> global::GALBERIX.Core.ISponsorApi.Accept(global::GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorResponse>)requestBuilder.BuildRestResultFuncForMethod("Accept", new global::System.Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, arguments));
            }

            /// <summary>
            /// Explicit counterpart of the public Negotiate.
            /// </summary>
            global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorResponse> global::GALBERIX.Core.ISponsorApi.Negotiate(global::GALBERIX.Core.OrderRequest request, string version, string capabilities)
            {
                var arguments = new object[] { request, version, capabilities };
                return
                    ((global::System.Threading.Tasks.Task<global::GALBERIX.Core.SponsorResponse>)requestBuilder.BuildRestResultFuncForMethod("Negotiate", new global::System.Type[] { typeof(global::GALBERIX.Core.OrderRequest), typeof(string), typeof(string) })(Client, arguments));
            }
        }
        
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [System.Diagnostics.DebuggerNonUserCode]
        [global::GALBERIX.CoreRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        partial class GTCoreISquadApi
            :
                GALBERIX.Core.ISquadApi {
            
            /// <summary>
            /// The client that ISquadApi calls on this class will use; it is set once in the
            /// constructor and cannot be replaced afterwards.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Readonly builder that supplies a request function for each call made through this
            /// class.
            /// </summary>
            readonly global::Refit.IRequestBuilder requestBuilder;

            /// <summary>
            /// Stores the client and builder as given, with no checks, in the same way as the other
            /// proxy classes.
            /// </summary>
            public GTCoreISquadApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Assigned from the constructor argument; the property has no setter, so this is
                // its only assignment.
                Client = client;
                this.requestBuilder = requestBuilder;
            }
        }
    }
}
