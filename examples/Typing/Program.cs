using System;
using System.Linq;
using GALBERIX.Core.Models;
using GALBERIX.Core.Scoring;
using GALBERIX.Core.Text;
using GALBERIX.Core.Typing;
using Newtonsoft.Json.Linq;

// Types a passage through a TypingSession, one key every 150 ms on a simulated clock,
// with one word mistyped, then scores the attempt under the "simple-net" exam formula.
namespace GALBERIX.Examples.Typing
{
    // The text box a screen would hand the session.
    class Box : ITypingBox
    {
        public string Value { get; set; } = "";
        public int SelectionStart => Value.Length;
        public int SelectionEnd => Value.Length;
        public void SetRangeText(string text) => Value += text;
        public void CaretToEnd() { }
        public void Focus() { }
        public void Blur() { }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            string passage = args.Length > 0 ? args[0] : "The quick brown fox jumps over the lazy dog near the river bank.";
            string typed = args.Length > 1 ? args[1] : passage.Replace("lazy", "lasy");

            double now = 0;
            RawAttempt attempt = null;
            var box = new Box();
            var session = new TypingSession(new SessionOptions { Text = passage, DurationSec = 600, OnFinish = a => attempt = a }, box, () => now);
            foreach (char ch in typed)
            {
                // A plain key on a native keyboard: the box takes the character, then the session reads it.
                if (!session.KeyDown(new KeyInput { Key = ch.ToString(), Code = "" })) box.SetRangeText(ch.ToString());
                session.Input();
                now += 150;
                session.Tick();
            }
            session.Finish();

            var variant = new ExamVariant
            {
                Id = "demo", Language = "english", DurationSec = 600, TargetWpm = 30, SpeedBasis = "elapsed",
                Passage = new PassageSize { Size = Js.SplitWords(passage).Count, Unit = "words" },
            };
            variant.Profiles.Add(new ScoringProfile { Id = "net", Formula = "simple-net", Params = new JObject() });

            var result = Formulas.Evaluate(Compare(attempt), variant.Profiles[0], variant, variant.SpeedBasis);
            Console.WriteLine($"typed {attempt.KeyPresses} keys in {attempt.ElapsedSec:0.##} s");
            foreach (var tile in result.Tiles) Console.WriteLine($"{tile.Label}: {tile.Value}");
            Console.WriteLine(result.Reason);
        }

        // A plain word-by-word comparison: a word typed as given is correct, any other word a full mistake.
        static Analysis Compare(RawAttempt a)
        {
            var given = Js.SplitWords(a.Original);
            var typed = Js.SplitWords(a.Typed);
            var ops = given.Select((w, i) => i >= typed.Count
                ? new DiffOp { Kind = OpKind.Omitted, Original = w }
                : new DiffOp { Kind = typed[i] == w ? OpKind.Correct : OpKind.Full, Original = w, Typed = typed[i] }).ToList();
            int correct = ops.Count(o => o.Kind == OpKind.Correct);
            return new Analysis
            {
                Ops = ops, PassageText = a.Original, TypedText = a.Typed,
                PassageKeystrokes = Js.CodePointCount(a.Original), PassageWords = given.Count,
                Keystrokes = a.KeyPresses, AttemptedKeys = Js.CodePointCount(a.Typed),
                Correct = correct, Full = ops.Count(o => o.Kind == OpKind.Full), Omitted = ops.Count(o => o.Kind == OpKind.Omitted),
                Compared = Math.Min(given.Count, typed.Count), TypedWords = typed.Count,
                DurationSec = a.ElapsedSec, ElapsedSec = a.ElapsedSec,
            };
        }
    }
}
