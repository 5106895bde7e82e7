/*
 * Scores a typing lesson from its ordered key presses and keeps long-running per-key totals used
 * to rank weak keys. Analyze makes one pass over the presses, building per-key and per-finger
 * counts, confusion pairs and timing gaps between correct presses, then derives speed, accuracy,
 * rhythm and hesitations from them. AddKeyTotals folds a lesson's key stats into four-number
 * totals per key. WeakKeys ranks those totals by a score that mixes error rate with slowness
 * relative to the median.
 */
using System; using System.Collections.Generic; using System.Linq; using GALBERIX.Core.Text;
namespace GALBERIX.Core.Learn {
  public static class Metrics {
    /// <summary>
    /// Gaps longer than this many milliseconds are treated as pauses and left out of all timing.
    /// </summary>
    public const double GapMax = 3000;
    public const double ThirdStarUnaided = 90;
    /// <summary>
    /// ThirdStarUnaided also serves as the one-star accuracy floor: accuracy 98 with 85 unaided
    /// gives 2 stars, 93 gives 1, and 89 gives 0.
    /// </summary>
    public static int Stars(double accuracy, double unaided = 100) {
      if (accuracy >= 98) return unaided >= ThirdStarUnaided ? 3 : 2;
      if (accuracy >= 94) return 2;
      return accuracy >= ThirdStarUnaided ? 1 : 0;
    }
    /// <summary>
    /// Returns 0 for an empty list; an even count averages the middle pair, so [4,1,3,2] gives 2.5.
    /// </summary>
    private static double Median(IList<double> xs) {
      if (xs.Count == 0) return 0;
      var s = xs.OrderBy(x => x).ToList(); int h = s.Count >> 1;
      return s.Count % 2 != 0 ? s[h] : (s[h - 1] + s[h]) / 2.0;
    }
    public static LessonResult Analyze(IList<Press> presses) {
      var keys = new Dictionary<string, KeyStat>();
      var fingers = LearnKeys.Fingers.ToDictionary(f => f, f => new FingerStat());
      var conf = new List<(string Pair, int N)>(); var gaps = new List<double>(); var hes = new List<(string Key, double Gap)>();
      // prevT moves only on correct presses, so a gap spans any wrong presses in between; clean
      // records whether the previous press was correct.
      int ok = 0, bad = 0; double? prevT = null; bool clean = true;
      foreach (var p in presses) {
        if (!keys.TryGetValue(p.Want, out var k)) keys[p.Want] = k = new KeyStat();
        var f = fingers[LearnKeys.FingerOf(p.Want)];
        if (p.Got == p.Want) {
          ok++; k.N++; f.N++;
          // A gap within GapMax always counts toward the key's average time, but enters the rhythm
          // and hesitation lists only when no error came right before it. The first correct press
          // has no gap.
          if (prevT != null) { var gap = p.T - prevT.Value; if (gap <= GapMax) { k.Ms += gap; k.Timed++; if (clean) { gaps.Add(gap); hes.Add((p.Want, gap)); } } }
          prevT = p.T; clean = true;
        } else {
          bad++; k.Miss++; f.Miss++; clean = false;
          // The NUL separator lets the pair be split back into wanted and typed keys for the
          // result.
          var pair = p.Want + "\0" + p.Got;
          int ix = conf.FindIndex(x => x.Pair == pair);
          if (ix >= 0) conf[ix] = (pair, conf[ix].N + 1); else conf.Add((pair, 1));
        }
      }
      double t0 = presses.Count > 0 ? presses[0].T : 0;
      // Duration spans the first to the last press timestamp in milliseconds, floored at one
      // second so the rate never divides by zero.
      double seconds = Math.Max(((presses.Count > 0 ? presses[presses.Count - 1].T : 0) - t0) / 1000.0, 1);
      // Five correct characters count as one word, kept to one decimal: 100 correct presses in 60
      // seconds give 20.
      double wpm = Js.Round(ok / 5.0 / (seconds / 60.0) * 10) / 10.0;
      double acc = ok + bad > 0 ? Js.Round((double)ok / (ok + bad) * 1000) / 10.0 : 0;
      // Percentage of presses whose Help is not true, as a whole number; an empty lesson counts as
      // fully unaided.
      double unaided = presses.Count > 0 ? Js.Round((double)presses.Count(p => p.Help != true) / presses.Count * 100) : 100;
      double rhythm = 0;
      // Needs at least five clean gaps. The score is 100 minus the coefficient of variation in
      // percent, floored at 0, so a mean of 200 ms with a deviation of 50 ms gives 75.
      if (gaps.Count >= 5) {
        double mean = gaps.Sum() / gaps.Count; double sd = Math.Sqrt(gaps.Sum(g => (g - mean) * (g - mean)) / gaps.Count);
        rhythm = Math.Max(0, Js.Round(100 - (sd / mean) * 100));
      }
      double med = Median(gaps); var hes2 = new List<(string, int)>();
      // A hesitation is a clean gap over 2.5 times the median, counted per key; with no gaps the
      // median is 0 and nothing counts.
      foreach (var (k, g) in hes) if (med != 0 && g > med * 2.5) { int ix = hes2.FindIndex(x => x.Item1 == k); if (ix >= 0) hes2[ix] = (k, hes2[ix].Item2 + 1); else hes2.Add((k, 1)); }
      // Confusions and hesitations keep the top five by count, with ties left in first-seen order
      // because LINQ ordering is stable; gaps are capped at the first 400.
      return new LessonResult {
        Wpm = wpm, Accuracy = acc, Correct = ok, Wrong = bad, Seconds = Js.Round(seconds), Keys = keys, Fingers = fingers,
        Confusions = conf.OrderByDescending(x => x.N).Take(5).Select(x => { var s = x.Pair.Split('\0'); return (s[0], s[1], x.N); }).ToList(),
        Rhythm = rhythm, Gaps = gaps.Take(400).ToList(), Hesitations = hes2.OrderByDescending(x => x.Item2).Take(5).ToList(), Unaided = unaided,
      };
    }
    /// <summary>
    /// Totals per key are [correct, misses, summed ms, timed presses]. The inputs are left
    /// unmodified because the dictionary and each touched array are copied.
    /// </summary>
    public static Dictionary<string, double[]> AddKeyTotals(Dictionary<string, double[]> totals, Dictionary<string, KeyStat> keys) {
      var o = new Dictionary<string, double[]>(totals);
      foreach (var kv in keys) {
        double[] c = o.TryGetValue(kv.Key, out var d) ? (double[])d.Clone() : new double[4];
        double N = c[0] + kv.Value.N, M = c[1] + kv.Value.Miss, ms = c[2] + kv.Value.Ms, tm = c[3] + kv.Value.Timed;
        // Once the correct count passes 400, all four values are halved and rounded so older
        // history fades: 402 correct becomes 201, while the average time per timed press stays
        // about the same.
        if (N > 400) { const double f = 2; N = Js.Round(N / f); M = Js.Round(M / f); ms = Js.Round(ms / f); tm = Js.Round(tm / f); }
        o[kv.Key] = new[] { N, M, ms, tm };
      }
      return o;
    }
    public static List<KeyScore> WeakKeys(Dictionary<string, double[]> totals, int minSamples = 8) {
      // Space is excluded, and a key needs at least minSamples presses. Ms is the average gap per
      // timed press, or 0 when there is none.
      var rows = totals.Where(kv => kv.Key != "Space" && kv.Value[0] + kv.Value[1] >= minSamples).Select(kv => new KeyScore {
        Id = kv.Key, Accuracy = kv.Value[0] / (kv.Value[0] + kv.Value[1]) * 100, Ms = kv.Value[3] != 0 ? kv.Value[2] / kv.Value[3] : 0, Samples = (int)(kv.Value[0] + kv.Value[1]),
      }).ToList();
      // The median uses only keys that have timing; a zero median becomes 1 so the division stays
      // finite.
      double med = Median(rows.Where(s => s.Ms != 0).Select(s => s.Ms).ToList()); if (med == 0) med = 1;
      // Each accuracy point lost weighs 3, and each tenth above the median time weighs 2: 90% at
      // 300 ms against a 200 ms median scores 30 + 10 = 40.
      foreach (var s in rows) s.Weakness = (100 - s.Accuracy) * 3 + (s.Ms != 0 ? Math.Max(0, s.Ms / med - 1) * 20 : 0);
      return rows.OrderByDescending(s => s.Weakness).ToList();
    }
  }
}
