/*
 * Turns text into the key presses that type it on the qwerty, InScript, Remington and Kruti Dev
 * boards, then names and labels those keys and maps each key to a finger. Key ids end in "+" when
 * Shift is held, and a line with any character the board cannot type gives null rather than a
 * partial list. The tests also check that Engine.PressKey accepts a one-touch InScript conjunct
 * key, and that Kruti Dev text converts both ways for a reph over a nukta letter.
 */
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Games;
using GALBERIX.Core.Keyboards;
using GALBERIX.Core.Learn;
using Xunit;

namespace GALBERIX.Tests
{
    // Text to key steps, key labels and fingers, and the Kruti Dev conversion they rest on.
    public class KeysTests
    {
        /// <summary>
        /// Flattens the units into one sequence of key ids in typing order, so each assertion
        /// compares a whole sequence.
        /// </summary>
        static IEnumerable<string> Ids(List<TextUnit> units) => units.SelectMany(u => u.Keys.Select(k => k.Id));

        [Fact]
        public void LineUnitsGiveTheKeysOfEachCharacter()
        {
            var units = LearnKeys.LineUnits("qwerty", "Hi!");
            // "!" is Shift+Digit1 on qwerty, so it carries the "+" suffix just like the capital H.
            Assert.Equal(new[] { "KeyH+", "KeyI", "Digit1+" }, Ids(units));
            // Shift is pressed with the other hand.
            Assert.Equal(new[] { "ShiftLeft", null, "ShiftRight" }, units.Select(u => u.Keys[0].ShiftCode));
            Assert.Null(LearnKeys.LineUnits("qwerty", "café"));
        }

        [Fact]
        public void HindiUnitsAreClustersOnEachBoard()
        {
            var ins = LearnKeys.LineUnits("mangal-inscript", "क्षमा");
            Assert.Equal(new[] { "क्ष", "मा" }, ins.Select(u => u.Text));
            // Without the third argument the conjunct is spelled with three keys, for five keys in
            // all. With true, the single Digit7+ replaces those three keys.
            Assert.Equal(new[] { "KeyK", "KeyD", "Comma+", "KeyC", "KeyE" }, Ids(ins));
            Assert.Equal(new[] { "Digit7+", "KeyC", "KeyE" }, Ids(LearnKeys.LineUnits("mangal-inscript", "क्षमा", true)));
            var kd = LearnKeys.LineUnits("krutidev", "किताब");
            Assert.Equal(new[] { "कि", "ता", "ब" }, kd.Select(u => u.Text));
            // The first cluster starts with KeyF before KeyD, so on Kruti Dev the vowel sign's key
            // is typed before the consonant's key.
            Assert.Equal(new[] { "KeyF", "KeyD", "KeyR", "KeyK", "KeyC" }, Ids(kd));
            Assert.Null(LearnKeys.LineUnits("mangal-remington", "ङ"));
        }

        [Fact]
        public void TypeableWithNeedsEveryKeyButSpace()
        {
            var keys = new HashSet<string> { "KeyS", "KeyA", "KeyD" };
            // Space is not in the set, yet "sad dad" passes. "lad" needs KeyL, and "é" has no key
            // at all, so both lines fail.
            Assert.True(LearnKeys.TypeableWith("qwerty", "sad dad", keys));
            Assert.False(LearnKeys.TypeableWith("qwerty", "sad lad", keys));
            Assert.False(LearnKeys.TypeableWith("qwerty", "é", keys));
        }

        [Fact]
        public void KeyLabelsAndNamesShowWhatTheBoardTypes()
        {
            Assert.Equal(new[] { "a", "A" }, LearnKeys.KeyLabels("qwerty")["KeyA"]);
            Assert.Equal(new[] { "क", "ख" }, LearnKeys.KeyLabels("mangal-inscript")["KeyK"]);
            // The shifted label of KeyD on Kruti Dev is the half form, the letter with its virama.
            Assert.Equal(new[] { "क", "क्" }, LearnKeys.KeyLabels("krutidev")["KeyD"]);
            Assert.Equal("ि", LearnKeys.KeyLabels("mangal-remington")["KeyF"][0]);
            // KeyName writes a trailing "+" as "Shift + ". On a Hindi board it adds the typed
            // character in parentheses, while Space stays plain.
            Assert.Equal("Shift + KeyA", LearnKeys.KeyName("qwerty", "KeyA+"));
            Assert.Equal("KeyK (क)", LearnKeys.KeyName("mangal-inscript", "KeyK"));
            Assert.Equal("Space", LearnKeys.KeyName("krutidev", "Space"));
        }

        [Fact]
        public void FingerOfReadsTheKeyWithoutItsShift()
        {
            // The "+" is dropped before the lookup, so KeyA+ gets the same finger as KeyA. F13
            // gets "th", the same as Space.
            Assert.Equal("lp", LearnKeys.FingerOf("KeyA+"));
            Assert.Equal("ri", LearnKeys.FingerOf("KeyJ"));
            Assert.Equal("th", LearnKeys.FingerOf("Space"));
            Assert.Equal("th", LearnKeys.FingerOf("F13"));
        }

        [Fact]
        public void AOneTouchInscriptKeyTypesAWholeConjunct()
        {
            // One row holding the two InScript units. Engine.Start is the cursor before the first
            // key.
            var rows = new List<Row> { new Row { Units = LearnKeys.LineUnits("mangal-inscript", "क्षमा") } };
            var r = Engine.PressKey(rows, Engine.Start, "Digit7+", "mangal-inscript");
            Assert.True(r.Ok);
            // The one press covers a span of 3, the three keys of the spelled-out form. The wanted
            // key is Digit7+, the cursor lands at Cursor(0, 1, 0), and the unit is marked done.
            Assert.Equal((3, "Digit7+", new Cursor(0, 1, 0), true), (r.Span, r.Want, r.Cursor, r.UnitDone));
            Assert.False(Engine.PressKey(rows, Engine.Start, "Digit6+", "mangal-inscript").Ok); // त्र is not क्ष
            // The shortcut is refused on Kruti Dev. It is also refused once the cursor is one key
            // into the unit.
            Assert.False(Engine.PressKey(rows, Engine.Start, "Digit7+", "krutidev").Ok);
            Assert.False(Engine.PressKey(rows, new Cursor(0, 0, 1), "Digit7+", "mangal-inscript").Ok);
        }

        [Fact]
        public void RephOverANuktaLetterConverts()
        {
            // In Kruti Dev input the reph mark Z follows a nukta letter's "+", and ToKruti gives
            // the same order back. With a plain letter, as in कर्म, Z comes straight after the
            // consonant with no "+".
            Assert.Equal("र्ज़", KrutiDev.ToUnicode("t+Z"));
            Assert.Equal("फ़र्ज़", KrutiDev.ToUnicode("Q+t+Z"));
            Assert.Equal("Q+t+Z", RemingtonKeys.ToKruti("फ़र्ज़"));
            Assert.Equal("et+Z", RemingtonKeys.ToKruti("मर्ज़"));
            Assert.Equal("deZ", RemingtonKeys.ToKruti("कर्म"));
            // The converted form can also be split into Kruti Dev lesson units.
            Assert.NotNull(LearnKeys.LineUnits("krutidev", "फ़र्ज़"));
        }
    }
}
