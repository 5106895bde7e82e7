/*
 * Sends ITrainingApi training requests by passing each call to a Refit request builder, which
 * reads the matching interface declaration, sends the request over the stored HttpClient and
 * returns a typed task. The constructor stores the client and the builder. Each method then looks
 * up a request function by its own name and parameter types, invokes it with Client and the
 * argument array (request, version, capabilities), and casts the boxed result to the declared Task
 * type.
 */
using Refit;

using System.Threading.Tasks;
using GALBERIX.Core;

namespace Refit.Implementation
{
    internal static partial class Generated
    {
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::GALBERIX.CoreRefitInternalGenerated.Preserve]
        [global::System.Diagnostics.DebuggerNonUserCode]
        private partial class GTCoreITrainingApi
            : ITrainingApi
        {

            /// <summary>
            /// Fixed at construction; every method calls through it first, so a null builder makes
            /// each call throw NullReferenceException.
            /// </summary>
            readonly IRequestBuilder requestBuilder;

            /// <summary>
            /// Assigned once in the constructor and passed as the first argument to every request
            /// function, so all training calls share one HttpClient.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }
            /// <summary>
            /// Stores both arguments as given, with no null checks.
            /// </summary>
            public GTCoreITrainingApi(global::System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            /// <inheritdoc />
            public Task<GALBERIX.Core.TrainingData> GetTraining(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // Example: GetTraining(req, v, c) looks up "GetTraining" with {RequestObject,
                // string, string}, invokes the delegate with Client and {req, v, c}, and casts the
                // result to Task<TrainingData>. If the interface's return type differs, this cast
                // throws.
                return ((Task<GALBERIX.Core.TrainingData>)requestBuilder.BuildRestResultFuncForMethod("GetTraining", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TeamTrainingData> SaveTeamTraining(GALBERIX.Core.TeamTrainingInfo request, string version, string capabilities)
            {
                // The TeamTrainingInfo goes in slot 0 to match the first entry of the type list,
                // and the result is a TeamTrainingData task.
                return ((Task<GALBERIX.Core.TeamTrainingData>)requestBuilder.BuildRestResultFuncForMethod("SaveTeamTraining", new global::System.Type[] { typeof(GALBERIX.Core.TeamTrainingInfo), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TacticTrainingData> SaveTacticTraining(GALBERIX.Core.IdRequest request, string version, string capabilities)
            {
                // This method takes an IdRequest, not a dedicated info type, and returns
                // TacticTrainingData.
                return ((Task<GALBERIX.Core.TacticTrainingData>)requestBuilder.BuildRestResultFuncForMethod("SaveTacticTraining", new global::System.Type[] { typeof(GALBERIX.Core.IdRequest), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TrainingCampData> BookCamp(GALBERIX.Core.TrainingCampBookInfo request, string version, string capabilities)
            {
                // BookCamp, CancelCamp and UpdateCamps all return TrainingCampData, so the name
                // string is what selects the request. BookCamp alone takes a TrainingCampBookInfo.
                return ((Task<GALBERIX.Core.TrainingCampData>)requestBuilder.BuildRestResultFuncForMethod("BookCamp", new global::System.Type[] { typeof(GALBERIX.Core.TrainingCampBookInfo), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TrainingCampData> CancelCamp(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // Has the same RequestObject shape as UpdateCamps below; a mistyped name would
                // pick the other declaration or none.
                return ((Task<GALBERIX.Core.TrainingCampData>)requestBuilder.BuildRestResultFuncForMethod("CancelCamp", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.TrainingCampData> UpdateCamps(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // Shares its parameter and return types with CancelCamp.
                return ((Task<GALBERIX.Core.TrainingCampData>)requestBuilder.BuildRestResultFuncForMethod("UpdateCamps", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.IndividualTrainingData> StartIndividualTraining(GALBERIX.Core.IndividualTrainingInfo request, string version, string capabilities)
            {
                // Start, Cancel and Renew for individual training all take an
                // IndividualTrainingInfo and return IndividualTrainingData, so only their name
                // strings tell them apart.
                return ((Task<GALBERIX.Core.IndividualTrainingData>)requestBuilder.BuildRestResultFuncForMethod("StartIndividualTraining", new global::System.Type[] { typeof(GALBERIX.Core.IndividualTrainingInfo), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.IndividualTrainingData> CancelIndividualTraining(GALBERIX.Core.IndividualTrainingInfo request, string version, string capabilities)
            {
                // The task is returned unawaited, so send or decode errors appear at the caller's
                // await, while lookup or cast errors throw here.
                return ((Task<GALBERIX.Core.IndividualTrainingData>)requestBuilder.BuildRestResultFuncForMethod("CancelIndividualTraining", new global::System.Type[] { typeof(GALBERIX.Core.IndividualTrainingInfo), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.IndividualTrainingData> RenewIndividualTraining(GALBERIX.Core.IndividualTrainingInfo request, string version, string capabilities)
            {
                // Same signature as StartIndividualTraining and CancelIndividualTraining.
                return ((Task<GALBERIX.Core.IndividualTrainingData>)requestBuilder.BuildRestResultFuncForMethod("RenewIndividualTraining", new global::System.Type[] { typeof(GALBERIX.Core.IndividualTrainingInfo), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }

            /// <inheritdoc />
            public Task<GALBERIX.Core.IndividualTrainingData> RenewAllIndividualTrainings(GALBERIX.Core.RequestObject request, string version, string capabilities)
            {
                // Takes a plain RequestObject instead of an IndividualTrainingInfo, yet casts to
                // the same IndividualTrainingData task as the single-training calls.
                return ((Task<GALBERIX.Core.IndividualTrainingData>)requestBuilder.BuildRestResultFuncForMethod("RenewAllIndividualTrainings", new global::System.Type[] { typeof(GALBERIX.Core.RequestObject), typeof(string), typeof(string) })(Client, new object[] { request, version, capabilities }));
            }
        }
    }
}
