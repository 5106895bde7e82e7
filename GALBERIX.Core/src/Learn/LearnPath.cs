/*
 * Derives a learner's position in a course from the star counts in CourseState: lesson statuses,
 * percentages done overall and per level, the current level, and a placement checkpoint from a
 * placement test. A lesson counts as passed once it has at least one star, and intro lessons are
 * left out of every percentage. Pasted text is normalised to keyboard ASCII and cut down to the
 * words the course keyboard can produce, with LearnKeys.LineUnits as the judge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Learn
{
    // Course path: lesson statuses, progress, placement and passage normalisation.
    public static class LearnPath
    {
        /// <summary>
        /// Serves as the placement lesson's id and is the id handed to With when the placement
        /// lines are built.
        /// </summary>
        public const string PlacementId = "placement";

        /// <summary>
        /// The blank instance (null Checkpoint, UnitNo 0, null Next) means no placement.
        /// </summary>
        public class Placement
        {
            public string Checkpoint;
            public int UnitNo;
            public Lesson Next;
        }

        /// <summary>
        /// A null state means nothing is passed.
        /// </summary>
        private static bool Passed(CourseState s, string id) => s != null && s.Stars.TryGetValue(id, out int st) && st >= 1;

        // Lesson statuses in course order. A passed checkpoint test opens the units up to and
        // including the one after it; otherwise a unit opens once the previous one is clear.
        public static Dictionary<string, string> LessonStatuses(Course c, CourseState s)
        {
            var st = new Dictionary<string, string>();
            // Index of the last unit holding a passed test, or -1 if there is none. For example, a
            // passed test in unit 1 starts units 0 to 2 and frees the practice order in units 0
            // and 1, while unit 2 still unlocks lesson by lesson.
            int revealedAhead = -1;
            for (int ui = 0; ui < c.Units.Count; ui++)
                foreach (Lesson l in c.Units[ui].Lessons)
                    if (l.Kind == "test" && Passed(s, l.Id)) revealedAhead = ui;
            bool open = true;
            string current = null;
            for (int ui = 0; ui < c.Units.Count; ui++)
            {
                Unit u = c.Units[ui];
                bool started = open || ui <= revealedAhead + 1;
                // Stays true only while every practice lesson so far in this unit is passed.
                bool prevOk = true;
                foreach (Lesson l in u.Lessons)
                {
                    string state;
                    if (Passed(s, l.Id) || (l.Kind == "intro" && s != null && s.Stars.TryGetValue(l.Id, out int seen) && seen > 0)) state = "done";
                    else if (l.Kind == "intro") state = "open";
                    else if (l.Kind == "test") state = started && prevOk ? "open" : "locked";
                    else state = started && (prevOk || ui <= revealedAhead) ? "open" : "locked";
                    // Only the first open non-intro lesson in course order becomes "current".
                    if (state == "open" && current == null && l.Kind != "intro") { current = l.Id; state = "current"; }
                    st[l.Id] = state;
                    if (l.Kind != "intro" && l.Kind != "test") prevOk = prevOk && Passed(s, l.Id);
                }
                bool clear = u.Lessons.All(l => l.Kind == "intro" || Passed(s, l.Id) || (l.Kind == "test" && prevOk));
                // The next unit starts only if this one started and is clear or lies within the
                // revealed range.
                open = started && (clear || ui <= revealedAhead);
            }
            return st;
        }

        // Locked lessons cannot be started, except checkpoint tests.
        public static bool CanStart(Lesson l, string status) => status != "locked" || l.Kind == "test";
        public static double CourseDone(Course c, CourseState s)
        {
            var lessons = c.Units.SelectMany(u => u.Lessons).Where(l => l.Kind != "intro").ToList();
            // Example: 3 of 8 non-intro lessons passed gives 37.5 before Js.Round. With no
            // non-intro lessons the division is 0/0.
            return Js.Round((double)lessons.Count(l => Passed(s, l.Id)) / lessons.Count * 100);
        }

        // [level, percent], sorted by level.
        public static List<(int Level, double Done)> LevelsDone(Course c, CourseState s)
        {
            // Only levels with at least one non-intro lesson get an entry, so no total is zero.
            var levels = new Dictionary<int, int[]>(); // [passed, total]
            foreach (Unit u in c.Units)
                foreach (Lesson l in u.Lessons)
                {
                    if (l.Kind == "intro") continue;
                    int lvl = Courses.LevelOf(u);
                    if (!levels.TryGetValue(lvl, out var t)) levels[lvl] = t = new int[2];
                    t[0] += Passed(s, l.Id) ? 1 : 0;
                    t[1]++;
                }
            return levels.OrderBy(kv => kv.Key).Select(kv => (kv.Key, Js.Round((double)kv.Value[0] / kv.Value[1] * 100))).ToList();
        }

        // A level is current until its closing checkpoint test has been passed.
        public static int CurrentLevel(Course c, CourseState s)
        {
            var levels = c.Units.Select(u => Courses.LevelOf(u)).Distinct().OrderBy(x => x).ToList();
            foreach (int lvl in levels)
            {
                // The level's last test in course order is the one that closes it. A level with no
                // test at all is returned at once.
                var finalTest = c.Units.Where(u => Courses.LevelOf(u) == lvl).SelectMany(u => u.Lessons).Where(l => l.Kind == "test").ToList().LastOrDefault();
                if (finalTest == null || !Passed(s, finalTest.Id)) return lvl;
            }
            // Every level is closed, so the highest level stays current.
            return levels[levels.Count - 1];
        }

        // ── Placement

        public static Lesson PlacementLesson() => new Lesson
        {
            Id = PlacementId, Kind = "test", Title = new[] { "Placement test", "लेवल जाँच" }, Blind = true,
            Tip = new[]
            {
                "Type the way you normally do. No keyboard on screen. We'll open the lessons you already know. New to typing? Skip this and start at lesson 1.",
                "जैसे आप सामान्य रूप से टाइप करते हैं, वैसे करें। स्क्रीन पर कीबोर्ड नहीं होगा। जो आप पहले से जानते हैं, वे लेसन खुल जाएंगे। टाइपिंग में नए हैं? इसे छोड़ें और लेसन 1 से शुरू करें।",
            },
        };

        // The lines of level 1's last words lesson.
        public static List<string> PlacementLines(Course c)
        {
            // Last() throws when level 1 has no words lesson.
            Lesson probe = Courses.AllLessons(c).Where(x => Courses.LevelOf(x.Unit) == 1 && x.Lesson.Kind == "words").Last().Lesson;
            return Courses.LessonLines(c, probe.With(PlacementId));
        }

        // Last matching level-1 checkpoint in course order.
        public static Placement PlaceFor(Course c, double wpm, double accuracy)
        {
            var blank = new Placement();
            // Below 92% accuracy nothing is placed, whatever the speed.
            if (accuracy < 92) return blank;
            var found = blank;
            foreach (LessonRef r in Courses.AllLessons(c))
            {
                Lesson l = r.Lesson;
                if (Courses.LevelOf(r.Unit) != 1 || l.Kind != "test" || l.Final) continue;
                // A missing goal counts as 0 and always matches. Later matches overwrite earlier
                // ones: with goals 15, 20 and 25 and 22 wpm, the goal-20 checkpoint is kept.
                if (!((l.Goal ?? 0) > wpm))
                    found = new Placement { Checkpoint = l.Id, UnitNo = c.Units.IndexOf(r.Unit), Next = r.Next };
            }
            return found;
        }

        // ── Plain text and whole, typeable passages

        // Curly quotes, dashes and ellipses normalized to keyboard ASCII; whitespace runs
        // collapsed to one space. NFC-normalized first.
        private static readonly Regex Ws = new Regex(@"[\t\n\v\f\r \u00A0\u1680\u2000-\u200A\u2028\u2029\u202F\u205F\u3000\uFEFF]+");
        /// <summary>
        /// Example: “Hi”, a no-break space, an em dash, two spaces and there… become "Hi" -
        /// there... with plain quotes.
        /// </summary>
        public static string PlainText(string text)
        {
            string t = Js.Nfc(text);
            t = Regex.Replace(t, @"[“”„]", "\"");
            t = Regex.Replace(t, @"[‘’‚]", "'");
            t = Regex.Replace(t, @"[–—‒−]", "-");
            t = t.Replace("…", "...");
            t = Ws.Replace(t, " ");
            return Js.Trim(t);
        }

        // The typeable words of the text, or null when fewer than 90% of them are typeable.
        public static string TypeablePassage(Course c, string text)
        {
            string t = PlainText(text);
            // On these two keyboards ँ is replaced by ं before the words are tested.
            if (c.Keyboard == "krutidev" || c.Keyboard == "mangal-remington") t = t.Replace("ँ", "ं");
            var toks = t.Split(' ').Where(w => w.Length > 0).ToList();
            var keep = toks.Where(w => LearnKeys.LineUnits(c.Keyboard, w) != null).ToList();
            // With 10 words, 9 typeable pass (0.9) and are joined, while 8 give null. Empty text
            // gives null.
            return toks.Count > 0 && (double)keep.Count / toks.Count >= 0.9 ? string.Join(" ", keep) : null;
        }

        /// <summary>
        /// Defaults are 180 s and a goal of 30, and goals below 30 are raised to 30. TimeSec 120
        /// with Goal 40 gives 2 × 40 × 1.4 = 112.
        /// </summary>
        public static double WordsNeeded(Lesson l) => Js.Round((l.TimeSec ?? 180) / 60.0 * Math.Max(l.Goal ?? 30, 30) * 1.4);
    }
}
