/*
 * Reads a finished typed-word game back from its rows, the cursor where typing stopped and the
 * recorded key presses. TypedWords splits each row into words and marks which were missed, left,
 * cut or paused before, and WordSummary counts those marks. SpeedThirds gives words per minute for
 * each third of the run. KeyPresses filters the press list for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Games;

// Why a word stopped, read off a finished typed-word game.
public static class GameAnalysis
{
    private const double SlowMin = 1200; // ms — below this is just typing speed

    /// <summary>
    /// Returns the upper middle for an even count: [10, 20, 30, 40] gives 30; an empty list gives
    /// 0.
    /// </summary>
    private static double Median(List<double> xs)
    {
        if (xs.Count == 0) return 0;
        var sorted = xs.OrderBy(x => x).ToList();
        return sorted[sorted.Count >> 1];
    }

    /// <summary>
    /// Every per-unit table is keyed "row:unit", so a press and a row unit meet only when both
    /// numbers match.
    /// </summary>
    public static List<List<WordView>> TypedWords(IList<Row> rows, Cursor cursor, IList<GamePress> presses)
    {
        var missesAt = new Dictionary<string, List<string>>();
        var erasedWords = new HashSet<string>();
        var drillWords = new HashSet<string>();
        var firstOk = new Dictionary<string, double>();
        var okTimes = new List<double>();

        foreach (var p in presses)
        {
            var key = p.Row + ":" + p.Unit;
            // A press with a nonzero Missed that was not erased marks its unit as cut, and also as
            // left.
            if ((p.Missed ?? 0) != 0 && p.Erased != true) drillWords.Add(key);
            if (p.Got != p.Want)
            {
                if (!missesAt.TryGetValue(key, out var miss)) missesAt[key] = miss = new List<string>();
                miss.Add(p.Got);
                if (p.Erased != true) erasedWords.Add(key);
            }
            else
            {
                // Only the first correct press of a unit sets its time, so retyping a unit later
                // does not move it.
                if (!firstOk.ContainsKey(key)) firstOk[key] = p.T;
                okTimes.Add(p.T);
            }
        }

        // Gaps between consecutive correct presses, in press order.
        var gaps = okTimes.Skip(1).Select((t, i) => t - okTimes[i]).ToList();
        // A word counts as a stop only after a pause of three times the median gap, but never
        // under 1200 ms: a 300 ms median gives 1200, a 500 ms median gives 1500.
        var slow = Math.Max(SlowMin, Median(gaps) * 3);

        var lines = new List<List<WordView>>();
        // Kept across rows, so a pause at the start of a line is measured from the last unit of
        // the line before.
        double? prev = null;

        for (var r = 0; r < rows.Count && r <= cursor.Row; r++)
        {
            var row = rows[r];
            // Earlier rows are read in full; the cursor row is read only up to the cursor's unit.
            var end = r < cursor.Row ? row.Units.Count : cursor.Unit;
            var words = new List<WordView>();
            var w = Blank();
            WordView Blank() => new WordView { Drill = row.Tag == "keys" };
            // Empty words are dropped unless they carry misses, so a run of spaces adds nothing.
            void Close() { if (w.Text.Length > 0 || w.Misses.Count > 0) words.Add(w); w = Blank(); }

            for (var u = 0; u < row.Units.Count && u <= end; u++)
            {
                var key = r + ":" + u;
                if (u < end && firstOk.TryGetValue(key, out var t))
                {
                    if (prev.HasValue && t - prev.Value > slow) w.Slow = true;
                    prev = t;
                }
                if (missesAt.TryGetValue(key, out var miss)) w.Misses.AddRange(miss);
                if (erasedWords.Contains(key) || drillWords.Contains(key)) w.Left = true;
                if (drillWords.Contains(key)) w.Cut = true;
                // The unit under the cursor still gives its misses and flags to the open word, but
                // its text is not added.
                if (u == end) break;
                if (row.Units[u].Text == " ") Close();
                else w.Text += row.Units[u].Text;
            }
            Close();
            if (words.Count > 0) lines.Add(words);
        }
        return lines;
    }

    // Wpm in each third of the run — does it slow down or speed up?
    public static double[] SpeedThirds(IList<GamePress> presses, double seconds)
    {
        // Held to at least 1 ms so a zero-length run cannot divide by zero.
        var slice = Math.Max(1, seconds * 1000);
        var buckets = new double[3];
        foreach (var p in presses)
            if (p.Got == p.Want && p.Erased != true)
                buckets[Math.Min(2, (int)Math.Floor(p.T / slice * 3))] += 1;
        var min = (seconds / 3) / 60;
        // Five keys make a word: in a 60 s run each third is a third of a minute, so 50 keys give
        // 30 wpm; a zero-length run gives all zeros.
        return buckets.Select(k => min > 0 ? Js.Round(k / 5 / min) : 0).ToArray();
    }

    // The presses worth listing — a wrong key right after a wrong key on the previous unit is dropped.
    public static List<GamePress> KeyPresses(IList<GamePress> presses) =>
        presses.Where((p, i) =>
        {
            // A press is dropped only when it and the one before are both wrong, on the same row,
            // with this unit one past the previous one.
            var prev = i > 0 ? presses[i - 1] : null;
            return prev == null ||
                   p.Got == p.Want ||
                   prev.Got == prev.Want ||
                   p.Row != prev.Row ||
                   p.Unit != prev.Unit + 1;
        }).ToList();

    private static bool Slipped(WordView w) => w.Misses.Count > 0 || w.Cut;

    public class Summary
    {
        public int Words, Slipped, Left, Stops, CleanRun, Drills, DrillSlips;
    }

    public static Summary WordSummary(List<List<WordView>> words)
    {
        var all = words.SelectMany(x => x).ToList();
        int clean = 0, cleanRun = 0;
        // The clean streak runs across line breaks: ok, ok, slipped, ok gives 2.
        foreach (var w in all) { clean = Slipped(w) ? 0 : clean + 1; cleanRun = Math.Max(cleanRun, clean); }
        var drills = all.Where(w => w.Drill).ToList();
        return new Summary
        {
            Words = all.Count,
            Slipped = all.Count(Slipped),
            Left = all.Count(w => w.Left),
            Stops = all.Count(w => w.Slow),
            CleanRun = cleanRun,
            Drills = drills.Count,
            DrillSlips = drills.Count(Slipped),
        };
    }
}
