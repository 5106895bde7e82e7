/*
 * Runs one timed typing attempt against a text box. KeyDown filters each physical key and either
 * handles it itself (a buffer engine re-renders its raw keystrokes, a map engine inserts mapped
 * text) or returns false to let the native edit through. Input then checks the resulting box value
 * and reverts edits the rules forbid. Tick, called repeatedly, drives the clock: it pauses after
 * sleep gaps, ends resume countdowns, extends the five-second timeline, saves periodically and
 * finishes when time runs out. Running time adds finished runs in _acc to the open run from
 * _runFrom, while pause time is measured on the wall clock. State snapshots go out through OnSave
 * and come back as Resume, which starts the attempt paused behind a countdown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GALBERIX.Core.Keyboards;
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Typing
{
    /// Settings for one typing attempt.
    public sealed class SessionOptions
    {
        /// <summary>
        /// Defaults give an empty passage, English, the native engine and unrestricted backspace;
        /// other fields keep type defaults, so DurationSec is 0 and a started session finishes on
        /// its next Tick unless a duration is set.
        /// </summary>
        public SessionOptions()
        {
            Text = "";
            Language = "english";
            Engine = KeyboardEngine.NativeEngine;
            Backspace = "allowed";
        }

        public string Text;
        public string Language;
        public KeyboardEngine Engine;
        public string Backspace;
        public double DurationSec;
        public bool LockSpaceAtEnd;
        /// <summary>
        /// Lets typing run past the passage: Finish repeats the original to match, and the word
        /// limit, space lock and raw comparison are all skipped.
        /// </summary>
        public bool AllowRepeat;
        /// <summary>
        /// Null or 0 means no word limit.
        /// </summary>
        public int? StopAtWords;
        public bool BlockDoubleSpace;
        /// <summary>
        /// Reference keystrokes for the raw buffer; passed to the attempt only with a buffer engine
        /// and no repeats.
        /// </summary>
        public string OriginalRaw;
        public bool StartOnMount;
        public bool Sound;
        /// Progress saved for this exact passage; restored silently.
        public SessionState Resume;
        /// <summary>
        /// Receives a state at construction, on each pause and every twentieth running tick, but
        /// only once the attempt has begun.
        /// </summary>
        public Action<SessionState> OnSave;
        public Action OnFirstKey;
        public Action OnStart;
        public Action<RawAttempt> OnFinish;
    }

    /// <summary>
    /// Saved progress as produced by State. When passed back as Resume, a null PausedSince means it
    /// was saved while running, and a null Timeline turns timeline reporting off.
    /// </summary>
    public sealed class SessionState
    {
        public string Typed = "";
        public string Raw = "";
        public double ElapsedMs;
        public int Keystrokes;
        public int Backspaces;
        public int Pauses;
        public double PausedMs;
        public long? PausedSince;
        public long SavedAt;
        public List<int> Timeline;
        public string StartToken;
    }

    /// <summary>
    /// Display figures from Snapshot; Current is the zero-based index of the word being typed, and
    /// Countdown is the whole seconds left before a resume, or 0.
    /// </summary>
    public sealed class SessionView
    {
        public bool Started;
        public bool Finished;
        public bool Paused;
        public int Countdown;
        public int Pauses;
        public double RemainingSec;
        public double ElapsedSec;
        public int Words;
        public int Current;
        public int Keystrokes;
        public int Chars;
        public int Backspaces;
        public double Wpm;
    }

    public sealed class KeyInput
    {
        public bool Shift, Ctrl, Alt, AltGr, Meta;
        /// <summary>
        /// The default is longer than one character, so KeyDown treats an unset key as non-printing
        /// and lets it through.
        /// </summary>
        public string Key = "Unidentified";
        public string Code = "";
    }

    public sealed class TypingSession
    {
        /// <summary>
        /// Delay between Resume and the clock running again, shown as Countdown.
        /// </summary>
        public const int CountdownMs = 3000;
        /// <summary>
        /// A gap between ticks longer than this is taken as the machine sleeping, and the attempt
        /// is paused from the last tick.
        /// </summary>
        public const int SleepGapMs = 5000;
        /// <summary>
        /// The timeline records the typed length once per this many elapsed seconds.
        /// </summary>
        public const int TimelineStepSec = 5;
        private const int SaveEvery = 20;

        private readonly ITypingBox _box;
        private readonly Func<double> _now;
        private readonly Func<long> _wall;
        /// <summary>
        /// _raw holds keystrokes typed into a buffer engine and rendered into the box; _last is the
        /// last box value accepted.
        /// </summary>
        private string _raw;
        private string _last;
        /// <summary>
        /// Lowest length a previous-word backspace may cut back to, as computed by
        /// Backspace.EditFloor.
        /// </summary>
        private int _floor;
        private bool _began;
        /// <summary>
        /// Milliseconds of running time from finished runs; _runFrom is the monotonic start of the
        /// current run and is null whenever the clock is stopped.
        /// </summary>
        private double _acc;
        private double? _runFrom;
        private bool _paused;
        /// <summary>
        /// Monotonic time at which a pending resume countdown ends; non-null only while counting
        /// down.
        /// </summary>
        private double? _resumeAt;
        private int _pauses;
        private double _pausedMs;
        /// <summary>
        /// Wall-clock start of the current pause, so a pause spanning a save and reload is measured
        /// on the system clock rather than this instance's stopwatch.
        /// </summary>
        private long? _pausedSince;
        private double _lastTick;
        private int _ticks;
        private int _keystrokes;
        private int _backspaces;
        private readonly List<int> _timeline;
        /// <summary>
        /// False when a restored state carried no timeline, so Finish reports none.
        /// </summary>
        private readonly bool _timelineOk;
        private bool _done;
        private bool _typedOnce;

        public SessionOptions Opts { get; set; }

        public bool SoundOn { get; set; }

        public int PassageWords { get; }

        public TypingSession(SessionOptions o, ITypingBox box,
            Func<double> nowMs = null, Func<long> wallMs = null)
        {
            Opts = o;
            _box = box;
            var sw = Stopwatch.StartNew();
            // Two clocks are kept: a stopwatch local to this instance for running time, and Unix
            // milliseconds for pause time that must survive a reload.
            _now = nowMs ?? (() => sw.Elapsed.TotalMilliseconds);
            _wall = wallMs ?? (() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());

            var r = o.Resume;
            _raw = r?.Raw ?? "";
            _last = r?.Typed ?? "";
            // A restored state always starts as begun and paused, then waits through the resume
            // countdown.
            _began = r != null;
            _acc = r?.ElapsedMs ?? 0;
            _paused = r != null;
            // A state saved while running has no PausedSince, so the interruption counts as one
            // more pause starting at SavedAt. Example: Pauses 2 saved while running gives 3, and
            // the time from SavedAt to now counts as paused.
            _pauses = r != null ? r.Pauses + (r.PausedSince == null ? 1 : 0) : 0;
            _pausedMs = r?.PausedMs ?? 0;
            _pausedSince = r == null ? (long?)null : (r.PausedSince ?? r.SavedAt);
            _keystrokes = r?.Keystrokes ?? 0;
            _backspaces = r?.Backspaces ?? 0;
            _timeline = r?.Timeline != null ? new List<int>(r.Timeline) : new List<int>();
            _timelineOk = r == null || r.Timeline != null;
            // Keeps OnFirstKey from firing again when restored text already exists.
            _typedOnce = !string.IsNullOrEmpty(r?.Typed);
            SoundOn = o.Sound;
            PassageWords = CountWords(o.Text);
            _allowEnter = o.Text.Contains("\n");
            _lastTick = _now();

            // The box is forced to the restored text so later edits compare against _last.
            if (_box.Value != _last)
            {
                _box.Value = _last;
                _box.CaretToEnd();
            }
            // For a restored state _began is already true, so Start returns early and the clock
            // stays stopped until Tick ends the countdown; OnStart never fires for it.
            if (o.StartOnMount)
            {
                Start();
            }
            if (_paused)
            {
                Resume();
            }
            // Save returns early unless the attempt has begun, so a fresh session saves here only
            // when StartOnMount started it.
            Save();
        }

        /// <summary>
        /// Enter is accepted only when the passage itself contains a line feed.
        /// </summary>
        private readonly bool _allowEnter;

        /// Start-of-token scan; separators are space, tab and LF.
        public static int CountWords(string s)
        {
            // Counts each step from a separator (or the start) into a non-separator; carriage
            // return is not a separator. Example: two spaces, ab, a tab, cd and a line feed give
            // 2.
            var n = 0;
            var inWord = false;
            foreach (char ch in s)
            {
                bool ws = ch == ' ' || ch == '\n' || ch == '\t';
                if (!ws && !inWord)
                {
                    n++;
                }
                inWord = !ws;
            }
            return n;
        }

        private static bool EndsWithWs(string s)
        {
            return s.Length > 0 && Js.IsWs(s[s.Length - 1]);
        }

        private double Elapsed()
        {
            // Seconds of running time: finished runs plus the open run. Example: _acc 4000 with a
            // run started 1500 ms ago gives 5.5.
            return (_acc + (_runFrom == null ? 0 : _now() - _runFrom.Value)) / 1000d;
        }

        private double TotalPausedMs()
        {
            // Includes an open pause, measured on the wall clock up to now.
            return _pausedMs + (_pausedSince == null ? 0 : _wall() - _pausedSince.Value);
        }

        private bool IsBuffer => Opts.Engine.Kind == EngineKind.Buffer;

        public string TypedText => _last;
        public bool IsFinished => _done;
        public bool IsPaused => _paused;

        public SessionView Snapshot()
        {
            // Elapsed is read once so that RemainingSec, ElapsedSec and Wpm agree.
            var e = Elapsed();
            var t = _last;
            var words = CountWords(t);
            // Countdown rounds the remaining time up and never shows below 1 while pending, so
            // 2100 ms shows 3. Current is words when the text is empty or ends in whitespace, else
            // words minus 1: ab cd gives 1, and with a trailing space it gives 2. Chars counts raw
            // keystrokes for a buffer engine. Wpm is trimmed code points divided by five per
            // minute, shown only after 2 s: 150 in 60 s gives 30.
            return new SessionView()
            {
                Started = _began,
                Finished = _done,
                Paused = _paused,
                Countdown = _resumeAt == null
                    ? 0
                    : Math.Max(1, (int)Math.Ceiling((_resumeAt.Value - _now()) / 1000)),
                Pauses = _pauses,
                RemainingSec = Math.Max(0, Opts.DurationSec - e),
                ElapsedSec = e,
                Words = words,
                Current = t == "" || EndsWithWs(t) ? words : words - 1,
                Keystrokes = _keystrokes,
                Chars = Js.CodePointCount(IsBuffer ? _raw : t),
                Backspaces = _backspaces,
                Wpm = e > 2 ? Js.Round(Js.CodePointCount(Js.Trim(t)) / 5d / (e / 60d)) : 0,
            };
        }

        public SessionState State()
        {
            // ElapsedMs includes the open run, and Timeline is a new list, so later ticks do not
            // change a saved state.
            return new SessionState()
            {
                Typed = _last,
                Raw = _raw,
                ElapsedMs = Elapsed() * 1000d,
                Keystrokes = _keystrokes,
                Backspaces = _backspaces,
                Pauses = _pauses,
                PausedMs = _pausedMs,
                PausedSince = _pausedSince,
                SavedAt = _wall(),
                Timeline = new List<int>(_timeline),
            };
        }

        public void Save()
        {
            // Nothing is saved before the first start or after finishing or discarding.
            if (_done || !_began)
            {
                return;
            }
            Opts.OnSave?.Invoke(State());
        }

        public void Finish()
        {
            if (_done)
            {
                return;
            }
            var o = Opts;
            // Takes the box text, falling back to _last if the box gives null.
            var typed = _box.Value ?? _last;
            // Clamped to at least 1 s and at most DurationSec: 0.4 s gives 1, 61 s with a 60 s
            // limit gives 60, and any limit below 1 s gives 1.
            var sec = Math.Max(1d, Math.Min(o.DurationSec, Elapsed()));
            var pausedSec = TotalPausedMs() / 1000d;
            // Marking done before OnFinish makes later Finish, Tick and Save calls return early.
            _done = true;
            _runFrom = null;
            var orig = o.Text;
            // Repeats the passage, joined by a space, until it is at least as long as the typed
            // text: a three-character a b with 7 typed characters becomes a b a b.
            if (o.AllowRepeat)
            {
                while (orig.Length < typed.Length)
                {
                    orig = orig + " " + o.Text;
                }
            }
            // RawKeys is set only for a buffer engine and counts raw code points after leading
            // whitespace.
            var attempt = new RawAttempt()
            {
                Original = orig,
                Typed = typed,
                ElapsedSec = sec,
                Backspaces = _backspaces,
                KeyPresses = _keystrokes,
                RawKeys = IsBuffer ? (int?)Js.CodePointCount(Js.TrimStart(_raw)) : null,
                Language = o.Language,
                Pauses = _pauses,
                PausedSec = pausedSec,
            };
            // The raw pair is reported only when a reference exists and the passage was not
            // repeated.
            if (IsBuffer && !string.IsNullOrEmpty(o.OriginalRaw) && !o.AllowRepeat)
            {
                attempt.TypedRaw = _raw;
                attempt.OriginalRaw = o.OriginalRaw;
            }
            if (_timelineOk)
            {
                // Keeps one entry per whole step within the reported duration, so 60 s gives at
                // most 12.
                attempt.Timeline = _timeline.Take((int)Math.Floor(sec / TimelineStepSec)).ToList();
            }
            o.OnFinish?.Invoke(attempt);
        }

        private void Start()
        {
            // Runs once per attempt: the clock starts and OnStart fires on the first accepted key
            // or Enter.
            if (_began)
            {
                return;
            }
            _began = true;
            _runFrom = _now();
            Opts.OnStart?.Invoke();
        }

        /// Pauses a running attempt; during the resume countdown it cancels
        /// the countdown instead.
        public void Pause(double? at = null)
        {
            if (_done || !_began)
            {
                return;
            }
            // A pause during the countdown cancels it and leaves the attempt paused.
            if (_resumeAt != null)
            {
                _resumeAt = null;
                return;
            }
            // Nothing to do when already paused or when the clock is not running.
            if (_paused || _runFrom == null)
            {
                return;
            }
            var now = _now();
            // The at argument lets Tick backdate the pause to its last tick, and _pausedSince
            // moves back by the same amount on the wall clock, so the gap counts as paused rather
            // than typed.
            var t = at ?? now;
            _acc += t - _runFrom.Value;
            _runFrom = null;
            _paused = true;
            _pauses++;
            _pausedSince = _wall() - (long)(now - t);
            // Blurs the box and saves so the paused state is persisted.
            _box.Blur();
            Save();
        }

        public void Resume()
        {
            if (_done || !_paused || _resumeAt != null)
            {
                return;
            }
            // Only schedules the countdown; Tick restarts the clock once it runs out, and a Pause
            // during it cancels it.
            _resumeAt = _now() + CountdownMs;
        }

        public void Discard()
        {
            // Ends the attempt without calling OnFinish, and nothing is saved afterwards.
            _done = true;
        }

        public void Tick()
        {
            if (_done)
            {
                return;
            }
            var now = _now();
            // A long gap between ticks, as after sleep, pauses at the previous tick so the gap is
            // not counted as typing.
            if (_runFrom != null && now - _lastTick > SleepGapMs)
            {
                Pause(_lastTick);
            }
            _lastTick = now;
            if (_resumeAt != null && now >= _resumeAt.Value)
            {
                // The run starts at the countdown's end, not at this tick, so a late tick loses no
                // running time. Paused time is cut back to that same moment, so the 3 s countdown
                // counts as paused.
                _runFrom = _resumeAt;
                _resumeAt = null;
                _paused = false;
                _pausedMs = TotalPausedMs() - (now - _runFrom.Value);
                _pausedSince = null;
                _box.Focus();
            }
            if (_runFrom != null)
            {
                // Every missing step is filled with the current length, so a stalled step repeats:
                // at 17 s elapsed with one entry, two entries of the same length are added.
                var mark = (int)Math.Floor(Elapsed() / TimelineStepSec);
                if (_timeline.Count < mark)
                {
                    var len = Js.CodePointCount(IsBuffer ? _raw : _last);
                    while (_timeline.Count < mark)
                    {
                        _timeline.Add(len);
                    }
                }
            }
            // Only running ticks are counted, and every twentieth one saves.
            if (_runFrom != null && ++_ticks % SaveEvery == 0)
            {
                Save();
            }
            // Elapsed is frozen while paused, so a paused attempt finishes here only if its time
            // had already run out.
            if (_began && Opts.DurationSec - Elapsed() <= 0)
            {
                Finish();
            }
        }

        private bool LimitReached(string value, int caret)
        {
            // Refuses input once the text before the caret holds at least the limit and ends in
            // whitespace, so the last word and one separator can still be typed. With limit 2, ab
            // cd still takes a space, and ab cd with a trailing space blocks.
            var limit = Opts.StopAtWords;
            var before = value.Substring(0, Math.Min(caret, value.Length));
            return limit != null && limit.Value != 0 && !Opts.AllowRepeat &&
                CountWords(before) >= limit.Value && EndsWithWs(before);
        }

        private bool SpaceLocked(string value, int caret)
        {
            // Refuses a space once the text before the caret reaches the passage's word count
            // without trailing whitespace, so nothing follows the final word; with a three-word
            // passage, a b c cannot take a space.
            var before = value.Substring(0, Math.Min(caret, value.Length));
            return Opts.LockSpaceAtEnd && !Opts.AllowRepeat &&
                CountWords(before) >= PassageWords && !EndsWithWs(before);
        }

        private bool DoubleSpace(string value, int caret)
        {
            // Looks at the characters on both sides of the caret, so a space is refused next to an
            // existing one; the caret is range-checked before indexing.
            return Opts.BlockDoubleSpace && ((caret > 0 && caret <= value.Length && value[caret - 1] == ' ') ||
                (caret < value.Length && value[caret] == ' '));
        }

        private void Accept()
        {
            // Records the box as accepted; OnFirstKey fires once on the first non-empty value, and
            // Click fires for each accepted edit while sound is on.
            _last = _box.Value;
            if (!_typedOnce && _box.Value != "")
            {
                _typedOnce = true;
                Opts.OnFirstKey?.Invoke();
            }
            if (SoundOn)
            {
                Click?.Invoke();
            }
        }

        private void RenderBuffer()
        {
            // The box always shows the engine's rendering of the whole raw buffer, with the caret
            // at the end.
            _box.Value = Opts.Engine.Render(_raw);
            _box.CaretToEnd();
            Accept();
        }

        /// Physical keystroke. Returns false when the caller should let the
        /// native edit through (plain keys on a native-text keyboard).
        public bool KeyDown(KeyInput e)
        {
            var o = Opts;
            var engine = o.Engine;
            var value = _box.Value;
            var caret = _box.SelectionStart;

            // Returning true means the caller suppresses the native action. Tab is always
            // swallowed, and every key is swallowed once the attempt is finished or paused.
            if (_done || _paused || e.Key == "Tab")
            {
                return true;
            }
            // No further characters once the word limit is reached.
            if ((e.Key == "Enter" || e.Key.Length == 1 && !e.Ctrl && !e.Meta) && LimitReached(value, caret))
            {
                return true;
            }
            if (e.Key == "Enter")
            {
                // Shift+Enter is swallowed, and so is Enter in a passage without line feeds.
                if (!_allowEnter || e.Shift)
                {
                    return true;
                }
                Start();
                _keystrokes++;
                // A buffer engine records the line feed in raw; other engines let the native
                // newline through, to be checked in Input.
                if (engine.Kind == EngineKind.Buffer)
                {
                    _raw += "\n";
                    RenderBuffer();
                    return true;
                }
                return false;
            }
            // Undo, redo, cut, paste and select-all are blocked while
            // backspace is restricted.
            if ((e.Ctrl || e.Meta) && e.Key.Length == 1 &&
                "zyxva".Contains(char.ToLowerInvariant(e.Key[0])) && o.Backspace != "allowed")
            {
                return true;
            }
            if (e.Key == "Backspace" || e.Key == "Delete")
            {
                // A buffer engine judges the whole raw buffer, other engines only the text before
                // the caret. Delete is treated exactly like Backspace.
                var word = engine.Kind == EngineKind.Buffer
                    ? _raw
                    : value.Substring(0, Math.Min(caret, value.Length));
                if (o.Backspace == "previous-word")
                {
                    _floor = Backspace.EditFloor(word, _floor);
                }
                // Current-word refuses deletion with nothing before the caret or right after
                // whitespace, so a finished word cannot be reopened; previous-word refuses it at
                // or below the floor. Refused keys are not counted.
                if (o.Backspace == "disabled" ||
                    (o.Backspace == "current-word" && (word == "" || EndsWithWs(word))) ||
                    (o.Backspace == "previous-word" && word.Length <= _floor))
                {
                    return true;
                }
                _backspaces++;
                _keystrokes++;
                Start();
                if (engine.Kind == EngineKind.Buffer)
                {
                    // Buffer deletion removes the last UTF-16 unit of raw whatever the caret
                    // position, then re-renders.
                    _raw = _raw.Length > 0 ? _raw.Substring(0, _raw.Length - 1) : _raw;
                    RenderBuffer();
                    return true;
                }
                return false;
            }
            if (e.Key == " " && SpaceLocked(value, caret))
            {
                return true;
            }
            // A space next to another space is dropped when double spaces
            // are blocked.
            if (e.Key == " ")
            {
                // A buffer engine checks the end of raw, since its caret is always at the end.
                bool dbl = engine.Kind == EngineKind.Buffer ? DoubleSpace(_raw, _raw.Length) : DoubleSpace(value, caret);
                if (dbl)
                {
                    return true;
                }
            }
            // Alt or AltGr on a map engine asks for an alternate mapping; an empty result swallows
            // the key, and null falls through to the normal paths.
            var mapped = engine.Kind == EngineKind.Map && !e.Meta && (e.Alt || e.AltGr)
                ? engine.Map(e.Code, e.Shift, true)
                : null;
            if (mapped != null)
            {
                if (mapped == "" || LimitReached(value, caret))
                {
                    return true;
                }
                Start();
                _keystrokes++;
                _box.SetRangeText(mapped);
                Accept();
                return true;
            }
            // Non-printing keys and Ctrl or Meta shortcuts pass through natively, except
            // navigation keys when the caret must stay at the end; Ctrl together with Alt
            // continues as a printable key.
            if (e.Key.Length != 1 || e.Meta || (e.Ctrl && !e.Alt))
            {
                if (o.Backspace != "allowed" || engine.Kind == EngineKind.Buffer)
                {
                    if (NavKeys.Contains(e.Key))
                    {
                        return true;
                    }
                }
                return false;
            }
            Start();
            _keystrokes++;
            if (engine.Kind == EngineKind.Buffer)
            {
                _raw += e.Key;
                RenderBuffer();
                return true;
            }
            if (engine.Kind == EngineKind.Map)
            {
                // An unmapped key falls back to the native edit.
                var m = engine.Map(e.Code, e.Shift, false);
                if (m == null)
                {
                    return false;
                }
                _box.SetRangeText(m);
                Accept();
                return true;
            }
            return false;
        }

        public void Input()
        {
            // While finished or paused, any edit is undone by restoring _last.
            if (_done || _paused)
            {
                _box.Value = _last;
                _box.CaretToEnd();
                return;
            }
            var o = Opts;
            var value = _box.Value;
            if (o.Backspace == "previous-word")
            {
                _floor = Backspace.EditFloor(_last, _floor);
            }
            // Previous-word allows an edit that only trims the end of _last, provided it stays at
            // or above the floor; buffer engines are excluded because their deletions go through
            // KeyDown.
            var prevBoundaryTrim = o.Backspace == "previous-word" &&
                o.Engine.Kind != EngineKind.Buffer &&
                _last.StartsWith(value, StringComparison.Ordinal) &&
                !(value.Length < _floor);
            // Finds where the last word of _last begins, and trimming back to that point is
            // allowed. With _last ab cd the start is 3, so ab c and ab plus a space are kept,
            // while ab alone is reverted.
            if (o.Backspace == "current-word" && o.Engine.Kind != EngineKind.Buffer &&
                _last.StartsWith(value, StringComparison.Ordinal))
            {
                var floor = _last.Length;
                while (floor > 0 && !Js.IsWs(_last[floor - 1]))
                {
                    floor--;
                }
                if (value.Length >= floor)
                {
                    prevBoundaryTrim = true;
                }
            }
            // Under any restricted backspace mode, every other shrinking edit is reverted.
            if (o.Backspace != "allowed" && value.Length < _last.Length && !prevBoundaryTrim)
            {
                _box.Value = _last;
                _box.CaretToEnd();
                return;
            }
            // Without line breaks in the passage, a typed line break becomes a space.
            if (!_allowEnter && value.Contains("\n"))
            {
                // A CR LF pair is replaced first so it becomes one space rather than two.
                value = value.Replace("\r\n", " ").Replace("\n", " ");
                _box.Value = value;
                _box.CaretToEnd();
            }
            // Text appended after the word limit is reached is reverted.
            if (value.Length > _last.Length && LimitReached(_last, _last.Length) &&
                value.StartsWith(_last, StringComparison.Ordinal))
            {
                _box.Value = _last;
                _box.CaretToEnd();
                return;
            }
            // A new double space is reverted, but text that already held one is not rechecked.
            if (o.BlockDoubleSpace && value.Contains("  ") && !_last.Contains("  "))
            {
                _box.Value = _last;
                _box.CaretToEnd();
                return;
            }
            // Any accepted edit starts the clock.
            Start();
            Accept();
        }

        /// <summary>
        /// Tells the host to keep the caret at the end, under restricted backspace or with a buffer
        /// engine.
        /// </summary>
        public bool CaretMustStayAtEnd =>
            Opts.Backspace != "allowed" || Opts.Engine.Kind == EngineKind.Buffer;

        private static readonly HashSet<string> NavKeys = new HashSet<string>
        {
            "ArrowLeft", "ArrowRight", "ArrowUp", "ArrowDown", "Home", "End", "PageUp", "PageDown"
        };

        /// <summary>
        /// Raised on each accepted edit while SoundOn is set.
        /// </summary>
        public event Action Click;
    }
}
