/*
 * Tests the feedback after a typing attempt and the keyboard layer beneath it. This covers which
 * keys caused errors, how an attempt compares with earlier ones, how results are averaged over
 * days, and the layouts and legacy-encoding conversion used for Hindi. KeyErrors maps characters
 * to keys by language, and LayoutTests checks those layouts directly.
 */
using GALBERIX.Core.Keyboards;
using GALBERIX.Core.Scoring;
using Xunit;

namespace GALBERIX.Tests
{
    public class FeedbackTests
    {
        [Fact]
        public void KeyErrorsCountTheKeysBehindMissedCharacters()
        {
            // For full and half errors, the characters missing from the typed word are what get
            // charged to keys.
            var ops = new[]
            {
                new DiffOp { Kind = OpKind.Full, Original = "Type", Typed = "Tyoe" },   // p missed
                new DiffOp { Kind = OpKind.Half, Original = "test,", Typed = "tst" },  // e and , missed
                new DiffOp { Kind = OpKind.Correct, Original = "ok", Typed = "ok" },
                new DiffOp { Kind = OpKind.Omitted, Original = "gone" },
            };
            var e = KeyErrors.From(ops, "english");
            // Three keys are charged in all; the correct and omitted words add nothing.
            Assert.Equal(3, e.Total);
            Assert.Equal(1, e.ByKey["KeyP"]);
            Assert.Equal(1, e.ByKey["KeyE"]);
            Assert.Equal(1, e.ByKey["Comma"]);
            Assert.Equal(1, e.Max);
            // A language without a layout gives no key.
            Assert.Equal("KeyK", KeyErrors.KeyFor("क", "hindi"));
            Assert.Null(KeyErrors.KeyFor("a", "tamil"));
        }

        [Fact]
        public void ProgressComparesWithBestAndLastAttempts()
        {
            // The best net speed so far is 35 and the last is 30.
            var prior = new List<(double Net, double Accuracy)> { (30, 90), (35, 95) };   // latest first
            Assert.Equal("first", Progress.Compare(new List<(double, double)>(), 20, 80).Kind);
            // 36.26 beats 35 by 1.26, shown as 1.3; the message rounds the speed to one decimal.
            var record = Progress.Compare(prior, 36.26, 90);
            Assert.Equal(("record", 1.3), (record.Kind, record.DeltaWpm));
            Assert.Equal("New personal best: 36.3 wpm, 1.3 faster than your old best.", record.Message);
            // Accuracy above the best past 95 counts even at a slow speed.
            Assert.Equal("accuracy", Progress.Compare(prior, 20, 96).Kind);
            // Against the last 30, a gain of 0.5 is better, a loss of 0.5 is slower and 0.4 is
            // steady.
            Assert.Equal("better", Progress.Compare(prior, 30.5, 90).Kind);
            Assert.Equal("slower", Progress.Compare(prior, 29.5, 90).Kind);
            Assert.Equal("steady", Progress.Compare(prior, 30.4, 90).Kind);
            Assert.Equal("wink", Progress.ResultPose(false, "better"));
            Assert.Equal("king", Progress.ResultPose(false, "record"));
        }

        [Fact]
        public void TrendsAverageDaysAndTheWindowBefore()
        {
            var now = new DateTime(2026, 3, 10, 15, 0, 0);
            var points = new List<TrendPoint>
            {
                new TrendPoint { At = now.AddHours(-1), Value = 40, Accuracy = 90 },
                new TrendPoint { At = now.AddHours(-2), Value = 30, Accuracy = 96 },
                new TrendPoint { At = now.AddDays(-3), Value = 20, Accuracy = 80 },
                new TrendPoint { At = now.AddDays(-9), Value = 10, Accuracy = 70 },     // the week before
                new TrendPoint { At = now.AddDays(-20), Value = 99, Accuracy = 99 },    // out of both
            };
            // Seven days end now, with Days[6] as today and Before as the seven days just earlier.
            var t = Trends.Of(points, 7, now);
            Assert.Equal(7, t.Days.Count);
            // Today's two points average 35 speed and 93 accuracy, with 40 as the best.
            Assert.Equal((2, 35d, 40d, 93d), (t.Days[6].Stats.Count, t.Days[6].Stats.Value, t.Days[6].Stats.Best, t.Days[6].Stats.Accuracy));
            Assert.Null(t.Days[5].Stats);
            Assert.Equal(3, t.Now.Count);
            Assert.Equal(10, t.Before.Value);
            // With lowerWins the best is the lowest value, 20.
            Assert.Equal(20, Trends.Of(points, 7, now, lowerWins: true).Now.Best);
            // A reach later than the earlier window leaves Before empty.
            Assert.Null(Trends.Of(points, 7, now, reach: now.AddDays(-10)).Before);   // history doesn't reach back that far

            Assert.Equal(20, Trends.AxisTop(17));
            Assert.Equal(80, Trends.AxisTop(61));
            Assert.Equal(80, Trends.AccuracyFloor(91.5));
            Assert.Equal(90, Trends.AccuracyFloor(100));
        }
    }

    public class LayoutTests
    {
        [Fact]
        public void LayoutsAndKrutiDevConversion()
        {
            // The layout for a language is one shared instance.
            Assert.Same(Layouts.Qwerty, Layouts.For("english"));
            Assert.Same(Layouts.Inscript, Layouts.For("hindi"));
            Assert.Equal(new[] { "क", "ख" }, Layouts.Inscript["KeyK"]);
            Assert.Equal("हिंदी में", KrutiDev.ToUnicode("fganh esa"));
            Assert.Equal("fganh esa", RemingtonKeys.ToKruti("हिंदी में"));
            // The Remington layout uses a buffering engine, while qwerty uses native input.
            Assert.Equal(EngineKind.Buffer, KeyboardEngine.For("mangal-remington").Kind);
            Assert.Equal(EngineKind.Native, KeyboardEngine.For("qwerty").Kind);
        }

        [Fact]
        public void TheShortIMatraMovesPastTheWholeConjunct()
        {
            Assert.Equal("स्थि", KrutiDev.ToUnicode("fLFk"));   // ि typed first, after स्थ in the text
            Assert.Equal("ज़ि", KrutiDev.ToUnicode("ft+"));     // and past a nukta
        }
    }
}
