/*
 * Wraps the trainer catalog's HTTP API so each operation returns a CatalogResult status and reason
 * instead of throwing from a request. Every public method first runs Gate, which checks for
 * anti-cheat, opt-in and telemetry consent, then does its local argument or signature checks, and
 * only then calls SendAsync. SendAsync resolves the path against the slash-terminated base,
 * applies the per-attempt timeout, reads the body under a 256 KB cap and hands it to a parser
 * chosen by the operation. GetForGameAsync adds a live-game match on top of GetAsync, and
 * LookupAsync sends the query built by LookupQuery. The instance shares only fields set in the
 * constructor and one HttpClient, which Dispose releases.
 */
using System.Net.Http.Headers;
using System.Text;

namespace GameTrainer.Core;

/// <param name="Reason">
/// The catalog's error code when the catalog supplied one (see <see
/// cref="CatalogWire.TryDeserializeError"/>), otherwise a client reason such as <see
/// cref="CatalogClient.ReasonConsent"/>, <see cref="CatalogClient.ReasonUserActionRequired"/>,
/// <see cref="CatalogClient.ReasonTimeout"/>, <see cref="CatalogClient.ReasonCancelled"/>,
/// <see cref="CatalogClient.ReasonNetwork"/>, <see cref="CatalogClient.ReasonBodySize"/>,
/// <see cref="CatalogClient.ReasonBody"/> or <see cref="CatalogClient.ReasonArgument"/>.
/// </param>
public sealed record CatalogResult<T>(CatalogStatus Status, T? Value = default, string? Reason = null)
{
    public bool IsOk => Status == CatalogStatus.Ok;

    public static CatalogResult<T> Ok(T value) => new(CatalogStatus.Ok, value);

    /// <summary>
    /// Fail leaves Value at its default, so callers must test IsOk or Status before reading Value;
    /// Ok never carries a reason.
    /// </summary>
    public static CatalogResult<T> Fail(CatalogStatus status, string? reason = null) => new(status, default, reason);
}

/// <summary>
/// The client half of the public trainer catalog. Every failure path is an explicit
/// <see cref="CatalogResult{T}.Status"/> — never an exception out — and this class owns no timer.
/// Every request carries <c>Accept: application/json</c>; a <c>Content-Type: application/json</c>
/// body is sent only when there are bytes to send (a GET has none), and a response body is never
/// read unbounded: at most 256 KB is kept, and an over-budget body fails as <c>body_size</c> where
/// a body is parsed. The request building holds no mutable state, so calls MAY run concurrently on
/// one instance.
///
/// Construction takes only ABSOLUTE <c>https</c> addresses (plain <c>http</c> only on loopback)
/// and, without a caller handler, builds its own <see cref="HttpClient"/> over a
/// <see cref="SocketsHttpHandler"/> with cookies and automatic redirects off. The default
/// single-attempt timeout is four seconds (tunable, bounded by <see cref="MaxTimeout"/>), and
/// request or response bodies are never logged.
/// </summary>
public sealed class CatalogClient : ICatalogClient, IDisposable
{
    /// <summary>An automatic request lacks the catalog opt-in or telemetry consent, or the
    /// environment could not be read — no request is made.</summary>
    public const string ReasonConsent = "consent_missing";

    /// <summary>
    /// An action other than an outcome report was not triggered by a direct user action.
    /// No request is made.
    /// </summary>
    public const string ReasonUserActionRequired = "user_action_required";

    /// <summary>Local timeout (a client reason, not a wrapper).</summary>
    public const string ReasonTimeout = "timeout";

    /// <summary>Local caller cancellation (a client reason, not a wrapper).</summary>
    public const string ReasonCancelled = "cancelled";

    /// <summary>Transport/socket failure (a client reason, not a wrapper).</summary>
    public const string ReasonNetwork = "network";

    /// <summary>Response body failed the reader (a client reason).</summary>
    public const string ReasonBody = "body_invalid";

    /// <summary>Response exceeded 256 KB, by declared length or while reading (a client reason).</summary>
    public const string ReasonBodySize = "body_size";

    /// <summary>A caller argument failed local validation before any request (a client reason).</summary>
    public const string ReasonArgument = "argument_invalid";

    /// <summary>The served trainer does not match the live game (a client reason).</summary>
    public const string ReasonWrongGame = "wrong_game";

