/*
 * Checks how an exam variant's skin and Ui JSON rules resolve into one screen setup. It also
 * checks how a learner's overrides are cleaned against that setup and laid over it, and which
 * typing-rule changes they produce. The last tests cover each variant's warm-up and the
 * "previous-word" backspace floor. Most tests call ResolvedUi.For first, because Clean, Apply and
 * RuleChanges all compare against the resolved exam screen.
 */
using GALBERIX.Core.Models;
using GALBERIX.Core.Typing;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GALBERIX.Tests
{
    public class ExamUiTests
    {
        /// <summary>
        /// The Ui text is parsed as JSON, so each test states its exam rules as a JSON object.
        /// </summary>
        static ExamVariant Variant(string skin, string ui = "{}", string language = "english") =>
            new ExamVariant { Id = "v", Skin = skin, Language = language, Ui = JObject.Parse(ui) };

        [Fact]
        public void ExamScreenIsResolvedFromSkinAndRules()
        {
            // Skin defaults and explicit rules combine: the rules set backspace and stop-at-limit,
            // the skin sets the bars and boxes.
            ResolvedUi ui = ResolvedUi.For(Variant("upsssc", "{\"backspace\":\"current-word\",\"stopAtLimit\":true}"));

            Assert.True(ui.Toolbar && ui.KeyboardBar && ui.GreenBox && ui.HighlightCurrentWord);
            Assert.False(ui.PassageScroll);
            Assert.Equal("standard", ui.Look);
            Assert.Equal("current-word", ui.Backspace);
            Assert.True(ui.StopAtLimit);
            Assert.True(ui.FontResize);
        }

        // look, toolbar, keyboard bar, green box, passage scroll, paper mode, font resize
        [Theory]
        [InlineData("tcs", "tcs", false, false, true, true, false, true)]
        [InlineData("standard", "standard", true, false, true, false, false, true)]
        [InlineData("court", "standard", false, true, false, true, false, false)]
        [InlineData("paper", "standard", true, false, false, true, true, true)]
        [InlineData("unknown", "standard", false, false, false, true, false, false)]
        public void EachSkinSetsItsDefaults(string skin, string look, bool toolbar, bool keyboardBar, bool greenBox,
            bool scroll, bool paper, bool fontResize)
        {
            ResolvedUi ui = ResolvedUi.For(Variant(skin));

            // Each row fixes all seven defaults of one skin; an unknown skin gets the standard
            // look with only passage scrolling on.
            Assert.Equal((look, toolbar, keyboardBar, greenBox, scroll, paper, fontResize),
                (ui.Look, ui.Toolbar, ui.KeyboardBar, ui.GreenBox, ui.PassageScroll, ui.PaperMode, ui.FontResize));
        }

        [Fact]
        public void ExamRulesOfTheWrongTypeAreIgnored_AndFontResizeCanBeSetOutright()
        {
            // Every rule here except fontResize has a type that does not fit its field.
            ResolvedUi ui = ResolvedUi.For(Variant("court",
                "{\"toolbar\":\"yes\",\"backspace\":false,\"greenBox\":1,\"fontResize\":true}"));

            Assert.False(ui.Toolbar);
            // A boolean where a backspace mode is expected leaves the mode at "allowed".
            Assert.Equal("allowed", ui.Backspace);
            Assert.False(ui.GreenBox);
            Assert.True(ui.FontResize);
            // A variant with no Ui rules still resolves from its skin.
            Assert.True(ResolvedUi.For(new ExamVariant { Skin = "standard", Ui = null }).Toolbar);
        }

        [Fact]
        public void CleanKeepsOnlyValidOverridesThatDifferFromTheExam()
        {
            ResolvedUi ui = ResolvedUi.For(Variant("standard"));
            JObject raw = JObject.Parse(@"{""look"":""standard"",""showPassage"":true,""highlightCurrentWord"":true,
                ""wordMarks"":false,""stopAtLimit"":""yes"",""backspace"":""previous-word"",""blockDoubleSpace"":true}");

            ScreenOverrides o = ScreenOverrides.Clean(ui, raw);

            // Only overrides that differ from the exam and have the right type are kept; the same
            // look, the shown passage, the unchanged word marks and the string stop-at-limit are
            // left out.
            Assert.True(JToken.DeepEquals(
                JObject.Parse(@"{""highlightCurrentWord"":true,""backspace"":""previous-word"",""blockDoubleSpace"":true}"),
                o.ToJson()));
        }

        [Fact]
        public void CleanRefusesUnknownLookAndBackspace_AndNonObjects()
        {
            ResolvedUi ui = ResolvedUi.For(Variant("tcs"));

            // A look or backspace value outside the known set is refused.
            Assert.True(ScreenOverrides.Clean(ui, JObject.Parse("{\"look\":\"paper\",\"backspace\":\"sometimes\"}")).IsEmpty);
            // A value that is not a JSON object gives empty overrides instead of failing.
            Assert.True(ScreenOverrides.Clean(ui, new JArray(1, 2)).IsEmpty);
            Assert.Equal("standard", ScreenOverrides.Clean(ui, JObject.Parse("{\"look\":\"standard\"}")).Look);
        }

        [Fact]
        public void ApplyOverlaysOverrides_AndShowsThePassageUnlessHidden()
        {
            ResolvedUi ui = ResolvedUi.For(Variant("tcs", "{\"wordMarks\":true}"));
            ScreenOverrides o = ScreenOverrides.Clean(ui, JObject.Parse(
                "{\"look\":\"standard\",\"wordMarks\":false,\"backspace\":\"disabled\"}"));

            // Apply returns a new screen and leaves the resolved exam screen as it was.
            ResolvedUi r = o.Apply(ui);

            // The passage is shown because no override hid it.
            Assert.Equal(("standard", false, "disabled", true), (r.Look, r.WordMarks, r.Backspace, r.ShowPassage));
            Assert.Equal("tcs", ui.Look);
            Assert.False(new ScreenOverrides { ShowPassage = false }.Apply(ui).ShowPassage);
        }

        [Fact]
        public void RuleChangesNameOnlyChangedTypingRules_InOrder()
        {
            ResolvedUi ui = ResolvedUi.For(Variant("standard", "{\"stopAtLimit\":true}"));
            var o = new ScreenOverrides
            {
                HighlightCurrentWord = true,
                BlockDoubleSpace = false,
                StopAtLimit = false,
                Backspace = "current-word",
            };

            // Highlighting is not listed as a typing rule, and the false double-space block gives
            // no row here.
            var rows = o.RuleChanges(ui);

            // Rows come in a fixed order, each coded as the rule key and its new value, with "off"
            // for a switched-off boolean.
            Assert.Equal(new[] { "backspace:current-word", "stopAtLimit:off" }, rows.ConvertAll(r => r.Code));
            Assert.Equal("Backspace: only in the word being typed", rows[0].En);
            Assert.Equal("stopAtLimit", rows[1].Key);
            // Each row carries English and Hindi text.
            Assert.Equal("इनपुट सीमा पर टाइपिंग नहीं रुकती", rows[1].Hi);
        }

        [Fact]
        public void WarmupUsesTheExamLanguageText_ForOneMinuteByDefault()
        {
            var w = WarmupRules.For(Variant("tcs", language: "hindi"));

            // Without its own warm-up a variant gets 60 seconds of text in the exam's language.
            Assert.Equal(60, w.Item1);
            Assert.Equal(WarmupRules.Text["hindi"], w.Item2.Text);
            Assert.Equal(("hindi", "warmup"), (w.Item2.Language, w.Item2.Category));
        }

        [Fact]
        public void WarmupCanBeOff_OwnText_OrFallBackToEnglish()
        {
            ExamVariant v = Variant("tcs", language: "tamil");
            // A language with no built-in warm-up text falls back to English.
            Assert.Equal(WarmupRules.Text["english"], WarmupRules.For(v).Item2.Text);

            v.Warmup = new Warmup { DurationSec = 90, Text = "  Own words here.\n" };
            // The variant's own text is trimmed and its duration used.
            Assert.Equal((90d, "Own words here."), (WarmupRules.For(v).Item1, WarmupRules.For(v).Item2.Text));

            v.Warmup = new Warmup { DurationSec = 30, Text = " \t " };
            // Whitespace-only text counts as none, so English returns.
            Assert.Equal(WarmupRules.Text["english"], WarmupRules.For(v).Item2.Text);

            v.Warmup = new Warmup { DurationSec = 0, Text = "x" };
            // A zero duration switches the warm-up off.
            Assert.Null(WarmupRules.For(v));
        }

        // Backspace "previous-word": the floor is the start of the word before the one being typed.
        [Theory]
        [InlineData("", 0, 0)]
        [InlineData("one", 0, 0)]
        [InlineData("one two thr", 0, 4)]
        [InlineData("one two ", 0, 4)]
        [InlineData("one two thr", 6, 6)]
        public void EditFloorIsTheStartOfThePreviousWord_NeverMovingBack(string text, int floor, int expected)
        {
            // In "one two " the trailing space ends "two", so it is the previous word and the
            // floor is 4; a given floor of 6 is above that and is kept.
            Assert.Equal(expected, Backspace.EditFloor(text, floor));
        }
    }
}
