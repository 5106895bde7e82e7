// Stand-in for the typing website: content routes — exams, their home order
// and popularity, the showcase, passages (filters, by id, random), race cars,
// supporter plans and the site flags.
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;
using Newtonsoft.Json.Linq;

namespace TypingSite;

public static partial class Site
{
    public const int MaxPassages = 200;

    static List<Exam> Published(Store s) => s.Exams.Where(e => e.Status == "published").ToList();

    /// <summary>Query int (absent → 0), or null when it is not a number ≥ 0.</summary>
    static int? Int(HttpRequest r, string k) =>
        !r.Query.ContainsKey(k) ? 0 : int.TryParse(r.Query[k], out int n) && n >= 0 ? n : null;

    /// <summary>The passages matching the query's exam, language, category and minimum size.</summary>
    static IEnumerable<Passage> Matching(Store s, HttpRequest r, int minChars, int minWords)
    {
        string exam = r.Query["exam"], lang = r.Query["language"], cat = r.Query["category"];
        return s.Passages.Where(p => (string.IsNullOrEmpty(exam) || p.ExamSlugs.Contains(exam))
            && (string.IsNullOrEmpty(lang) || p.Language == lang)
            && (string.IsNullOrEmpty(cat) || p.Category == cat)
            && Js.CodePointCount(p.Text) >= minChars && Js.SplitWords(p.Text).Count >= minWords);
    }

    static void Content(RouteGroupBuilder api, Store s)
    {
        api.MapGet("/exams", () => { lock (s.Gate) return J(Published(s)); });

        // Home order: most tested first; exams without results keep their place.
        api.MapGet("/exams/home-order", () =>
        {
            lock (s.Gate)
                return J(new JObject { ["slugs"] = new JArray(Published(s).OrderByDescending(e => s.Results.Count(r => r.Exam == e.Slug)).Select(e => e.Slug)) });
        });

        // Popular: exams tested in the last 7 days, by the number of people.
        api.MapGet("/exams/popular", () =>
        {
            lock (s.Gate)
            {
                var since = DateTime.UtcNow.AddDays(-7);
                var people = Published(s).Select(e => (e, n: s.Results.Where(r => r.Exam == e.Slug && r.At >= since).Select(r => r.Person).Distinct().Count()))
                    .Where(x => x.n > 0).OrderByDescending(x => x.n).Take(6).Select(x => x.e).ToList();
                return J(new JObject { ["exams"] = JArray.FromObject(people) });
            }
        });

        api.MapGet("/showcase", () =>
        {
            lock (s.Gate)
            {
                ShowcaseItem Stat(string id, int n, string label) => new() { Id = id, Kind = "stat", Value = n.ToString(), Label = label };
                return J(new Showcase
                {
                    Stats = new()
                    {
                        Stat("tests", s.Results.Count, "Tests taken"), Stat("people", s.Users.Count, "Accounts"),
                        Stat("exams", Published(s).Count, "Exams"), Stat("passages", s.Passages.Count, "Passages"),
                    },
                });
            }
        });

        // The list carries no text; /passages/{id} gives the full passage.
        api.MapGet("/passages", (HttpRequest r) =>
        {
            int? minChars = Int(r, "minChars"), minWords = Int(r, "minWords"), limit = Int(r, "limit");
            if (minChars == null || minWords == null || limit == null) return Err(400, "bad_query");
            int take = limit == 0 ? 50 : Math.Min(limit.Value, MaxPassages);
            lock (s.Gate)
                return J(Matching(s, r, minChars.Value, minWords.Value).Take(take).Select(p => new Passage
                {
                    Id = p.Id, Slug = p.Slug, Title = p.Title, Language = p.Language, Category = p.Category, Topics = p.Topics,
                    Difficulty = p.Difficulty, WordCount = p.WordCount, CharCount = p.CharCount, ExamSlugs = p.ExamSlugs,
                }).ToList());
        });

        api.MapGet("/passages/random", (HttpRequest r) =>
        {
            int? minChars = Int(r, "minChars"), minWords = Int(r, "minWords");
            if (minChars == null || minWords == null) return Err(400, "bad_query");
            lock (s.Gate)
            {
                var all = Matching(s, r, minChars.Value, minWords.Value).ToList();
                return all.Count == 0 ? Err(404, "not_found") : J(all[Random.Shared.Next(all.Count)]);
            }
        });

        api.MapGet("/passages/{id}", (string id) =>
        {
            lock (s.Gate)
                return s.Passages.FirstOrDefault(p => p.Id == id || p.Slug == id) is Passage p ? J(p) : Err(404, "not_found");
        });

        api.MapGet("/games/cars", () => { lock (s.Gate) return J(new JObject { ["cars"] = JArray.FromObject(s.Cars.OrderBy(c => c.Order)) }); });

        // No payment provider is set up here, so the plans are listed as not configured.
        api.MapGet("/pay/plans", () => J(new JObject
        {
            ["plans"] = new JArray(
                new JObject { ["id"] = "month", ["name"] = "Supporter · 1 month", ["amount"] = 49, ["days"] = 30 },
                new JObject { ["id"] = "year", ["name"] = "Supporter · 1 year", ["amount"] = 399, ["days"] = 365 }),
            ["configured"] = false,
        }));

        api.MapGet("/site", () => J(new JObject { ["ads"] = true }));
    }
}
