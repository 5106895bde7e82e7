/*
 * Runs one typing stage over rows of units. Each key goes through Engine.PressKey, and then Apply
 * records a GamePress, moves the cursor and asks More for rows when few are left. A timed stage
 * stops at the first press at or past the bell, and an untimed one stops when the engine reports
 * the end. A free stage keeps strokes paired with their presses so that Erase can roll them back,
 * and Finish rebuilds row cleanliness and word times from those strokes. Finish runs only once,
 * and its StageDone holds the stage's own lists rather than copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Learn;

namespace GALBERIX.Core.Games
{
    /// <summary>What a finished stage leaves behind.</summary>
    public class StageDone
    {
        /// <summary>
        /// Every press in order, including erased ones, which are flagged rather than removed.
        /// </summary>
        public List<GamePress> Presses;
        public List<Row> TextRows;
        public Cursor Cursor;
        public double Seconds;
        /// <summary>
        /// The times at which units of the first row completed, in a stage that is not free.
        /// </summary>
        public List<double> DoneAt;
        /// <summary>
        /// Each completed row's id, paired with whether it was typed without a wrong press.
        /// </summary>
        public List<(string Row, bool Clean)> Rows;
        public List<double> WordAt;
        public int Backspaces;
        public double FinishMs;
    }

    /// <summary>One stage, transport-free. A timed stage ends at the bell;
    /// a free stage follows the engine's free steps and can erase strokes.</summary>
    public class StageCore
    {
        public readonly string Keyboard;   // line.keyboard
        public readonly bool Free;         // free steps, skips and erasable strokes
        public readonly int? TimeSec;      // the Challenge bell: ends the test and the line
        public Func<List<Row>> More;       // called when <4 rows remain
        public List<Row> Rows;             // grows by More - the core's copy
        public readonly List<GamePress> Presses = new List<GamePress>();
        /// <summary>
        /// The stage starts from the engine's starting cursor.
        /// </summary>
        public Cursor Cur = Engine.Start;
        private int _backspaces = 0;
        private readonly List<double> _doneAt = new List<double>();
        /// <summary>
        /// Goes false on any wrong press and resets to true when a row completes, so each row in
        /// _finished is judged alone.
        /// </summary>
        private bool _rowClean = true;
        private readonly List<(string Row, bool Clean)> _finished = new List<(string, bool)>();
        private readonly List<double> _wordAt = new List<double>();
        /// <summary>
        /// Each stroke stays paired with its press so that Erase can mark the right presses as
        /// erased.
        /// </summary>
        private readonly List<(Stroke Stroke, GamePress Press)> _strokes = new List<(Stroke, GamePress)>();
        public double? EndAt = null;       // when the line ended
        public bool Ended = false;
        public StageDone Done = null;

        public StageCore(string keyboard, IEnumerable<Row> rows, bool free = false, int? timeSec = null)
        {
            Keyboard = keyboard;
            Rows = rows.ToList();
            Free = free;
            TimeSec = timeSec;
        }

        public IEnumerable<Stroke> Strokes => _strokes.Select(x => x.Stroke);

        /// <summary>For a free stage, the engine's marks over the strokes so far:
        /// the parts typed and the misses; null otherwise.</summary>
        public (HashSet<string> Typed, int Misses)? Marks() => Free ? (Engine.Marks(Rows, Strokes)) : (((HashSet<string>, int)?)null);

        //------------------------------------------------------------ keys
        public StageEvent Key(string got, bool space, double at)
        {
            if (Ended || Cur.Row >= Rows.Count) return StageEvent.Ignored;
            return Apply(Engine.PressKey(Rows, Cur, got, Keyboard), got, space, at);
        }

        private StageEvent Apply(StepResult r, string got, bool space, double at)
        {
            if (Ended) return StageEvent.Ignored;
            // The bell is compared in milliseconds: with TimeSec 60, a press at 60000 ms or later
            // finishes the stage without being recorded.
            if (TimeSec != null && at >= (double)TimeSec * 1000) { Finish(at); return StageEvent.Finished; }
            if (Free)
            {
                var cur = Cur;
                // The engine gets the last stroke still standing, or null when there is none, to
                // judge this step against it.
                var st = Engine.FreeStep(Rows, cur, r, space, at, _strokes.Count > 0 ? _strokes[_strokes.Count - 1].Stroke : null);
                if (st.Kind == "late") return StageEvent.Ignored;
                var skip = st.Kind == "skip";
                var press = new GamePress { Want = skip ? "Space" : r.Want, Got = skip ? "Space" : r.Ok ? r.Want : got, T = at, Row = cur.Row, Unit = cur.Unit, Missed = skip ? (int?)st.Missed : null };
                Presses.Add(press);
                // A "stay" step is recorded as an erased press but adds no stroke and does not
                // move the cursor.
                if (st.Kind == "stay") { press.Erased = true; return StageEvent.Stay; }
                _strokes.Add((st, press));
                Cur = st.Next;
                AddMore(st.Next.Row);
                if (st.Next.Row >= Rows.Count && !TimeSec.HasValue) { EndAt = at; Finish(at); return StageEvent.Finished; }
                return st.Kind == "bad" ? StageEvent.Bad : StageEvent.Ok;
            }
            Presses.Add(new GamePress { Want = r.Want, Got = r.Ok ? r.Want : got, T = at, Row = Cur.Row, Unit = Cur.Unit });
            if (!r.Ok) { _rowClean = false; return StageEvent.Wrong; }
            if (r.UnitDone && Cur.Row == 0) _doneAt.Add(at);
            // Cur is still the cursor from before the step here, so this checks whether the unit
            // just finished was a space, which marks a word boundary.
            if (r.UnitDone && Cur.Row < Rows.Count && Cur.Unit < Rows[Cur.Row].Units.Count && Rows[Cur.Row].Units[Cur.Unit].Text == " ") _wordAt.Add(at);
            if (r.End) { _wordAt.Add(at); EndAt = at; }
            if (r.RowDone) { _finished.Add((Cur.Row < Rows.Count ? Rows[Cur.Row].Id : null, _rowClean)); _rowClean = true; }
            Cur = r.Cursor;
            AddMore(r.Cursor.Row);
            if (r.End && !TimeSec.HasValue) { Finish(at); return StageEvent.Finished; }
            return StageEvent.Ok;
        }

        private void AddMore(int row)
        {
            // With 10 rows and the cursor on row 7, only 3 remain, so More is called and its rows
            // are appended.
            if (More != null && Rows.Count - row < 4)
            {
                var extra = More();
                if (extra.Count > 0) Rows.AddRange(extra);
            }
        }

        /// <summary>Backspace once: erases the last stroke (or word) and moves
        /// the cursor back. Returns erased.</summary>
        public bool Erase(bool word)
        {
            if (Ended || _strokes.Count == 0) return false;
            var n = Engine.EraseCount(Rows, _strokes.Select(x => x.Stroke).ToList(), word);
            // The last n strokes are removed, and the cursor returns to where the earliest of them
            // began.
            var gone = _strokes.GetRange(_strokes.Count - n, n);
            _strokes.RemoveRange(_strokes.Count - n, n);
            foreach (var g in gone) g.Press.Erased = true;
            Cur = gone[0].Stroke.At;
            _backspaces++;
            return true;
        }

        public StageDone Finish(double? now)
        {
            // A second call returns null, so the first StageDone is the only one.
            if (Ended) return null;
            Ended = true;
            // An untimed stage uses EndAt, or else now, in milliseconds: with EndAt at 42500,
            // seconds is 42.5 and finishMs is 42500.
            var seconds = TimeSec ?? (now != null ? (EndAt ?? (double)now) / 1000 : 0);
            var rows = _finished;
            var wordAt = _wordAt;
            var finishMs = seconds * 1000;
            if (Free)
            {
                // A free stage rebuilds its rows and word times from the strokes.
                var src = Rows;
                // A row is dirty if any of its presses got a key other than the one wanted, or
                // carries a nonzero miss count and was not erased.
                var dirty = new HashSet<int>(Presses.Where(p => p.Got != p.Want || (p.Missed ?? 0) != 0 && !(p.Erased ?? false)).Select(p => p.Row));
                // Only rows before the cursor count as finished.
                rows = src.Take(Cur.Row).Select((r, i) => (r.Id, !dirty.Contains(i))).ToList();
                wordAt = _strokes.Where(x => x.Stroke.Word).Select(x => x.Stroke.T).ToList();
                if (!TimeSec.HasValue)
                {
                    // The race time, from the keys in the rows and the misses.
                    var unitsTotal = src.Sum(r => r.Units.Sum(u => u.Keys.Count));
                    finishMs = Engine.RaceTime(finishMs, unitsTotal, Engine.Marks(src, Strokes).Item2);
                }
            }
            return Done = new StageDone
            {
                Presses = Presses,
                TextRows = Rows,
                Cursor = Cur,
                Seconds = seconds,
                DoneAt = _doneAt,
                Rows = rows,
                WordAt = wordAt,
                Backspaces = _backspaces,
                FinishMs = finishMs,
            };
        }

        /// <summary>The progress share: units passed over all units, less the
        /// parts a free stage's marks hold as typed.</summary>
        public double Share()
        {
            int all = 0, done = 0;
            for (var i = 0; i < Rows.Count; i++)
            {
                all += Rows[i].Units.Count;
                if (i < Cur.Row) done += Rows[i].Units.Count;
                else if (i == Cur.Row) done += Cur.Unit;
            }
            // Rows of 10 and 10 units with the cursor at row 1, unit 4 give 14 of 20, or 0.7,
            // before the free-stage typed count is subtracted.
            return all > 0 ? (double)(done - (Marks()?.Typed.Count ?? 0)) / all : 0;
        }
    }
}
