// Stand-in for the typing website: attempt tokens, posted results and the
// boards computed from them (exam, passage, live), the live desk, and the
// game board and race ghosts computed from stored game runs.
using GALBERIX.Core.Api;
using GALBERIX.Core.Games;
using GALBERIX.Core.Models;
using Newtonsoft.Json.Linq;

namespace TypingSite;

public static partial class Site
{
    public const int MinStats = 3, TopRows = 20;
    /// <summary>Results above this net speed are held for review, off the boards.</summary>
    public const double HeldAbove = 150;
    static readonly string[] Tracks = { "english", "hindi" };

    static readonly HashSet<string> TopKeys = new()
    {
        "clientId", "localId", "examSlug", "examName", "variantId", "keyboard", "passageId", "passageTitle", "language",
        "durationSec", "grossWpm", "netWpm", "accuracy", "fullMistakes", "halfMistakes", "backspaces", "keystrokes",
        "qualified", "pauses", "pausedSec", "customRules", "customSetup", "startToken", "live", "detail",
    };
    static readonly HashSet<string> DetailKeys = new() { "original", "typed", "elapsedSec", "backspaces", "keyPresses", "rawKeys", "typedRaw", "originalRaw", "timeline" };

    static string Day(DateTime t) => t.ToString("yyyy-MM-dd");

    /// <summary>A track's live test of a day: the first variant in its language and a passage that turns daily.</summary>
    static (Exam E, ExamVariant V, Passage P) LiveTestOf(Store s, string track, DateTime day)
    {
        var (e, v) = Published(s).SelectMany(x => x.Variants.Where(y => y.Language == track).Select(y => (x, y))).First();
        var ps = s.Passages.Where(p => p.Language == track).ToList();
        return (e, v, ps[(int)((day.Date - DateTime.UnixEpoch).TotalDays % ps.Count)]);
    }

    static double? Num(JObject o, string k, bool need = false)
    {
        var t = o[k];
        if (t == null) return need ? null : 0;
        return (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) && double.IsFinite((double)t) && (double)t >= 0 ? (double)t : null;
    }

    /// <summary>The result in a body, or the error code that refuses it.</summary>
    static (Result R, string Token, string Error) ReadResult(Store s, JObject b)
    {
        if (b == null || b.Properties().Any(p => !TopKeys.Contains(p.Name))) return (null, null, "bad_body");
        if (b["detail"] is JToken d && (d is not JObject dj || dj.Properties().Any(p => !DetailKeys.Contains(p.Name)))) return (null, null, "bad_body");
        string client = Str(b, "clientId"), exam = Str(b, "examSlug"), variant = Str(b, "variantId"), lang = Str(b, "language");
        double?[] n = { Num(b, "netWpm", true), Num(b, "grossWpm", true), Num(b, "accuracy", true), Num(b, "durationSec", true),
            Num(b, "fullMistakes"), Num(b, "halfMistakes"), Num(b, "backspaces") };
        if (string.IsNullOrEmpty(client) || string.IsNullOrEmpty(exam) || string.IsNullOrEmpty(variant) || string.IsNullOrEmpty(lang)
            || n.Any(x => x == null) || n[2] > 100 || b["qualified"]?.Type != JTokenType.Boolean)
            return (null, null, "bad_body");
        var known = s.Exams.FirstOrDefault(e => e.Slug == exam);
        if (known != null && !known.Variants.Any(v => v.Id == variant)) return (null, null, "bad_variant");
        var r = new Result
        {
            Id = "r" + Store.NewId(8), ClientId = client, LocalId = Str(b, "localId"), Exam = exam, Variant = variant,
            Passage = Str(b, "passageId") ?? "", Language = lang, Keyboard = Str(b, "keyboard") ?? "",
            Net = n[0].Value, Gross = n[1].Value, Accuracy = n[2].Value, DurationSec = n[3].Value, Full = n[4].Value, Half = n[5].Value,
            Backspaces = n[6].Value, Qualified = (bool)b["qualified"], Live = b["live"]?.Type == JTokenType.Boolean && (bool)b["live"],
            Custom = b["customRules"] != null || b["customSetup"] != null, At = DateTime.UtcNow,
        };
        if (r.Live && (!Tracks.Contains(lang) || LiveTestOf(s, lang, r.At).P.Id != r.Passage)) return (null, null, "not_live");
        return (r, Str(b, "startToken"), null);
    }

    /// <summary>Each person's best (custom-rule and held results left out), best first.</summary>
    static List<Result> Bests(IEnumerable<Result> rs) => rs.Where(r => !r.Custom && r.Net <= HeldAbove)
        .GroupBy(r => r.Person).Select(g => g.OrderByDescending(r => r.Net).ThenByDescending(r => r.Accuracy).ThenBy(r => r.At).First())
        .OrderByDescending(r => r.Net).ThenByDescending(r => r.Accuracy).ThenBy(r => r.At).ToList();

    /// <summary>The viewer: the signed-in account, else the guest's client id.</summary>
    static string Viewer(HttpContext c, Store s) => Sess(c, s)?.UserId ?? "c:" + c.Request.Query["client"];

