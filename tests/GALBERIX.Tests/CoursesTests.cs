/*
 * Checks the typing courses and the learning path built on the bundled course data. Courses
 * produces each lesson's lines, pass rules, level ends and seeded shuffles. LearnPath turns a
 * CourseState's stars into lesson statuses, placement, progress shares and cleaned passages. The
 * helpers L, Learned and Passed look up a lesson, collect the keys learned up to a lesson, and
 * build a state that marks lessons as passed with one star each.
 */
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Learn;
using Xunit;

namespace GALBERIX.Tests
{
    // Courses and the learning path, on the bundled learn.json.
    public class CoursesTests
    {
        /// <summary>
        /// The English QWERTY course shared by most tests.
        /// </summary>
        static readonly Course En = Courses.ById("en-qwerty");
        static Lesson L(Course c, string id) => Courses.FindLesson(c, id).Lesson;
        static HashSet<string> Learned(Course c, string id) => new HashSet<string>(Courses.LearnedKeys(c, id));
        static CourseState Passed(params string[] ids)
        {
            var s = new CourseState();
            // A star value of 1 counts as passed. The done-share test shows that 0 does not.
            foreach (var id in ids) s.Stars[id] = 1;
            return s;
        }

        [Fact]
        public void EveryKeyboardHasACourseAndItsLessonsGiveLines()
        {
            // Each of the four keyboards has exactly one course.
            Assert.Equal(new[] { "krutidev", "mangal-inscript", "mangal-remington", "qwerty" },
                Courses.All.Select(c => c.Keyboard).OrderBy(k => k));
            Assert.Null(Courses.ById("no-such-course"));
            Assert.Equal(2, Courses.Faqs(En).Count);
            Assert.Empty(Courses.Faqs(Courses.ById("hi-remington")));
            var lesson = L(En, "en-home-words");
            // Five lines, each typeable with only the keys learned up to that lesson. The same
            // seed gives the same lines, and the seed "again" gives different ones.
            var lines = Courses.LessonLines(En, lesson);
            Assert.Equal(5, lines.Count);
            Assert.All(lines, l => Assert.True(LearnKeys.TypeableWith("qwerty", l, Learned(En, "en-home-words"))));
            Assert.Equal(lines, Courses.LessonLines(En, lesson));
            Assert.NotEqual(lines, Courses.LessonLines(En, lesson, "again"));
        }

        [Fact]
        public void EveryLessonOfEveryCourseHasText()
        {
            foreach (var c in Courses.All)
                foreach (var r in Courses.AllLessons(c))
                {
                    var lines = Courses.LessonLines(c, r.Lesson);
                    // Intro lessons have no lines. Every other lesson has at least one line, and
                    // LineUnits can break each line into units for the course's keyboard.
                    if (r.Lesson.Kind == "intro") Assert.Empty(lines);
                    else Assert.All(lines, l => Assert.NotNull(LearnKeys.LineUnits(c.Keyboard, l)));
                    if (r.Lesson.Kind != "intro") Assert.NotEmpty(lines);
                }
        }

        [Fact]
        public void KeyLessonsStartWithAWarmUpOfTheFreshKeys()
        {
            Assert.Equal("aaa ddd fff jjj kkk lll", Courses.LessonLines(En, L(En, "en-home-keys"))[0]);
            // A one-hand lesson drills only that hand's keys.
            var left = Courses.LessonLines(En, L(En, "en-top-left"));
            // Spaces removed, every character comes from the left-hand keys q w e r t g.
            Assert.All(string.Concat(left).Replace(" ", ""), ch => Assert.Contains(ch, "qwertg"));
            // Capital keys: the capitals three times, then words starting with them.
            var caps = Courses.LessonLines(En, L(En, "en-caps"));
            Assert.Equal("AAA SSS TTT MMM RRR DDD", caps[0]);
            Assert.Equal(5, caps.Count);
            // Every word after the warm-up line starts with one of the lesson's capitals.
            Assert.All(caps.Skip(1).SelectMany(l => l.Split(' ')), w => Assert.Contains(w[0], "ASTMRDIP"));
            // InScript one-touch keys: the first items are the shortcut letters.
            var hi = Courses.ById("hi-inscript");
            Assert.StartsWith("क्ष क्ष क्ष क्षा", Courses.LessonLines(hi, L(hi, "hi-in-one"))[0]);
        }

        [Fact]
        public void HalfLettersJoinWordLessonsOnlyAfterTheConjunctLesson()
        {
            // In each Hindi course, the words and test lessons before the conjunct lesson contain
            // no virama (्), so no half letters appear. A later krutidev words lesson does contain
            // them.
            foreach (var c in Courses.All.Where(c => c.Language == "hindi"))
            {
                var before = Courses.AllLessons(c).TakeWhile(r => r.Lesson.Pool != "conjunct")
                    .Where(r => r.Lesson.Kind == "words" || r.Lesson.Kind == "test");
                foreach (var r in before)
                    Assert.DoesNotContain(Courses.LessonLines(c, r.Lesson), l => l.Contains("्"));
            }
            var kd = Courses.ById("hi-krutidev");
            Assert.Contains(Courses.LessonLines(kd, L(kd, "hi-kd-words3")), l => l.Contains("्"));
        }

