/*
 * Exercises the two arcade games behind Arcade: Bubbles, where letters rise and are popped by a
 * key press or a tap, and WordTris, where words fall into a pit and are typed away. Each test
 * builds a state with NewBubbles or NewWordTris, drives it with Tick, Press, Tap or Release, and
 * asserts on the kinds of the returned events and on the state's counters. Time steps and the
 * random source are passed in, a fixed 0.5 or 0 here, so spawns and deck picks repeat exactly from
 * run to run.
 */
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Games;
using Xunit;

namespace GALBERIX.Tests
{
    // Bubbles and WordTris rules.
    public class ArcadeTests
    {
        /// <summary>
        /// Fixed random source for Tick, so a spawned bubble's position is known in advance; the
        /// first test expects X to be 0.5.
        /// </summary>
        static double Half() => 0.5;

        /// <summary>
        /// Builds a "home" state holding only the given bubbles, each with speed 1. Ids come from
        /// NextId in order, so the tests can refer to them as 1, 2, 3.
        /// </summary>
        static BubblesState WithBubbles(params (string Key, double Y)[] bubbles)
        {
            var s = Arcade.NewBubbles("home");
            foreach (var (key, y) in bubbles) s.Bubbles.Add(new Bubble { Id = s.NextId++, Ch = key, Key = key, Y = y, V = 1 });
            // A long countdown keeps a new bubble from spawning during the 0.1 steps the tests
            // take.
            s.SpawnIn = 10;
            return s;
        }

        [Fact]
        public void BubblesSpawnRiseAndPop()
        {
            var s = Arcade.NewBubbles("home");
            s.SpawnIn = 0.05;
            // The 0.05 countdown runs out inside the capped 0.1 step, so exactly one bubble
            // appears, and the next countdown is 0.75.
            Arcade.Tick(s, 0.5, Half);                       // dt is capped at 0.1
            var b = s.Bubbles.Single();
            Assert.Equal(("g", 0.5, -0.04, 1.0, 3), (b.Key, b.X, b.Y, b.V, b.Hue));
            Assert.Equal(0.75, s.SpawnIn);
            Assert.Equal(0.1, s.T);
            // A capital G pops the bubble whose key is "g". The first pop pays 10 points at combo
            // 1 and takes the bubble out.
            var ev = Arcade.Press(s, "G");
            Assert.Equal(("pop", 10, 1), (ev.Single().Kind, ev[0].Points, ev[0].Combo));
            Assert.Empty(s.Bubbles);
        }

        [Fact]
        public void BubblePoolsKeepSingleKeyLetters()
        {
            Assert.Equal("asdfghjkl", string.Concat(Arcade.BubblePool("home").Select(l => l.Key)));
            // An unknown mode falls back to the full 26-letter pool.
            Assert.Equal(26, Arcade.BubblePool("no-such-mode").Count);
            var ins = Arcade.BubblePool("hi-swar", "mangal-inscript");
            Assert.Equal(11, ins.Count);                      // अं and अः are two code points
            Assert.Equal("KeyD+", ins.Single(l => l.Ch == "अ").Key);
            Assert.Equal(new[] { "अ", "इ", "उ", "ऋ", "ए" }, Arcade.BubblePool("hi-swar", "krutidev").Select(l => l.Ch));
            // In the tap pool every entry's key is its own character.
            Assert.All(Arcade.BubblePool("hi-tap", "krutidev"), l => Assert.Equal(l.Ch, l.Key));
        }

        [Fact]
        public void AMissedBubbleCostsALifeAndTheLastEndsTheGame()
        {
            // With speed 1 and a 0.1 step, a bubble at Y 0.99 goes past 1 and is missed. That
            // costs one of the three lives and resets the combo.
            var s = WithBubbles(("a", 0.99));
            s.Combo = 4;
            Assert.Equal("miss", Arcade.Tick(s, 0.1, Half).Single().Kind);
            Assert.Equal((2, 0), (s.Lives, s.Combo));
            s = WithBubbles(("a", 0.99));
            s.Lives = 1;
            // With one life left, the miss is followed by "over". After that, Tick and Press
            // return no events at all.
            Assert.Equal(new[] { "miss", "over" }, Arcade.Tick(s, 0.1, Half).Select(e => e.Kind));
            Assert.True(s.Over);
            Assert.Empty(Arcade.Tick(s, 0.1, Half));
            Assert.Empty(Arcade.Press(s, "a"));
        }

