/*
 * Implements six HTTP API interfaces (friends, ladder, league, lineup, live and new-team) by
 * turning each call into a Refit request. Each class gets an HttpClient and a Refit
 * IRequestBuilder through its constructor and shares no state with the others. Every method builds
 * the same request: it packs its three parameters into an object array in declaration order, and
 * asks the builder for the request function of the interface method with the same name and
 * parameter types. It then runs that function against the client and casts the result to its
 * declared Task type. Nothing here awaits or inspects the result; the task goes back to the caller
 * as is.
 */
using System;
using System.Threading.Tasks;

#nullable enable
namespace Refit.Implementation
{
	internal static partial class Generated
	{
		private partial class GTCoreIFriendsApi : global::GALBERIX.Core.IFriendsApi
		{
			/// <summary>
			/// Takes the HttpClient that requests go out on and the builder that reads the
			/// interface's attributes. Neither is checked for null here, so a missing builder only
			/// shows up as a NullReferenceException on the first method call.
			/// </summary>
			public GTCoreIFriendsApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
			{
				// Each request function is invoked with this client, so every call from this
				// instance goes through the same HttpClient and whatever base address and default
				// headers it carries.
				Client = client;
				// Kept for the life of the instance; each method asks it again for a request
				// function on every call rather than holding one.
				this.requestBuilder = requestBuilder;
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.FriendsResponse> GetFriends(global::GALBERIX.Core.SearchRequest request, System.String? version, System.String? capabilities)
			{
				// The order must match the interface method's parameters, because the builder
				// binds these values by position. A null version or capabilities goes in as a null
				// entry, and the interface method's attributes decide how it appears in the
				// request.
				var arguments = new object[] { request, version, capabilities };
				// The name and the Type array together select the interface method whose
				// attributes describe the route and body. The nullable annotation on string does
				// not change the runtime type, so typeof(System.String) matches. The delegate runs
				// at once with Client and the arguments, and its object result is cast to the
				// declared task type; a mismatch throws InvalidCastException here, before any
				// awaiting.
				return (Task<global::GALBERIX.Core.FriendsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetFriends", new Type[] { typeof(global::GALBERIX.Core.SearchRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ChallengesResponse> GetChallenges(global::GALBERIX.Core.RequestObject request, System.String? version, System.String? capabilities)
			{
				// Same three-slot layout as GetFriends, but the first slot holds a plain
				// RequestObject.
				var arguments = new object[] { request, version, capabilities };
				// The lookup uses RequestObject because that is the declared parameter type,
				// whatever subtype the caller passes.
				return (Task<global::GALBERIX.Core.ChallengesResponse>)requestBuilder.BuildRestResultFuncForMethod("GetChallenges", new Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ChallengesResponse> ReplyChallenge(global::GALBERIX.Core.ChallengeReplyRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Returns the same ChallengesResponse type as GetChallenges and SendChallenge.
				// Only the method name and ChallengeReplyRequest in the Type array tell the
				// builder which endpoint to use.
				return (Task<global::GALBERIX.Core.ChallengesResponse>)requestBuilder.BuildRestResultFuncForMethod("ReplyChallenge", new Type[] { typeof(global::GALBERIX.Core.ChallengeReplyRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ChallengesResponse> SendChallenge(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// SendChallenge, Like, Unlike, Accept and Decline all take an IdRequest, so the
				// name string is the only thing that separates their lookups; a typo there would
				// resolve to a different method or to none.
				return (Task<global::GALBERIX.Core.ChallengesResponse>)requestBuilder.BuildRestResultFuncForMethod("SendChallenge", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ResponseObject> Like(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Result is the general ResponseObject rather than a friends-specific type, so the
				// cast target differs from the neighbouring methods.
				return (Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("Like", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ResponseObject> Unlike(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Mirrors Like with the same argument types; only the name differs.
				return (Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("Unlike", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.FriendsResponse> Accept(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Accept and Decline return FriendsResponse, the same type as GetFriends, so the
				// cast target follows that declared return type.
				return (Task<global::GALBERIX.Core.FriendsResponse>)requestBuilder.BuildRestResultFuncForMethod("Accept", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.FriendsResponse> Decline(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Same argument shape and cast as Accept.
				return (Task<global::GALBERIX.Core.FriendsResponse>)requestBuilder.BuildRestResultFuncForMethod("Decline", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.FlagCollectionResponse> GetFlagCollection(global::GALBERIX.Core.RequestObject request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Takes the same RequestObject as GetChallenges; the name selects the
				// flag-collection endpoint.
				return (Task<global::GALBERIX.Core.FlagCollectionResponse>)requestBuilder.BuildRestResultFuncForMethod("GetFlagCollection", new Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.FriendsResponse> global::GALBERIX.Core.IFriendsApi.GetFriends(global::GALBERIX.Core.SearchRequest request, System.String? version, System.String? capabilities)
			{
				// Calls made through an IFriendsApi reference land here, not in the public
				// GetFriends above, because an explicit implementation takes precedence in
				// interface mapping. The bodies are identical, so any change to one must be copied
				// to the other, or direct calls and interface calls will send different requests.
				var arguments = new object[] { request, version, capabilities };
				return (Task<global::GALBERIX.Core.FriendsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetFriends", new Type[] { typeof(global::GALBERIX.Core.SearchRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.ChallengesResponse> global::GALBERIX.Core.IFriendsApi.GetChallenges(global::GALBERIX.Core.RequestObject request, System.String? version, System.String? capabilities)
			{
				// Interface-dispatched twin of the public GetChallenges.
				var arguments = new object[] { request, version, capabilities };
				return (Task<global::GALBERIX.Core.ChallengesResponse>)requestBuilder.BuildRestResultFuncForMethod("GetChallenges", new Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.ChallengesResponse> global::GALBERIX.Core.IFriendsApi.ReplyChallenge(global::GALBERIX.Core.ChallengeReplyRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of the public ReplyChallenge; the name and Type array
				// must stay in step with it.
				return (Task<global::GALBERIX.Core.ChallengesResponse>)requestBuilder.BuildRestResultFuncForMethod("ReplyChallenge", new Type[] { typeof(global::GALBERIX.Core.ChallengeReplyRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.ChallengesResponse> global::GALBERIX.Core.IFriendsApi.SendChallenge(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of SendChallenge.
				return (Task<global::GALBERIX.Core.ChallengesResponse>)requestBuilder.BuildRestResultFuncForMethod("SendChallenge", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.IFriendsApi.Like(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of Like.
				return (Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("Like", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.IFriendsApi.Unlike(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of Unlike.
				return (Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("Unlike", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.FriendsResponse> global::GALBERIX.Core.IFriendsApi.Accept(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of Accept.
				return (Task<global::GALBERIX.Core.FriendsResponse>)requestBuilder.BuildRestResultFuncForMethod("Accept", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.FriendsResponse> global::GALBERIX.Core.IFriendsApi.Decline(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of Decline.
				return (Task<global::GALBERIX.Core.FriendsResponse>)requestBuilder.BuildRestResultFuncForMethod("Decline", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.FlagCollectionResponse> global::GALBERIX.Core.IFriendsApi.GetFlagCollection(global::GALBERIX.Core.RequestObject request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of GetFlagCollection, the last member mapped for
				// IFriendsApi.
				return (Task<global::GALBERIX.Core.FlagCollectionResponse>)requestBuilder.BuildRestResultFuncForMethod("GetFlagCollection", new Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}
		}

		/// <summary>
		/// The coverage, debugger and editor attributes keep the class out of coverage reports,
		/// make the debugger step over its code and hide it from completion lists. The class is
		/// private and is reached only through its ILadderApi interface.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		[System.Diagnostics.DebuggerNonUserCode]
		[GALBERIX.CoreRefitInternalGenerated.Preserve]
		[System.Reflection.Obfuscation(Exclude = true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private class GTCoreILadderApi : global::GALBERIX.Core.ILadderApi
		{
			/// <summary>
			/// Readonly and assigned once in the constructor, so each instance stays bound to one
			/// builder.
			/// </summary>
			private readonly global::Refit.IRequestBuilder requestBuilder;
			/// <summary>
			/// Get-only, so the client cannot be swapped after construction. Nothing here disposes
			/// it, which leaves its lifetime to whoever created it.
			/// </summary>
			public System.Net.Http.HttpClient Client { get; }
			/// <summary>
			/// Same construction contract as the other API classes: no validation, just storing
			/// both references.
			/// </summary>
			public GTCoreILadderApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
			{
				Client = client;
				this.requestBuilder = requestBuilder;
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.LadderResponse> GetLadder(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				// The IdRequest goes in the first slot, with version and capabilities after it, as
				// in every method here.
				var arguments = new object[] { request, version, capabilities };
				// Resolves GetLadder with IdRequest and casts the task to LadderResponse.
				return (Task<global::GALBERIX.Core.LadderResponse>)requestBuilder.BuildRestResultFuncForMethod("GetLadder", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.LadderChallengeResponse> GetLadderChallenge(global::GALBERIX.Core.LadderChallengeRequest request, System.String? version, System.String? capabilities)
			{
				// GetLadderChallenge and RunMatch both take a LadderChallengeRequest.
				var arguments = new object[] { request, version, capabilities };
				// Because GetLadderChallenge and RunMatch share the same Type array, the name
				// string is the only thing that makes the builder pick the challenge endpoint
				// rather than the match endpoint.
				return (Task<global::GALBERIX.Core.LadderChallengeResponse>)requestBuilder.BuildRestResultFuncForMethod("GetLadderChallenge", new Type[] { typeof(global::GALBERIX.Core.LadderChallengeRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.TextResponse> RestoreStamina(global::GALBERIX.Core.RequestObject request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Cast target is TextResponse, unlike the other ladder calls, because that is what
				// RestoreStamina declares.
				return (Task<global::GALBERIX.Core.TextResponse>)requestBuilder.BuildRestResultFuncForMethod("RestoreStamina", new Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.LadderMatchResponse> RunMatch(global::GALBERIX.Core.LadderChallengeRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Same request type as GetLadderChallenge but cast to LadderMatchResponse.
				return (Task<global::GALBERIX.Core.LadderMatchResponse>)requestBuilder.BuildRestResultFuncForMethod("RunMatch", new Type[] { typeof(global::GALBERIX.Core.LadderChallengeRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.LadderResponse> global::GALBERIX.Core.ILadderApi.GetLadder(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface calls to GetLadder come here instead of the public method, so both
				// copies must change together.
				return (Task<global::GALBERIX.Core.LadderResponse>)requestBuilder.BuildRestResultFuncForMethod("GetLadder", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.LadderChallengeResponse> global::GALBERIX.Core.ILadderApi.GetLadderChallenge(global::GALBERIX.Core.LadderChallengeRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Twin of the public GetLadderChallenge for calls through ILadderApi.
				return (Task<global::GALBERIX.Core.LadderChallengeResponse>)requestBuilder.BuildRestResultFuncForMethod("GetLadderChallenge", new Type[] { typeof(global::GALBERIX.Core.LadderChallengeRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.TextResponse> global::GALBERIX.Core.ILadderApi.RestoreStamina(global::GALBERIX.Core.RequestObject request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Twin of the public RestoreStamina for calls through ILadderApi.
				return (Task<global::GALBERIX.Core.TextResponse>)requestBuilder.BuildRestResultFuncForMethod("RestoreStamina", new Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.LadderMatchResponse> global::GALBERIX.Core.ILadderApi.RunMatch(global::GALBERIX.Core.LadderChallengeRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Twin of the public RunMatch, the last ILadderApi member.
				return (Task<global::GALBERIX.Core.LadderMatchResponse>)requestBuilder.BuildRestResultFuncForMethod("RunMatch", new Type[] { typeof(global::GALBERIX.Core.LadderChallengeRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}
		}

		/// <summary>
		/// Same attribute set as the ladder class; the class is reachable only as an ILeagueApi.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		[System.Diagnostics.DebuggerNonUserCode]
		[GALBERIX.CoreRefitInternalGenerated.Preserve]
		[System.Reflection.Obfuscation(Exclude = true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private class GTCoreILeagueApi : global::GALBERIX.Core.ILeagueApi
		{
			/// <summary>
			/// Set once and reused by all three league methods.
			/// </summary>
			private readonly global::Refit.IRequestBuilder requestBuilder;
			/// <summary>
			/// The single HttpClient behind every league request from this instance.
			/// </summary>
			public System.Net.Http.HttpClient Client { get; }
			/// <summary>
			/// Stores the client and builder without checks, like the other API classes.
			/// </summary>
			public GTCoreILeagueApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
			{
				Client = client;
				this.requestBuilder = requestBuilder;
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.GoalGettersResponse> GetGoalGetters(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				// All three league methods take an IdRequest, so their argument arrays look alike.
				var arguments = new object[] { request, version, capabilities };
				// The name GetGoalGetters alone separates this lookup from GetLeagueTable and
				// GetMatches, which share the same Type array.
				return (Task<global::GALBERIX.Core.GoalGettersResponse>)requestBuilder.BuildRestResultFuncForMethod("GetGoalGetters", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.LeagueTableResponse> GetLeagueTable(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Cast to LeagueTableResponse; the argument layout is the same as GetGoalGetters.
				return (Task<global::GALBERIX.Core.LeagueTableResponse>)requestBuilder.BuildRestResultFuncForMethod("GetLeagueTable", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.MatchesResponse> GetMatches(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Cast to MatchesResponse; a wrong name string here would still match an IdRequest
				// signature on a sibling method.
				return (Task<global::GALBERIX.Core.MatchesResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMatches", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.GoalGettersResponse> global::GALBERIX.Core.ILeagueApi.GetGoalGetters(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of GetGoalGetters; keep it identical to the public
				// copy.
				return (Task<global::GALBERIX.Core.GoalGettersResponse>)requestBuilder.BuildRestResultFuncForMethod("GetGoalGetters", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.LeagueTableResponse> global::GALBERIX.Core.ILeagueApi.GetLeagueTable(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of GetLeagueTable.
				return (Task<global::GALBERIX.Core.LeagueTableResponse>)requestBuilder.BuildRestResultFuncForMethod("GetLeagueTable", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.MatchesResponse> global::GALBERIX.Core.ILeagueApi.GetMatches(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of GetMatches.
				return (Task<global::GALBERIX.Core.MatchesResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMatches", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}
		}

		/// <summary>
		/// Same attribute set; the class is reachable only as an ILineupApi.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		[System.Diagnostics.DebuggerNonUserCode]
		[GALBERIX.CoreRefitInternalGenerated.Preserve]
		[System.Reflection.Obfuscation(Exclude = true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private class GTCoreILineupApi : global::GALBERIX.Core.ILineupApi
		{
			/// <summary>
			/// Shared by the three lineup methods for request construction.
			/// </summary>
			private readonly global::Refit.IRequestBuilder requestBuilder;
			/// <summary>
			/// The one client used for every lineup call from this instance.
			/// </summary>
			public System.Net.Http.HttpClient Client { get; }
			/// <summary>
			/// Takes the same two dependencies as the other API classes and performs no validation.
			/// </summary>
			public GTCoreILineupApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
			{
				Client = client;
				this.requestBuilder = requestBuilder;
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.LineupsResponse> GetLineups(global::GALBERIX.Core.RequestObject request, System.String? version, System.String? capabilities)
			{
				// GetLineups takes a plain RequestObject, while the other two lineup calls take
				// their own request types.
				var arguments = new object[] { request, version, capabilities };
				// Resolves GetLineups with RequestObject and casts to LineupsResponse.
				return (Task<global::GALBERIX.Core.LineupsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetLineups", new Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.MatchLineupResponse> GetMatchLineup(global::GALBERIX.Core.LineupRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// The LineupRequest in the Type array must match the interface's declared
				// parameter type for the lookup to succeed.
				return (Task<global::GALBERIX.Core.MatchLineupResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMatchLineup", new Type[] { typeof(global::GALBERIX.Core.LineupRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ResponseObject> SaveLineup(global::GALBERIX.Core.SaveLineupRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// SaveLineup sends a SaveLineupRequest and gets back only the general
				// ResponseObject, not a lineup-specific result.
				return (Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("SaveLineup", new Type[] { typeof(global::GALBERIX.Core.SaveLineupRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.LineupsResponse> global::GALBERIX.Core.ILineupApi.GetLineups(global::GALBERIX.Core.RequestObject request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface calls to GetLineups come here; the public copy serves only direct
				// calls on the class.
				return (Task<global::GALBERIX.Core.LineupsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetLineups", new Type[] { typeof(global::GALBERIX.Core.RequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.MatchLineupResponse> global::GALBERIX.Core.ILineupApi.GetMatchLineup(global::GALBERIX.Core.LineupRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Twin of the public GetMatchLineup.
				return (Task<global::GALBERIX.Core.MatchLineupResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMatchLineup", new Type[] { typeof(global::GALBERIX.Core.LineupRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.ResponseObject> global::GALBERIX.Core.ILineupApi.SaveLineup(global::GALBERIX.Core.SaveLineupRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Twin of the public SaveLineup; any change to either copy must be made to both.
				return (Task<global::GALBERIX.Core.ResponseObject>)requestBuilder.BuildRestResultFuncForMethod("SaveLineup", new Type[] { typeof(global::GALBERIX.Core.SaveLineupRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}
		}

		/// <summary>
		/// Same attribute set; the class is reachable only as an ILiveApi.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		[System.Diagnostics.DebuggerNonUserCode]
		[GALBERIX.CoreRefitInternalGenerated.Preserve]
		[System.Reflection.Obfuscation(Exclude = true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private class GTCoreILiveApi : global::GALBERIX.Core.ILiveApi
		{
			/// <summary>
			/// Used only by GetMatchDetails.
			/// </summary>
			private readonly global::Refit.IRequestBuilder requestBuilder;
			/// <summary>
			/// Client for the single live request.
			/// </summary>
			public System.Net.Http.HttpClient Client { get; }
			/// <summary>
			/// Stores both dependencies without checks.
			/// </summary>
			public GTCoreILiveApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
			{
				Client = client;
				this.requestBuilder = requestBuilder;
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.MatchDetailsResponse> GetMatchDetails(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				// Same three-slot argument layout as every other method in these classes.
				var arguments = new object[] { request, version, capabilities };
				// Resolves GetMatchDetails with IdRequest and casts the task to
				// MatchDetailsResponse.
				return (Task<global::GALBERIX.Core.MatchDetailsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMatchDetails", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			Task<global::GALBERIX.Core.MatchDetailsResponse> global::GALBERIX.Core.ILiveApi.GetMatchDetails(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Interface-dispatched twin of GetMatchDetails; both copies must send the same
				// request.
				return (Task<global::GALBERIX.Core.MatchDetailsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMatchDetails", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}
		}

		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		[System.Diagnostics.DebuggerNonUserCode]
		[GALBERIX.CoreRefitInternalGenerated.Preserve]
		[System.Reflection.Obfuscation(Exclude = true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private partial class GTCoreINewTeamApi : global::GALBERIX.Core.INewTeamApi
		{
			/// <summary>
			/// Readonly builder shared by the six team methods.
			/// </summary>
			private readonly global::Refit.IRequestBuilder requestBuilder;
			/// <summary>
			/// Client used for every team request; it is get-only and never disposed here.
			/// </summary>
			public System.Net.Http.HttpClient Client { get; }
			/// <summary>
			/// Same construction contract as the other API classes.
			/// </summary>
			public GTCoreINewTeamApi(System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
			{
				Client = client;
				this.requestBuilder = requestBuilder;
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.TeamDataResponse> GetTeamInfo(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				// GetTeamInfo and GetClubNews take an IdRequest, while the "My" methods take an
				// IRequestObject.
				var arguments = new object[] { request, version, capabilities };
				// Casts to TeamDataResponse, the same result type as GetMyTeamInfo, but looked up
				// with an IdRequest parameter.
				return (Task<global::GALBERIX.Core.TeamDataResponse>)requestBuilder.BuildRestResultFuncForMethod("GetTeamInfo", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.TeamDataResponse> GetMyTeamInfo(global::GALBERIX.Core.IRequestObject request, System.String? version, System.String? capabilities)
			{
				// The interface type IRequestObject, not the caller's concrete class, goes into
				// the Type array, because the lookup matches declared parameter types.
				var arguments = new object[] { request, version, capabilities };
				// The same TeamDataResponse as GetTeamInfo comes back, but the name and the
				// IRequestObject parameter select a different interface method.
				return (Task<global::GALBERIX.Core.TeamDataResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMyTeamInfo", new Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ExtendedTeamDataResponse> GetMyTeamExtendedInfo(global::GALBERIX.Core.IRequestObject request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Same argument shape as GetMyTeamInfo; the cast goes to ExtendedTeamDataResponse.
				return (Task<global::GALBERIX.Core.ExtendedTeamDataResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMyTeamExtendedInfo", new Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ClubNewsResponse> GetClubNews(global::GALBERIX.Core.IdRequest request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Looked up with IdRequest and cast to ClubNewsResponse.
				return (Task<global::GALBERIX.Core.ClubNewsResponse>)requestBuilder.BuildRestResultFuncForMethod("GetClubNews", new Type[] { typeof(global::GALBERIX.Core.IdRequest), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.ResourcesResponse> GetMyResources(global::GALBERIX.Core.IRequestObject request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Looked up with IRequestObject and cast to ResourcesResponse; it shares its Type
				// array with the other "My" methods, so only the name tells them apart.
				return (Task<global::GALBERIX.Core.ResourcesResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMyResources", new Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}

			/// <inheritdoc />
			public Task<global::GALBERIX.Core.MailResponse> GetMyMail(global::GALBERIX.Core.IRequestObject request, System.String? version, System.String? capabilities)
			{
				var arguments = new object[] { request, version, capabilities };
				// Last of the IRequestObject calls here, with the task cast to MailResponse.
				return (Task<global::GALBERIX.Core.MailResponse>)requestBuilder.BuildRestResultFuncForMethod("GetMyMail", new Type[] { typeof(global::GALBERIX.Core.IRequestObject), typeof(System.String), typeof(System.String) })(Client, arguments);
			}
		}
	}
}
