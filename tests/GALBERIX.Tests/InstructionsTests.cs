/*
 * Checks the rule text shown before a test. Instructions.Rules builds the lines for a whole
 * variant from its resolved UI settings, and ExplainFormula builds the lines for one scoring
 * formula. Where a parameter is left out, ExplainFormula fills in the value the scorer uses.
 * ScoringTests.Variant builds each variant, and the tests only change the fields they check.
 */
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;
using GALBERIX.Core.Typing;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GALBERIX.Tests
{
    public class InstructionsTests
    {
        [Fact]
        public void RulesDescribeTheExamAsItRuns()
        {
            // A 2,000-unit character passage. The expected line prints the size with a thousands
            // separator and calls the units key depressions.
            var v = ScoringTests.Variant("simple-net", unit: "chars", size: 2000);
            v.Skin = "court";
            v.DurationSec = 600;
            // Rules reads the Ui object only through ResolvedUi.For, so these two settings are
            // what produce the two bold lines asserted below.
            v.Ui = JObject.FromObject(new { backspace = "disabled", blockDoubleSpace = true });
            var lines = Instructions.Rules(v, ResolvedUi.For(v), "qwerty", "one line", false, false, 120);

            Assert.Contains(lines, l => l.Contains("**2,000 key depressions in English**"));
            Assert.Contains("**Backspace and Delete keys are disabled.**", lines);
            Assert.Contains("**Only one space can be typed between words; a second space in a row will not type.**", lines);
            Assert.Contains("Copy, paste and the Enter key are disabled.", lines);
            // Words are derived from keystrokes by dividing by 5, so the 2,000 keystrokes here
            // count as 400 words.
            Assert.Contains(lines, l => l.StartsWith("Words = keystrokes ÷ 5."));
            Assert.Contains(lines, l => l.Contains("warm-up passage for"));
            Assert.DoesNotContain(lines, l => l.StartsWith("After every punctuation mark"));   // not on the court skin
        }

        // When a profile leaves a parameter out, the text states the value the scorer applies.
        [Theory]
        [InlineData("upsssc-keystroke", "The first 5 wrong words are free. Every wrong word after that costs 6 words.")]
        [InlineData("permissible-penalty", "5% of the words you type are allowed as mistakes.")]
        [InlineData("permissible-penalty", "Each wrong word above that is penalised by 10 words.")]
        [InlineData("keystroke-penalty", "Each full mistake removes 50 keystrokes, a half mistake removes 25.")]
        [InlineData("error-percent-penalty", "Your error must stay at or below 5%.")]
        [InlineData("ssc-keystroke-error", "Your error must stay at or below 7% (general category).")]
        [InlineData("gross-qualify", "3% mistakes are allowed.")]
        [InlineData("marks-deduction", "You need at least 10 marks and the target net speed.")]
        [InlineData("word-accuracy", "You must type at least 90% of the passage.")]
        [InlineData("word-accuracy", "You qualify on gross speed.")]
        [InlineData("upsssc-keystroke", "The words cut are rounded up, so an extra half mistake costs 3.5 words.", "{roundPenaltyUp: true}")]
        public void RuleTextUsesTheScorersDefaults(string formula, string line, string parameters = "{}")
        {
            var v = ScoringTests.Variant(formula);
            // ExplainFormula returns a list of lines, and Contains needs one line to equal the
            // expected sentence exactly, so wording and punctuation must match character for
            // character.
            Assert.Contains(line, Instructions.ExplainFormula(formula, new Params(JObject.Parse(parameters)), v));
        }

        [Fact]
        public void AKeystrokeFloorIsStatedInIndianDigits()
        {
            var v = ScoringTests.Variant("simple-net", unit: "chars", size: 200000);
            // A 200,000-character passage with minKeystrokesPct 50 gives a floor of 100,000,
            // written with Indian grouping as 1,00,000. lines[^1] expects the floor to be the last
            // line.
            var lines = Instructions.ExplainFormula("simple-net", new Params(JObject.FromObject(new { minKeystrokesPct = 50 })), v);
            Assert.Equal("You must type at least 1,00,000 keystrokes, or the test is not evaluated.", lines[^1]);
        }
    }
}
