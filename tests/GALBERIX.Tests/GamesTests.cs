/*
 * Checks the core's pure game helpers with fixed inputs: the A to Z letter sets and their key
 * units for each layout, Vocab loading, row building and deck dealing, the scoring and labels of
 * game runs, and the word-by-word analysis of key presses after a game. Randomness is taken out by
 * passing the deck functions a fixed number in place of a random source, so the expected orders
 * are exact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Games;
using GALBERIX.Core.Learn;
using Xunit;

namespace GALBERIX.Tests
{
    // A to Z, Vocab, game scores and the after-game word analysis.
    public class GamesTests
    {
        [Fact]
        public void AtoZLettersBecomeUnitsOfTheirKeys()
        {
            // Each language offers two modes; za runs backwards, so its first letter is z, and an
            // unknown mode falls back to the Vyanjan list itself.
            Assert.Equal(new[] { "az", "za" }, AtoZ.ModesFor("english").Select(m => m.Id));
            Assert.Equal(new[] { "swar", "vyanjan" }, AtoZ.ModesFor("hindi").Select(m => m.Id));
            Assert.Equal("z", AtoZ.Letters("za")[0]);
            Assert.Same(AtoZ.Vyanjan, AtoZ.Letters("other"));
            // Units returns the typeable units together with the letters the layout cannot type:
            // qwerty covers all 26 letters, while krutidev skips one swar letter.
            var (az, none) = AtoZ.Units("az", "qwerty");
            Assert.Equal(26, az.Count);
            Assert.Empty(none);
            var (swar, skipped) = AtoZ.Units("swar", "krutidev");
            Assert.Equal(new[] { "ऊ" }, skipped);
            // On krutidev one letter takes two key presses, in the order listed.
            Assert.Equal(new[] { "KeyV", "KeyK" }, swar.Single(u => u.Text == "आ").Keys.Select(k => k.Id));
            // A conjunct on mangal-inscript needs three keys.
            Assert.Equal(3, AtoZ.Units("vyanjan", "mangal-inscript").Units.Single(u => u.Text == "क्ष").Keys.Count);
        }

        [Fact]
        public void AtoZTimesAndSlowestLetters()
        {
            // Press times are milliseconds from the start, and they come back as seconds spent on
            // each letter, measured from the previous press: 1000 to 1500 gives 0.5, 1500 to 3500
            // gives 2, and the first letter counts as 0.
            Assert.Equal(new List<double> { 0, 0.5, 2 }, AtoZ.LetterTimes(new double[] { 1000, 1500, 3500 }));
            // The gaps are 1 s for b, 3 s for c and 0.5 s for d, so the two slowest are c and then
            // b, listed slowest first.
            var slow = AtoZ.Slowest(new[] { "a", "b", "c", "d" }, new double[] { 0, 1000, 4000, 4500 }, 2);
            Assert.Equal(new List<(string, double)> { ("c", 3), ("b", 1) }, slow);
        }

        [Fact]
        public void VocabLoadsAndBuildsRows()
        {
            var en = Vocab.Load("english");
            // The English list holds 13 items, and a second Load returns the very same list
            // instance.
            Assert.Equal(13, en.Count);
            Assert.Same(en, Vocab.Load("english"));
            // Only the three items in the syn category pass the filter.
            Assert.Equal(3, Vocab.RoundPool(en, new[] { "syn" }, "qwerty").Count);
            var hi = Vocab.Load("hindi");
            // An empty category list keeps every item; on krutidev, an item containing a letter
            // the layout cannot type is dropped.
            Assert.Equal(hi.Count, Vocab.RoundPool(hi, new string[0], "mangal-inscript").Count);
            Assert.DoesNotContain(Vocab.RoundPool(hi, new string[0], "krutidev"), i => i.Id == "hi-paryay-2"); // ङ has no Remington key
            var row = Vocab.Row(hi.Single(i => i.Id == "hi-muhavara-1"), "mangal-remington");
            // The row ends with a space unit whose first key is Space, and it carries the item's
            // tag and id.
            Assert.Equal("आंख का तारा - बहुत प्यारा ", string.Concat(row.Units.Select(u => u.Text)));
            Assert.Equal(("muhavara", "hi-muhavara-1", false, "Space"), (row.Tag, row.Id, row.Top, row.Units.Last().Keys[0].Id));
            Assert.True(Vocab.Row(hi[0], "mangal-inscript").Top);
            // A word the layout cannot type gives a null row instead of a partial one.
            Assert.Null(Vocab.Row(new VocabItem { L = "वाङ्मय" }, "krutidev"));
        }

        /// <summary>
        /// Makes n syn items with ids i0, i1, and so on; the listed indices get T = 1, and the
        /// others have no T.
        /// </summary>
        static List<VocabItem> Items(int n, params int[] top) =>
            Enumerable.Range(0, n).Select(i => new VocabItem { Id = "i" + i, C = "syn", L = "w", T = top.Contains(i) ? 1 : (int?)null }).ToList();
        /// <summary>
        /// Passed where a random number is wanted; the exact orders expected below depend on it.
        /// </summary>
        static double Keep() => 0.999999;   // the shuffle leaves the order as it is

        [Fact]
        public void DeckOrderPutsPriorityCardsFirstAndAStruggledWordEveryFifth()
        {
            // Trace: the priority items i2 and i7 come first, then the rest keep their order,
            // except that the missed i5 is pulled forward to the fifth place; the missed id gone,
            // which is not in the pool, is ignored.
            var deck = Vocab.DeckOrder(Items(10, 2, 7), new DeckState { Miss = { "i5", "gone" } }, Keep);
            Assert.Equal(new[] { "i2", "i7", "i0", "i1", "i5", "i3", "i4", "i6", "i8", "i9" }, deck.Select(i => i.Id));
            var pool = Items(60);
            var seen = new DeckState { Seen = { "i0", "i1", "i2", "i3", "i4" } };
            // DeckOrder leaves out the five seen items (60 - 5 = 55), while DealRound still deals
            // all 60 and puts the seen ones at the end.
            Assert.Equal(55, Vocab.DeckOrder(pool, seen, Keep).Count);
            var dealt = Vocab.DealRound(pool, seen, Keep);
            Assert.Equal(60, dealt.Count);
            Assert.Equal(new[] { "i0", "i1", "i2", "i3", "i4" }, dealt.Skip(55).Select(i => i.Id).OrderBy(x => x));
        }

        [Fact]
        public void PassesRestartAndRoundsRecordSeenAndStruggledWords()
        {
            var pool = Items(60);
            var ten = new DeckState { Seen = pool.Take(10).Select(i => i.Id).ToList() };
            // With ten items seen the same state is returned; with eleven a new pass starts,
            // keeping only the seen ids that are outside the pool, plus the missed list.
            Assert.Same(ten, Vocab.StartPass(ten, pool));
            var many = new DeckState { Seen = pool.Take(11).Select(i => i.Id).Append("other").ToList(), Miss = { "i3" } };
            var fresh = Vocab.StartPass(many, pool);
            Assert.Equal(new[] { "other" }, fresh.Seen);
            Assert.Equal(new[] { "i3" }, fresh.Miss);

            var d = new DeckState { Seen = { "a" }, Miss = { "b", "c" } };
            // Trace: the played ids join Seen after the existing one without repeats (a, then b
            // and d); b was answered correctly and leaves Miss, while d and a were missed and go
            // to the end of it.
            var saved = Vocab.SaveRound(d, 10, new[] { ("b", true), ("d", false), ("a", false) });
            Assert.Equal(new[] { "a", "b", "d" }, saved.Seen);
            Assert.Equal(new[] { "c", "d", "a" }, saved.Miss);
            // With 3 as the limit, the same kind of save leaves Seen empty.
            Assert.Empty(Vocab.SaveRound(d, 3, new[] { ("b", true), ("d", true) }).Seen);
        }

        static readonly DateTimeOffset Now = new DateTimeOffset(2024, 5, 1, 10, 0, 0, TimeSpan.Zero);

        [Fact]
        public void GameRunsAreScoredByHowTheGameIsPlayed()
        {
            // Trace: 250 characters in 60 s at five characters a word make 50 wpm, which is also a
            // race's score, and 10 errors give 250 / 260 = 96.15% accuracy.
            var race = GameScores.MakeRun("race", "english", "qwerty", 60, 250, 10, words: 50, track: "en-101", now: Now);
            Assert.Equal((50.0, 50.0, 96.15, 50, null, "en-101"), (race.Score, race.Wpm, race.Accuracy, race.Words, race.Level, race.Track));
            // The id is the run time in Unix milliseconds, and At is the same moment as ISO UTC
            // text with milliseconds.
            Assert.Equal((Now.ToUnixTimeMilliseconds().ToString(), "2024-05-01T10:00:00.000Z", false), (race.Id, race.At, race.Ranked));
            // Bubbles is scored by the points passed in; A to Z by its seconds rounded to two
            // places (12.346 becomes 12.35).
            Assert.Equal(730, GameScores.MakeRun("bubbles", "home", "qwerty", 60, 40, 2, points: 730, level: 3).Score);
            Assert.Equal(12.35, GameScores.MakeRun("atoz", "az", "qwerty", 12.346, 26, 0).Score);
            // Zero time and zero characters give 0 wpm and 0 accuracy, and Words stays null when
            // no count is passed.
            var empty = GameScores.MakeRun("vocab", "60", "qwerty", 0, 0, 0);
            Assert.Equal((0.0, 0.0, (int?)null), (empty.Wpm, empty.Accuracy, empty.Words));
            // In A to Z a lower time beats a higher one; in a race it does not.
            Assert.True(GameScores.Beats("atoz", 10, 12));
            Assert.False(GameScores.Beats("race", 10, 12));
        }

        [Fact]
        public void ScoresAndModesReadBack()
        {
            // Points use Indian digit grouping and are rounded, seconds show two decimals, and wpm
            // is rounded to a whole number.
            Assert.Equal("12,34,567 pts", GameScores.ShowScore("wordtris", 1234567.4));
            Assert.Equal("12.50 s", GameScores.ShowScore("atoz", 12.5));
            Assert.Equal("50 wpm", GameScores.ShowScore("race", 49.6));
            Assert.Equal(("z to a", "z से a"), GameScores.ModeLabel("atoz", "za"));
            // An unknown A to Z mode comes back as its own id in both languages.
            Assert.Equal(("xx", "xx"), GameScores.ModeLabel("atoz", "xx"));
            Assert.Equal(("Home row", "होम रो"), GameScores.ModeLabel("bubbles", "home"));
            Assert.Equal(("Exam words", "परीक्षा के शब्द"), GameScores.ModeLabel("wordtris", "exam"));
            // Vocab modes are given in seconds: 90 becomes 1.5 min, while 30 stays as seconds.
            Assert.Equal(("1.5 min", "1.5 मिनट"), GameScores.ModeLabel("vocab", "90"));
            Assert.Equal(("30 sec", "30 सेकंड"), GameScores.ModeLabel("vocab", "30"));
            Assert.Equal(("Hindi", "हिंदी"), GameScores.ModeLabel("race", "hindi"));
            Assert.Equal(("English", "अंग्रेज़ी"), GameScores.ModeLabel("race", "english"));
        }

        /// <summary>
        /// A press on row 0 that wants K; Got defaults to K, so a press counts as correct unless
        /// got is given.
        /// </summary>
        static GamePress G(int unit, double t, string got = null, int? missed = null, bool? erased = null) =>
            new GamePress { Row = 0, Unit = unit, Want = "K", Got = got ?? "K", T = t, Missed = missed, Erased = erased };

        [Fact]
        public void TypedWordsShowSlipsSkipsAndStops()
        {
            // The units of the line are indexed across it: a 0, b 1, space 2, c 3, d 4, space 5, e
            // 6, f 7.
            var rows = new List<Row> { new Row { Units = LearnKeys.LineUnits("qwerty", "ab cd ef") } };
            var presses = new List<GamePress>
            {
                G(0, 0), G(1, 100, "X"), G(1, 200), G(2, 300), G(3, 400), G(4, 3000), G(5, 3100),
                G(6, 3200, "Space", missed: 2),
            };
            // Trace: ab has a wrong X press before the right b; cd is slow; on e the press typed
            // Space with two units missed, so ef is both left and cut.
            var words = GameAnalysis.TypedWords(rows, new Cursor(1, 0, 0), presses).Single();
            Assert.Equal(new[] { "ab", "cd", "ef" }, words.Select(w => w.Text));
            Assert.Equal(new[] { "X" }, words[0].Misses);
            Assert.Equal((true, false), (words[0].Left, words[0].Slow));
            Assert.True(words[1].Slow);                         // 2600 ms after the last key, past 1200
            Assert.Equal((true, true), (words[2].Left, words[2].Cut));
            var sum = GameAnalysis.WordSummary(new List<List<WordView>> { words });
            Assert.Equal((3, 2, 2, 1, 1, 0), (sum.Words, sum.Slipped, sum.Left, sum.Stops, sum.CleanRun, sum.Drills));
            var drill = new List<Row> { new Row { Units = LearnKeys.LineUnits("qwerty", "12"), Tag = "keys" } };
            // A row tagged keys marks its word as a drill.
            Assert.True(GameAnalysis.TypedWords(drill, new Cursor(0, 1, 0), new[] { G(0, 0) }).Single().Single().Drill);
        }

        [Fact]
        public void SpeedThirdsAndListedKeyPresses()
        {
            // Trace over a 30 s run cut into 10 s thirds: ten correct presses in the first third
            // are 60 a minute, or 12 wpm at five a word; the five at 15 s make 6; the wrong press
            // and the erased press in the last third count for nothing.
            var presses = Enumerable.Repeat(G(0, 1000), 10).Concat(Enumerable.Repeat(G(0, 15000), 5))
                .Append(G(0, 25000, "X")).Append(G(0, 26000, erased: true)).ToList();
            Assert.Equal(new double[] { 12, 6, 0 }, GameAnalysis.SpeedThirds(presses, 30));
            // Of the two wrong presses on unit 1, only the later one (at 2) is listed, together
            // with the wrong press on unit 0 and the correct press on unit 3.
            var listed = GameAnalysis.KeyPresses(new[] { G(0, 0, "X"), G(1, 1, "X"), G(1, 2, "X"), G(3, 3) });
            Assert.Equal(new double[] { 0, 2, 3 }, listed.Select(p => p.T));
        }
    }
}