        [Fact]
        public void TextSentenceAndTimedLessonsFollowTheirSource()
        {
            Assert.Equal(new[] { "Dear Asha, the train reached the station at", "ten. We will meet at the old tea shop near", "the bridge.", "Please bring the red file." },
                Courses.LessonLines(En, L(En, "en-note")));
            // 1 × 30 × 5 × 2 / 40 = 7.5, which gives 8 lines. The same formula at 2 minutes gives
            // exactly 15.
            Assert.Equal(8, Courses.LessonLines(En, L(En, "en-timed")).Count);   // 1 min * 30 wpm * 5 * 2 / 40
            Assert.Equal(15, Courses.LessonLines(En, L(En, "en-final")).Count);  // 2 min
            var sentences = Courses.LessonLines(En, L(En, "en-sentences"));
            Assert.Equal(5, sentences.Count);
            Assert.All(sentences, s => Assert.Matches("[.?\"]$", s));
            // Passage lines are wrapped to at most 44 characters, and none is empty.
            Assert.All(Courses.LessonLines(En, L(En, "en-passage")), l => Assert.InRange(l.Length, 1, 44));
        }

        [Fact]
        public void AWordsLessonWithTooFewWordsFallsBackToAKeyDrill()
        {
            // A course whose only key lesson teaches F and J, followed by a words lesson with no
            // words of its own.
            var c = new Course
            {
                Id = "fj", Keyboard = "qwerty", Language = "english",
                Units = new List<Unit> { new Unit { Id = "u", Lessons = new List<Lesson> {
                    new Lesson { Id = "k", Kind = "keys", Keys = new List<string> { "KeyF", "KeyJ" } },
                    new Lesson { Id = "w", Kind = "words" } } } },
            };
            var lines = Courses.LessonLines(c, c.Units[0].Lessons[1]);
            // Without enough words, the lesson falls back to a drill of the learned keys, starting
            // with the triple warm-up.
            Assert.Equal("fff jjj", lines[0]);
            Assert.All(string.Concat(lines).Replace(" ", ""), ch => Assert.Contains(ch, "fj"));
        }

        [Fact]
        public void WeakLinesDrillTheWeakKeysFirst()
        {
            var allowed = Learned(En, "en-home-test");
            // The weak key's drill comes first, and every line uses only the allowed keys.
            var lines = Courses.WeakLines(En, new[] { "KeyF" }, allowed, "seed");
            Assert.Equal("fff", lines[0]);
            Assert.All(lines, l => Assert.True(LearnKeys.TypeableWith("qwerty", l, allowed)));
        }

        [Fact]
        public void PassRuleAndLevelEnds()
        {
            // The pairs rise from a key drill to a checkpoint to the final test.
            Assert.Equal((90.0, 0.0), Courses.PassRule(L(En, "en-home-keys")));
            Assert.Equal((92.0, 10.0), Courses.PassRule(L(En, "en-home-test")));
            Assert.Equal((95.0, 30.0), Courses.PassRule(L(En, "en-final")));
            // LevelEndOf gives the level number for a test that closes a level, and null for any
            // other lesson.
            Assert.Equal(1, Courses.LevelEndOf(En, "en-top-test"));
            Assert.Equal(2, Courses.LevelEndOf(En, "en-final"));
            Assert.Null(Courses.LevelEndOf(En, "en-home-test"));  // a checkpoint, not the level's last test
            Assert.Null(Courses.LevelEndOf(En, "en-home-words"));
        }

        [Fact]
        public void RandomSortRefusesSixtyFourItems()
        {
            // Rng is seeded by a string. The sort returns a permutation of its input, and a list
            // of 64 items throws.
            var rng = Courses.Rng("x");
            var ten = Enumerable.Range(0, 10).ToList();
            Assert.Equal(ten, Courses.V8RandomSort(ten, rng).OrderBy(x => x));
            Assert.Throws<System.NotSupportedException>(() => Courses.V8RandomSort(Enumerable.Range(0, 64).ToList(), rng));
        }

        [Fact]
        public void NewLearnerStartsAtTheFirstLessonWithTheRestLocked()
        {
            // A new learner has the intro open, the first key lesson current, and everything after
            // it locked.
            var st = LearnPath.LessonStatuses(En, new CourseState());
            Assert.Equal("open", st["en-intro"]);
            Assert.Equal("current", st["en-home-keys"]);
            Assert.Equal("locked", st["en-home-words"]);
            Assert.Equal("locked", st["en-home-test"]);
            Assert.Equal("locked", st["en-top-keys"]);
            // A locked test can still be started, for example to test out of a unit. A locked
            // words lesson cannot.
            Assert.True(LearnPath.CanStart(L(En, "en-home-test"), st["en-home-test"]));
            Assert.False(LearnPath.CanStart(L(En, "en-home-words"), st["en-home-words"]));
        }

