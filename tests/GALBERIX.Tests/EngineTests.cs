/*
 * Tests the stroke engine's pure functions (key presses, free-mode steps, erasing, marks, race
 * time, scoring) and then StageCore, which drives them through a stage in strict, timed and free
 * modes. Rows are built through the qwerty unit table, so in "ab cd" the units are a=0, b=1,
 * space=2, c=3, d=4. After the last unit the cursor moves to the next row with unit 0, so a
 * Cursor's first two parts are the row and the unit.
 */
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Games;
using GALBERIX.Core.Learn;
using Xunit;

namespace GALBERIX.Tests
{
    // The games' shared stroke engine and a stage over it.
    public class EngineTests
    {
        static Row R(string text, string id = null) => new Row { Units = LearnKeys.LineUnits("qwerty", text), Id = id };
        static readonly List<Row> AbCd = new List<Row> { R("ab cd") };
        /// <summary>
        /// Strokes always sit on row 0; only the kind, unit and missed count vary.
        /// </summary>
        static Stroke S(string kind, int unit, int missed = 0) => new Stroke { Kind = kind, At = new Cursor(0, unit, 0), Missed = missed };

        [Fact]
        public void PressKeyMovesOnlyOnTheWantedKey()
        {
            var rows = new List<Row> { R("ab") };
            // A wrong key leaves the cursor unchanged and reports the wanted key.
            var wrong = Engine.PressKey(rows, Engine.Start, "KeyX", "qwerty");
            Assert.Equal((false, Engine.Start, "KeyA"), (wrong.Ok, wrong.Cursor, wrong.Want));
            var a = Engine.PressKey(rows, Engine.Start, "KeyA", "qwerty");
            Assert.Equal((true, 1, new Cursor(0, 1, 0), true, false), (a.Ok, a.Span, a.Cursor, a.UnitDone, a.RowDone));
            var b = Engine.PressKey(rows, a.Cursor, "KeyB", "qwerty");
            // The last unit wraps the cursor to a row past the end, which is how End is signalled.
            Assert.Equal((new Cursor(1, 0, 0), true, true), (b.Cursor, b.RowDone, b.End));
            // Pressing past the end keeps reporting End, and no key is wanted there.
            Assert.True(Engine.PressKey(rows, b.Cursor, "KeyA", "qwerty").End);
            Assert.Null(Engine.WantedKey(rows, b.Cursor));
        }

        [Fact]
        public void FreeStepStaysSkipsOrStepsOver()
        {
            var c1 = new Cursor(0, 1, 0);
            // A result whose cursor equals the current one stands for a key that did not move the
            // engine.
            var miss = new StepResult { Cursor = c1 };
            // With skipping off, a miss is recorded as bad yet still steps one unit, without
            // finishing a word.
            var bad = Engine.FreeStep(AbCd, c1, miss, false, 10, null);
            Assert.Equal(("bad", new Cursor(0, 2, 0), false), (bad.Kind, bad.Next, bad.Word));
            // With skipping on, the miss inside "ab" jumps past the space to unit 3 and counts one
            // missed unit.
            var skip = Engine.FreeStep(AbCd, c1, miss, true, 10, null);
            Assert.Equal(("skip", new Cursor(0, 3, 0), 1, true), (skip.Kind, skip.Next, skip.Missed, skip.Word));
            // Skipping from the row's last unit lands on the next row.
            var lastSkip = Engine.FreeStep(AbCd, new Cursor(0, 4, 0), miss, true, 10, null);
            Assert.Equal((new Cursor(1, 0, 0), 1), (lastSkip.Next, lastSkip.Missed));
            // At a word's first unit the skip is not taken and the cursor stays.
            Assert.Equal("stay", Engine.FreeStep(AbCd, Engine.Start, miss, true, 10, null).Kind);
            var badSpace = new Stroke { Kind = "bad", At = new Cursor(0, 2, 0) };
            // After a bad stroke on the space, a miss at the next word's start comes back as late.
            Assert.Equal("late", Engine.FreeStep(AbCd, new Cursor(0, 3, 0), miss, true, 10, badSpace).Kind);
            var space = Engine.PressKey(AbCd, new Cursor(0, 2, 0), "Space", "qwerty");
            Assert.True(Engine.FreeStep(AbCd, new Cursor(0, 2, 0), space, true, 10, null).Word);
        }