    static BoardMetrics Metrics(IEnumerable<Result> rs) => new()
    {
        Net = Math.Round(rs.Average(r => r.Net), 1), Gross = Math.Round(rs.Average(r => r.Gross), 1), Accuracy = Math.Round(rs.Average(r => r.Accuracy), 1),
        Full = Math.Round(rs.Average(r => r.Full), 1), Half = Math.Round(rs.Average(r => r.Half), 1), Backspaces = Math.Round(rs.Average(r => r.Backspaces), 1),
    };

    static Board BoardOf(Store s, List<Result> best, string viewer)
    {
        var b = new Board { People = best.Count, MinStats = MinStats, HeldAbove = HeldAbove };
        for (int i = 0; i < best.Count; i++)
        {
            var r = best[i];
            if (i < TopRows)
                b.Top.Add(new BoardEntry { Rank = i + 1, Name = s.NameOf(r.UserId), User = r.UserId, Net = r.Net, Accuracy = r.Accuracy, Qualified = r.Qualified, Me = r.Person == viewer });
            if (r.Person == viewer) b.Mine = new BoardRank { Rank = i + 1, Of = best.Count, Net = r.Net, Accuracy = r.Accuracy, Qualified = r.Qualified };
        }
        if (best.Count >= MinStats)
        {
            var nets = best.Select(r => r.Net).OrderBy(x => x).ToList();
            int bars = Math.Max(1, (int)Math.Ceiling(nets[^1] / 10));
            b.Stats = new BoardStats
            {
                AvgNet = Math.Round(nets.Average(), 1),
                MedianNet = nets.Count % 2 == 1 ? nets[nets.Count / 2] : (nets[nets.Count / 2 - 1] + nets[nets.Count / 2]) / 2,
                QualifiedPct = Math.Round(100.0 * best.Count(r => r.Qualified) / best.Count, 1),
                Topper = Metrics(best.Take(1)), Average = Metrics(best),
                Hist = Enumerable.Range(0, bars).Select(i => new HistBar { From = i * 10, To = i * 10 + 10, Count = nets.Count(x => Math.Min((int)(x / 10), bars - 1) == i) }).ToList(),
            };
        }
        return b;
    }

    static DateTime? Since(string period) => period switch
    {
        "day" or "today" => DateTime.UtcNow.Date,
        "week" => DateTime.UtcNow.AddDays(-7),
        "month" => DateTime.UtcNow.AddDays(-30),
        "all" or "" or null => DateTime.MinValue,
        _ => null,
    };

    static void Scores(RouteGroupBuilder api, Store s)
    {
        api.MapPost("/attempts/start", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            string exam = Str(b, "examSlug"), variant = Str(b, "variantId"), passage = Str(b, "passageId");
            lock (s.Gate)
            {
                var v = Published(s).FirstOrDefault(e => e.Slug == exam)?.Variants.FirstOrDefault(x => x.Id == variant);
                if (v == null) return Err(400, "bad_exam");
                if (!s.Passages.Any(p => p.Id == passage) && !ResultBody.OwnTextId(passage)) return Err(400, "bad_passage");
                string token = Store.NewId(16);
                s.Starts[token] = new AttemptStart { Exam = exam, Variant = variant, Passage = passage, Expires = DateTime.UtcNow.AddSeconds(v.DurationSec + 1800) };
                return J(new JObject { ["token"] = token });
            }
        });

        // A body the site can't read (unknown keys, missing or bad fields, a token
        // it did not give for this test, a live result off today's live test) is a 400.
        api.MapPost("/results", async (HttpContext c) =>
        {
            var b = await Body(c.Request);
            lock (s.Gate)
            {
                var (r, token, error) = ReadResult(s, b);
                if (error != null) return Err(400, error);
                r.UserId = Sess(c, s)?.UserId;
                if (token != null)
                {
                    if (!s.Starts.TryGetValue(token, out var st) || st.Expires < r.At || st.Exam != r.Exam || st.Variant != r.Variant || st.Passage != r.Passage)
                        return Err(400, "bad_token");
                    s.Starts.Remove(token);
                }
                var again = r.LocalId == null ? null : s.Results.FirstOrDefault(x => x.Person == r.Person && x.LocalId == r.LocalId);
                if (again != null) return J(new JObject { ["id"] = again.Id });
                s.Results.Add(r);
                return J(new JObject { ["id"] = r.Id }, 201);
            }
        });

        api.MapGet("/boards/exam", (HttpContext c, string exam, string variant, string period) =>
        {
            if (Since(period) is not DateTime since) return Err(400, "bad_period");
            lock (s.Gate)
                return J(BoardOf(s, Bests(s.Results.Where(r => r.Exam == exam && r.Variant == variant && r.At >= since)), Viewer(c, s)));
        });