        [Fact]
        public void ClearedDrillsOpenTheTestAndTheNextUnit()
        {
            // Passing both drills makes the unit's test current and opens the next unit's first
            // lesson. The unit after that stays locked.
            var st = LearnPath.LessonStatuses(En, Passed("en-home-keys", "en-home-words"));
            Assert.Equal("done", st["en-home-words"]);
            Assert.Equal("current", st["en-home-test"]);
            Assert.Equal("open", st["en-top-keys"]);
            Assert.Equal("locked", st["en-low-keys"]);
        }

        [Fact]
        public void APassedCheckpointOpensThroughTheUnitAfterIt()
        {
            // Passing only the unit 1 checkpoint marks it done and opens the unit after it.
            // Earlier drills become open or current, while the home test, the caps lesson and the
            // final stay locked.
            var st = LearnPath.LessonStatuses(En, Passed("en-top-test"));
            Assert.Equal("current", st["en-home-keys"]);
            Assert.Equal("open", st["en-home-words"]);
            Assert.Equal("locked", st["en-home-test"]);
            Assert.Equal("open", st["en-top-words"]);
            Assert.Equal("done", st["en-top-test"]);
            Assert.Equal("open", st["en-low-keys"]);
            Assert.Equal("locked", st["en-caps"]);
            Assert.Equal("locked", st["en-final"]);
        }

        [Fact]
        public void PlacementPicksTheLastLevelOneCheckpointAtOrBelowTheSpeed()
        {
            // 25 wpm picks the checkpoint of unit 1, and the next lesson is the first one after
            // it.
            var p = LearnPath.PlaceFor(En, 25, 95);
            Assert.Equal(("en-top-test", 1, "en-low-keys"), (p.Checkpoint, p.UnitNo, p.Next.Id));
            p = LearnPath.PlaceFor(En, 15, 95);
            Assert.Equal(("en-home-test", 0, "en-top-keys"), (p.Checkpoint, p.UnitNo, p.Next.Id));
            // 20 wpm at exactly 92% still places at the unit 1 checkpoint. 91.9% places nowhere,
            // and so does 9 wpm.
            Assert.Equal("en-top-test", LearnPath.PlaceFor(En, 20, 92).Checkpoint);
            Assert.Null(LearnPath.PlaceFor(En, 60, 91.9).Checkpoint);
            Assert.Null(LearnPath.PlaceFor(En, 9, 99).Checkpoint);
            Assert.NotEmpty(LearnPath.PlacementLines(En));
        }

        [Fact]
        public void DoneShareAndLevelCountOnlyPassedNonIntroLessons()
        {
            var s = Passed("en-home-keys", "en-home-words");
            s.Stars["en-intro"] = 1;
            s.Stars["en-top-keys"] = 0;
            // 3 of the 15 non-intro lessons gives 20.
            Assert.Equal(20, LearnPath.CourseDone(En, Passed("en-home-keys", "en-home-words", "en-home-test"))); // 3 of 15
            // Level 1 has 2 of 7 passed, about 28.6, reported as 29. The intro's star and the
            // zero-star lesson are not counted.
            Assert.Equal(new List<(int, double)> { (1, 29), (2, 0) }, LearnPath.LevelsDone(En, s));           // 2 of 7
            Assert.Equal(1, LearnPath.CurrentLevel(En, new CourseState()));
            // Passing the home checkpoint stays in level 1. The unit 1 checkpoint moves the
            // learner to level 2.
            Assert.Equal(1, LearnPath.CurrentLevel(En, Passed("en-home-test")));
            Assert.Equal(2, LearnPath.CurrentLevel(En, Passed("en-top-test")));
            Assert.Equal(2, LearnPath.CurrentLevel(En, Passed("en-top-test", "en-final")));
        }

        [Fact]
        public void TypeablePassageCleansTextAndNeedsNineTenthsTypeable()
        {
            // Curly quotes, the em dash, the curly apostrophe, the ellipsis character and double
            // spaces are replaced with plain ones.
            Assert.Equal("He said \"fine\" - it's done...", LearnPath.TypeablePassage(En, "He  said “fine” — it’s done…"));
            // The untypeable word is dropped. 9 of 10 words typeable is enough, while 8 of 10
            // gives null.
            Assert.Equal("a b c d e f g h i", LearnPath.TypeablePassage(En, "a b c d e f g h i जल"));
            Assert.Null(LearnPath.TypeablePassage(En, "a b c d e f g h जल जल"));
            // The krutidev course turns the candrabindu into an anusvara. The InScript course
            // keeps it.
            Assert.Equal("गांव में", LearnPath.TypeablePassage(Courses.ById("hi-krutidev"), "गाँव में"));
            Assert.Equal("गाँव में", LearnPath.TypeablePassage(Courses.ById("hi-inscript"), "गाँव में"));
        }
    }
}
