/*
 * Holds a learner's saved progress as JSON-mapped classes and updates it without changing the
 * object passed in. AddLesson, SetCertificate and AddPlacement copy the progress and the course
 * they change, write the change into the copies and stamp UpdatedAt; SetCertificate and
 * AddPlacement return the input unchanged when they have nothing to change. Daily XP is keyed by
 * calendar day in India time (UTC+5:30): AddLesson adds to it and trims it, and Streak and TotalXp
 * read it.
 */
using System; using System.Collections.Generic; using System.Globalization; using System.Linq;
using Newtonsoft.Json; using GALBERIX.Core.Text;
namespace GALBERIX.Core.Learn {
  public class Certificate { [JsonProperty("id")] public string Id; [JsonProperty("date")] public string Date; [JsonProperty("wpm")] public double Wpm; [JsonProperty("acc")] public double Acc; [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)] public string Name; }
  public class CourseState {
    [JsonProperty("stars")] public Dictionary<string, int> Stars = new Dictionary<string, int>();
    [JsonProperty("best")] public Dictionary<string, double[]> Best = new Dictionary<string, double[]>();
    [JsonProperty("keys")] public Dictionary<string, double[]> Keys = new Dictionary<string, double[]>();
    [JsonProperty("cert", NullValueHandling = NullValueHandling.Ignore)] public Certificate Cert;
    [JsonProperty("pro", NullValueHandling = NullValueHandling.Ignore)] public Certificate Pro;
    /// <summary>
    /// Copies the three dictionaries but not their arrays or the certificates, so callers must
    /// replace Best and Keys entries rather than edit their arrays.
    /// </summary>
    public CourseState Copy() => new CourseState { Stars = new Dictionary<string, int>(Stars), Best = new Dictionary<string, double[]>(Best), Keys = new Dictionary<string, double[]>(Keys), Cert = Cert, Pro = Pro };
  }
  public class LearnProgress {
    [JsonProperty("v")] public int V = 1;
    [JsonProperty("courses")] public Dictionary<string, CourseState> Courses = new Dictionary<string, CourseState>();
    [JsonProperty("days")] public Dictionary<string, double> Days = new Dictionary<string, double>();
    [JsonProperty("updatedAt")] public string UpdatedAt = "1970-01-01T00:00:00.000Z";
    /// <summary>
    /// Shallow: the course objects are shared, so changing a course means copying it and storing
    /// the copy back, as the update methods do.
    /// </summary>
    public LearnProgress Copy() => new LearnProgress { V = V, Courses = new Dictionary<string, CourseState>(Courses), Days = new Dictionary<string, double>(Days), UpdatedAt = UpdatedAt };
  }
  public class LessonRecord { public string Course, Lesson; public int Stars; public double Wpm, Accuracy, Xp; public Dictionary<string, KeyStat> Keys = new Dictionary<string, KeyStat>(); public DateTimeOffset? Now; }
  public static class Progress {
    public const double DailyGoal = 30; private const int DaysKept = 120;
    /// <summary>
    /// Fixed UTC format with milliseconds that does not depend on the current culture.
    /// </summary>
    public static string Iso(DateTimeOffset d) => d.UtcDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
    /// <summary>
    /// Adds five and a half hours and keeps the yyyy-MM-dd part, so 20:00 UTC already counts as the
    /// next day.
    /// </summary>
    public static string IndiaDay(DateTimeOffset? d = null) => Iso((d ?? DateTimeOffset.UtcNow).AddHours(5.5)).Substring(0, 10);
    private static Dictionary<string, double> TrimDays(Dictionary<string, double> days) {
      // Ordinal order of yyyy-MM-dd keys is date order, so the last DaysKept keys are the most
      // recent days.
      var keys = days.Keys.OrderBy(k => k, StringComparer.Ordinal).ToList();
      return keys.Skip(Math.Max(0, keys.Count - DaysKept)).ToDictionary(k => k, k => days[k]);
    }
    public static LearnProgress AddLesson(LearnProgress p, LessonRecord r) {
      var now = r.Now ?? DateTimeOffset.UtcNow;
      var c = (p.Courses.TryGetValue(r.Course, out var x) ? x : new CourseState()).Copy();
      // prev stays null on a first attempt, and the ?? 0 defaults below cover that case.
      c.Best.TryGetValue(r.Lesson, out var prev);
      c.Stars[r.Lesson] = Math.Max(c.Stars.TryGetValue(r.Lesson, out var s) ? s : 0, r.Stars);
      // Best speed and best accuracy are kept separately, so the pair can come from different
      // attempts.
      c.Best[r.Lesson] = new[] { Math.Max(prev?[0] ?? 0, r.Wpm), Math.Max(prev?[1] ?? 0, r.Accuracy) };
      c.Keys = Metrics.AddKeyTotals(c.Keys, r.Keys);
      var day = IndiaDay(now); var days = new Dictionary<string, double>(p.Days);
      // XP accumulates per India day, and trimming happens after adding, so today's entry
      // survives.
      days[day] = (days.TryGetValue(day, out var x2) ? x2 : 0) + r.Xp;
      var o = p.Copy(); o.Courses[r.Course] = c; o.Days = TrimDays(days); o.UpdatedAt = Iso(now);
      return o;
    }
    public static LearnProgress SetCertificate(LearnProgress p, string course, Certificate cert, string kind = "cert", DateTimeOffset? now = null) {
      var cur = p.Courses.TryGetValue(course, out var x) ? x : new CourseState();
      // The first certificate of each kind is kept, and a later one returns the same instance
      // unchanged. Any kind other than pro means the standard certificate.
      var existing = kind == "pro" ? cur.Pro : cur.Cert; if (existing != null) return p;
      cur = cur.Copy(); if (kind == "pro") cur.Pro = cert; else cur.Cert = cert;
      var o = p.Copy(); o.Courses[course] = cur; o.UpdatedAt = Iso(now ?? DateTimeOffset.UtcNow); return o;
    }
    public static LearnProgress AddPlacement(LearnProgress p, string course, string checkpoint, DateTimeOffset? now = null) {
      var cur = p.Courses.TryGetValue(course, out var x) ? x : new CourseState();
      // Placement gives one star to a checkpoint that has none and never lowers existing stars.
      if ((cur.Stars.TryGetValue(checkpoint, out var s) ? s : 0) >= 1) return p;
      cur = cur.Copy(); cur.Stars[checkpoint] = 1;
      var o = p.Copy(); o.Courses[course] = cur; o.UpdatedAt = Iso(now ?? DateTimeOffset.UtcNow); return o;
    }
    public static int Streak(Dictionary<string, double> days, string today = null) {
      string Key(DateTime x) => x.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
      today = today ?? IndiaDay();
      int n = 0; var d = DateTime.ParseExact(today, "yyyy-MM-dd", CultureInfo.InvariantCulture);
      // A day with no XP yet does not break the streak, because counting then starts from
      // yesterday: XP on the two days before an empty today gives 2.
      if (!days.TryGetValue(today, out var v) || v == 0) d = d.AddDays(-1);
      while (days.TryGetValue(Key(d), out var u) && u > 0) { n++; d = d.AddDays(-1); }
      return n;
    }
    /// <summary>
    /// Sums only the stored days, so days trimmed by AddLesson no longer count.
    /// </summary>
    public static double TotalXp(Dictionary<string, double> days) => days.Values.Sum();
  }
}
