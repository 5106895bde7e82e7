/*
 * Drives the GtApi client against the typing site, hosted in-process on a free port, whose Store
 * the tests can read or seed directly under its Gate lock. The class fixture starts the site once
 * for all tests in the class, while each test gets its own temporary cache folder, because xUnit
 * builds a new class instance per test. Most tests build fresh GtApi clients so each holds its own
 * session token, and they sign up with random emails so accounts never clash on the shared site.
 * The remaining tests point a client at a port with no listener to check the offline answers and
 * the fallbacks to the cache and to bundled content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GALBERIX.Core.Api;
using GALBERIX.Core.Games;
using GALBERIX.Core.Models;
using GALBERIX.Core.Typing;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TypingSite;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The typing website stand-in, in-process on a free port, for the whole class.</summary>
    public sealed class SiteFixture : IAsyncLifetime
    {
        /// <summary>
        /// Used by both the site and the tests; tests lock Store.Gate before reading or seeding it
        /// directly.
        /// </summary>
        public readonly Store Store = new Store();
        WebApplication _app;
        public string Url;

        public async Task InitializeAsync()
        {
            // Port 0 lets the host choose the port, so the real address is known only after
            // StartAsync and is read from the bound Urls, with Site.Base added as the path prefix.
            _app = Site.Build(0, Store);
            await _app.StartAsync();
            Url = _app.Urls.First() + Site.Base;
        }

        public async Task DisposeAsync() => await _app.DisposeAsync();
    }

    public class GtApiTests : IClassFixture<SiteFixture>, IDisposable
    {
        /// <summary>
        /// Long enough to pass the signup check, unlike "short", which the accounts test expects to
        /// be refused as weak_password.
        /// </summary>
        const string Pw = "secret-pass";
        /// <summary>
        /// A small byte array that the ticket tests attach as an image and that the site accepts.
        /// </summary>
        static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 0x00, 0x10, 0x4A, 0x46 };

        readonly SiteFixture _site;
        /// <summary>
        /// New for each test and deleted in Dispose.
        /// </summary>
        readonly string _cache = Directory.CreateTempSubdirectory("gtapi").FullName;

        public GtApiTests(SiteFixture site) => _site = site;
        public void Dispose() => Directory.Delete(_cache, true);

        /// <summary>
        /// Each client gets the site URL and this test's cache unless told otherwise; bundled
        /// returns file content by name and is used when neither the site nor the cache can answer.
        /// </summary>
        GtApi Api(string cache = null, Func<string, string> bundled = null) => new GtApi(_site.Url, cache ?? _cache, bundled);

        /// <summary>
        /// A new GUID per call keeps emails unique, so signups never hit email_taken across tests
        /// that share one site.
        /// </summary>
        static string NewEmail() => $"u{Guid.NewGuid():N}@example.in";

        /// <summary>
        /// Signing up also signs the client in, so the returned client already holds a session.
        /// </summary>
        async Task<(GtApi Api, string Email)> SignedUp(string name = "Asha Verma")
        {
            var api = Api();
            string email = NewEmail();
            Assert.True((await api.PasswordSignup(name, email, Pw)).Ok);
            return (api, email);
        }

        /// <summary>A base URL where nothing listens.</summary>
        static string DownUrl()
        {
            // Takes a free port and releases it at once, so connections to it are refused and the
            // client treats the site as down.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return $"http://127.0.0.1:{port}/api/v1";
        }

        /// <summary>
        /// Builds a result body through ResultBody.Build with fixed timings and counts: gross is
        /// net + 3, Qualified is net &gt;= 35, the token goes into the raw attempt's StartToken,
        /// and localId defaults to a fresh GUID.
        /// </summary>
        static JObject Result(string exam, string variant, string passage, double net, string client,
            string token = null, bool live = false, string lang = "english", double acc = 95, string localId = null) =>
            ResultBody.Build(new ResultBody.Input
            {
                ClientId = client, LocalId = localId ?? Guid.NewGuid().ToString("N"), ExamSlug = exam, ExamName = exam, VariantId = variant,
                Keyboard = "qwerty", PassageId = passage, PassageTitle = passage, Language = lang, ElapsedSec = 600,
                GrossWpm = net + 3, NetWpm = net, Accuracy = acc, FullMistakes = 2, HalfMistakes = 1, Backspaces = 12, Keystrokes = 2100,
                Qualified = net >= 35, Live = live, SignedIn = true,
                Raw = new RawAttempt { ElapsedSec = 600, Original = "the river", Typed = "the rivr", TypedRaw = "the rivr", OriginalRaw = "the river",
                    Timeline = new List<int> { 4, 9 }, StartToken = token, KeyPresses = 9 },
            });

        /// <summary>
        /// Reads the name field of the Me in an answer; it throws if the answer carries no Me.
        /// </summary>
        static string Name(Answer<Me> a) => (string)a.Value.Fields["name"];

        // -------- accounts --------

        [Fact]
        public async Task SignUpAndLogInGiveTheSessionAndAWrongPasswordIsRefused()
        {
            var (api, email) = await SignedUp();
            Assert.NotNull(api.SessionToken);
            var (me, status) = await api.GetMe();
            Assert.Equal(200, status);
            Assert.Equal(email, (string)me.Fields["email"]);

            var other = Api();
            var (none, status401) = await other.GetMe();
            // Without a session GetMe returns no Me and status 401.
            Assert.Equal((null, 401), (none, status401));
            Assert.Equal("bad_credentials", (await other.PasswordLogin(email, "wrong-pass")).Error);
            // A failed log-in leaves the client without a session.
            Assert.Null(other.SessionToken);
            // The email matches regardless of case.
            var login = await other.PasswordLogin(email.ToUpperInvariant(), Pw);
            Assert.Equal("Asha Verma", Name(login));
            Assert.Equal(200, (await other.GetMe()).Status);

            // Each signup error comes back as its own code.
            Assert.Equal("email_taken", (await Api().PasswordSignup("B", email, Pw)).Error);
            Assert.Equal("weak_password", (await Api().PasswordSignup("B", NewEmail(), "short")).Error);
            Assert.Equal("bad_email", (await Api().PasswordSignup("B", "no-at-sign", Pw)).Error);
        }

        [Fact]
        public async Task MeIsReadAndItsNameChanged()
        {
            var (api, _) = await SignedUp();
            // The name is trimmed before it is saved and reads back trimmed.
            Assert.Equal("Asha Rani", Name(await api.PatchMe(new { name = "  Asha Rani " })));
            Assert.Equal("Asha Rani", (string)(await api.GetMe()).Me.Fields["name"]);
            // Only the name may be patched; a name that is empty after trimming is bad_name, and a
            // client without a session gets signin.
            Assert.Equal("bad_field", (await api.PatchMe(new { email = "x@y.in" })).Error);
            Assert.Equal("bad_name", (await api.PatchMe(new { name = " " })).Error);
            Assert.Equal("signin", (await Api().PatchMe(new { name = "X" })).Error);
        }

        [Fact]
        public async Task SessionsAreListedAndEnded()
        {
            var (a, email) = await SignedUp();
            var b = Api();
            await b.PasswordLogin(email, Pw);
            var c = Api();
            await c.PasswordLogin(email, Pw);

            var list = await a.Sessions();
            // Three logged-in clients make three sessions, and a's list marks only a's own as
            // Current.
            Assert.Equal(3, list.Count);
            var mine = Assert.Single(list, s => s.Current);
            // The test client's user agent is described as the Windows app, and the IP is shown
            // only as a prefix with its last part masked.
            Assert.Equal("Windows app", GtApi.DescribeDevice(mine.UserAgent));
            Assert.Equal("127.0.0.x", mine.IpPrefix);

            // b's own list is used to find b's session id, since a's list marks only a's session
            // as current.
            string bId = (await b.Sessions()).Single(s => s.Current).Id;
            Assert.True(await a.RevokeSession(bId));
            Assert.Equal(401, (await b.GetMe()).Status);
            // Revoking an already revoked session returns false.
            Assert.False(await a.RevokeSession(bId));

            Assert.True(await c.Logout());
            Assert.Null(c.SessionToken);
            Assert.Equal(401, (await c.GetMe()).Status);
            // After b's session was revoked and c logged out, only a's session remains.
            Assert.Single(await a.Sessions());

            var d = Api();
            await d.PasswordLogin(email, Pw);
            // Logging out everywhere ends every session, a's included; a second call returns false
            // because d no longer has a session.
            Assert.True(await d.LogoutEverywhere());
            Assert.Equal(401, (await a.GetMe()).Status);
            Assert.False(await d.LogoutEverywhere());
        }

        [Fact]
        public async Task AResetCodeSetsANewPasswordAndEndsTheOldSessions()
        {
            var (api, email) = await SignedUp();
            // A code request for an email with no account answers Ok just like one for a known
            // email.
            Assert.True((await Api().SendResetCode(email)).Ok);
            Assert.True((await Api().SendResetCode(NewEmail())).Ok);
            string code;
            // The sent code is read from the Store under its Gate lock.
            lock (_site.Store.Gate) code = _site.Store.Codes[email].Code;

            var other = Api();
            // A code that is sure to differ from the real one: 111111 if the real code is 000000,
            // otherwise 000000.
            Assert.Equal("bad_code", (await other.PasswordReset(email, code == "000000" ? "111111" : "000000", "new-secret", "email")).Error);
            // A good reset signs in the resetting client and ends the earlier session; the same
            // code is refused on a second use, and the old password stops working.
            Assert.True((await other.PasswordReset(email, code, "new-secret", "email")).Ok);
            Assert.Equal(200, (await other.GetMe()).Status);
            Assert.Equal(401, (await api.GetMe()).Status);
            Assert.Equal("bad_code", (await Api().PasswordReset(email, code, "another-one", "email")).Error);
            Assert.Equal("bad_credentials", (await Api().PasswordLogin(email, Pw)).Error);
            Assert.True((await Api().PasswordLogin(email, "new-secret")).Ok);
        }

        [Fact]
        public async Task RepeatedWrongPasswordsAreRefusedAsTooManyEvenWithTheRightOne()
        {
            var (_, email) = await SignedUp();
            // Store.MaxLoginFails wrong passwords in a row each give bad_credentials, and the next
            // try is refused as too_many even with the right password.
            for (int i = 0; i < Store.MaxLoginFails; i++)
                Assert.Equal("bad_credentials", (await Api().PasswordLogin(email, "wrong-" + i)).Error);
            Assert.Equal("too_many", (await Api().PasswordLogin(email, Pw)).Error);
        }

        // -------- content --------

        [Fact]
        public async Task ExamsAndPassagesAreListedWithTheirFiltersAndARandomOneDrawn()
        {
            var api = Api();
            var exams = await api.Exams();
            // The exams come back in the site's order.
            Assert.Equal(new[] { "ssc-chsl", "upsssc-junior-assistant", "court-clerk" }, exams.Select(e => e.Slug).ToArray());
            var ssc = exams.Single(e => e.Slug == "ssc-chsl");

            var english = await api.PassagesFor("ssc-chsl", ssc.FindVariant("english"));
            Assert.Equal(new[] { "en-rivers", "en-office" }, english.Select(p => p.Id).ToArray());
            // Every English passage listed for this variant has at least 400 characters.
            Assert.All(english, p => Assert.True(p.CharCount >= 400));
            var hindi = await api.PassagesFor("ssc-chsl", ssc.FindVariant("hindi"));
            Assert.Equal(new[] { "hi-mela" }, hindi.Select(p => p.Id).ToArray());
            // No English passage has the court's 300 words: any of the language.
            var court = exams.Single(e => e.Slug == "court-clerk");
            Assert.Equal(4, (await api.PassagesFor("court-clerk", court.Variants[0])).Count);

            var full = await api.Passage("hi-paani");
            Assert.Equal("पानी की बचत", full.Title);
            Assert.StartsWith("गर्मी", full.Text);
            // An unknown passage id gives null.
            Assert.Null(await api.Passage("no-such"));

            var q = new PassageQuery { Language = "hindi", Exam = "upsssc-junior-assistant", MinWords = 50 };
            // Each of the five random draws must be one of the two Hindi passages for that exam.
            for (int i = 0; i < 5; i++)
                Assert.Contains((await api.RandomPassage(q)).Id, new[] { "hi-mela", "hi-paani" });
            // Nothing for the exam in Hindi: the retry drops the exam.
            Assert.Equal("hindi", (await api.RandomPassage(new PassageQuery { Language = "hindi", Exam = "court-clerk" })).Language);
        }

        [Fact]
        public async Task ReadsFallBackToTheCacheThenTheBundledCopyWhenTheSiteIsDown()
        {
            // These live calls fill the cache with exams, passages, one random passage and the
            // showcase.
            var live = Api();
            var exams = await live.Exams();
            var v = exams.Single(e => e.Slug == "upsssc-junior-assistant").FindVariant("hindi");
            var passages = await live.PassagesFor("upsssc-junior-assistant", v);
            var one = await live.RandomPassage(new PassageQuery { Language = "hindi", MinWords = 50 });
            await live.Showcase();

            // A client on a dead port with the same cache folder must return the same data from
            // the cache and report Online as false.
            var down = new GtApi(DownUrl(), _cache, null);
            Assert.Equal(exams.Select(e => e.Slug), (await down.Exams()).Select(e => e.Slug));
            Assert.False(down.Online);
            Assert.Equal(passages.Select(p => p.Id), (await down.PassagesFor("upsssc-junior-assistant", v)).Select(p => p.Id));
            // The cached passage comes back, even though the live pick was random.
            Assert.Equal(one.Text, (await down.RandomPassage(new PassageQuery { Language = "hindi", MinWords = 50 })).Text);
            Assert.Equal("passages", (await down.Showcase()).Stats[3].Id);

            var bundle = new Dictionary<string, string>
            {
                ["exams.json"] = JsonConvert.SerializeObject(new[] { new Exam { Slug = "bundled-exam", Status = "published" } }),
                ["passages.json"] = JsonConvert.SerializeObject(new[]
                {
                    new Passage { Id = "b1", Language = "english", Text = "Bundled one.", ExamSlugs = new List<string> { "bundled-exam" } },
                    new Passage { Id = "b2", Language = "english", Text = "Bundled two." },
                }),
            };
            // An empty cache folder leaves only the bundled files to fall back on.
            string empty = Directory.CreateDirectory(Path.Combine(_cache, "empty")).FullName;
            // Bundled content is looked up by file name, and a name that is not there yields null.
            var bare = new GtApi(DownUrl(), empty, name => bundle.TryGetValue(name, out var s) ? s : null);
            Assert.Equal("bundled-exam", Assert.Single(await bare.Exams()).Slug);
            var ev = new ExamVariant { Id = "e", Language = "english" };
            // b1 alone lists bundled-exam, so it is the only match; for an exam that no passage
            // lists, both English passages come back.
            Assert.Equal("b1", Assert.Single(await bare.PassagesFor("bundled-exam", ev)).Id);
            Assert.Equal(2, (await bare.PassagesFor("other", ev)).Count);
            Assert.Equal("Bundled two.", (await bare.Passage("b2")).Text);
            Assert.Equal("b1", (await bare.RandomPassage(new PassageQuery { Language = "english", Exam = "bundled-exam" })).Id);
            // There is no bundled showcase file, so Stats is empty.
            Assert.Empty((await bare.Showcase()).Stats);
        }

        // -------- results and boards --------

        [Fact]
        public async Task AStartedAttemptsResultIsPostedRetriedWithoutExtrasOnA400AndShowsOnTheBoards()
        {
            var (api, _) = await SignedUp("Meera Nair");
            // A start token is given for a matching exam, variant and passage; the hindi variant
            // with an English passage gets null.
            string token = await api.StartAttempt("court-clerk", "english", "en-rivers");
            Assert.False(string.IsNullOrEmpty(token));
            Assert.Null(await api.StartAttempt("court-clerk", "hindi", "en-rivers"));

            // 201 means the result was stored.
            Assert.Equal(201, await api.PostResult(Result("court-clerk", "english", "en-rivers", 38, "m-1", token)));
            // The token is spent: the site refuses it, the one retry without the extras is taken.
            Assert.Equal(201, await api.PostResult(Result("court-clerk", "english", "en-rivers", 42, "m-1", token)));
            // Nothing to drop: the 400 stands.
            var bad = Result("court-clerk", "english", "en-rivers", 50, "m-1", acc: 120);
            bad.Remove("detail");
            Assert.Equal(400, await api.PostResult(bad));
            // A body holding only clientId is also answered with 400.
            Assert.Equal(400, await api.PostResult(JObject.Parse("{\"clientId\":\"m-1\"}")));

            var guest = Api();
            await guest.PostResult(Result("court-clerk", "english", "en-rivers", 45, "g-1"));
            await guest.PostResult(Result("court-clerk", "english", "en-office", 30, "g-2", acc: 90));
            // A result marked customSetup and one with net 180 stay off the board, which holds
            // three people: m-1 with its best net (42 over 38), g-1 with 45 and g-2 with 30.
            var custom = Result("court-clerk", "english", "en-office", 44, "g-3");
            custom["customSetup"] = true;
            await guest.PostResult(custom);
            await guest.PostResult(Result("court-clerk", "english", "en-office", 180, "g-4"));

            var board = await api.ExamBoard("court-clerk", "english", "week", "m-1");
            Assert.Equal(3, board.People);
            Assert.Equal(new[] { 45.0, 42, 30 }, board.Top.Select(e => e.Net));
            Assert.Equal(("Meera Nair", true), (board.Top[1].Name, board.Top[1].Me));
            Assert.Equal(2, board.Mine.Rank);
            // The average is (45 + 42 + 30) / 3 = 39 and the median is 42; the five histogram
            // buckets hold the three people between them.
            Assert.Equal(39, board.Stats.AvgNet);
            Assert.Equal(42, board.Stats.MedianNet);
            Assert.Equal(5, board.Stats.Hist.Count);
            Assert.Equal(3, board.Stats.Hist.Sum(h => h.Count));
            // An unknown period gives null.
            Assert.Null(await api.ExamBoard("court-clerk", "english", "decade", "m-1"));

            // On en-rivers the board holds g-1 (45) and m-1 (42), so the guest ranks first; a
            // fresh 43 would also rank 1 of 2, and Stats is null on this board.
            var guestView = await guest.PassageBoard("en-rivers", "court-clerk", "english", "g-1", 43, 96, true);
            Assert.Equal(2, guestView.People);
            Assert.Equal(1, guestView.Mine.Rank);
            Assert.Equal((1, 2), (guestView.You.Rank, guestView.You.Of));
            Assert.Null(guestView.Stats);

            // court-clerk leads both the home order and the popular exams after these posts.
            Assert.Equal("court-clerk", (await api.HomeOrder())[0]);
            Assert.Equal("court-clerk", (await api.PopularExams())[0]);
            var ach = await api.Achievements();
            // The signed-in client's two stored results count as two tests; the two 400 posts do
            // not count.
            Assert.Equal(2, (int)ach["tests"]);
            Assert.Contains("net-40", ach["badges"].Select(b => (string)b));
        }

        [Fact]
        public async Task LiveResultsMakeTheLiveBoardOfTheirTrack()
        {
            var api = Api();
            // The live info lists the english track and then the hindi one; the hindi entry names
            // the exam, variant and passage to use.
            var info = await api.Live("l-1");
            Assert.Equal(new[] { "english", "hindi" }, info.Tests.Select(t => t.TrackId));
            var hi = info.Tests[1];
            // A live result on the live passage counts toward the live board.
            Assert.Equal(201, await api.PostResult(Result(hi.Exam, hi.Variant, hi.PassageId, 28, "l-1", live: true, lang: "hindi")));
            // Off today's live passage: refused, then kept as a plain result.
            string other = new[] { "hi-mela", "hi-paani", "hi-daftar" }.First(p => p != hi.PassageId);
            Assert.Equal(201, await api.PostResult(Result(hi.Exam, hi.Variant, other, 33, "l-1", live: true, lang: "hindi")));

            var board = await api.LiveBoardOf("hindi", null, "l-1");
            // The board holds only the 28, marked as this client's own; the 33 was stored as a
            // plain result.
            Assert.Equal(28, Assert.Single(board.Top).Net);
            Assert.True(board.Top[0].Me);
            // Yesterday's live board is empty.
            Assert.Empty((await api.LiveBoardOf("hindi", info.Yesterday, "l-1")).Top);
            // The hindi track now counts the one live result.
            Assert.Equal(1, (await api.Live("l-1")).Tests[1].People);
        }

        [Fact]
        public async Task GameBoardsAndGhostsComeFromStoredRunsAndCarsPlansAndAdsAreRead()
        {
            // Builds a stored run record in which Seconds equals the score; runs with a track get
            // a two-point trace.
            GameRunRec Run(string game, string client, double score, double wpm, string track = null) => new GameRunRec
            {
                Game = game, Mode = "english", Keyboard = "qwerty", ClientId = client, Score = score, Wpm = wpm, Accuracy = 97,
                Seconds = score, Track = track, Trace = track == null ? new List<double>() : new List<double> { 900, 1800 }, At = DateTime.UtcNow,
            };
            // Seeded straight into the Store under its lock, without going through the API.
            lock (_site.Store.Gate)
                _site.Store.Runs.AddRange(new[]
                {
                    Run("atoz", "k-1", 4.2, 0), Run("atoz", "k-1", 3.9, 0), Run("atoz", "k-2", 5.1, 0),
                    Run("race", "k-1", 40, 30, "en-101"), Run("race", "k-2", 38, 52, "en-101"), Run("race", "k-3", 36, 41, "en-101"),
                });
            var api = Api();
            // A to Z is lower-wins, and each client appears once with its best run: k-1's 3.9
            // ranks first and k-2's 5.1 second, out of 2.
            var board = await api.GameBoard("atoz", "english", "qwerty", "all", "k-2");
            Assert.True(board.LowerWins);
            Assert.Equal(new[] { 3.9, 5.1 }, board.Top.Select(e => e.Score));
            Assert.Equal((2, 2), (board.Mine.Rank, board.Mine.Of));

            // The ghosts for en-101 leave out the asking client k-2 (52 wpm), and with 35 passed
            // they come back as 30 then 41; for an unknown client with no number, all three come
            // back, fastest first.
            Assert.Equal(new[] { 30.0, 41 }, (await api.Ghosts("en-101", "k-2", 35)).Select(g => g.Wpm));
            Assert.Equal(new[] { 52.0, 41, 30 }, (await api.Ghosts("en-101", "k-9", null)).Select(g => g.Wpm));
            // A track with no runs gives no ghosts.
            Assert.Empty(await api.Ghosts("hi-101", "k-9", null));

            Assert.Equal(new[] { 1, 2, 3, 4 }, (await api.Cars()).Select(c => c.Order));
            var plans = await api.Plans();
            // The plans report Configured as false yet still list the 30-day and 365-day plans.
            Assert.False(plans.Configured);
            Assert.Equal(new[] { 30, 365 }, plans.Plans.Select(p => p.Days));
            Assert.True(await api.AdsOn());
        }

        // -------- support --------

        [Fact]
        public async Task SupportChatAnswersByItsRulesAndHandsOffTheRest()
        {
            var (api, _) = await SignedUp();
            // Rule-based answers: a forgotten-password question gets the Forgot password help with
            // no handoff, and a keyboard question asked in Hindi is answered in Hindi.
            var pw = await api.AskSupport(new[] { new ChatMsg("user", "I forgot my password") });
            Assert.Contains("Forgot password", pw.Reply.Reply);
            Assert.False(pw.Reply.Handoff);
            Assert.Contains("कीबोर्ड", (await api.AskSupport(new[] { new ChatMsg("user", "कृतिदेव कैसे चुनें?") })).Reply.Reply);
            // Text that no rule matches is handed off.
            var other = await api.AskSupport(new[] { new ChatMsg("user", "hello"), new ChatMsg("bot", "hi"), new ChatMsg("user", "my cat is sad") });
            Assert.True(other.Reply.Handoff);

            // The result is posted with localId local-7, which support questions can then refer
            // to.
            await api.PostResult(Result("ssc-chsl", "english", "en-office", 36.5, "s-1", localId: "local-7"));
            // Asked by a new client without a session, the reply does not quote the result; asked
            // by the poster, it starts with it.
            Assert.DoesNotContain("Your result", (await Api().AskSupport(new[] { new ChatMsg("user", "my net?") }, "local-7")).Reply.Reply);
            var res = await api.AskSupport(new[] { new ChatMsg("user", "why is my net low?") }, "local-7");
            Assert.StartsWith("Your result", res.Reply.Reply);

            // Problems come back as codes: blank text is empty, 2001 characters is too_long, and a
            // down site is network.
            Assert.Equal("empty", (await api.AskSupport(new[] { new ChatMsg("user", "  ") })).Problem);
            Assert.Equal("too_long", (await api.AskSupport(new[] { new ChatMsg("user", new string('a', 2001)) })).Problem);
            Assert.Equal("network", (await new GtApi(DownUrl(), _cache, null).AskSupport(new[] { new ChatMsg("user", "x") })).Problem);
        }

        [Fact]
        public async Task TicketsCarryTextChatAndImagesAndCloseForGood()
        {
            // Without a session the ticket list is null, and a new ticket gets signin.
            Assert.Null(await Api().MyTickets());
            Assert.Equal("signin", (await Api().NewTicket("help", null, "en", null, null)).Problem);

            var (api, _) = await SignedUp();
            var chat = new List<ChatMsg> { new ChatMsg("user", "refund please"), new ChatMsg("bot", "Send this as a ticket") };
            // The subject is the first line of the text; the chat, language, result id and both
            // images go with the first message.
            var made = await api.NewTicket("Refund for my payment\nPaid on 3 May.", chat, "hi", "local-7", new[] { Jpeg, Jpeg });
            Assert.Null(made.Problem);
            Assert.Equal(("Refund for my payment", "open", "local-7"), (made.Ticket.Subject, made.Ticket.Status, made.Ticket.ResultId));
            Assert.Equal(2, made.Ticket.Messages[0].Images.Count);

            string id = made.Ticket.Id;
            var reply = await api.ReplyTicket(id, "एक और स्क्रीनशॉट", new[] { Jpeg });
            // The reply becomes the second message, with its one image.
            Assert.Equal((2, "एक और स्क्रीनशॉट"), (reply.Ticket.Count, reply.Ticket.Messages[1].Text));
            // Bytes the site does not accept as an image give bad_image, four images give
            // too_many_images, and blank text gives empty.
            Assert.Equal("bad_image", (await api.ReplyTicket(id, "png", new[] { new byte[] { 0x89, 0x50, 0x4E, 0x47 } })).Problem);
            Assert.Equal("too_many_images", (await api.ReplyTicket(id, "four", new[] { Jpeg, Jpeg, Jpeg, Jpeg })).Problem);
            Assert.Equal("empty", (await api.ReplyTicket(id, " ", null)).Problem);

            var list = await api.MyTickets();
            Assert.Equal(id, Assert.Single(list.Tickets).Id);
            var thread = await api.GetTicket(id);
            Assert.Equal(new[] { 2, 1 }, thread.Messages.Select(m => m.Images.Count));
            // A client without a session cannot read the ticket.
            Assert.Null(await Api().GetTicket(id));

            // A closed ticket takes no more replies, and an unknown id gives not_found.
            Assert.Equal("closed", (await api.CloseTicket(id)).Ticket.Status);
            Assert.Equal("closed", (await api.ReplyTicket(id, "again", null)).Problem);
            Assert.Equal("not_found", (await api.CloseTicket("t-none")).Problem);
        }

        // -------- how failures reach the caller --------

        [Fact]
        public async Task AMissingRouteIsUnavailableAndADownSiteIsOffline()
        {
            // The site has no route for the Google code exchange, which the client reports as
            // unavailable.
            Assert.Equal("unavailable", (await Api().GoogleAppExchange("code", GtApi.NewPkce().Verifier)).Error);

            var down = new GtApi(DownUrl(), _cache, null);
            // Against a dead port, these calls return offline, status 0, false, empty or null
            // instead of throwing.
            Assert.Equal("offline", (await down.PasswordLogin("a@b.in", Pw)).Error);
            var (none, status) = await down.GetMe();
            Assert.Equal((null, 0), (none, status));
            Assert.False(down.Online);
            Assert.False(await down.Logout());
            Assert.Empty(await down.Sessions());
            Assert.Equal(0, await down.PostResult(Result("ssc-chsl", "english", "en-office", 30, "d-1")));
            Assert.Null(await down.StartAttempt("ssc-chsl", "english", "en-office"));
            Assert.Null(await down.ExamBoard("ssc-chsl", "english", "all", "d-1"));
            Assert.Null(await down.Plans());
            // Ads count as on when the setting cannot be read.
            Assert.True(await down.AdsOn());
            // Ticket calls report network when the site is down.
            Assert.Equal("network", (await down.CloseTicket("t1")).Problem);
        }
    }
}