        [Fact]
        public void EraseAndMarksFollowTheStrokes()
        {
            var strokes = new List<Stroke> { S("ok", 0), S("ok", 1), S("ok", 2), S("bad", 3), S("ok", 4) };
            Assert.Equal(1, Engine.EraseCount(AbCd, strokes, false));
            Assert.Equal(2, Engine.EraseCount(AbCd, strokes, true));   // back to the word's start at unit 3
            // Bad and skip strokes become "row:unit" spots; the skip with two missed units marks 3
            // and 4.
            var (spots, n) = Engine.Marks(AbCd, new[] { S("bad", 1), S("skip", 3, 2), S("ok", 0) });
            Assert.Equal(new[] { "0:1", "0:3", "0:4" }, spots.OrderBy(x => x));
            Assert.Equal(3, n);
        }

        [Fact]
        public void RaceTimeAndScore()
        {
            // 10000 ms over 100 units with 10 wrong is stretched by 100/90.
            Assert.Equal(10000 * 100 / 90.0, Engine.RaceTime(10000, 100, 10), 6);
            // With all five units wrong the expected 1000 × 5 shows the divisor does not fall to
            // zero.
            Assert.Equal(5000, Engine.RaceTime(1000, 5, 5));
            var presses = Enumerable.Range(0, 10).Select(_ => new GamePress { Want = "KeyA", Got = "KeyA" }).ToList();
            presses.Add(new GamePress { Want = "KeyA", Got = "KeyA", Erased = true });
            presses.Add(new GamePress { Want = "KeyA", Got = "KeyS" });
            presses.Add(new GamePress { Want = "KeyA", Got = "KeyS", Erased = true });
            presses.Add(new GamePress { Want = "Space", Got = "Space", Missed = 3 });
            // The expected values agree with 11 correct against 5 faults: 11/16 = 68.75, and 2.2
            // words in half a minute is 4.4.
            Assert.Equal((11, 5, 4.4, 68.75), Engine.Score(presses, 30));
            Assert.Equal((0, 0, 0.0, 0.0), Engine.Score(new GamePress[0], 0));
        }

        [Fact]
        public void AStrictStageRecordsRowsAndEndsAtTheLastKey()
        {
            var st = new StageCore("qwerty", new[] { R("ab", "r1") });
            Assert.Equal(StageEvent.Ok, st.Key("KeyA", false, 100));
            Assert.Equal(0.5, st.Share());
            Assert.Equal(StageEvent.Wrong, st.Key("KeyX", false, 200));
            Assert.Equal(StageEvent.Finished, st.Key("KeyB", false, 400));
            Assert.Equal(StageEvent.Ignored, st.Key("KeyB", false, 500));
            var done = st.Done;
            Assert.Equal(("r1", false), done.Rows.Single());
            // Times are kept only for passed units, not for the wrong press at 200.
            Assert.Equal(new List<double> { 100, 400 }, done.DoneAt);
            // The duration comes from the last passed unit, 400 ms.
            Assert.Equal(0.4, done.Seconds);
            Assert.Equal(new[] { "KeyA", "KeyX", "KeyB" }, done.Presses.Select(p => p.Got));
        }

        [Fact]
        public void ATimedStageEndsAtTheBellAndAsksForMoreRows()
        {
            int asked = 0;
            var st = new StageCore("qwerty", new[] { R("a") }, timeSec: 2) { More = () => { asked++; return new List<Row> { R("b") }; } };
            Assert.Equal(StageEvent.Ok, st.Key("KeyA", false, 500));
            // Finishing the only row makes the stage call More before it runs out.
            Assert.True(asked > 0);
            Assert.Equal(StageEvent.Ok, st.Key("KeyB", false, 900));
            // The key at 2000 ms reaches the two-second limit, so the stage ends although rows
            // remain.
            Assert.Equal(StageEvent.Finished, st.Key("KeyA", false, 2000));
            Assert.Equal(2, st.Done.Seconds);
        }

        [Fact]
        public void AFreeStageErasesAndInflatesItsRaceTime()
        {
            var st = new StageCore("qwerty", new[] { R("ab") }, free: true);
            Assert.Equal(StageEvent.Bad, st.Key("KeyX", false, 100));
            Assert.Equal(0, st.Share());   // the wrong key's unit is marked, not passed
            Assert.True(st.Erase(false));
            Assert.Equal(Engine.Start, st.Cur);
            Assert.Equal(StageEvent.Bad, st.Key("KeyX", false, 200));
            // The second wrong key stays marked, so one of the two units counts as wrong.
            Assert.Equal(StageEvent.Finished, st.Key("KeyB", false, 1000));
            Assert.Equal(1000 * 2 / 1.0, st.Done.FinishMs);    // 2 keys, 1 marked wrong
            Assert.Equal(1, st.Done.Backspaces);
            Assert.False(st.Erase(false));
        }
    }
}