    /// <summary>
    /// These paths have no leading slash, so new Uri(_base, path) nests them under the endpoint's
    /// path rather than resolving them from the host root.
    /// </summary>
    private const string TrainersPath = "api/catalog/trainers";
    private const string ActionsPath = "api/catalog/actions";
    private readonly ICatalogEnvironment _env;
    /// <summary>
    /// Always ends in '/'; it is set once in the constructor and never changes afterwards.
    /// </summary>
    private readonly Uri _base;
    private readonly HttpClient _http;
    /// <summary>
    /// Supplies the current time handed to the SharedTrainerValidator checks.
    /// </summary>
    private readonly TimeProvider _clock;
    /// <summary>
    /// Always greater than zero and at most MaxTimeout.
    /// </summary>
    private readonly TimeSpan _timeout;

    public CatalogClient(
        ICatalogEnvironment env,
        Uri endpoint,
        HttpMessageHandler? handler = null,
        TimeProvider? clock = null,
        TimeSpan? timeout = null)
    {
        _env = env ?? throw new ArgumentNullException(nameof(env));
        ArgumentNullException.ThrowIfNull(endpoint);
        // Only a timeout above the ceiling throws. A zero or negative value falls back to
        // DefaultTimeout: for example, ten minutes throws, while TimeSpan.Zero becomes four
        // seconds.
        if (timeout is { } configured && configured > MaxTimeout)
            throw new ArgumentOutOfRangeException(ReasonTimeout, $"The catalog timeout must not exceed {MaxTimeout}.");
        if (!endpoint.IsAbsoluteUri || endpoint.UserInfo.Length > 0 || endpoint.Query.Length > 0 ||
            (endpoint.Scheme != Uri.UriSchemeHttps && (endpoint.Scheme != Uri.UriSchemeHttp || !endpoint.IsLoopback)))
            throw new ArgumentException("The catalog endpoint must be an absolute https URI (http only on loopback).", nameof(endpoint));
        // Relative paths must append to the endpoint's path — System.Uri's relative resolution
        // REPLACES the final path segment instead, so a trailing slash is REQUIRED on the base for
        // Uri(_base, ActionsPath) to be the nested path. Normalized once here.
        _base = endpoint.AbsoluteUri.EndsWith('/') ? endpoint : new Uri(endpoint.AbsoluteUri + "/");
        // Own handler: no redirects, no cookies; a caller-supplied handler is not disposed.
        _http = handler is null
            ? new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, UseCookies = false }, disposeHandler: true)
            : new HttpClient(handler, disposeHandler: false);
        // HttpClient's own default deadline is 100 seconds, which would cut off a configured
        // timeout longer than that (up to the five-minute ceiling) before the linked token fires.
        _http.Timeout = Timeout.InfiniteTimeSpan; // every timeout is the per-attempt linked CancelAfter below
        _clock = clock ?? TimeProvider.System;
        // A null timeout also takes DefaultTimeout.
        _timeout = timeout is { } t && t > TimeSpan.Zero ? t : DefaultTimeout;
    }

    /// <summary>Local per-attempt timeout (four seconds, user-visible) and its ceiling.</summary>
    public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(4);
    /// <summary>
    /// Checked only in the constructor.
    /// </summary>
    public static readonly TimeSpan MaxTimeout = TimeSpan.FromMinutes(5);

    /// <summary>
    /// <c>GET /api/catalog/trainers/{id}</c> — the id is validated locally first; the response is
    /// accepted only when it parses as a served trainer naming the REQUESTED id, otherwise it is
    /// <see cref="CatalogStatus.Invalid"/>.
    /// </summary>
    public async Task<CatalogResult<CatalogServedTrainer>> GetAsync(string id, CancellationToken ct = default)
    {
        // A user-action trigger means only an active anti-cheat or an environment read failure can
        // block a fetch; no opt-in is needed.
        var gated = Gate(CatalogTrigger.UserAction, needsTelemetry: false);
        if (gated is not null) return CatalogResult<CatalogServedTrainer>.Fail(CatalogStatus.Disabled, gated);
        // The id is interpolated into the path unescaped, so it is sent only after
        // CatalogKeys.IsCatalogId accepts it.
        if (!CatalogKeys.IsCatalogId(id)) return CatalogResult<CatalogServedTrainer>.Fail(CatalogStatus.Invalid, ReasonArgument);
        // If the body parses but names a different id, Clear makes the parser report false, and
        // SendAsync then returns Invalid with body_invalid.
        return await SendAsync<CatalogServedTrainer>(HttpMethod.Get, $"{TrainersPath}/{id}", null,
            (ReadOnlySpan<byte> body, out CatalogServedTrainer r) => CatalogWire.TryDeserializeServed(body, out r) && r.Id == id ? true : Clear(out r), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// <c>POST /api/catalog/trainers</c> — the explicit publish path. The signed trainer is
    /// verified locally first; a verification failure or a client-supplied id is
    /// <see cref="CatalogStatus.Rejected"/> without any request. On success the catalog id is
    /// returned.
    /// </summary>
    public async Task<CatalogResult<string>> PublishAsync(SharedTrainer signed, CancellationToken ct = default)
    {
        var gated = Gate(CatalogTrigger.UserAction, needsTelemetry: false);
        if (gated is not null) return CatalogResult<string>.Fail(CatalogStatus.Disabled, gated);
        // Verification uses the injected clock's current time; its out value is discarded, and any
        // non-null code becomes the Rejected reason as it stands.
        var code = SharedTrainerValidator.Verify(signed, _clock.GetUtcNow(), out _);
        if (code is not null) return CatalogResult<string>.Fail(CatalogStatus.Rejected, code);
        // The catalog id is server-minted: a client-supplied id is rejected locally rather than
        // sent for the catalog to reject.
        if (signed.Id is not null)
            return CatalogResult<string>.Fail(CatalogStatus.Rejected, "trainer_invalid");
        var r = await SendAsync<CatalogPublishResponse>(HttpMethod.Post, TrainersPath, CatalogWire.Serialize(signed), CatalogWire.TryDeserializePublish, ct).ConfigureAwait(false);
        // Only the id is kept from the publish response; a failed send passes its status and
        // reason through unchanged.
        return r.IsOk ? CatalogResult<string>.Ok(r.Value!.Id) : CatalogResult<string>.Fail(r.Status, r.Reason);
    }

    /// <summary>
    /// <c>POST /api/catalog/actions</c>. Consent is checked LOCALLY before any request; both a
    /// cancellation and the internal timeout surface as <see cref="CatalogStatus.Offline"/>.
    /// </summary>
    public async Task<CatalogResult<bool>> SendActionAsync(SignedCatalogAction action, CatalogTrigger trigger, CancellationToken ct = default)
    {
        // A null action makes both verb tests false, so it follows the non-outcome path and is
        // finally judged by VerifyAction.
        var isOutcomeVerb = action?.Verb == "outcome";
        // Claims go through ClaimRewardAsync only, so a claim is refused locally here.
        if (action?.Verb == "claim")
            return CatalogResult<bool>.Fail(CatalogStatus.Rejected, "action_invalid");
        // Anything but an outcome report needs a direct user action.
        if (!isOutcomeVerb && Strict(trigger) != CatalogTrigger.UserAction)
            return CatalogResult<bool>.Fail(CatalogStatus.Disabled, ReasonUserActionRequired);
        // An outcome report stays a user action only when it was triggered by one and its detail
        // parses as an explicit report; otherwise it is treated as automatic and needs consent.
        var effective = isOutcomeVerb && (Strict(trigger) != CatalogTrigger.UserAction
                                       || !CatalogOutcomeReport.TryParseDetail(action!.Detail, out var parsed) || !parsed!.Explicit)
            ? CatalogTrigger.Automatic : Strict(trigger);
        // Worked cases: an outcome with a UserAction trigger and an explicit parsed detail only
        // needs anti-cheat off. An outcome from any other trigger, or with a detail that is
        // missing or not explicit, also needs the opt-in and telemetry consent, because
        // needsTelemetry applies only to automatic triggers.
        var gated = Gate(effective, needsTelemetry: true);
        if (gated is not null) return CatalogResult<bool>.Fail(CatalogStatus.Disabled, gated);
        // Signature checks run only once the gate has passed.
        var code = SharedTrainerValidator.VerifyAction(action, _clock.GetUtcNow());
        if (code is not null) return CatalogResult<bool>.Fail(CatalogStatus.Rejected, code);
        // With no parser, any response that maps to Ok counts as success whatever its body holds,
        // though the body is still read under the cap.
        var r = await SendAsync<object>(HttpMethod.Post, ActionsPath, CatalogWire.Serialize(action), null, ct).ConfigureAwait(false);
        return r.IsOk ? CatalogResult<bool>.Ok(true) : CatalogResult<bool>.Fail(r.Status, r.Reason);
    }

    /// <summary>
    /// Every value other than UserAction, including undefined enum values, collapses to Automatic
    /// and is gated as such.
    /// </summary>
    private static CatalogTrigger Strict(CatalogTrigger trigger) =>
        trigger != CatalogTrigger.UserAction ? CatalogTrigger.Automatic : trigger;

    /// <summary>Env-only fail-closed gate; null = allowed. An active anti-cheat always refuses; an
    /// automatic trigger also needs the catalog opt-in (and telemetry consent when asked).
    /// ANY environment failure degrades to <see cref="ReasonConsent"/> (closed) — never a
    /// pass-through.</summary>
    private string? Gate(CatalogTrigger trigger, bool needsTelemetry)
    {
        // The try covers the environment property reads, so a throwing environment closes the gate
        // instead of escaping.
        try
        {
            // This is checked first and for every trigger, so even a direct user action is refused
            // while anti-cheat is active.
            if (_env.AntiCheatActive) return "anticheat_active";
            if (trigger != CatalogTrigger.UserAction)
            {
                // Opt-in and consent are never required for a user action.
                if (!_env.CatalogOptIn || (needsTelemetry && !_env.TelemetryConsent))
                    return ReasonConsent;
            }
            return null;
        }
        catch (Exception) { return ReasonConsent; }
    }

    // ---- shared transport ----

    private async Task<CatalogResult<T>> SendAsync<T>(
        HttpMethod method, string path, byte[]? body,
        BodyParser<T>? parse, CancellationToken ct) where T : class
    {
        // The linked source fires on either the caller's token or the per-attempt timer, and the
        // catch blocks below tell the two apart by looking at ct alone.
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
        try
        {
            // The timer starts before the request is built, so one deadline covers the send, the
            // headers and the bounded body read.
            cts.CancelAfter(_timeout);
            // For a lookup the path already carries the query string, which survives relative
            // resolution against the base.
            using var request = new HttpRequestMessage(method, new Uri(_base, path));
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (body is not null)
            {
                request.Content = new ByteArrayContent(body);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            }
            // ResponseHeadersRead leaves the body unread here, so only ReadBoundedAsync consumes
            // it and the size cap applies.
            using var response = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cts.Token).ConfigureAwait(false);
            // The response body is read under the 256 KB budget before the result is returned.
            var status = CatalogKeys.StatusFromHttp((int)response.StatusCode);
            // The body is read even for error statuses so that a catalog error code can be
            // recovered; null here means the body went over budget.
            var payload = await ReadBoundedAsync(response.Content, cts.Token).ConfigureAwait(false);
            if (status != CatalogStatus.Ok)
            {
                // A body that parses as a catalog error keeps its code; garbage or an over-budget
                // body degrades to the status alone.
                return CatalogResult<T>.Fail(status,
                    payload is not null && CatalogWire.TryDeserializeError(payload, out var error) ? error.Code : null);
            }
            // A parserless call returns Ok with a null Value.
            if (parse is null) return CatalogResult<T>.Ok(default!);
            // A null payload here always means the body exceeded 256 KB, either by its declared
            // length or while it was being read.
            if (payload is null) return CatalogResult<T>.Fail(CatalogStatus.Invalid, ReasonBodySize);
            // A parser returning false becomes Invalid with body_invalid, whatever the HTTP status
            // was.
            return parse(payload, out var value) ? CatalogResult<T>.Ok(value!) : CatalogResult<T>.Fail(CatalogStatus.Invalid, ReasonBody);
        }
        catch (OperationCanceledException)
        {
            // If the caller cancelled, the reason is cancelled even when the timer also fired;
            // otherwise only the CancelAfter could have fired, so the reason is timeout.
            return CatalogResult<T>.Fail(CatalogStatus.Offline, ct.IsCancellationRequested ? ReasonCancelled : ReasonTimeout);
        }
        catch (Exception) // socket/TLS/handler/argument failures stay inside the status taxonomy
        {
            // Transport and handler exceptions become Offline with network, unless the caller had
            // also cancelled.
            return CatalogResult<T>.Fail(CatalogStatus.Offline, ct.IsCancellationRequested ? ReasonCancelled : ReasonNetwork);
        }
    }

    /// <summary>Reads at most 256 KB + 1; a larger declared OR actual body is null.</summary>
    private static async Task<byte[]?> ReadBoundedAsync(HttpContent content, CancellationToken ct)
    {
        // Missing content yields an empty array rather than null, so parsers receive an empty span
        // and not a body_size failure.
        if (content is null) return [];
        // A declared length above 262,144 is refused without reading any of the stream.
        if (content.Headers.ContentLength is > 262_144L) return null;
        await using var stream = await content.ReadAsStreamAsync(ct).ConfigureAwait(false);
        // The buffer is one byte larger than the budget. A body of exactly 262,144 bytes reaches
        // end-of-stream with total 262,144 and is returned, but a body of 262,145 bytes fills the
        // buffer and ends the loop.
        var buffer = new byte[262_144 + 1];
        var total = 0;
        while (total < buffer.Length)
        {
            var read = await stream.ReadAsync(buffer.AsMemory(total), ct).ConfigureAwait(false);
            // Only the filled prefix is copied out, so trailing zero bytes of the buffer never
            // reach a parser.
            if (read == 0) return buffer.AsSpan(0, total).ToArray();
            total += read;
        }
        return null; // one more byte than the budget — oversized, not truncated and parsed
    }

    /// <summary>Clears the parser's result and reports failure.</summary>
    private static bool Clear(out CatalogServedTrainer result)
    {
        // Setting the out value lets the GetAsync parser lambda fail inside one expression.
        result = null!;
        return false;
    }

    /// <summary>
    /// Builds the <c>?p=…[&amp;v=…][&amp;s=…][&amp;a=…]</c> lookup query. Null, with the refusal
    /// set, when the normalized process name is empty, or when a generic host has no valid
    /// store game id to send along.
    /// </summary>
    private static string? LookupQuery(GameTarget? target, string? verifiedStoreGameId, out (CatalogStatus Status, string Reason) refusal)
    {
        // This default refusal stands for every null return except the generic-host case below.
        refusal = new(CatalogStatus.Invalid, ReasonArgument);
        var process = CatalogKeys.NormalizeProcessName(target?.ProcessName);
        // An empty normalized process name sends no request at all.
        if (process.Length == 0) return null;
        var generic = CatalogKeys.IsGenericHost(process);
        // A generic host alone cannot identify a game, so without a valid store id the lookup ends
        // as NotFound with trainer_generic_host.
        if (generic && !CatalogKeys.IsStoreGameId(verifiedStoreGameId))
        {
            refusal = new(CatalogStatus.NotFound, "trainer_generic_host");
            return null;
        }
        // Every value is escaped. For example, normalized name n, version " 1.2 " and size 5000
        // give ?p=n&v=1.2&s=5000.
        var q = new StringBuilder("?p=").Append(Uri.EscapeDataString(process));
        if (!string.IsNullOrWhiteSpace(target!.FileVersion)) q.Append("&v=").Append(Uri.EscapeDataString(target.FileVersion.Trim()));
        // Only a positive size is sent, formatted with invariant-culture digits.
        if (target.ExeSize is > 0) q.Append("&s=").Append(target.ExeSize.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // The store id is sent only for generic hosts, where the check above has already accepted
        // it.
        if (generic) q.Append("&a=").Append(Uri.EscapeDataString(verifiedStoreGameId!));
        return q.ToString();
    }

    /// <summary>
    /// <c>GET /api/catalog/trainers?p={process}&amp;v={version}&amp;s={exeSize}</c> — the
    /// listings served for a game target. The environment gate runs first; an automatic trigger
    /// also needs the catalog opt-in. NOT retried.
    /// </summary>
    public async Task<CatalogResult<IReadOnlyList<CatalogListing>>> LookupAsync(
        GameTarget target,
        string? verifiedStoreGameId,
        CatalogTrigger trigger,
        CancellationToken ct = default)
    {
        // FAIL-CLOSED env gate first: an automatic lookup requires the explicit opt-in.
        var gate = Gate(Strict(trigger), needsTelemetry: false);
        // The gate runs before the query is built, so a gated lookup never inspects the target.
        if (gate is not null) return CatalogResult<IReadOnlyList<CatalogListing>>.Fail(CatalogStatus.Disabled, gate);
        var query = LookupQuery(target, verifiedStoreGameId, out var refusal);
        if (query is null) return CatalogResult<IReadOnlyList<CatalogListing>>.Fail(refusal.Status, refusal.Reason);
        // The query is concatenated directly onto the path because it already begins with '?'.
        var r = await SendAsync<CatalogListingPage>(HttpMethod.Get, TrainersPath + query, null, CatalogWire.TryDeserializeListings, ct).ConfigureAwait(false);
        // Only the page's Items are returned to the caller.
        return r.IsOk ? CatalogResult<IReadOnlyList<CatalogListing>>.Ok(r.Value!.Items) : CatalogResult<IReadOnlyList<CatalogListing>>.Fail(r.Status, r.Reason);
    }

    /// <summary>
    /// <see cref="GetAsync"/> followed by the live game match: the served trainer is accepted only
    /// when it parses and its game (process name and store ids) matches the live target; anything
    /// else is <see cref="CatalogStatus.Rejected"/> with <see cref="ReasonWrongGame"/>.
    /// </summary>
    public async Task<CatalogResult<CatalogServedTrainer>> GetForGameAsync(
        string id,
        GameTarget live,
        string? localVerifiedStoreGameId,
        CancellationToken ct = default)
    {
        // A missing live process has nothing to match against.
        var liveProcess = live?.ProcessName;
        // A null live target or an empty process name fails before the gate runs and before any
        // request is made.
        if (string.IsNullOrEmpty(liveProcess))
            return CatalogResult<CatalogServedTrainer>.Fail(CatalogStatus.Invalid, ReasonArgument);
        // GetAsync's own gate and id check run first; its failures are returned as they are.
        var fetched = await GetAsync(id, ct).ConfigureAwait(false);
        // GetAsync's Disabled, Invalid or Offline results are passed back unchanged.
        if (!fetched.IsOk) return fetched;
        var trainer = fetched.Value!;
        // Trainer JSON that cannot be parsed and a game mismatch both end as wrong_game. The live
        // process and local store id are compared against the trainer's process name, its served
        // store id and the game's store id set.
        if (!SharedTrainer.TryParseTrainer(trainer.TrainerJson, out var config, out _) ||
            !CatalogKeys.IsSameGame(liveProcess, localVerifiedStoreGameId, config.ProcessName, trainer.StoreGameId, trainer.GameStoreGameIds))
            return CatalogResult<CatalogServedTrainer>.Fail(CatalogStatus.Rejected, ReasonWrongGame);
        // The original GetAsync result is returned, so Value is the same served trainer.
        return fetched;
    }

    /// <summary><c>POST /api/catalog/rewards/claim</c> — sends a locally verified claim action and
    /// returns the license key the catalog issues.</summary>
    public async Task<CatalogResult<string>> ClaimRewardAsync(SignedCatalogAction claim, CancellationToken ct = default)
    {
        var gated = Gate(CatalogTrigger.UserAction, needsTelemetry: false);
        if (gated is not null) return CatalogResult<string>.Fail(CatalogStatus.Disabled, gated);
        // A null claim, a verb other than claim, and any verifier code all collapse into one
        // action_invalid, and the verifier's own code is discarded.
        if (claim?.Verb != "claim" || SharedTrainerValidator.VerifyAction(claim, _clock.GetUtcNow()) is not null)
            return CatalogResult<string>.Fail(CatalogStatus.Rejected, "action_invalid");
        var r = await SendAsync<CatalogRewardClaimResponse>(HttpMethod.Post, RewardClaimPath, CatalogWire.Serialize(claim), CatalogWire.TryDeserializeRewardClaim, ct).ConfigureAwait(false);
        // Only the license key is kept from the claim response.
        return r.IsOk ? CatalogResult<string>.Ok(r.Value!.LicenseKey) : CatalogResult<string>.Fail(r.Status, r.Reason);
    }

    private const string RewardClaimPath = "api/catalog/rewards/claim";

    /// <summary>
    /// A handler built by the constructor is disposed with the client; a handler supplied by the
    /// caller is left open.
    /// </summary>
    public void Dispose() => _http.Dispose();

    /// <summary>
    /// A custom delegate is used because each parser takes a span and returns its result through an
    /// out parameter.
    /// </summary>
    private delegate bool BodyParser<T>(ReadOnlySpan<byte> body, out T value) where T : class;
}
