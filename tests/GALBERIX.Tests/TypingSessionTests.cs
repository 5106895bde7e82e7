/*
 * Drives a TypingSession through a fake text box and a millisecond clock that the tests advance by
 * hand, then checks the attempt that the session hands to OnFinish. Each simulated key goes to
 * KeyDown first. When KeyDown returns false, the helper makes the native edit itself, then calls
 * Input and Tick. Both sessions in one test share the same box, so a test that starts a second
 * session clears it first. The cases cover backspace policies, spacing and word limits, the time
 * limit and sleep pauses, and two keyboard engines.
 */
using GALBERIX.Core.Keyboards;
using GALBERIX.Core.Models;
using GALBERIX.Core.Typing;
using Xunit;

namespace GALBERIX.Tests
{
    public class TypingSessionTests
    {
        // The text box a screen hands the session; its caret stays at the end.
        class Box : ITypingBox
        {
            public string Value { get; set; } = "";
            public int SelectionStart => Value.Length;
            public int SelectionEnd => Value.Length;
            public bool Focused = true;
            /// <summary>
            /// Appends to Value, since the caret always sits at the end.
            /// </summary>
            public void SetRangeText(string text) => Value += text;
            public void CaretToEnd() { }
            public void Focus() => Focused = true;
            public void Blur() => Focused = false;
        }

        /// <summary>
        /// Fake time in milliseconds, read by both clocks given to the session; Press adds 200 per
        /// key.
        /// </summary>
        double _now;
        readonly Box _box = new Box();
        /// <summary>
        /// Stays null until the session finishes and calls OnFinish.
        /// </summary>
        RawAttempt _attempt;

        TypingSession Start(SessionOptions o)
        {
            // Replaces any OnFinish the test set, so every finished attempt lands in _attempt.
            o.OnFinish = a => _attempt = a;
            if (o.DurationSec == 0) o.DurationSec = 60;
            // Both clocks read the same _now, one as a double and one truncated to long.
            return new TypingSession(o, _box, () => _now, () => (long)_now);
        }

        // A key as the platform delivers it: the session first, then the native edit and the input event.
        void Press(TypingSession s, string key, string code = "", bool altGr = false)
        {
            // True means the session handled or blocked the key, so the native edit is skipped;
            // the Backspace branch assumes the box is not empty.
            if (!s.KeyDown(new KeyInput { Key = key, Code = code, AltGr = altGr }))
            {
                if (key == "Backspace") _box.Value = _box.Value.Substring(0, _box.Value.Length - 1);
                else _box.SetRangeText(key);
            }
            // Input comes after the edit, as the input event follows the native change; only then
            // does time move and Tick run.
            s.Input();
            _now += 200;
            s.Tick();
        }

        void Type(TypingSession s, string text)
        {
            foreach (char c in text) Press(s, c.ToString());
        }

        [Fact]
        public void KeystrokesBecomeAnAttempt()
        {
            int firstKeys = 0, starts = 0;
            var s = Start(new SessionOptions { Text = "the cat sat", OnFirstKey = () => firstKeys++, OnStart = () => starts++ });
            Type(s, "the cst");
            Press(s, "Backspace");
            Press(s, "Backspace");
            Type(s, "at sat");
            // Current is 2 while the last of three words is still in progress.
            Assert.Equal(2, s.Snapshot().Current);
            s.Finish();

            Assert.Equal("the cat sat", _attempt.Typed);
            Assert.Equal("the cat sat", _attempt.Original);
            // 7 keys for "the cst", plus 2 backspaces, plus 6 keys for "at sat" gives 15.
            Assert.Equal(15, _attempt.KeyPresses);
            Assert.Equal(2, _attempt.Backspaces);
            Assert.Equal(3, _attempt.ElapsedSec, 3);     // 15 keys, 200 ms each, from the first
            // Each callback fires once, on the first key, and not on the 14 after it.
            Assert.Equal((1, 1), (firstKeys, starts));
            Assert.True(s.IsFinished);
        }