        // With net and acc, "you" is where that score would stand among the others.
        api.MapGet("/boards/passage", (HttpContext c, string passage, string exam, string variant, double? net, double? acc, int? q) =>
        {
            lock (s.Gate)
            {
                string viewer = Viewer(c, s);
                var best = Bests(s.Results.Where(r => r.Passage == passage && r.Exam == exam && r.Variant == variant));
                var board = BoardOf(s, best, viewer);
                if (net is double n && acc is double a)
                {
                    var others = best.Where(r => r.Person != viewer).ToList();
                    board.You = new BoardRank { Rank = 1 + others.Count(r => r.Net > n || (r.Net == n && r.Accuracy > a)), Of = others.Count + 1, Net = n, Accuracy = a, Qualified = q == 1 };
                }
                return J(board);
            }
        });

        api.MapGet("/live", () =>
        {
            lock (s.Gate)
            {
                var now = DateTime.UtcNow;
                var info = new GtApi.LiveInfo
                {
                    Day = Day(now), Open = true, Closed = false, Now = now, OpensAt = now.Date, ClosesAt = now.Date.AddDays(1), From = 0, To = 24,
                    Attempts = s.Results.Count(r => r.Live && Day(r.At) == Day(now)), Yesterday = Day(now.AddDays(-1)),
                };
                foreach (var t in Tracks)
                {
                    var (e, v, p) = LiveTestOf(s, t, now);
                    int People(DateTime d) => s.Results.Where(r => r.Live && r.Language == t && Day(r.At) == Day(d)).Select(r => r.Person).Distinct().Count();
                    info.Tests.Add(new GtApi.LiveTest
                    {
                        Track = t, Language = t, Keyboards = v.Keyboards, Exam = e.Slug, ExamName = e.Name, Variant = v.Id, VariantLabel = v.Label,
                        DurationSec = v.DurationSec, People = People(now), Tries = s.Results.Count(r => r.Live && r.Language == t && Day(r.At) == Day(now)),
                        PassageId = p.Id, PassageTitle = p.Title, NewsDay = Day(now), Topic = p.Category,
                    });
                    info.YesterdayPeople.Add(new GtApi.LivePeople { Track = t, Language = t, People = People(now.AddDays(-1)) });
                    info.BoardLimit[t] = HeldAbove;
                }
                return J(info);
            }
        });

        api.MapGet("/live/board", (HttpContext c, string track, string day) =>
        {
            day ??= Day(DateTime.UtcNow);
            if (!Tracks.Contains(track)) return Err(404, "not_found");
            if (!DateTime.TryParseExact(day, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out _)) return Err(400, "bad_day");
            lock (s.Gate)
                return J(BoardOf(s, Bests(s.Results.Where(r => r.Live && r.Language == track && Day(r.At) == day)), Viewer(c, s)));
        });

        // Lower wins for the timed games (A to Z); higher for the rest.
        api.MapGet("/games/board", (HttpContext c, string game, string mode, string keyboard, string period) =>
        {
            if (Since(period) is not DateTime since) return Err(400, "bad_period");
            bool low = GameScores.LowerWins(game);
            lock (s.Gate)
            {
                string viewer = Viewer(c, s);
                var best = s.Runs.Where(r => r.Game == game && r.Mode == mode && r.Keyboard == keyboard && r.At >= since)
                    .GroupBy(r => r.Person).Select(g => low ? g.MinBy(r => r.Score) : g.MaxBy(r => r.Score))
                    .OrderBy(r => low ? r.Score : -r.Score).ThenBy(r => r.At).ToList();
                var board = new GameBoard { People = best.Count, LowerWins = low };
                for (int i = 0; i < best.Count; i++)
                {
                    var r = best[i];
                    if (i < TopRows)
                        board.Top.Add(new GameBoardEntry { Rank = i + 1, Name = s.NameOf(r.UserId), User = r.UserId, Score = r.Score, Wpm = r.Wpm, Accuracy = r.Accuracy, Me = r.Person == viewer });
                    if (r.Person == viewer) board.Mine = new GameBoardMine { Rank = i + 1, Of = best.Count, Score = r.Score, Accuracy = r.Accuracy };
                }
                return J(board);
            }
        });

        // Others' fastest races on the track, closest to `near` wpm first when given.
        api.MapGet("/games/ghosts", (HttpContext c, string track, double? near) =>
        {
            lock (s.Gate)
            {
                string viewer = Viewer(c, s);
                var ghosts = s.Runs.Where(r => r.Game == "race" && r.Track == track && r.Trace.Count > 0 && r.Person != viewer)
                    .GroupBy(r => r.Person).Select(g => g.MinBy(r => r.Seconds))
                    .OrderBy(r => near is double n ? Math.Abs(r.Wpm - n) : -r.Wpm).Take(Race.RaceCars - 1)
                    .Select(r => new Ghost { Name = s.NameOf(r.UserId), User = r.UserId, Keyboard = r.Keyboard, Wpm = r.Wpm, Accuracy = r.Accuracy, Seconds = r.Seconds, Skin = r.Skin, Trace = r.Trace });
                return J(new JObject { ["ghosts"] = JArray.FromObject(ghosts) });
            }
        });
    }
}
