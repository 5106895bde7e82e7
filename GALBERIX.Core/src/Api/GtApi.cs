using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GALBERIX.Core.Games;
using GALBERIX.Core.Text;
using GALBERIX.Core.Models;
using GALBERIX.Core.Typing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Api
{
    /// <summary>
    /// Client for the typing site's API.
    ///
    /// The account session is one cookie (`gt_sid`) held in
    /// <see cref="Jar"/>; it can also be read or set as
    /// <see cref="SessionToken"/>.
    ///
    /// Reads fall back along a chain (api → cached copy → bundled
    /// copy); every request times out (8 s reads, 40 s results,
    /// 60 s support) so nothing hangs.
    /// </summary>
    public sealed class GtApi
    {
        public const string DefaultUrl = "https://api.speedtrial.example/api/v1";

        /// <summary>Sent with every request; set it before the client is
        /// created, since each HttpClient copies it when made.</summary>
        public static string UserAgent = "GarsaRiaWindows/0.1 (Windows)";

        public const string SessionCookie = "gt_sid";
        public readonly CookieContainer Jar = new CookieContainer();

        /// <summary>
        /// The detail keys every server accepts. Any other key in the
        /// result's detail is dropped when a rejected result is retried.
        /// </summary>
        private static readonly string[] BaseDetail = { "original", "typed", "elapsedSec", "backspaces", "keyPresses", "rawKeys" };

        /// <summary>Tells "site down" apart from "signed out" on /me.</summary>
        public bool Online { get; private set; } = true;

        private readonly string _base;
        private readonly string _cacheDir;
        private readonly Func<string, string> _bundled;
        private readonly HttpClient _http;
        private readonly HttpClientHandler _handler;
        private readonly Random _rng = new Random();
        private HttpClient _slow;             // support chat and tickets (60 s)
        private HttpClient _results;          // POST /results (40 s)

        public const int MaxShots = 3;
        public const int ShotSide = 1600;

        public GtApi(string baseUrl, string cacheDir, Func<string, string> bundled)
        {
            _base = baseUrl.TrimEnd('/');
            _cacheDir = cacheDir;
            _bundled = bundled;
            _handler = new HttpClientHandler { CookieContainer = Jar, UseCookies = true };
            _http = NewClient(TimeSpan.FromSeconds(8));
        }

        /// <summary>
        /// All clients share the handler (and so the cookie jar) and carry
        /// the same headers; only the timeout differs.
        /// </summary>
        private HttpClient NewClient(TimeSpan timeout)
        {
            var h = new HttpClient(_handler, false) { Timeout = timeout };
            h.DefaultRequestHeaders.Add("X-Requested-With", "gt");
            h.DefaultRequestHeaders.UserAgent.ParseAdd(UserAgent);
            return h;
        }

        Uri BaseUri => new Uri(_base + "/");

        public string SessionToken
        {
            get
            {
                var cur = Jar.GetCookies(BaseUri)[SessionCookie]?.Value;
                return string.IsNullOrEmpty(cur) ? null : cur;
            }
            set
            {
                var u = BaseUri;
                foreach (Cookie c in Jar.GetCookies(u))
                    if (c.Name == SessionCookie) c.Expired = true;
                if (!string.IsNullOrEmpty(value))
                    Jar.Add(new Cookie(SessionCookie, value, "/", u.Host) { HttpOnly = true, Secure = u.Scheme == "https" });
            }
        }

        /// <summary>
        /// One timed send: offline/timeout → (0, null).
        /// </summary>
        async Task<(int Status, string Body)> Send(HttpMethod method, string path, object body, CancellationToken ct, HttpClient client = null)
        {
            try
            {
                using (var req = new HttpRequestMessage(method, _base + path))
                {
                    if (body != null)
                        // A pre-serialised body goes verbatim.
                        req.Content = new StringContent(
                            body is string raw ? raw : JsonConvert.SerializeObject(body),
                            Encoding.UTF8, "application/json");
                    using (var res = await (client ?? _http).SendAsync(req, ct).ConfigureAwait(false))
                    {
                        Online = true;
                        int status = (int)res.StatusCode;
                        string text = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                        return (status, text);
                    }
                }
            }
            catch (Exception) when (!ct.IsCancellationRequested)
            {
                Online = false;
                return (0, null);
            }
        }

        public async Task<(Me Me, int Status)> GetMe(CancellationToken ct = default)
        {
            var (s, text) = await Send(HttpMethod.Get, "/me", null, ct).ConfigureAwait(false);
            return (s == 200 ? Parse<Me>(text) : null, s);
        }

        // -------- account --------

        /// <summary>Sends a JSON body and turns the reply into a value or
        /// an error reason.</summary>
        async Task<Answer<T>> Ask<T>(HttpMethod method, string path, object body = null, CancellationToken ct = default) where T : class
        {
            var (s, text) = await Send(method, path, body, ct).ConfigureAwait(false);
            if (s == 0) return new Answer<T> { Error = "offline" };
            if (s >= 200 && s < 300) return new Answer<T> { Value = Parse<T>(text) ?? (T)Activator.CreateInstance(typeof(T)) };
            if (s == 429) return new Answer<T> { Error = "too_many" };
            // A 404/405 means the route is missing on this server, not a
            // wrong input, so callers get a distinct reason instead.
            if (s == 404 || s == 405) return new Answer<T> { Error = "unavailable" };
            string err = null;
            try { err = JObject.Parse(text ?? "{}")["error"]?.ToString(); } catch (JsonException) { }
            return new Answer<T> { Error = string.IsNullOrEmpty(err) ? "server" : err };
        }

        public Task<Answer<Me>> PasswordLogin(string email, string password)
            => Ask<Me>(HttpMethod.Post, "/auth/password/login", new { email, password });
        public Task<Answer<Me>> PasswordSignup(string name, string email, string password)
            => Ask<Me>(HttpMethod.Post, "/auth/password/signup", new { name, email, password });
        public Task<Answer<Me>> PasswordReset(string email, string code, string password, string by)
            => Ask<Me>(HttpMethod.Post, "/auth/password/reset", new { email, code, password, by });
        public Task<Answer<JObject>> SendResetCode(string email)
            => Ask<JObject>(HttpMethod.Post, "/auth/password/code", new { email });

        /// <summary>PKCE pair: random verifier plus
        /// challenge = SHA-256 base64url without padding. Returns
        /// (Verifier, Challenge).</summary>
        public static (string Verifier, string Challenge) NewPkce()
        {
            var b = new byte[32];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(b);
            string verifier = B64Url(b);
            using (var sha = SHA256.Create())
                return (verifier, B64Url(sha.ComputeHash(Encoding.ASCII.GetBytes(verifier))));
        }
        static string B64Url(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>Start URL of the Google sign-in for the app; the local
        /// port and the PKCE challenge go in the query.</summary>
        public string GoogleAppStartUrl(int port, string challenge)
            => $"{_base}/auth/google/start?app={port}&challenge={Uri.EscapeDataString(challenge)}";

        public async Task<Answer<Me>> GoogleAppExchange(string code, string verifier)
        {
            var x = await Ask<JObject>(HttpMethod.Post, "/auth/app/exchange", new { code, verifier }).ConfigureAwait(false);
            if (!x.Ok) return new Answer<Me> { Error = x.Error };
            var (me, status) = await GetMe().ConfigureAwait(false);
            return me == null ? new Answer<Me> { Error = status == 0 ? "offline" : "server" } : new Answer<Me> { Value = me };
        }

        /// <summary>Offline is a failure — the caller must know the session
        /// may still be live rather than think it signed out.</summary>
        public async Task<bool> Logout()
        {
            if ((await Send(HttpMethod.Post, "/auth/logout", null, default).ConfigureAwait(false)).Status == 0) return false;
            SessionToken = null;
            return true;
        }

        public async Task<bool> LogoutEverywhere()
        {
            int s = (await Send(HttpMethod.Post, "/auth/logout-all", null, default).ConfigureAwait(false)).Status;
            if (s < 200 || s >= 300) return false;
            SessionToken = null;
            return true;
        }

        /// <summary>PATCH /me with the given fields.</summary>
        public Task<Answer<Me>> PatchMe(object fields)
            => Ask<Me>(new HttpMethod("PATCH"), "/me", fields);

        /// <summary>GET /me/sessions — empty on failure.</summary>
        public async Task<List<SessionInfo>> Sessions()
        {
            var (s, text) = await Send(HttpMethod.Get, "/me/sessions", null, default).ConfigureAwait(false);
            return s == 200 ? (Parse<List<SessionInfo>>(text) ?? new List<SessionInfo>()) : new List<SessionInfo>();
        }

        /// <summary>DELETE /me/sessions/:id.</summary>
        public async Task<bool> RevokeSession(string id)
        {
            int s = (await Send(HttpMethod.Delete, "/me/sessions/" + Uri.EscapeDataString(id), null, default).ConfigureAwait(false)).Status;
            return s >= 200 && s < 300;
        }

        /// <summary>GET /me/achievements — null on failure.</summary>
        public async Task<JObject> Achievements()
        {
            var (s, text) = await Send(HttpMethod.Get, "/me/achievements", null, default).ConfigureAwait(false);
            if (s != 200) return null;
            try { return JObject.Parse(text); } catch (JsonException) { return null; }
        }

        /// <summary>"Browser on OS" from the User-Agent; the app's own
        /// agent reads as "Windows app".</summary>
        public static string DescribeDevice(string ua)
        {
            ua = ua ?? "";
            if (ua.StartsWith("GarsaRiaWindows", StringComparison.Ordinal)) return "Windows app";
            string b = ua.Contains("Edg/") ? "Edge" : ua.Contains("OPR/") ? "Opera"
                : ua.Contains("Firefox/") ? "Firefox" : ua.Contains("Chrome/") ? "Chrome"
                : ua.Contains("Safari/") ? "Safari" : "Browser";
            string o = ua.Contains("Android") ? "Android" : (ua.Contains("iPhone") || ua.Contains("iPad")) ? "iOS"
                : ua.Contains("Windows") ? "Windows" : ua.Contains("Mac OS X") ? "macOS" : ua.Contains("Linux") ? "Linux" : "Unknown OS";
            return b + " on " + o;
        }

        // -------- results --------

        /// <summary>POST /attempts/start — returns the token a result
        /// echoes back, or null on failure or when the reply has none.</summary>
        public async Task<string> StartAttempt(string examSlug, string variantId, string passageId)
        {
            var (s, text) = await Send(HttpMethod.Post, "/attempts/start",
                new { examSlug, variantId, passageId }, default).ConfigureAwait(false);
            if (s != 200) return null;
            try { return JObject.Parse(text)["token"]?.ToString(); }
            catch (JsonException) { return null; }
        }

        /// <summary>POST /results, verbatim body. A 400 is retried once
        /// without customRules, customSetup, startToken, live and any
        /// detail key outside the base set, if the body had any of them.
        /// Offline is 0.</summary>
        public async Task<int> PostResult(JObject body)
        {
            int s = (await Send(HttpMethod.Post, "/results", body.ToString(Formatting.None), default, ResultClient).ConfigureAwait(false)).Status;
            if (s != 400) return s;
            var detail = body["detail"] as JObject;
            bool extraKeys = detail != null && detail.Properties().Any(p => !BaseDetail.Contains(p.Name));
            if (!extraKeys && body["customRules"] == null && body["customSetup"] == null && body["startToken"] == null && body["live"] == null) return s;
            var retry = (JObject)body.DeepClone();
            foreach (string k in new[] { "customRules", "customSetup", "startToken", "live" }) retry.Remove(k);
            if (extraKeys)
                foreach (var p in ((JObject)retry["detail"]).Properties().Where(p => !BaseDetail.Contains(p.Name)).ToList()) p.Remove();
            return (await Send(HttpMethod.Post, "/results", retry.ToString(Formatting.None), default, ResultClient).ConfigureAwait(false)).Status;
        }

        /// <summary>Own 40 s client, created lazily.</summary>
        HttpClient ResultClient => _results ?? (_results = NewClient(TimeSpan.FromSeconds(40)));

        // -------- boards --------

        /// <summary>
        /// Board of one exam variant for a period. Null when unreachable.
        /// </summary>
        public async Task<Board> ExamBoard(string exam, string variant, string period,
            string client, CancellationToken ct = default)
        {
            var path = "/boards/exam?exam=" + Uri.EscapeDataString(exam)
                + "&variant=" + Uri.EscapeDataString(variant)
                + "&period=" + Uri.EscapeDataString(period)
                + "&client=" + Uri.EscapeDataString(client ?? "");
            try { return Parse<Board>(await GetRaw(path, ct).ConfigureAwait(false)); }
            catch (Exception) { return null; }
        }

        /// <summary>Board of one passage. net and accuracy are sent only
        /// together, along with the qualification flag.</summary>
        public async Task<Board> PassageBoard(string passage, string exam, string variant, string client,
            double? net = null, double? accuracy = null, bool qualified = false, CancellationToken ct = default)
        {
            var path = "/boards/passage?passage=" + Uri.EscapeDataString(passage)
                + "&exam=" + Uri.EscapeDataString(exam) + "&variant=" + Uri.EscapeDataString(variant)
                + "&client=" + Uri.EscapeDataString(client ?? "");
            if (net.HasValue && accuracy.HasValue)
                path += $"&net={net.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)}"
                    + $"&acc={accuracy.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)}"
                    + $"&q={(qualified ? 1 : 0)}";
            try { return Parse<Board>(await GetRaw(path, ct).ConfigureAwait(false)); }
            catch (Exception) { return null; }
        }

        async Task<string> GetRaw(string path, CancellationToken ct)
        {
            try
            {
                using (var res = await _http.GetAsync(_base + path, ct).ConfigureAwait(false))
                {
                    Online = true;
                    if (!res.IsSuccessStatusCode) return null;
                    return await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            catch (Exception) when (!ct.IsCancellationRequested)
            {
                Online = false;
                return null;
            }
        }

        // -------- cache for reads --------

        string CachePath(string name) => Path.Combine(_cacheDir, name);

        void CacheWrite(string name, string json)
        {
            try
            {
                Directory.CreateDirectory(_cacheDir);
                var tmp = CachePath(name) + ".tmp";
                File.WriteAllText(tmp, json);
                // File.Move cannot overwrite — the cache would otherwise
                // go quiet after the first refresh.
                if (File.Exists(CachePath(name))) File.Delete(CachePath(name));
                File.Move(tmp, CachePath(name));
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        string CacheRead(string name)
        {
            try { return File.Exists(CachePath(name)) ? File.ReadAllText(CachePath(name)) : null; }
            catch (IOException) { return null; }
        }

        // Null on an empty or malformed body.
        static T Parse<T>(string json) where T : class
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { return JsonConvert.DeserializeObject<T>(json); } catch (JsonException) { return null; }
        }

        // -------- reads --------

        public async Task<List<Exam>> Exams(CancellationToken ct = default)
        {
            var text = await GetRaw("/exams", ct).ConfigureAwait(false);
            var live = Parse<List<Exam>>(text);
            if (live != null && live.Count > 0) { CacheWrite("exams.json", text); return live; }

            var cached = Parse<List<Exam>>(CacheRead("exams.json"));
            if (cached != null && cached.Count > 0) return cached;

            return Parse<List<Exam>>(_bundled?.Invoke("exams.json")) ?? new List<Exam>();
        }

        List<Passage> BundledPassages() =>
            Parse<List<Passage>>(_bundled?.Invoke("passages.json")) ?? new List<Passage>();

        /// <summary>
        /// Passages that can serve a variant: the exam's own of the
        /// variant's language and minimum size from the server, any
        /// passage of the language when there are none, then the cached
        /// list, then the bundled passages.
        /// </summary>
        public async Task<List<Passage>> PassagesFor(string examSlug, ExamVariant v, CancellationToken ct = default)
        {
            string key = v.Passage.Unit == "chars" ? $"minChars={(long)v.Passage.Size}" : $"minWords={(long)v.Passage.Size}";
            var sizePath = "/passages?exam=" + Uri.EscapeDataString(examSlug) + "&language=" + v.Language + $"&{key}&limit=200";
            // Exam- and variant-qualified cache key, so one exam's list is
            // never replayed for another.
            string cacheName = "passages-" + Safe(examSlug) + "-" + Safe(v.Id) + ".json";

            string text = await GetRaw(sizePath, ct).ConfigureAwait(false);
            var list = Parse<List<Passage>>(text);
            if (list != null)
            {
                // Nothing of the exam's size yet: any passage of the
                // language.
                if (list.Count == 0)
                {
                    text = await GetRaw("/passages?language=" + v.Language + "&limit=200", ct).ConfigureAwait(false);
                    list = Parse<List<Passage>>(text) ?? list;
                }
                CacheWrite(cacheName, JsonConvert.SerializeObject(list));
                return list;
            }

            list = Parse<List<Passage>>(CacheRead(cacheName));
            if (list != null) return list;

            // Bundled fallback: prefer the variant's exam; otherwise any
            // passage of the language.
            var all = BundledPassages();
            var match = all.Where(p => p.ExamSlugs.Contains(examSlug) && p.Language == v.Language).ToList();
            return match.Count > 0 ? match : all.Where(p => p.Language == v.Language).ToList();
        }

        /// <summary>One full passage by id or slug.</summary>
        public async Task<Passage> Passage(string idOrSlug, CancellationToken ct = default)
        {
            string cacheName = "passage-" + Safe(idOrSlug) + ".json";

            string text = await GetRaw("/passages/" + Uri.EscapeDataString(idOrSlug), ct).ConfigureAwait(false);
            var p = Parse<Passage>(text);
            if (p != null && !string.IsNullOrEmpty(p.Text)) { CacheWrite(cacheName, text); return p; }

            p = Parse<Passage>(CacheRead(cacheName));
            if (p != null) return p;

            return BundledPassages().FirstOrDefault(x => x.Slug == idOrSlug || x.Id == idOrSlug);
        }

        /// <summary>
        /// A random passage for the query: server random with language and
        /// limits, a retry without the exam when that comes back empty,
        /// then cached passages, then bundled ones.
        /// excludeTitle is best-effort (skipped when it would leave
        /// nothing).
        /// </summary>
        public async Task<Passage> RandomPassage(PassageQuery q, string excludeTitle = null, CancellationToken ct = default)
        {
            var qs = new List<string> { "language=" + Uri.EscapeDataString(q.Language) };
            if (!string.IsNullOrEmpty(q.Category)) qs.Add("category=" + Uri.EscapeDataString(q.Category));
            if (!string.IsNullOrEmpty(q.Exam)) qs.Add("exam=" + Uri.EscapeDataString(q.Exam));
            if (q.MinChars > 0) qs.Add($"minChars={q.MinChars}");
            if (q.MinWords > 0) qs.Add($"minWords={q.MinWords}");

            string text = await GetRaw("/passages/random?" + string.Join("&", qs), ct).ConfigureAwait(false);
            var one = Parse<Passage>(text);
            bool empty(Passage x) => x == null || string.IsNullOrEmpty(x.Text);
            if (empty(one) && !string.IsNullOrEmpty(q.Exam) && Online)
                one = Parse<Passage>(await GetRaw("/passages/random?language=" + Uri.EscapeDataString(q.Language), ct).ConfigureAwait(false));
            if (!empty(one))
            {
                CacheWrite("passage-" + Safe(one.Id ?? one.Slug) + ".json", JsonConvert.SerializeObject(one));
                return one;
            }

            var cached = new List<Passage>();
            try
            {
                if (Directory.Exists(_cacheDir))
                    foreach (var f in Directory.GetFiles(_cacheDir, "passage-*.json"))
                    {
                        var x = Parse<Passage>(CacheRead(Path.GetFileName(f)));
                        if (!empty(x) && x.Language == q.Language
                            && (q.MinChars <= 0 || Js.CodePointCount(x.Text) >= q.MinChars)
                            && (q.MinWords <= 0 || Js.SplitWords(x.Text).Count >= q.MinWords))
                            cached.Add(x);
                    }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }

            if (cached.Count == 0)
                cached = BundledPassages().Where(x => x.Language == q.Language
                    && (string.IsNullOrEmpty(q.Exam) || x.ExamSlugs.Contains(q.Exam))).ToList();
            if (cached.Count == 0)
                cached = BundledPassages().Where(x => x.Language == q.Language).ToList();

            if (cached.Count > 1 && excludeTitle != null)
            {
                var rest = cached.Where(x => x.Title != excludeTitle).ToList();
                if (rest.Count > 0) cached = rest;
            }
            return cached.Count == 0 ? null : cached[_rng.Next(cached.Count)];
        }

        async Task<T> Cached<T>(string path, string cacheName, string bundled = null, CancellationToken ct = default) where T : class
        {
            var text = await GetRaw(path, ct).ConfigureAwait(false);
            var live = Parse<T>(text);
            if (live != null) { CacheWrite(cacheName, text); return live; }
            var cached = Parse<T>(CacheRead(cacheName));
            if (cached != null || bundled == null) return cached;
            return Parse<T>(_bundled?.Invoke(bundled));
        }

        /// <summary>GET /live — which tests the live desk offers now and
        /// its window; null when unreachable.
        /// </summary>
        public async Task<LiveInfo> Live(string client, CancellationToken ct = default)
        {
            try
            {
                return Parse<LiveInfo>(await GetRaw("/live?client=" + Uri.EscapeDataString(client ?? ""), ct).ConfigureAwait(false));
            }
            catch (Exception) { return null; }
        }

        /// <summary>The board of one live track, optionally for a given
        /// day; null when unreachable.
        /// </summary>
        public async Task<Board> LiveBoardOf(string track, string day, string client, CancellationToken ct = default)
        {
            string path = "/live/board?track=" + Uri.EscapeDataString(track)
                + "&client=" + Uri.EscapeDataString(client ?? "");
            if (track == "english" || track == "hindi") path += "&language=" + track;
            if (!string.IsNullOrEmpty(day)) path += "&day=" + Uri.EscapeDataString(day);
            try
            {
                return Parse<Board>(await GetRaw(path, ct).ConfigureAwait(false));
            }
            catch (Exception) { return null; }
        }

        // -------- games --------

        /// <summary>Game board for a game, mode, keyboard and period.</summary>
        public async Task<GameBoard> GameBoard(string game, string mode, string keyboard, string period, string client, CancellationToken ct = default)
        {
            var path = "/games/board?game=" + Uri.EscapeDataString(game)
                + "&mode=" + Uri.EscapeDataString(mode)
                + "&keyboard=" + Uri.EscapeDataString(keyboard)
                + "&period=" + Uri.EscapeDataString(period)
                + "&client=" + Uri.EscapeDataString(client);
            return Parse<GameBoard>(await GetRaw(path, ct).ConfigureAwait(false));
        }

        /// <summary>Ghosts for a track, near a distance when one is given
        /// (0 or null sends none); empty on failure.</summary>
        public async Task<List<Ghost>> Ghosts(string track, string client, double? near, CancellationToken ct = default)
        {
            var path = "/games/ghosts?track=" + Uri.EscapeDataString(track) + "&client=" + Uri.EscapeDataString(client);
            if (near.HasValue && near.Value != 0.0) path += "&near=" + Js.Round(near.Value);
            try { return Parse<GhostList>(await GetRaw(path, ct).ConfigureAwait(false))?.Ghosts ?? new List<Ghost>(); }
            catch (Exception) { return new List<Ghost>(); }
        }

        /// <summary>Real cars for races: the server's rows, or null offline so
        /// the caller keeps the cars it started with.</summary>
        public async Task<List<RealCar>> Cars(CancellationToken ct = default)
        {
            try { return Parse<CarList>(await GetRaw("/games/cars", ct).ConfigureAwait(false))?.Cars; }
            catch (Exception) { return null; }
        }

        // -------- donate --------

        /// <summary>Supporter plans: {plans:[{id, name, amount, days}],
        /// configured}, or null offline.</summary>
        public async Task<PlanList> Plans(CancellationToken ct = default)
        {
            try { return Parse<PlanList>(await GetRaw("/pay/plans", ct).ConfigureAwait(false)); }
            catch (Exception) { return null; }
        }

        /// <summary>Whether to show ads: ON unless the
        /// server explicitly says {"ads":false}; offline → ON.</summary>
        public async Task<bool> AdsOn(CancellationToken ct = default)
        {
            try { return Parse<SiteAds>(await GetRaw("/site", ct).ConfigureAwait(false))?.Ads != false; }
            catch (Exception) { return true; }
        }

        // -------- content JSON: live with a cached (and bundled) copy --------

        public async Task<List<string>> HomeOrder(CancellationToken ct = default)
            => (await Cached<Slugs>("/exams/home-order", "home-order.json", ct: ct).ConfigureAwait(false))?.List ?? new List<string>();

        public async Task<List<string>> PopularExams(CancellationToken ct = default)
            => (await Cached<Popular>("/exams/popular", "popular.json", ct: ct).ConfigureAwait(false))?.Exams?.Select(e => e.Slug).ToList() ?? new List<string>();

        public async Task<Showcase> Showcase(CancellationToken ct = default)
            => await Cached<Showcase>("/showcase", "showcase.json", "showcase.json", ct).ConfigureAwait(false) ?? new Showcase();

        static string Safe(string s)
        {
            var bad = Path.GetInvalidFileNameChars();
            return new string((s ?? "").Select(c => bad.Contains(c) ? '_' : c).ToArray());
        }

        // -------- support chat ------------------------------------------

        /// <summary>MaxChatTurns: only the latest turns are sent; the panel
        /// still shows all of them.</summary>
        public const int MaxChatTurns = 20;
        public const int MaxChatText = 2000;

        /// <summary>Own 60 s client, created lazily.</summary>
        HttpClient Slow => _slow ?? (_slow = NewClient(TimeSpan.FromSeconds(60)));

        /// <summary>POST /support/chat — the gt_sid cookie rides along.
        /// Problem is "signin" on 401, otherwise the server's error string,
        /// and "network" when there is none or the server was not reached.</summary>
        public async Task<SupportResult> AskSupport(IList<ChatMsg> messages, string resultId = null, CancellationToken ct = default)
        {
            var body = new Dictionary<string, object> { ["messages"] = messages.Skip(Math.Max(0, messages.Count - MaxChatTurns)).ToList() };
            if (!string.IsNullOrEmpty(resultId)) body["resultId"] = resultId;
            try
            {
                string json = JsonConvert.SerializeObject(body);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                using (var res = await Slow.PostAsync(_base + "/support/chat", content, ct).ConfigureAwait(false))
                {
                    string text = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!res.IsSuccessStatusCode) return new SupportResult { Problem = ProblemOf(res.StatusCode, text) };
                    var reply = Parse<SupportReply>(text);
                    return reply != null ? new SupportResult { Reply = reply } : new SupportResult { Problem = "network" };
                }
            }
            catch (Exception) when (!ct.IsCancellationRequested)
            {
                return new SupportResult { Problem = "network" };
            }
        }

        /// <summary>The server's error string → the panel's problem: "signin"
        /// on 401, "network" when the body names no error.</summary>
        internal static string ProblemOf(HttpStatusCode status, string body)
        {
            if (status == HttpStatusCode.Unauthorized) return "signin";
            string err = Parse<ErrorBody>(body)?.Error;
            return string.IsNullOrEmpty(err) ? "network" : err;
        }

        // -------- support tickets ---------------------------------------

        /// <summary>This account's tickets; null on failure.</summary>
        public async Task<TicketList> MyTickets()
        {
            var (status, body) = await Send(HttpMethod.Get, "/support/tickets", null, default).ConfigureAwait(false);
            return status == (int)HttpStatusCode.OK ? Parse<TicketList>(body) : null;
        }

        /// <summary>GET /support/tickets/{id} — the thread.</summary>
        public async Task<Ticket> GetTicket(string id)
        {
            var (status, body) = await Send(HttpMethod.Get, "/support/tickets/" + Uri.EscapeDataString(id), null, default).ConfigureAwait(false);
            return status == (int)HttpStatusCode.OK ? Parse<Ticket>(body) : null;
        }

        async Task<TicketResult> SendForm(string path, MultipartFormDataContent form)
        {
            try
            {
                using (form)
                using (var res = await Slow.PostAsync(_base + path, form).ConfigureAwait(false))
                {
                    string body = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return res.IsSuccessStatusCode
                        ? new TicketResult { Ticket = Parse<Ticket>(body) }
                        : new TicketResult { Problem = ProblemOf(res.StatusCode, body) };
                }
            }
            catch (Exception) { return new TicketResult { Problem = "network" }; }
        }

        static void AddShots(MultipartFormDataContent form, IList<byte[]> images)
        {
            for (int i = 0; i < (images?.Count ?? 0); i++)
            {
                var part = new ByteArrayContent(images[i]);
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/jpeg");
                form.Add(part, "images", $"screenshot-{i + 1}.jpg");
            }
        }

        /// <summary>A new ticket; the latest chat turns go along in the same
        /// form. lang is "hi" or "en"; resultId links a specific attempt.</summary>
        public Task<TicketResult> NewTicket(string text, IList<ChatMsg> chat, string lang, string resultId, IList<byte[]> images)
        {
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(text), "text");
            if (chat != null && chat.Count > 0)
                form.Add(new StringContent(JsonConvert.SerializeObject(chat.Skip(Math.Max(0, chat.Count - MaxChatTurns)).ToList())), "chat");
            form.Add(new StringContent(lang == "hi" ? "hi" : "en"), "lang");
            if (!string.IsNullOrEmpty(resultId)) form.Add(new StringContent(resultId), "resultId");
            AddShots(form, images);
            return SendForm("/support/tickets", form);
        }

        public Task<TicketResult> ReplyTicket(string id, string text, IList<byte[]> images)
        {
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(text), "text");
            AddShots(form, images);
            return SendForm("/support/tickets/" + Uri.EscapeDataString(id) + "/messages", form);
        }

        /// <summary>Closes a ticket; a refusal reaches the caller as its
        /// Problem rather than vanishing.</summary>
        public async Task<TicketResult> CloseTicket(string id)
        {
            var (status, body) = await Send(HttpMethod.Post, "/support/tickets/" + Uri.EscapeDataString(id) + "/close", null, default).ConfigureAwait(false);
            if (status == 0) return new TicketResult { Problem = "network" };
            return (status >= 200 && status < 300)
                ? new TicketResult { Ticket = Parse<Ticket>(body) }
                : new TicketResult { Problem = ProblemOf((HttpStatusCode)status, body) };
        }

        sealed class Slugs { [JsonProperty("slugs")] public List<string> List; }
        sealed class Popular { [JsonProperty("exams")] public List<Exam> Exams; }

        public sealed class LiveTest
        {
            [JsonProperty("track")] public string Track;
            [JsonProperty("language")] public string Language;
            [JsonProperty("keyboards")] public List<string> Keyboards = new List<string>();
            [JsonProperty("exam")] public string Exam;
            [JsonProperty("examName")] public string ExamName;
            [JsonProperty("variant")] public string Variant;
            [JsonProperty("variantLabel")] public string VariantLabel;
            [JsonProperty("durationSec")] public double DurationSec;
            [JsonProperty("people")] public int People;
            [JsonProperty("tries")] public int Tries;
            [JsonProperty("passageId")] public string PassageId;
            [JsonProperty("passageTitle")] public string PassageTitle;
            [JsonProperty("newsDay")] public string NewsDay;
            [JsonProperty("topic")] public string Topic;
            public string TrackId => Track ?? Language;
        }

        public sealed class LivePeople
        {
            [JsonProperty("track")] public string Track;
            [JsonProperty("language")] public string Language;
            [JsonProperty("people")] public int People;
            public string TrackId => Track ?? Language;
        }

        public sealed class LiveInfo
        {
            [JsonProperty("day")] public string Day;
            [JsonProperty("open")] public bool Open;
            [JsonProperty("closed")] public bool Closed;
            [JsonProperty("now")] public DateTime Now;
            [JsonProperty("opensAt")] public DateTime OpensAt;
            [JsonProperty("closesAt")] public DateTime ClosesAt;
            [JsonProperty("from")] public int From;
            [JsonProperty("to")] public int To;
            [JsonProperty("attempts")] public int Attempts;
            [JsonProperty("tests")] public List<LiveTest> Tests = new List<LiveTest>();
            [JsonProperty("yesterday")] public string Yesterday;
            [JsonProperty("yesterdayPeople")] public List<LivePeople> YesterdayPeople = new List<LivePeople>();
            [JsonProperty("boardLimit")] public Dictionary<string, double> BoardLimit = new Dictionary<string, double>();
        }

        sealed class GhostList { [JsonProperty("ghosts")] public List<Ghost> Ghosts; }

        sealed class CarList { [JsonProperty("cars")] public List<RealCar> Cars; }

        public sealed class Plan
        {
            [JsonProperty("id")] public string Id;
            [JsonProperty("name")] public string Name;
            [JsonProperty("amount")] public int Amount;
            [JsonProperty("days")] public int Days;
        }

        public sealed class PlanList
        {
            [JsonProperty("plans")] public List<Plan> Plans = new List<Plan>();
            [JsonProperty("configured")] public bool Configured = true;
        }

        // Null when the /site reply carries no ads flag, which counts as on.
        sealed class SiteAds { [JsonProperty("ads")] public bool? Ads; }
        sealed class ErrorBody { [JsonProperty("error")] public string Error; }
    }
}
