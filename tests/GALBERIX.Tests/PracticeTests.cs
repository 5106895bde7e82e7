/*
 * Checks how the Practice settings for a custom test are built. Sanitize turns untrusted JSON into
 * a PracticeConfig, falling back field by field to defaults. ApplySource copies an exam variant's
 * rules into the config, and WithKeyboard changes the keyboard while keeping or dropping those
 * rules. Build turns the config and an optional source into an exam and variant, whose UI is read
 * back through ResolvedUi. Query produces the key used to request passages.
 */
using System.Collections.Generic;
using GALBERIX.Core.Models;
using GALBERIX.Core.Typing;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GALBERIX.Tests
{
    public class PracticeTests
    {
        /// <summary>
        /// Defaults give an English variant of 900 s at 40 wpm, with a 400-word passage, the
        /// "elapsed" speed basis and UI flags that allow repeats, hide the toolbar and stop at the
        /// limit.
        /// </summary>
        static RuleSource Source(string language = "english", string skin = "upsssc", string unit = "words") => new RuleSource
        {
            Slug = "ssc-cgl",
            ShortName = "SSC CGL",
            Variant = new ExamVariant
            {
                Id = "v1",
                Language = language,
                Skin = skin,
                DurationSec = 900,
                TargetWpm = 40,
                SpeedBasis = "elapsed",
                Passage = new PassageSize { Size = 400, Unit = unit },
                Ui = JObject.Parse("{\"allowRepeatPassage\":true,\"toolbar\":false,\"stopAtLimit\":true}"),
                Profiles = new List<ScoringProfile> { new ScoringProfile { Id = "ssc", Formula = "ssc-cgl" } },
            },
        };

        [Fact]
        public void ConfigFromTheUserBuildsAPracticeExam()
        {
            PracticeConfig c = Practice.Sanitize(JObject.Parse(
                "{\"keyboard\":\"krutidev\",\"durationMin\":5,\"limit\":1500,\"backspace\":\"disabled\",\"look\":\"standard\",\"targetWpm\":28}"));

            // With no source, the built exam is the generic "practice"/"custom" one.
            var (exam, variant) = Practice.Build(c, null);
            PassageQuery q = Practice.Query(c, null);

            Assert.Equal(("practice", "custom"), (exam.Slug, exam.Variants[0].Id));
            Assert.Equal(("Hindi (Kruti Dev)", "hindi", "standard"), (variant.Label, variant.Language, variant.Skin));
            // 5 minutes becomes 300 seconds. With a limit set, the passage is sized in characters
            // (1500 "chars").
            Assert.Equal((300d, 1500d, "chars", 28d), (variant.DurationSec, variant.Passage.Size, variant.Passage.Unit, variant.TargetWpm));
            Assert.Equal("simple-net", Assert.Single(variant.Profiles).Formula);
            ResolvedUi ui = ResolvedUi.For(variant);
            Assert.Equal(("disabled", true, false), (ui.Backspace, ui.StopAtLimit, ui.AllowRepeatPassage));
            Assert.Null(WarmupRules.For(variant));
            // The key's last two fields hold a character size and a word size; here 1500
            // characters and 0 words, and with no source the slug field is empty.
            Assert.Equal("hindi|||1500|0", q.Key);
        }

        [Fact]
        public void SanitizeRefusesWrongTypesAndUnknownValues()
        {
            PracticeConfig c = Practice.Sanitize(JObject.FromObject(new
            {
                keyboard = "dvorak",
                durationMin = "5",
                rules = new string('x', 120),
                look = "paper",
                backspace = "sometimes",
                limit = 1234,
                stopAtLimit = "true",
                targetWpm = 101,
            }));

            // Every field falls back separately: the unknown keyboard gives "qwerty", the string
            // duration gives 10, the over-long rules gives "standard", an unknown look gives
            // "tcs", an unknown backspace gives "allowed", a non-round limit gives 0, a string
            // boolean gives false, and 101 wpm gives the English default of 35.
            Assert.Equal(("qwerty", 10d, "standard", "tcs", "allowed", 0, false, 35d),
                (c.Keyboard, c.DurationMin, c.Rules, c.Look, c.Backspace, c.Limit, c.StopAtLimit, c.TargetWpm));
            Assert.Equal("qwerty", Practice.Sanitize(null).Keyboard);
        }

        [Theory]
        [InlineData(1.01, 61)]
        [InlineData(0.1, 600)]
        [InlineData(181, 600)]
        public void DurationIsKeptInRangeAndRoundedToTheSecond(double minutes, double seconds)
        {
            // 1.01 min is 60.6 s, which rounds to 61 s. Durations outside the allowed range are
            // not clamped; they fall back to the 10-minute default (600 s).
            Assert.Equal(seconds / 60.0, Practice.Sanitize(new JObject { ["durationMin"] = minutes }).DurationMin);
        }

        [Fact]
        public void FractionalLimitAndOutOfRangeTargetFallBack_TargetIsRounded()
        {
            Assert.Equal(0, Practice.Sanitize(new JObject { ["limit"] = 1000.5 }).Limit);
            // A target of 9 is out of range, and the fallback depends on the keyboard: 30 for the
            // Hindi Kruti Dev keyboard, where English gets 35.
            Assert.Equal(30, Practice.Sanitize(new JObject { ["keyboard"] = "krutidev", ["targetWpm"] = 9 }).TargetWpm);
            Assert.Equal(46, Practice.Sanitize(new JObject { ["targetWpm"] = 45.5 }).TargetWpm);
        }

        [Fact]
        public void ApplySourceTakesTheExamRules_OrGoesBackToStandard()
        {
            RuleSource s = Source();
            PracticeConfig c = Practice.ApplySource(Practice.Default, s);

            // The rules id is slug/variant id. The 900 s duration gives 15 minutes, and
            // StopAtLimit comes from the variant's UI JSON.
            Assert.Equal(("ssc-cgl/v1", 15d, "standard", true, true, 40d),
                (c.Rules, c.DurationMin, c.Look, c.Highlight, c.StopAtLimit, c.TargetWpm));

            s.Variant.DurationSec = 5;
            // 5 s is too short for a valid duration, so the 10-minute default is used instead.
            Assert.Equal(10, Practice.ApplySource(Practice.Default, s).DurationMin);

            PracticeConfig back = Practice.ApplySource(c.With(x => x.Keyboard = "mangal-inscript"), null);
            // A null source resets the rules to "standard" and the target to the Hindi default of
            // 30, but keeps the 15-minute duration already set.
            Assert.Equal(("standard", 30d, 15d), (back.Rules, back.TargetWpm, back.DurationMin));
        }

        [Fact]
        public void WithKeyboardKeepsRulesOnlyWhileTheLanguageFits()
        {
            var english = Source();
            var hindi = Source("hindi");
            hindi.Slug = "upsssc";
            var sources = new List<RuleSource> { english, hindi };
            PracticeConfig onEnglish = Practice.ApplySource(Practice.Default, english);
            PracticeConfig onHindi = Practice.ApplySource(Practice.Default, hindi);

            // English rules cannot stay under a Hindi keyboard, so they reset to "standard". Hindi
            // rules survive the switch, including a switch between two Hindi keyboards.
            Assert.Equal("standard", Practice.WithKeyboard(onEnglish, "krutidev", sources).Rules);
            Assert.Equal("upsssc/v1", Practice.WithKeyboard(onHindi, "krutidev", sources).Rules);
            PracticeConfig same = Practice.WithKeyboard(onHindi.With(x => x.Keyboard = "krutidev"), "mangal-inscript", sources);
            Assert.Equal(("mangal-inscript", "upsssc/v1"), (same.Keyboard, same.Rules));
        }

        [Fact]
        public void BuildWithASourceKeepsItsPassageScoringAndRules_WithoutChangingIt()
        {
            RuleSource s = Source();
            PracticeConfig c = Practice.ApplySource(Practice.Default, s).With(x => x.StopAtLimit = false);

            var (_, v) = Practice.Build(c, s);

            Assert.Equal("English · SSC CGL rules", v.Label);
            // Assert.Same shows the passage size and scoring profiles are shared by reference, not
            // copied, so editing them on the built variant would also change the source.
            Assert.Same(s.Variant.Passage, v.Passage);
            Assert.Same(s.Variant.Profiles, v.Profiles);
            Assert.Equal("elapsed", v.SpeedBasis);
            ResolvedUi ui = ResolvedUi.For(v);
            // The config's StopAtLimit = false wins, while AllowRepeatPassage and Toolbar still
            // come from the source's UI. The asserts after this confirm the source's own UI JSON
            // was left untouched.
            Assert.Equal((false, true, false), (ui.StopAtLimit, ui.AllowRepeatPassage, ui.Toolbar));
            Assert.Null(s.Variant.Ui["backspace"]);
            Assert.True((bool)s.Variant.Ui["stopAtLimit"]);
        }

        [Fact]
        public void BuildIgnoresASourceInAnotherLanguage()
        {
            PracticeConfig c = Practice.Default.With(x => { x.Keyboard = "mangal-inscript"; x.Limit = 0; });

            var (_, v) = Practice.Build(c, Source());

            // The English source is ignored for a Hindi keyboard: the label is generic, there is
            // no passage limit, and the speed basis falls back to "duration". Query ignores it
            // too, so the slug field stays empty.
            Assert.Equal(("Hindi (Mangal Inscript)", 0d, "duration"), (v.Label, v.Passage.Size, v.SpeedBasis));
            ResolvedUi ui = ResolvedUi.For(v);
            Assert.Equal((false, true), (ui.StopAtLimit, ui.AllowRepeatPassage));
            Assert.Equal("hindi|||0|0", Practice.Query(c, Source()).Key);
        }

        [Theory]
        [InlineData("tcs", "upsssc", "tcs")]
        [InlineData("standard", "upsssc", "upsssc")]
        [InlineData("standard", "tcs", "standard")]
        public void SkinFollowsTheChosenLook(string look, string sourceSkin, string skin)
        {
            PracticeConfig c = Practice.Default.With(x => x.Look = look);

            // "tcs" always wins. "standard" takes the source's skin, except when the source skin
            // is "tcs", in which case it stays "standard".
            Assert.Equal(skin, Practice.Build(c, Source(skin: sourceSkin)).variant.Skin);
        }

        [Theory]
        [InlineData("words", "english|ssc-cgl||0|400")]
        [InlineData("chars", "english|ssc-cgl||400|0")]
        public void QueryAsksForPassagesAsLongAsTheSourceExam(string unit, string key)
        {
            // Words fill the last field and characters the one before it, matching the source's
            // 400 in whichever unit it uses.
            Assert.Equal(key, Practice.Query(Practice.Default, Source(unit: unit)).Key);
        }
    }
}
