/*
 * Implements the training, transfer-market, tutorial and user API interfaces, plus part of the
 * player API class, by forwarding each interface call to a Refit request builder. Every method
 * packs its three parameters into an object array in declaration order. It then asks the
 * IRequestBuilder for the function that matches the method name and parameter types, invokes that
 * function with the class's HttpClient and the array, and casts the returned object to the
 * interface's Task type. Each complete class holds one builder and one client, both passed to its
 * constructor and never replaced. The transfer-market, tutorial and user classes expose every
 * operation twice, as a public method and as an explicit interface member, and both forms build
 * and invoke the same function.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Reflection;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using GALBERIX.CoreRefitInternalGenerated;

#pragma warning disable
namespace Refit.Implementation {
    internal static partial class Generated {
        partial class GTCoreITrainingApi : GALBERIX.Core.ITrainingApi
        {
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TrainingData> global::GALBERIX.Core.ITrainingApi.GetTraining(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    // The array order must match the parameter order of the interface method,
                    // because the builder's function reads arguments by position: index 0 is the
                    // request, index 1 is version and index 2 is capabilities. Swapping version
                    // and capabilities here would still compile, but the two strings would go to
                    // each other's slots.
                    var arguments = new object[] { request , version , capabilities };
                    // The builder finds the interface method by both its name and this exact type
                    // list. The name string must match the interface member exactly, and each Type
                    // entry must equal the declared parameter type, not a subtype or a base type.
                    // If either is off, no function is built for that method.
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetTraining", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TrainingData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TeamTrainingData> global::GALBERIX.Core.ITrainingApi.SaveTeamTraining(GALBERIX.Core.TeamTrainingInfo request,string version,string capabilities) {
                    // Same three-slot layout as GetTraining, but the first slot holds a
                    // TeamTrainingInfo, so the builder's function is keyed to the SaveTeamTraining
                    // signature rather than to a RequestObject one.
                    var arguments = new object[] { request , version , capabilities };
                    // The returned object is cast to Task<TeamTrainingData>. If the interface
                    // declared a different result type, this cast would throw InvalidCastException
                    // at call time rather than at compile time.
                    var func = requestBuilder.BuildRestResultFuncForMethod("SaveTeamTraining", new Type[] { typeof(GALBERIX.Core.TeamTrainingInfo), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TeamTrainingData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TacticTrainingData> global::GALBERIX.Core.ITrainingApi.SaveTacticTraining(GALBERIX.Core.IdRequest request,string version,string capabilities) {
                    // SaveTacticTraining takes an IdRequest in slot 0. Only its name and this
                    // parameter type tell it apart from the other save operation.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("SaveTacticTraining", new Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TacticTrainingData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TrainingCampData> global::GALBERIX.Core.ITrainingApi.BookCamp(GALBERIX.Core.TrainingCampBookInfo request,string version,string capabilities) {
                    // BookCamp, CancelCamp and UpdateCamps all resolve to Task<TrainingCampData>.
                    // Because they share a return type, only the name string and the first
                    // parameter type pick which interface method, and so which request, the
                    // builder uses.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("BookCamp", new Type[] { typeof(GALBERIX.Core.TrainingCampBookInfo), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TrainingCampData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TrainingCampData> global::GALBERIX.Core.ITrainingApi.CancelCamp(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    // CancelCamp has exactly the same parameter types as UpdateCamps, so the name
                    // string alone separates the two requests.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("CancelCamp", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TrainingCampData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TrainingCampData> global::GALBERIX.Core.ITrainingApi.UpdateCamps(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("UpdateCamps", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TrainingCampData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.IndividualTrainingData> global::GALBERIX.Core.ITrainingApi.StartIndividualTraining(GALBERIX.Core.IndividualTrainingInfo request,string version,string capabilities) {
                    // Start, Cancel and Renew for individual training share both the
                    // IndividualTrainingInfo parameter and the IndividualTrainingData result.
                    // Copying one of these bodies to make another means changing the name string,
                    // or the call silently goes to the original operation.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("StartIndividualTraining", new Type[] { typeof(GALBERIX.Core.IndividualTrainingInfo), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.IndividualTrainingData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.IndividualTrainingData> global::GALBERIX.Core.ITrainingApi.CancelIndividualTraining(GALBERIX.Core.IndividualTrainingInfo request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("CancelIndividualTraining", new Type[] { typeof(GALBERIX.Core.IndividualTrainingInfo), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.IndividualTrainingData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.IndividualTrainingData> global::GALBERIX.Core.ITrainingApi.RenewIndividualTraining(GALBERIX.Core.IndividualTrainingInfo request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("RenewIndividualTraining", new Type[] { typeof(GALBERIX.Core.IndividualTrainingInfo), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.IndividualTrainingData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.IndividualTrainingData> global::GALBERIX.Core.ITrainingApi.RenewAllIndividualTrainings(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    // Unlike the single-item renew, RenewAllIndividualTrainings takes a plain
                    // RequestObject. Its Type array therefore lists RequestObject, and putting
                    // IndividualTrainingInfo here would fail to match the interface signature.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("RenewAllIndividualTrainings", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.IndividualTrainingData>)func(Client, arguments);
                }
        }

        /// <summary>
        /// These attributes keep the class out of code-coverage results, make the debugger step
        /// over its members, and hide it from editor completion lists. Its behavior at run time is
        /// the same with or without them.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class GTCoreITransfermarketApi : GALBERIX.Core.ITransfermarketApi
        {
            /// <summary>
            /// This builder turns an interface method description into a callable function. It is
            /// assigned once in the constructor and shared by every method of this class.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
        
            /// <summary>
            /// Both dependencies are stored exactly as given, with no validation. A null builder
            /// therefore surfaces as a NullReferenceException on the first API call, not here.
            /// </summary>
            public GTCoreITransfermarketApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Get-only property set by the constructor. It is the client passed to every function
            /// the builder returns, so all requests from this instance share one HttpClient.
            /// </summary>
            public HttpClient Client { get; }
            /// <summary>
            /// Public form of SearchTransfermarket. A caller holding the concrete class reaches
            /// this member, while a caller holding ITransfermarketApi reaches the explicit member
            /// further down. Both send the same request.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSearchTransfermarket> SearchTransfermarket(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket,string version,string capabilities) {
                    var arguments = new object[] { jsonSearchTransfermarket , version , capabilities };
                    // The JsonSearchTransfermarket type is both the input and the cast target, so
                    // the search sends one shape and expects the same shape back.
                    var func = requestBuilder.BuildRestResultFuncForMethod("SearchTransfermarket", new Type[] { typeof(GALBERIX.Core.Json.JsonSearchTransfermarket), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSearchTransfermarket>)func(Client, arguments);
                }
            /// <summary>
            /// This is the first of two PlaceBid overloads. It takes and returns
            /// JsonTransfermarket, whereas the later overload takes TransfermarketBid and returns
            /// ResponseObject.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonTransfermarket> PlaceBid(GALBERIX.Core.Json.Member.JsonTransfermarket jsonTransfermarket,string version,string capabilities) {
                    var arguments = new object[] { jsonTransfermarket , version , capabilities };
                    // Because two interface methods are named PlaceBid, the name string alone
                    // cannot pick one. The Type array with JsonTransfermarket in its first slot is
                    // what selects this overload.
                    var func = requestBuilder.BuildRestResultFuncForMethod("PlaceBid", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonTransfermarket), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonTransfermarket>)func(Client, arguments);
                }
            /// <summary>
            /// GetBid shares PlaceBid's JsonTransfermarket signature exactly, so the name string is
            /// the only difference between the two requests.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonTransfermarket> GetBid(GALBERIX.Core.Json.Member.JsonTransfermarket jsonTransfermarket,string version,string capabilities) {
                    var arguments = new object[] { jsonTransfermarket , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetBid", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonTransfermarket), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonTransfermarket>)func(Client, arguments);
                }
            /// <summary>
            /// Second PlaceBid overload. The builder resolves it only through the TransfermarketBid
            /// type in the array below. Passing a JsonTransfermarket Type here would select the
            /// other overload, and the cast to Task&lt;ResponseObject&gt; would then throw.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject> PlaceBid(GALBERIX.Core.TransfermarketBid request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("PlaceBid", new Type[] { typeof(GALBERIX.Core.TransfermarketBid), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject>)func(Client, arguments);
                }
            /// <summary>
            /// Search takes TransfermarketInfo and returns TransfermarketData. GetFavorites returns
            /// the same result type from a RequestObject.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketData> Search(GALBERIX.Core.TransfermarketInfo request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("Search", new Type[] { typeof(GALBERIX.Core.TransfermarketInfo), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketData>)func(Client, arguments);
                }
            /// <summary>
            /// GetDetails pairs a TransfermarketDetailsInfo with a TransfermarketDetailsResponse.
            /// The cast on the return line must name that response type.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketDetailsResponse> GetDetails(GALBERIX.Core.TransfermarketDetailsInfo request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetDetails", new Type[] { typeof(GALBERIX.Core.TransfermarketDetailsInfo), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketDetailsResponse>)func(Client, arguments);
                }
            /// <summary>
            /// GetFavorites needs only a RequestObject. It returns the same TransfermarketData type
            /// as Search, so callers can handle both results the same way.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketData> GetFavorites(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetFavorites", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketData>)func(Client, arguments);
                }
            /// <summary>
            /// AddFavorite and RemoveFavorite both take a TransfermarketBid and return a
            /// ResponseObject. Only their name strings tell the builder which request to build.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject> AddFavorite(GALBERIX.Core.TransfermarketBid request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("AddFavorite", new Type[] { typeof(GALBERIX.Core.TransfermarketBid), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject>)func(Client, arguments);
                }
            public System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject> RemoveFavorite(GALBERIX.Core.TransfermarketBid request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("RemoveFavorite", new Type[] { typeof(GALBERIX.Core.TransfermarketBid), typeof(string), typeof(string) })

;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject>)func(Client, arguments);
                }
             /// <summary>
             /// Explicit ITransfermarketApi member. It is reachable only through an interface
             /// reference and repeats the public method's steps, so a change to one should be made
             /// to the other.
             /// </summary>
             System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSearchTransfermarket> global::GALBERIX.Core.ITransfermarketApi.SearchTransfermarket(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket,string version,string capabilities) {
                    var arguments = new object[] { jsonSearchTransfermarket , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("SearchTransfermarket", new Type[] { typeof(GALBERIX.Core.Json.JsonSearchTransfermarket), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.Json.JsonSearchTransfermarket>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonTransfermarket> global::GALBERIX.Core.ITransfermarketApi.PlaceBid(GALBERIX.Core.Json.Member.JsonTransfermarket jsonTransfermarket,string version,string capabilities) {
                    // The argument order matches the public PlaceBid with the same signature, so
                    // both entry points hand the builder identical arrays.
                    var arguments = new object[] { jsonTransfermarket , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("PlaceBid", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonTransfermarket), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonTransfermarket>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonTransfermarket> global::GALBERIX.Core.ITransfermarketApi.GetBid(GALBERIX.Core.Json.Member.JsonTransfermarket jsonTransfermarket,string version,string capabilities) {
                    var arguments = new object[] { jsonTransfermarket , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetBid", new Type[] { typeof(GALBERIX.Core.Json.Member.JsonTransfermarket), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.Json.Member.JsonTransfermarket>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject> global::GALBERIX.Core.ITransfermarketApi.PlaceBid(GALBERIX.Core.TransfermarketBid request,string version,string capabilities) {
                    // This explicit member pairs with the TransfermarketBid overload. The Type
                    // array below must stay in step with the public twin, or the two entry points
                    // would resolve to different interface methods.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("PlaceBid", new Type[] { typeof(GALBERIX.Core.TransfermarketBid), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketData> global::GALBERIX.Core.ITransfermarketApi.Search(GALBERIX.Core.TransfermarketInfo request,string version,string capabilities) {
                    // Interface route to Search. It has the same inputs and result as the public
                    // method.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("Search", new Type[] { typeof(GALBERIX.Core.TransfermarketInfo), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketDetailsResponse> global::GALBERIX.Core.ITransfermarketApi.GetDetails(GALBERIX.Core.TransfermarketDetailsInfo request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetDetails", new Type[] { typeof(GALBERIX.Core.TransfermarketDetailsInfo), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketDetailsResponse>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketData> global::GALBERIX.Core.ITransfermarketApi.GetFavorites(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    // Interface route to GetFavorites. It builds the same function and passes the
                    // same client as the public method.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetFavorites", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TransfermarketData>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject> global::GALBERIX.Core.ITransfermarketApi.AddFavorite(GALBERIX.Core.TransfermarketBid request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("AddFavorite", new Type[] { typeof(GALBERIX.Core.TransfermarketBid), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject> global::GALBERIX.Core.ITransfermarketApi.RemoveFavorite(GALBERIX.Core.TransfermarketBid request,string version,string capabilities) {
                    // Interface route to RemoveFavorite. The Type list must keep TransfermarketBid
                    // in its first slot to match the AddFavorite and RemoveFavorite signature.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("RemoveFavorite", new Type[] { typeof(GALBERIX.Core.TransfermarketBid), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject>)func(Client, arguments);
                }
        }

        /// <summary>
        /// Same class attributes as the transfer-market class. They affect only tooling, not
        /// request handling.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class GTCoreITutorialApi : GALBERIX.Core.ITutorialApi
        {
            /// <summary>
            /// The builder shared by the four tutorial operations. It is set once in the
            /// constructor.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
        
            /// <summary>
            /// Stores the client and builder with no checks, in the same pattern as the other
            /// complete classes in this file.
            /// </summary>
            public GTCoreITutorialApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Client passed as the first argument to every function this class obtains from the
            /// builder.
            /// </summary>
            public HttpClient Client { get; }
            /// <summary>
            /// GetTutorial, SkipTutorial and FinishTutorialStep all take a RequestObject and return
            /// a TutorialResponse. Each is told apart only by its name string.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> GetTutorial(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetTutorial", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })


;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse>)func(Client, arguments);
                }
            /// <summary>
            /// SkipTutorial builds its function under its own name. If two members shared a name
            /// with identical types, the builder would have no way to tell them apart.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> SkipTutorial(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("SkipTutorial", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })


;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse>)func(Client, arguments);
                }
            /// <summary>
            /// FinishTutorialStep follows the same three-slot pattern. The request object is passed
            /// on unchanged as argument 0.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> FinishTutorialStep(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("FinishTutorialStep", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })


;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse>)func(Client, arguments);
                }
            /// <summary>
            /// ResetTutorial is the one tutorial call that takes a TutorialRequest rather than a
            /// RequestObject. Its Type array has to reflect that.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> ResetTutorial(GALBERIX.Core.TutorialRequest request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("ResetTutorial", new Type[] { typeof(GALBERIX.Core.TutorialRequest), typeof(string), typeof(string) })


;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse>)func(Client, arguments);
                }
             /// <summary>
             /// Explicit ITutorialApi member. It builds the same function as the public
             /// GetTutorial.
             /// </summary>
             System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> global::GALBERIX.Core.ITutorialApi.GetTutorial(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetTutorial", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> global::GALBERIX.Core.ITutorialApi.SkipTutorial(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    // Interface route to SkipTutorial. Its arguments and name key are identical to
                    // the public method's.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("SkipTutorial", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> global::GALBERIX.Core.ITutorialApi.FinishTutorialStep(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    // Interface route to FinishTutorialStep. It uses the same RequestObject
                    // signature.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("FinishTutorialStep", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse> global::GALBERIX.Core.ITutorialApi.ResetTutorial(GALBERIX.Core.TutorialRequest request,string version,string capabilities) {
                    // Interface route to ResetTutorial. The TutorialRequest entry in the Type
                    // array must match the public twin.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("ResetTutorial", new Type[] { typeof(GALBERIX.Core.TutorialRequest), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.TutorialResponse>)func(Client, arguments);
                }
        }

        /// <summary>
        /// Same tooling-only attributes as the other client classes in this file.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class GTCoreIUserApi : GALBERIX.Core.IUserApi
        {
            /// <summary>
            /// Builder for the user operations. It is assigned only in the constructor.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
        
            /// <summary>
            /// Keeps both arguments as given. A null client is passed straight into each built
            /// function, so its effect depends on that function.
            /// </summary>
            public GTCoreIUserApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Shared HttpClient for all five user calls.
            /// </summary>
            public HttpClient Client { get; }
            /// <summary>
            /// ClaimDailyReward sends a RequestObject and casts the result to
            /// Task&lt;ValueResponse&gt;. The three-slot array follows the same positional rule as
            /// every other method.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.ValueResponse> ClaimDailyReward(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("ClaimDailyReward", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })



;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ValueResponse>)func(Client, arguments);
                }
            /// <summary>
            /// GetHelpshiftUserInfo has the same parameter types as ClaimDailyReward and
            /// GetPreferences. Only the name string and the cast differ between these three.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.HelpshiftUserResponse> GetHelpshiftUserInfo(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetHelpshiftUserInfo", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })



;                    return (System.Threading.Tasks.Task<GALBERIX.Core.HelpshiftUserResponse>)func(Client, arguments);
                }
            /// <summary>
            /// GetPreferences reads preferences with a plain RequestObject. The matching
            /// SavePreferences sends a PreferencesRequest instead.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.PreferencesResponse> GetPreferences(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetPreferences", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })



;                    return (System.Threading.Tasks.Task<GALBERIX.Core.PreferencesResponse>)func(Client, arguments);
                }
            /// <summary>
            /// SavePreferences returns the general ResponseObject, not a PreferencesResponse, so
            /// callers get no preference data back from a save.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject> SavePreferences(GALBERIX.Core.PreferencesRequest request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("SavePreferences", new Type[] { typeof(GALBERIX.Core.PreferencesRequest), typeof(string), typeof(string) })



;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject>)func(Client, arguments);
                }
            /// <summary>
            /// UpdateUser pairs an UpdateUserRequest with an UpdateUserResponse. Both types appear
            /// once in the Type array and once in the cast, and the two must be kept consistent.
            /// </summary>
            public System.Threading.Tasks.Task<GALBERIX.Core.UpdateUserResponse> UpdateUser(GALBERIX.Core.UpdateUserRequest request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("UpdateUser", new Type[] { typeof(GALBERIX.Core.UpdateUserRequest), typeof(string), typeof(string) })



;                    return (System.Threading.Tasks.Task<GALBERIX.Core.UpdateUserResponse>)func(Client, arguments);
                }
             /// <summary>
             /// Explicit IUserApi member, reachable through the interface. It repeats the public
             /// ClaimDailyReward.
             /// </summary>
             System.Threading.Tasks.Task<GALBERIX.Core.ValueResponse> global::GALBERIX.Core.IUserApi.ClaimDailyReward(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("ClaimDailyReward", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ValueResponse>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.HelpshiftUserResponse> global::GALBERIX.Core.IUserApi.GetHelpshiftUserInfo(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    // Interface route to GetHelpshiftUserInfo, with the same name key and types as
                    // the public method.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetHelpshiftUserInfo", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.HelpshiftUserResponse>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.PreferencesResponse> global::GALBERIX.Core.IUserApi.GetPreferences(GALBERIX.Core.RequestObject request,string version,string capabilities) {
                    // Interface route to GetPreferences.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("GetPreferences", new Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.PreferencesResponse>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject> global::GALBERIX.Core.IUserApi.SavePreferences(GALBERIX.Core.PreferencesRequest request,string version,string capabilities) {
                    // Interface route to SavePreferences. The PreferencesRequest type must match
                    // the public overload.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("SavePreferences", new Type[] { typeof(GALBERIX.Core.PreferencesRequest), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.ResponseObject>)func(Client, arguments);
                }
        /// <inheritdoc />
             System.Threading.Tasks.Task<GALBERIX.Core.UpdateUserResponse> global::GALBERIX.Core.IUserApi.UpdateUser(GALBERIX.Core.UpdateUserRequest request,string version,string capabilities) {
                    // Interface route to UpdateUser. It returns the same Task<UpdateUserResponse>
                    // cast as the public method.
                    var arguments = new object[] { request , version , capabilities };
                    var func = requestBuilder.BuildRestResultFuncForMethod("UpdateUser", new Type[] { typeof(GALBERIX.Core.UpdateUserRequest), typeof(string), typeof(string) })
;                    return (System.Threading.Tasks.Task<GALBERIX.Core.UpdateUserResponse>)func(Client, arguments);
                }
        }

        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        partial class GTCoreIPlayerApi : GALBERIX.Core.IPlayerApi
        {
            /// <summary>
            /// Builder field for the player API class. Because it is readonly, only a constructor
            /// of this class can assign it.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// Get-only client property. Like the field above it, it can be set only during
            /// construction.
            /// </summary>
            public HttpClient Client { get; }
        }
    }
}
#pragma warning restore
