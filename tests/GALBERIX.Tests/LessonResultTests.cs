/*
 * Checks lesson scoring and stored learning progress with fixed inputs. Metrics.Analyze turns a
 * list of presses into speed, accuracy, per-key and per-finger counts, gaps, confusions,
 * hesitations and a rhythm score, and Stars and WeakKeys rate those numbers. Progress is checked
 * on LearnProgress objects: AddLesson leaves the passed object's courses empty and returns the
 * merged state, best values are kept, and key totals and the day map stay bounded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Learn;
using Xunit;

namespace GALBERIX.Tests
{
    // Lesson metrics (Metrics) and stored progress (Learn.Progress).
    public class LessonResultTests
    {
        /// <summary>
        /// Builds one press. When got is omitted it equals want, so the press counts as right, and
        /// help stays null unless given.
        /// </summary>
        static Press P(string want, double t, string got = null, bool? help = null) => new Press { Want = want, Got = got ?? want, T = t, Help = help };
        static readonly DateTimeOffset Evening = new DateTimeOffset(2024, 3, 10, 20, 0, 0, TimeSpan.Zero); // 11 March in India

        [Fact]
        public void AnalyzeScoresALesson()
        {
            // Five presses, one of them wrong (KeyS typed at 800 for KeyD) and the last one
            // helped. With 4 right and 1 wrong, the test expects 80 accuracy.
            var r = Metrics.Analyze(new[]
            {
                P("KeyF", 0), P("KeyJ", 500), P("KeyD", 800, "KeyS"), P("KeyD", 1200), P("KeyK", 1500, help: true),
            });
            Assert.Equal((32.0, 80.0, 4, 1, 2.0, 80.0), (r.Wpm, r.Accuracy, r.Correct, r.Wrong, r.Seconds, r.Unaided));
            // KeyD was wanted twice but counts once with one miss. Its 700 ms is 1200 minus the
            // 500 of KeyJ, the previous right press.
            var d = r.Keys["KeyD"];
            Assert.Equal((1, 1, 700.0, 1), (d.N, d.Miss, d.Ms, d.Timed)); // timed from the last right key
            Assert.Equal((1, 1), (r.Fingers["lm"].N, r.Fingers["lm"].Miss));
            Assert.Equal(new List<double> { 500, 300 }, r.Gaps);         // the gap after a miss is left out
            Assert.Equal(("KeyD", "KeyS", 1), r.Confusions.Single());
            Assert.Equal(0, r.Rhythm);                                    // under five gaps
        }

        [Fact]
        public void RhythmHesitationsAndLongPauses()
        {
            var even = Metrics.Analyze(Enumerable.Range(0, 6).Select(i => P("KeyA", i * 200.0)).ToList());
            Assert.Equal(100, even.Rhythm);
            // The gaps here are 100, 100, 100, 100, 1000 and 3100 ms, so the median stays 100
            // while the last two stand far out.
            var r = Metrics.Analyze(new[] { P("KeyA", 0), P("KeyS", 100), P("KeyD", 200), P("KeyF", 300), P("KeyJ", 400), P("KeyK", 1400), P("KeyL", 4500) });
            Assert.Equal(("KeyK", 1), r.Hesitations.Single());  // 1000 ms > 2.5 x the median 100
            Assert.Equal(0, r.Rhythm);
            Assert.Equal(0, r.Keys["KeyL"].Timed);                // 3100 ms is past GapMax
            Assert.Equal(0, Metrics.Analyze(new List<Press>()).Accuracy);
        }

        [Fact]
        public void StarsNeedAccuracyAndAThirdNeedsUnaidedKeys()
        {
            // The first argument is accuracy and the second the unaided percent. Accuracy 98 with
            // 95 unaided earns three stars, 89 unaided drops it to two, and accuracy alone ranks
            // 94 as two, 90 as one and 89.9 as none.
            Assert.Equal(3, Metrics.Stars(98, 95));
            Assert.Equal(2, Metrics.Stars(98, 89));
            Assert.Equal(2, Metrics.Stars(94));
            Assert.Equal(1, Metrics.Stars(90));
            Assert.Equal(0, Metrics.Stars(89.9));
        }

        [Fact]
        public void WeakKeysRankByMissesAndSlowness()
        {
            // Each array holds presses, misses, summed ms and timed presses, the order AddLesson
            // stores a KeyStat in below. KeyF averages 3600 / 18 = 200 ms and KeyJ 2000 / 20 = 100
            // ms.
            var totals = new Dictionary<string, double[]>
            {
                ["KeyF"] = new double[] { 18, 2, 3600, 18 }, ["KeyJ"] = new double[] { 20, 0, 2000, 20 },
                ["Space"] = new double[] { 0, 10, 0, 0 }, ["KeyK"] = new double[] { 3, 1, 0, 0 },
            };
            var weak = Metrics.WeakKeys(totals);
            Assert.Equal(new[] { "KeyF", "KeyJ" }, weak.Select(w => w.Id));
            // The expected weakness is 30 plus 20 times how far KeyF's 200 ms exceeds 150 ms: 30 +
            // 20 × (4/3 − 1) ≈ 36.67, compared to six decimal places.
            Assert.Equal(30 + (200 / 150.0 - 1) * 20, weak[0].Weakness, 6);
            Assert.Equal(0, weak[1].Weakness);
        }

        /// <summary>
        /// Builds a 10 XP record for one lesson, with a single KeyF stat that defaults to 5
        /// presses, 1 miss, 1000 ms and 4 timed.
        /// </summary>
        static LessonRecord Rec(int stars, double wpm, double acc, DateTimeOffset now, KeyStat f = null) => new LessonRecord
        {
            Course = "en-qwerty", Lesson = "en-home-keys", Stars = stars, Wpm = wpm, Accuracy = acc, Xp = 10, Now = now,
            Keys = new Dictionary<string, KeyStat> { ["KeyF"] = f ?? new KeyStat { N = 5, Miss = 1, Ms = 1000, Timed = 4 } },
        };

        [Fact]
        public void AddLessonKeepsTheBestAndCountsTheIndianDay()
        {
            var start = new LearnProgress();
            var p = Progress.AddLesson(start, Rec(2, 20, 95, Evening));
            Assert.Empty(start.Courses);
            var c = p.Courses["en-qwerty"];
            Assert.Equal(2, c.Stars["en-home-keys"]);
            Assert.Equal(new double[] { 20, 95 }, c.Best["en-home-keys"]);
            Assert.Equal(new double[] { 5, 1, 1000, 4 }, c.Keys["KeyF"]);
            Assert.Equal(10, p.Days["2024-03-11"]);
            Assert.Equal("2024-03-10T20:00:00.000Z", p.UpdatedAt);
            // A worse second run. Stars stay at 2 and best accuracy at 95, but 25 wpm replaces 20,
            // so each best value is kept on its own, and the day's XP adds up to 20.
            p = Progress.AddLesson(p, Rec(1, 25, 90, Evening));
            c = p.Courses["en-qwerty"];
            Assert.Equal(2, c.Stars["en-home-keys"]);
            Assert.Equal(new double[] { 25, 95 }, c.Best["en-home-keys"]);
            Assert.Equal(20, p.Days["2024-03-11"]);
        }

        [Fact]
        public void KeyTotalsHalvePastFourHundredAndDaysKeepTheLast120()
        {
            var p = new LearnProgress();
            var day = new DateTime(2024, 1, 1);
            for (int i = 0; i < 120; i++) p.Days[day.AddDays(i).ToString("yyyy-MM-dd")] = 1;
            p.Courses["en-qwerty"] = new CourseState { Keys = { ["KeyF"] = new double[] { 400, 9, 8000, 400 } } };
            p = Progress.AddLesson(p, Rec(1, 20, 95, new DateTimeOffset(2024, 6, 1, 0, 0, 0, TimeSpan.Zero), new KeyStat { N = 2, Miss = 1, Ms = 40, Timed = 2 }));
            // 400 + 2 = 402 presses pass 400, so every total is halved: (402, 10, 8040, 402)
            // becomes (201, 5, 4020, 201).
            Assert.Equal(new double[] { 201, 5, 4020, 201 }, p.Courses["en-qwerty"].Keys["KeyF"]);
            // The new day would make 121 entries, so the oldest is dropped to keep 120.
            Assert.Equal(120, p.Days.Count);
            Assert.DoesNotContain("2024-01-01", p.Days.Keys);
            Assert.Equal(10, p.Days["2024-06-01"]);
        }

        [Fact]
        public void CertificatesAndPlacementAreWrittenOnce()
        {
            var first = new Certificate { Id = "c1", Wpm = 30 };
            var p = Progress.SetCertificate(new LearnProgress(), "en-qwerty", first, now: Evening);
            Assert.Same(p, Progress.SetCertificate(p, "en-qwerty", new Certificate { Id = "c2" }));
            p = Progress.SetCertificate(p, "en-qwerty", new Certificate { Id = "p1" }, "pro");
            Assert.Equal(("c1", "p1"), (p.Courses["en-qwerty"].Cert.Id, p.Courses["en-qwerty"].Pro.Id));

            var placed = Progress.AddPlacement(new LearnProgress(), "en-qwerty", "en-top-test", Evening);
            Assert.Equal(1, placed.Courses["en-qwerty"].Stars["en-top-test"]);
            Assert.Same(placed, Progress.AddPlacement(placed, "en-qwerty", "en-top-test"));
        }

        [Fact]
        public void StreakCountsDaysBackFromTodayOrYesterday()
        {
            var days = new Dictionary<string, double> { ["2024-03-08"] = 0, ["2024-03-09"] = 10, ["2024-03-10"] = 5, ["2024-03-11"] = 0 };
            // Days with 0 XP break the streak. Asked on a day with 0 XP, counting starts the day
            // before and finds 5 then 10 then 0, giving 2. With no entry for the day or the day
            // before, the streak is 0.
            Assert.Equal(2, Progress.Streak(days, "2024-03-11"));
            Assert.Equal(2, Progress.Streak(days, "2024-03-10"));
            Assert.Equal(0, Progress.Streak(days, "2024-03-13"));
            Assert.Equal(15, Progress.TotalXp(days));
        }
    }
}