        [Fact]
        public void BackspaceRulesHoldFinishedWords()
        {
            var disabled = Start(new SessionOptions { Text = "ab cd", Backspace = "disabled" });
            Type(disabled, "ab");
            // Under "disabled", KeyDown reports Backspace as handled, so no native deletion
            // follows.
            Assert.True(disabled.KeyDown(new KeyInput { Key = "Backspace" }));
            _box.Value = "a";                 // an edit that slipped past the key event is undone
            disabled.Input();
            Assert.Equal("ab", _box.Value);

            // Both sessions share _box, so the text left by the first one is cleared.
            _box.Value = "";
            var current = Start(new SessionOptions { Text = "ab cd", Backspace = "current-word" });
            Type(current, "ab c");
            Press(current, "Backspace");      // inside the word: allowed
            Assert.Equal("ab ", _box.Value);
            // The box holds "ab " with an empty current word, so a further Backspace would reach
            // the finished word and is blocked.
            Assert.True(current.KeyDown(new KeyInput { Key = "Backspace" }));   // the finished word stays
        }

        [Fact]
        public void SpacingAndWordLimitsStopExtraInput()
        {
            var s = Start(new SessionOptions { Text = "ab cd", BlockDoubleSpace = true, StopAtWords = 2, LockSpaceAtEnd = false });
            // The second space is dropped by BlockDoubleSpace, and "x" is dropped because two
            // words are already complete.
            Type(s, "ab  cd x");
            Assert.Equal("ab cd ", _box.Value);
        }

        [Fact]
        public void TheTestEndsWhenTimeRunsOutAndPausesAfterASleepGap()
        {
            var s = Start(new SessionOptions { Text = "ab", DurationSec = 10 });
            Type(s, "a");
            // A single 6000 ms step counts as a sleep gap rather than typing time.
            _now += 6000;                     // the machine slept: the gap is not counted
            s.Tick();
            Assert.True(s.IsPaused);
            Assert.False(_box.Focused);
            s.Resume();
            _now += TypingSession.CountdownMs;
            s.Tick();
            Assert.False(s.IsPaused);
            // Only the 200 ms after the one key counts; the gap and the countdown are left out.
            Assert.Equal(0.2, s.Snapshot().ElapsedSec, 3);
            for (int i = 0; i < 10 && !s.IsFinished; i++) { _now += 1000; s.Tick(); }
            Assert.True(s.IsFinished);
            // The attempt's time is exactly DurationSec, however far the last Tick overshoots.
            Assert.Equal(10, _attempt.ElapsedSec);
            Assert.Equal(1, _attempt.Pauses);
        }

        [Fact]
        public void InscriptMapsPhysicalKeysAndItsAltGrLayer()
        {
            var s = Start(new SessionOptions { Text = "कम १", Language = "hindi", Engine = KeyboardEngine.For("mangal-inscript") });
            // The engine reads the physical Code: KeyK and KeyC give the two letters of कम.
            Press(s, "k", "KeyK");
            Press(s, "c", "KeyC");
            Press(s, " ", "Space");
            Press(s, "x", "KeyX", altGr: true);    // an AltGr key with nothing on it types nothing
            // AltGr with Digit1 gives the digit १.
            Press(s, "1", "Digit1", altGr: true);
            Assert.Equal("कम १", _box.Value);
            // Asking with osInscript: true yields the shared NativeEngine instance rather than a
            // mapping engine.
            Assert.Same(KeyboardEngine.NativeEngine, KeyboardEngine.For("mangal-inscript", osInscript: true));
        }

        [Fact]
        public void RemingtonKeysAreRenderedFromTheirBuffer()
        {
            var s = Start(new SessionOptions { Text = "कि", Language = "hindi", Engine = KeyboardEngine.For("krutidev") });
            // The two keys "fd" are buffered and rendered together as कि.
            Type(s, "fd");
            Assert.Equal("कि", _box.Value);
            Press(s, "Backspace");
            Assert.Equal("ि", _box.Value);
            s.Finish();
            // RawKeys is 1 after two keys and one Backspace.
            Assert.Equal(1, _attempt.RawKeys);
        }
    }
}
