/*
 * Checks the scoring formulas run by Formulas.Evaluate on an Analysis of a typing attempt. A test
 * variant carries one profile whose formula and JSON params choose the rules, and a time basis of
 * "duration" or "elapsed" chooses the minutes that speeds are divided by. The result gives speeds,
 * accuracy, pass or disqualify state, a reason line and display tiles. Helper checks cover the
 * keystroke floor, formula names and the Kruti Dev case rule.
 */
using GALBERIX.Core.Models;
using GALBERIX.Core.Scoring;
using GALBERIX.Core.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GALBERIX.Tests
{
    public class ScoringTests
    {
        /// <summary>
        /// Params are optional; when none are given the profile gets an empty JObject, so formulas
        /// can read defaults. The set duration is 60 s, so the "duration" basis divides by one
        /// minute.
        /// </summary>
        internal static ExamVariant Variant(string formula, object prms = null, double target = 40, string unit = "words", double size = 50) => new ExamVariant
        {
            Id = "v", Language = "english", DurationSec = 60, TargetWpm = target,
            Passage = new PassageSize { Size = size, Unit = unit },
            Profiles = { new ScoringProfile { Formula = formula, Params = prms == null ? new JObject() : JObject.FromObject(prms) } },
        };

        // 250 keys (50 words of five) in a minute, 2 full and 2 half mistakes.
        static Analysis Attempt(int keys = 250, double elapsed = 60) => new Analysis
        {
            Keystrokes = keys, PassageKeystrokes = 1000, PassageWords = 50, TypedWords = 50,
            Full = 2, Half = 2, Correct = 46, Compared = 50, FullKeys = 10, HalfKeys = 4,
            DurationSec = 60, ElapsedSec = elapsed,
        };

        /// <summary>
        /// Only the first profile is scored.
        /// </summary>
        static FormulaResult Score(ExamVariant v, Analysis a, string basis = "duration") => Formulas.Evaluate(a, v.Profiles[0], v, basis);

        [Fact]
        public void SimpleNetScoresAnAttempt()
        {
            var r = Score(Variant("simple-net"), Attempt());
            // 250 keys ÷ 5 per word ÷ 1 minute = 50 gross wpm.
            Assert.Equal(50, r.GrossWpm);
            Assert.Equal(47, r.NetWpm);            // 50 words − (2 + 2 × 0.5)
            Assert.Equal(92, r.Accuracy);          // 46 of 50 compared
            Assert.True(r.Qualified);
            Assert.Equal("Congratulations! You qualified.", r.Reason);
            Assert.Contains(r.Tiles, t => t.Key == "net" && t.Value == "47" && t.Tone == "good");
        }

        [Fact]
        public void SpeedsAreRoundedToTwoDecimalsOverTheChosenTimeBasis()
        {
            var v = Variant("simple-net", target: 35);
            var byElapsed = Score(v, Attempt(elapsed: 90), "elapsed");
            Assert.Equal(31.33, byElapsed.NetWpm);   // 47 ÷ 1.5 min
            Assert.False(byElapsed.Qualified);
            Assert.Equal("Minimum 35 wpm is required to qualify.", byElapsed.Reason);
            Assert.Equal(47, Score(v, Attempt(elapsed: 90)).NetWpm);   // "duration" uses the set minute
        }

        [Fact]
        public void BelowTheKeystrokeFloorTheAttemptIsDisqualified()
        {
            var r = Score(Variant("simple-net", new { minKeystrokes = 300 }), Attempt());
            Assert.True(r.Disqualified);
            Assert.False(r.Qualified);
            Assert.Equal(0, r.NetWpm);
            Assert.Equal(47.6, r.TypedWpm);          // (250 − (10 + 4 × 0.5)) ÷ 5 ÷ 1
            Assert.Equal("Disqualified: this test needs at least 300 key strokes. You typed 250.", r.Reason);
            // When disqualified, the net tile shows the typed speed with two decimals and a "bad"
            // tone instead of the net of 0.
            Assert.Contains(r.Tiles, t => t.Key == "net" && t.Value == "47.60" && t.Tone == "bad");

            var kept = Score(Variant("simple-net", new { minKeystrokes = 300, keepNetBelowMin = true }), Attempt());
            Assert.Equal(47, kept.NetWpm);

            // The floor never asks for more keys than the passage has.
            var shortPassage = Attempt();
            shortPassage.PassageKeystrokes = 200;
            Assert.False(Score(Variant("simple-net", new { minKeystrokes = 300 }), shortPassage).Disqualified);
        }

        [Fact]
        public void FloorFromAPercentageCountsOnlyCharacterPassages()
        {
            var p = new Params(JObject.FromObject(new { minKeystrokesPct = 50 }));
            Assert.Equal(1000, Formulas.MinKeystrokes(p, Variant("x", unit: "chars", size: 1999)));   // round(999.5)
            // A percentage floor gives 0 for a passage sized in words.
            Assert.Equal(0, Formulas.MinKeystrokes(p, Variant("x", unit: "words")));
        }

        [Fact]
        public void AnUnknownFormulaIsRefused()
        {
            Assert.False(Formulas.IsKnown("no-such"));
            // IsKnown is false for this name, and Evaluate throws ArgumentException for it.
            Assert.Throws<ArgumentException>(() => Score(Variant("no-such"), Attempt()));
        }

        [Fact]
        public void UpssscForgivesTheFirstFiveWrongWordsThenCutsSixEach()
        {
            var a = Attempt();
            a.Full = 7; a.Half = 2;                  // 8 wrong words, 3 past the free five
            var r = Score(Variant("upsssc-keystroke"), a);
            Assert.Equal(32, r.NetWpm);              // 50 − (3 + 3 × 5)
            var kept = Score(Variant("upsssc-keystroke", new { dropExtraWrongWords = false }), a);
            Assert.Equal(35, kept.NetWpm);           // 50 − 3 × 5
        }

        [Fact]
        public void PermissiblePenaltyAllowsFivePercentThenPenalisesTenWordsEach()
        {
            var r = Score(Variant("permissible-penalty", target: 30), Attempt());
            Assert.Equal(45, r.NetWpm);              // 50 − (3 − 2.5) × 10
            Assert.True(r.Qualified);

            // 46 correct of 50 compared is 92%, below the 95% set in params, so it fails even
            // though speed passes.
            var strict = Score(Variant("permissible-penalty", new { minAccuracyPct = 95 }, target: 30), Attempt());
            Assert.False(strict.Qualified);
            Assert.Equal("Accuracy must be at least 95% under this rule (yours 92%).", strict.Reason);
        }

        [Fact]
        public void KrutiCaseIsFullOnlyForKeystrokeFormulasWithoutTheHalfOverride()
        {
            // The default is full (true); the krutiCaseHalf param turns it off, and the simple-net
            // formula gives false.
            Assert.True(Formulas.KrutiCaseFull(Variant("ssc-keystroke-error")));
            Assert.False(Formulas.KrutiCaseFull(Variant("ssc-keystroke-error", new { krutiCaseHalf = true })));
            Assert.False(Formulas.KrutiCaseFull(Variant("simple-net")));
        }
    }
}