        [Fact]
        public void PressesPopTheHighestMatchScoreCombosAndLevelUp()
        {
            // Two "a" bubbles are present. The press must take the one with the larger Y, which is
            // Id 2 at 0.6.
            var s = WithBubbles(("a", 0.2), ("a", 0.6), ("s", 0.3));
            s.Combo = 12;
            s.Popped = 5;
            var ev = Arcade.Press(s, "a");
            // The combo goes from 12 to 13, but the points stay at the cap of 20. The pop brings
            // Popped to six, and a level event for level 2 follows it.
            Assert.Equal((2, 20), (ev[0].Id, ev[0].Points));  // the higher bubble; points capped at 20
            Assert.Equal(("level", 2), (ev[1].Kind, ev[1].Level));
            // A key with no bubble is a wrong press: Combo drops to 0 and Wrong becomes 1.
            Assert.Equal("wrong", Arcade.Press(s, "k").Single().Kind);
            Assert.Equal((0, 1), (s.Combo, s.Wrong));
            // A tap on an Id that does not exist yields nothing and, as the next asserts show, is
            // not counted as wrong. Tapping Id 3 pops the "s" bubble.
            Assert.Empty(Arcade.Tap(s, 99));
            Assert.Equal("pop", Arcade.Tap(s, 3)[0].Kind);
            Assert.Equal(1, s.Wrong);
            // 7 pops out of 8 attempts is 7 / 8 = 87.5.
            Assert.Equal(87.5, Arcade.AccuracyOf(s));         // 7 pops, 1 wrong
            // A state with no pops and no misses gives 0.
            Assert.Equal(0, Arcade.AccuracyOf(Arcade.NewBubbles("home")));
        }

        [Fact]
        public void WordTrisDecksComeFromTheWordLists()
        {
            // The deck keeps the word list's order.
            Assert.Equal(new[] { "bibliophile", "apiary", "invisible", "abandon", "candid", "vivid", "ancient", "generous" },
                Arcade.WordTrisDeck("exam", "qwerty").Select(c => c.Word));
            Assert.Equal("act", Arcade.WordTrisDeck("common", "qwerty")[0].Word);
            var hi = Arcade.WordTrisDeck("hi-exam", "krutidev");
            Assert.Equal(8, hi.Count);
            var jal = hi.Single(c => c.Word == "जल");
            // With krutidev, जल needs two keys, and each of its two parts takes one key.
            Assert.Equal(new[] { "KeyT", "KeyY" }, jal.Keys);
            Assert.Equal(new List<(string, int)> { ("ज", 1), ("ल", 1) }, jal.Parts);
            // Cards are ordered by key count, never decreasing.
            Assert.True(hi.Zip(hi.Skip(1), (a, b) => a.Keys.Count <= b.Keys.Count).All(x => x));
        }

        [Fact]
        public void WordsDropFallAndLand()
        {
            var deck = new List<Card> { Card.Of("cat"), Card.Of("lion"), Card.Of("elephant") };
            var s = Arcade.NewWordTris("common");
            // With the pick function returning 0, the first fitting word "cat" enters the pit at Y
            // -1.
            Arcade.Tick(s, 0.1, deck, () => 0);
            var b = s.Falling.Single();
            Assert.Equal(("cat", -1.0), (b.Word, b.Y));
            // Placing the block just above row 9 makes the next 0.1 step land it on row 9. A new
            // word is then dropped.
            b.Y = 8.95;
            Assert.Equal("land", Arcade.Tick(s, 0.1, deck, () => 0)[0].Kind);
            Assert.Equal(9, s.Stack.Single().Y);
            Assert.Equal("lion", s.Falling.Single().Word);     // "cat" is used: the next fitting word
        }

        [Fact]
        public void AFullPitEndsWordTris()
        {
            var s = Arcade.NewWordTris("common");
            // Nine blocks fill the pit, so landing a tenth ends the game. The empty deck leaves
            // nothing else to drop.
            for (int i = 0; i < 9; i++) s.Stack.Add(new Block { Id = 100 + i, Word = "x" });
            s.Falling.Add(new Block { Id = 1, Word = "cat", Y = -0.05 });
            Assert.Equal(new[] { "land", "over" }, Arcade.Tick(s, 0.1, new List<Card>(), () => 0).Select(e => e.Kind));
            Assert.True(s.Over);
        }

        [Fact]
        public void TypingAWordLocksScoresAndClearsIt()
        {
            var s = Arcade.NewWordTris("common");
            s.Falling.Add(new Block { Id = 1, Word = "cat" });
            // A wrong key while nothing is locked locks nothing.
            Assert.Equal("wrong", Arcade.Press(s, "x").Single().Kind);
            Assert.Null(s.Lock);
            // The first correct letter locks block 1 and types that letter.
            Assert.Equal(new[] { "lock", "letter" }, Arcade.Press(s, "C").Select(e => e.Kind));
            Assert.Equal("wrong", Arcade.Press(s, "x").Single().Kind);
            Assert.Equal(1, s.Lock);                            // a mistake keeps the word locked
            Assert.Equal("release", Arcade.Release(s).Single().Kind);
            // After the release, typing c again leaves Points at 10.
            Arcade.Press(s, "c");
            Assert.Equal(10, s.Points);                         // the first letter is not paid twice
            Arcade.Press(s, "a");
            var ev = Arcade.Press(s, "t");
            Assert.Equal(("clear", 45, 1), (ev[1].Kind, ev[1].Points, ev[1].Streak)); // 3 x 10 + 3 x 5
            Assert.Equal((45, 1, 0), (s.Points, s.Cleared, s.Falling.Count));
            // 4 correct keys and 2 wrong give 4 / 6, rounded to two places.
            Assert.Equal(66.67, Arcade.AccuracyOf(s));          // 4 keys (c twice), 2 wrong
            // Release with no word locked returns no events.
            Assert.Empty(Arcade.Release(s));
        }

        [Fact]
        public void AOneTouchPressCountsItsKeysAndTheThirdClearLevelsUp()
        {
            var s = Arcade.NewWordTris("hi-common");
            // Two clears are already counted, so this third clear also raises the level.
            s.Cleared = 2;
            // Keys gives each key the word takes. The counts passed to Press below are checked
            // against these five keys.
            s.Falling.Add(new Block { Id = 1, Word = "क्षमा", Keys = new List<string> { "KeyK", "KeyD", "Comma+", "KeyC", "KeyE" } });
            Arcade.Press(s, "KeyK");
            Arcade.Press(s, "Digit7+", 3);                      // stands for the two keys left of क्ष, and one more
            // 1 key plus the 3 the one-touch press counts gives 4.
            Assert.Equal(4, s.Typed);
            // This press claims 5 keys when only 1 is left. The key count stops at the word's 5.
            var ev = Arcade.Press(s, "KeyE", 5);
            Assert.Equal(new[] { "letter", "clear", "level" }, ev.Select(e => e.Kind));
            Assert.Equal(5, s.Keys);                             // never past the word's end
        }

        [Fact]
        public void SplitTypedCutsOnWholeParts()
        {
            // Without Parts, each letter is one key, so 2 keys split "cat" after "ca". A count
            // past the end gives the whole word.
            Assert.Equal(("ca", "t"), Arcade.SplitTyped(new Block { Word = "cat" }, 2));
            Assert.Equal(("cat", ""), Arcade.SplitTyped(new Block { Word = "cat" }, 5));
            var b = new Block { Word = "क्षमा", Parts = new List<(string, int)> { ("क्ष", 3), ("मा", 2) } };
            // क्ष takes 3 keys, so after 2 keys no part is complete and nothing counts as typed. 4
            // keys complete only क्ष; 5 complete both parts.
            Assert.Equal(("", "क्षमा"), Arcade.SplitTyped(b, 2));
            Assert.Equal(("क्ष", "मा"), Arcade.SplitTyped(b, 4));
            Assert.Equal(("क्षमा", ""), Arcade.SplitTyped(b, 5));
        }
    }
}
