/*
 * Loads the built-in typing courses once from an embedded JSON resource and generates the practice
 * lines for each lesson. LessonLines is the main entry point. It seeds a repeatable generator from
 * the course, lesson and seed, then returns fixed text, shuffled sentences or passages, word
 * lines, or key drills, depending on the lesson's fields. Key drills build candidate items from
 * per-language pools and keep only those whose keys are all learned, then mix them through Drill;
 * word lines filter the word corpus the same way. Navigation helpers flatten units into one
 * ordered lesson list, which the learned-key, passed-key and level-end logic walk in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GALBERIX.Core.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Learn
{
	/// <summary>
	///     Built-in typing courses + lesson content generation. Passing needs 90%, or 92% on
	///     the end-of-level Test, unless the lesson sets its own minimum accuracy.
	/// </summary>
	public static class Courses
	{
		public const double PassAccuracy = 90.0;
		public const double TestAccuracy = 92.0;
		/// <summary>
		/// Number of lines an untimed lesson or drill aims for; Drill counts its warm-up line as
		/// one of these.
		/// </summary>
		private const int Lines = 5;

		private class Data
		{
			[JsonProperty("levels")]
			public List<Level> Levels;

			[JsonProperty("courses")]
			public List<Course> Courses;

			[JsonProperty("words")]
			public Dictionary<string, JToken> Words;

			[JsonProperty("faqs")]
			public Dictionary<string, List<CourseFaq>> Faqs;

			[JsonProperty("hands")]
			public HandsData Hands;
		}

		/// <summary>
		/// Static initializers run in textual order, so D must stay above the word-list fields
		/// below, which read D.Words; moving them above it would leave D null when they run.
		/// </summary>
		private static readonly Data D = Load();

		public static IReadOnlyList<CourseFaq> Faqs(Course c)
		{
			// A course with no FAQ entry gets a new empty list rather than null.
			return D.Faqs.TryGetValue(c.Id, out var list) ? list : new List<CourseFaq>();
		}

		/// <summary>Hand diagram data.</summary>
		public static HandsData Hands => D.Hands;

		private static Data Load()
		{
			Assembly assembly = IntrospectionExtensions.GetTypeInfo(typeof(Courses)).Assembly;
			using Stream stream = assembly.GetManifestResourceStream("GT.Core.Learn.learn.json");
			using StreamReader reader = new StreamReader(stream);
			// The whole resource is read into one string and deserialized into Data in a single
			// pass; this runs once, when the class is first used.
			return JsonConvert.DeserializeObject<Data>(reader.ReadToEnd());
		}

        // ---------- words (embedded corpora) ----------

        static List<string> WordList(string name)
        {
            // Throws if the named corpus is missing from the resource, and that would fail the
            // class's static initialization.
            return D.Words[name].ToObject<List<string>>();
        }

        static string WordText(string name) => D.Words[name].ToObject<string>();

        private static readonly List<string> EN_WORDS = WordList("EN_WORDS");
        private static readonly List<string> HI_WORDS = WordList("HI_WORDS");
        private static readonly List<string> EN_SENTENCES = WordList("EN_SENTENCES");
        private static readonly List<string> HI_SENTENCES = WordList("HI_SENTENCES");
        private static readonly List<string> EN_L2_SENTENCES = WordList("EN_L2_SENTENCES");
        private static readonly List<string> HI_L2_SENTENCES = WordList("HI_L2_SENTENCES");
        private static readonly List<string> EN_L2_NUMBERS = WordList("EN_L2_NUMBERS");
        private static readonly List<string> HI_L2_NUMBERS = WordList("HI_L2_NUMBERS");
        private static readonly List<string> EN_LONG = WordList("EN_LONG");
        private static readonly List<string> HI_LONG = WordList("HI_LONG");
        private static readonly List<string> EN_PASSAGES = WordList("EN_PASSAGES");
        private static readonly List<string> HI_PASSAGES = WordList("HI_PASSAGES");
        private static readonly List<string> HI_CONSONANTS = WordList("HI_CONSONANTS");
        private static readonly List<string> HI_MATRAS = WordList("HI_MATRAS");
        private static readonly List<string> HI_VOWELS = WordList("HI_VOWELS");
        private static readonly List<string> HI_CONJUNCTS = WordList("HI_CONJUNCTS");
        private static readonly List<string> HI_REPH = WordList("HI_REPH");
        private static readonly List<string> HI_NUKTA = WordList("HI_NUKTA");
        private static readonly string EN_FINAL = WordText("EN_FINAL");
        private static readonly string HI_FINAL = WordText("HI_FINAL");
        /// <summary>
        /// Each code point of this string becomes a one-character item; English drills draw only
        /// from these, whatever pool the lesson names.
        /// </summary>
        private static readonly List<string> EN_ITEMS = "abcdefghijklmnopqrstuvwxyz;,./'-0123456789?!ABCDEFGHIJKLMNOPQRSTUVWXYZ:\"()".CodePoints();

        public static IReadOnlyList<Level> Levels => D.Levels;

		public static IReadOnlyList<Course> All => D.Courses;

		/// <summary>A lesson passes at 90 %, or the per-lesson bar (92 % on the end-of-level Test).</summary>
		public static (double accuracy, double goal) PassRule(Lesson l)
		{
			// Lesson Acc, when set, overrides both defaults; for example a test with no Acc needs
			// 92 and any other lesson 90. A missing Goal becomes 0.
			return (l.Acc ?? (l.Kind == "test" ? TestAccuracy : PassAccuracy), l.Goal ?? 0);
		}

		/// <summary>A unit's level; unnumbered units count as Level 1.</summary>
		public static int LevelOf(Unit u)
		{
			return u.Level ?? 1;
		}

		/// <summary>
		///     The END of a level = its last TEST.
		///     Null for any other lesson.
		/// </summary>
		public static int? LevelEndOf(Course c, string lessonId)
		{
			// Levels are visited in order of first appearance, and each level's tests are gathered
			// across all of its units before its last test is compared.
			foreach (int level in c.Units.Select(LevelOf).Distinct())
			{
				List<Lesson> tests = c.Units.Where(u => LevelOf(u) == level).SelectMany(u => u.Lessons)
					.Where(l => l.Kind == "test").ToList();
				if (tests.Count > 0 && tests[tests.Count - 1].Id == lessonId)
					return level;
			}

			return null;
		}

		public static Course ById(string id)
		{
			return D.Courses.FirstOrDefault(c => c.Id == id);
		}

		public static List<LessonRef> AllLessons(Course c)
		{
			// New LessonRef objects are built on every call, so Index and Next reflect the current
			// unit order, and changing one of them does not affect later calls.
			List<LessonRef> refs = c.Units
				.SelectMany(u => u.Lessons.Select(l => new LessonRef { Unit = u, Lesson = l })).ToList();
			for (int i = 0; i < refs.Count; i++)
			{
				refs[i].Index = i;
				// The last lesson's Next is null.
				refs[i].Next = i + 1 < refs.Count ? refs[i + 1].Lesson : null;
			}

			return refs;
		}

		public static LessonRef FindLesson(Course c, string lessonId)
		{
			// Rebuilds the whole list each time; returns null when the id is not in the course.
			return AllLessons(c).FirstOrDefault(x => x.Lesson.Id == lessonId);
		}

		/// <summary>
		///     Tiny seeded PRNG (an FNV-1a hash of the seed, then a xor-shift/multiply mixer
		///     per call): the same seed always gives the same drill. The state stays within
		///     uint, so the right shifts are unsigned.
		/// </summary>
		public static Func<double> Rng(string seed)
		{
			// FNV-1a 32-bit offset basis; the loop multiplies by the FNV prime, and uint
			// arithmetic wraps on overflow.
			uint h = 2166136261;
			foreach (string c in seed.CodePoints())
			{
				// Only the first UTF-16 unit of each code point is mixed in, so a surrogate pair
				// adds just its high half.
				h = (h ^ c[0]) * 16777619;
			}

			return () =>
			{
				h = (h ^ (h >> 15)) * 0x85ebca6bu;
				h = (h ^ (h >> 13)) * 0xc2b2ae35u;
				h ^= h >> 16;
				// Dividing by 2^32 maps the state into [0, 1), so callers can floor rand() * count
				// to get a valid index.
				return h / 4294967296.0;
			};
		}

		/// <summary>
		///     Array.prototype.sort with a random comparator, replayed as V8 runs it on
		///     short arrays (run detection, then binary insertion). 64 items or more are
		///     not supported.
		/// </summary>
		public static List<T> V8RandomSort<T>(IList<T> list, Func<double> rand)
		{
			// Each comparison draws exactly one value, so the number and order of Compare calls
			// decide the result; any change to the steps below changes every seeded shuffle.
			double Compare() => rand() - 0.5;
			var arr = new List<T>(list);
			int len = arr.Count;
			if (len < 2) return arr;
			if (len >= 64) throw new NotSupportedException("V8RandomSort: 64 items or more needs TimSort's merges");
			int runLength = 2;
			// A negative first result marks a descending run; the run grows while later draws keep
			// the same sign and is reversed once it ends.
			bool ordered = Compare() < 0;
			for (int i = 2; i < len; i++)
			{
				double c = Compare();
				if (ordered ? c >= 0 : c < 0) break;
				runLength++;
			}

			if (ordered) arr.Reverse(0, runLength);
			for (int i = runLength; i < len; i++)
			{
				int low = 0, high = i;
				T item = arr[i];
				while (low < high)
				{
					int mid = low + ((high - low) >> 1);
					// The comparison ignores the items, so only the draws decide where item lands
					// within [0, i].
					if (Compare() < 0) high = mid;
					else low = mid + 1;
				}

				// Shifts the sorted prefix right by one to open slot low for the item.
				for (int j = i; j > low; j--) arr[j] = arr[j - 1];
				arr[low] = item;
			}

			return arr;
		}

		public static List<string> LearnedKeys(Course c, string lessonId)
		{
			// Space counts as learned from the start.
			var keys = new List<string> { "Space" };
			foreach (LessonRef x in AllLessons(c))
			{
				if (x.Lesson.Keys != null)
				{
					foreach (string k in x.Lesson.Keys)
					{
						if (!keys.Contains(k)) keys.Add(k);
					}
				}
				// Keys of the target lesson itself are included before stopping; an unknown id
				// lets the loop run to the end and returns every key in the course.
				if (x.Lesson.Id == lessonId) break;
			}

			return keys;
		}

		/// <summary>
		/// Matches ids like KeyQ+, which the keys branch reads as capital-letter keys; Substring(3,
		/// 1) then takes the letter.
		/// </summary>
		private static readonly Regex CapitalKey = new Regex("^Key[A-Z]\\+$");

		private class Item
		{
			/// <summary>
			/// Text is the string to type, and Ids are the key ids of its presses, in order.
			/// </summary>
			public string Text;
			public List<string> Ids;
		}

		private static IEnumerable<string> WithMatras(IEnumerable<string> bases, IList<string> matras)
		{
			// Every base is joined with every matra, base-major; an empty matra keeps the bare
			// base.
			return bases.SelectMany(b => matras.Select(m => b + m));
		}

		private static List<string> HindiItems(string pool)
		{
			return pool switch
			{
				"conjunct" => WithMatras(HI_CONJUNCTS, new[] { "", "ा", "ि", "े" }).ToList(),
				"reph" => WithMatras(HI_REPH, new[] { "", "ा", "ि", "े" }).ToList(),
				"rakar" => WithMatras("कगपबमवदहस".CodePoints().Select(c => c + "्र"), new[] { "", "ा", "ि", "े", "ी" })
					.Concat(HindiItems("basic")).ToList(),
				"onePress" => WithMatras(new[] { "क्ष", "त्र", "ज्ञ", "श्र" }, new[] { "", "ा", "ि", "े" })
					.Concat(WithMatras("कगपबदस".CodePoints().Select(c => c + "्र"), new[] { "", "ा", "ि" }))
					.Concat("कमतनपय".CodePoints().Select(c => "र्" + c))
					.ToList(),
				"nukta" => WithMatras(HI_NUKTA, new[] { "", "ा", "ी", "े" })
					.Concat(WithMatras("कदमनतस".CodePoints(), new[] { "ृ" }))
					.ToList(),
				_ => WithMatras(HI_CONSONANTS, HI_MATRAS)
					.Concat(HI_VOWELS)
					.Concat(new[] { "।" })
					.Concat("0123456789".CodePoints())
					.Concat(new[] { ",", ".", "-" })
					.ToList(),
			};
		}

		private static List<Item> Items(Course c, string pool, ICollection<string> allowed)
		{
			List<string> texts = c.Language == "english" ? EN_ITEMS : HindiItems(pool);
			var result = new List<Item>();
			foreach (string text in texts)
			{
				// A null result means the keyboard cannot type the text, so the item is skipped;
				// onePress is passed as the third argument only for that pool.
				List<TextUnit> units = LearnKeys.LineUnits(c.Keyboard, text, pool == "onePress");
				if (units == null) continue;
				var ids = units.SelectMany(u => u.Keys.Select(k => k.Id)).ToList();
				// An item is kept only when every key it needs is in allowed, so one unlearned key
				// drops it.
				if (ids.All(allowed.Contains)) result.Add(new Item { Text = text, Ids = ids });
			}

			return result;
		}

		private static int LineLen(Course c)
		{
			return c.Language == "english" ? 40 : 30;
		}

		private static int GlyphLen(string s)
		{
			return s.CodePointCount();
		}

		private static string Repeat(string s, int n)
		{
			return string.Concat(Enumerable.Repeat(s, n));
		}

		// Drill lines: a warm-up line of fresh items, then random mixes of fresh and pool items.
		private static List<string> Drill(Course c, List<Item> fresh, List<Item> pool, Func<double> rand)
		{
			// With no typeable pool items there is nothing to drill; with no fresh items the pool
			// stands in for them.
			if (pool.Count == 0) return new List<string>();
			if (fresh.Count == 0) fresh = pool;
			bool en = c.Language == "english";
			List<string> lines = new List<string>();
			var warm = new List<string>();
			foreach (Item it in fresh.Take(en ? 6 : 4))
			{
				// English warm-up words glue three copies together, like aaa, while Hindi lists
				// the item three times as separate words.
				warm.AddRange(en ? new[] { Repeat(it.Text, 3) } : new[] { it.Text, it.Text, it.Text });
			}

			lines.Add(String.Join(" ", warm));
			string Vb(List<Item> src)
			{
				return src[(int)Math.Floor(rand() * src.Count)].Text;
			}

			while (lines.Count < Lines)
			{
				var words = new List<string>();
				for (int len = 0; len < LineLen(c);)
				{
					// English words join 2 to 5 items and Hindi words 1 or 2; each item comes from
					// fresh with probability 0.6, otherwise from pool.
					int parts = en ? 2 + (int)Math.Floor(rand() * 4) : 1 + (int)Math.Floor(rand() * 2);
					string w = "";
					for (int i = 0; i < parts; i++)
						w += Vb(rand() < 0.6 ? fresh : pool);
					words.Add(w);
					// The +1 counts the joining space; the line stops once the running length
					// reaches LineLen, so it may run past it by up to one word.
					len += GlyphLen(w) + 1;
				}

				lines.Add(String.Join(" ", words));
			}

			// Lines the keyboard cannot type are removed, so fewer than Lines lines may come back.
			return lines.Where(l => LearnKeys.LineUnits(c.Keyboard, l, false) != null).ToList();
		}

		private static List<string> WordLines(Course c, ISet<string> allowed, Func<double> rand,
			bool halfLetters = false, List<string> capital = null, bool longWords = false,
			int? count = null)
		{
			int lines = count ?? Lines;
			// Distinct is applied before filtering, so the eight-word check below counts different
			// words.
			var words = (c.Language == "english" ? EN_WORDS : HI_WORDS).Distinct().ToList();
			if (longWords)
				words = words.Where(w => GlyphLen(w) >= (c.Language == "english" ? 7 : 5)).ToList();
			if (c.Language == "hindi" && !halfLetters)
				words = words.Where(w => !w.Contains("्")).ToList();
			if (capital != null)
				words = words.Where(w => w.Length > 1).Select(w => w.Substring(0, 1).ToUpperInvariant() + w.Substring(1))
					.Where(w => capital.Contains(w.Substring(0, 1))).ToList();
			var drillable = words.Where(w => LearnKeys.TypeableWith(c.Keyboard, w, allowed)).ToList();
			// Null tells the caller to fall back to a key drill.
			if (drillable.Count < 8) return null;
			var result = new List<string>();
			for (int i = 0; i < lines; i++)
			{
				var picked = new List<string>();
				for (int len = 0; len < LineLen(c) + 6;)
				{
					string w = drillable[(int)Math.Floor(rand() * drillable.Count)];
					// Skips a word equal to the previous one; the length only grows when a word is
					// added, and each line ends at LineLen + 6 glyphs or a little more.
					if (picked.Count <= 0 || picked[picked.Count - 1] != w)
					{
						picked.Add(w);
						len += GlyphLen(w) + 1;
					}
				}

				result.Add(String.Join(" ", picked));
			}

			return result;
		}

		/// <summary>Greedy word-wrap for the extra-practice corpora.</summary>
		public static List<string> WrapText(IEnumerable<string> texts, int max = 44)
		{
			var result = new List<string>();
			foreach (string t in texts)
			{
				string line = "";
				foreach (string w in t.Split(' '))
				{
					// Lengths count code points. With max 44, a 40-glyph line and a 5-glyph word
					// give 46, so the line is flushed; a word longer than max still gets a line of
					// its own.
					if (line.Length > 0 && GlyphLen(line) + 1 + GlyphLen(w) > max)
					{
						result.Add(line);
						line = w;
					}
					else
					{
						line = line.Length > 0 ? line + " " + w : w;
					}
				}

				if (line.Length > 0) result.Add(line);
			}

			return result;
		}

		/// <summary>Timed lessons are length-controlled: lines for twice the lesson time at the goal pace (at least 30).</summary>
		private static int TimedLines(Course c, Lesson lesson)
		{
			// Words are counted as 5 characters, and the goal is floored at 30. For example, 60 s
			// at 30 wpm on a 40-glyph English line gives ceil(1 × 30 × 5 × 2 / 40) = 8 lines.
			return (int)Math.Ceiling(
				lesson.TimeSec.GetValueOrDefault(60) / 60.0 * Math.Max(lesson.Goal.GetValueOrDefault(30), 30) * 5 * 2 /
				LineLen(c));
		}

		private static List<string> SentenceText(Course c, Func<double> rand, int lines)
		{
			var pool = (c.Language == "english"
				? EN_SENTENCES.Concat(EN_L2_SENTENCES).Concat(EN_L2_NUMBERS)
				: HI_SENTENCES.Concat(HI_L2_SENTENCES).Concat(HI_L2_NUMBERS))
				.Where(t => LearnKeys.LineUnits(c.Keyboard, t, false) != null).ToList();
			var result = new List<string>();
			// Each pass reshuffles the whole filtered pool and wraps it, appending until there are
			// enough lines; extra lines are trimmed.
			while (result.Count < lines)
				result.AddRange(WrapText(V8RandomSort(pool, rand), 44));
			return result.Take(lines).ToList();
		}

		/// <summary>The big bundled passages, shuffled and laid out ~44 chars wide.</summary>
		public static List<string> BundledPassage(Course c, Func<double> rand, int lines)
		{
			var pool = (c.Language == "english"
				? EN_LONG.Concat(EN_PASSAGES).Concat(new[] { EN_FINAL })
				: HI_LONG.Concat(HI_PASSAGES).Concat(new[] { HI_FINAL }))
				.Where(t => LearnKeys.LineUnits(c.Keyboard, t, false) != null).ToList();
			var result = new List<string>();
			while (result.Count < lines)
				result.AddRange(WrapText(V8RandomSort(pool, rand), 44));
			return result.Take(lines).ToList();
		}

		public static List<string> LessonLines(Course c, Lesson lesson, string seed = "")
		{
			// The seed joins the course id, lesson id and caller seed, so the same three values
			// always yield the same lines.
			Func<double> rand = Rng(c.Id + "/" + lesson.Id + seed);
			// Fixed lesson text is only wrapped and never uses the generator.
			if (lesson.Text != null) return WrapText(lesson.Text);
			// Timed words/keys lessons ride on a lot of lines — endurance is part of the goal.
			int lines = lesson.TimeSec.HasValue && lesson.TimeSec.Value != 0 ? TimedLines(c, lesson) : Lines;
			if (lesson.Source == "sentences") return SentenceText(c, rand, lines);
			if (lesson.Source == "passage") return BundledPassage(c, rand, lines);
			var learned = new HashSet<string>(LearnedKeys(c, lesson.Id));
			var all = AllLessons(c).Select(x => x.Lesson).ToList();
			int vowelsAt = all.FindIndex(l => l.Pool == "conjunct");
			// Word lines may contain half letters only in lessons after the first lesson that uses
			// the conjunct pool.
			bool half = vowelsAt >= 0 && all.FindIndex(l => l.Id == lesson.Id) > vowelsAt;
			if (lesson.Kind == "words" || lesson.Kind == "test")
			{
				List<string> words = WordLines(c, learned, rand, half, null, lesson.LongWords, lines);
				// When fewer than eight learned words qualify, a basic-pool key drill is used
				// instead, with the pool also serving as fresh.
				return words ?? Drill(c, new List<Item>(), Items(c, "basic", learned), rand);
			}

			if (lesson.Kind == "keys")
			{
				List<Item> pool;
				List<Item> fresh;
				if (c.Language == "english" && lesson.Keys != null && lesson.Keys.Count > 0 &&
				    lesson.Keys.All(k => CapitalKey.IsMatch(k)))
				{
					var letters = lesson.Keys.Select(k => k.Substring(3, 1)).ToList();
					List<string> words = WordLines(c, learned, rand, false, letters);
					if (words != null)
					{
						// The first line repeats up to six of the capitals three times each, like
						// AAA BBB, followed by at most four word lines.
						return new[] { String.Join(" ", letters.Take(6).Select(ch => Repeat(ch, 3))) }
							.Concat(words.Take(4)).ToList();
					}
				}

				pool = Items(c, lesson.Pool ?? "basic", learned);
				fresh = lesson.Keys != null && lesson.Keys.Count > 0
					? pool.Where(it => it.Ids.Any(id => lesson.Keys.Contains(id))).ToList()
					: pool;
				if (lesson.Hand != null)
				{
					string side = lesson.Hand == "left" ? "l" : "r";
					// Keeps items whose keys all belong to fingers of the chosen side and none of
					// whose ids end with a plus; at least six such items are needed, otherwise the
					// normal drill is used.
					var hand = fresh.Where(it => it.Ids.All(id => !id.EndsWith("+") && LearnKeys.FingerOf(id)
						.StartsWith(side))).ToList();
					if (hand.Count >= 6) return Drill(c, hand, hand, rand);
				}

				return Drill(c, fresh, pool, rand);
			}

			// Any other lesson kind produces no lines.
			return new List<string>();
		}

		// Review / test drills built around specific weak keys.
		public static List<string> WeakLines(Course c, IList<string> weak, ICollection<string> allowed, string seed)
		{
			Func<double> rand = Rng(seed);
			// Hindi review adds the conjunct pool to the basic one, and fresh is every item that
			// touches at least one weak key.
			List<Item> pool = Items(c, "basic", allowed)
				.Concat(c.Language == "hindi" ? Items(c, "conjunct", allowed) : new List<Item>()).ToList();
			List<Item> fresh = pool.Where(it => it.Ids.Any(weak.Contains)).ToList();
			return Drill(c, fresh, pool, rand);
		}

		/// <summary>
		///     Space plus every key that any PASSED lesson drills.
		/// </summary>
		public static List<string> KeysOfPassed(Course c, Func<string, bool> passed)
		{
			var keys = new List<string> { "Space" };
			foreach (LessonRef x in AllLessons(c))
			{
				// Unlike LearnedKeys, this does not stop at any lesson; it unions the keys of
				// every passed lesson, in course order.
				if (!passed(x.Lesson.Id) || x.Lesson.Keys == null) continue;
				foreach (string k in x.Lesson.Keys)
				{
					if (!keys.Contains(k)) keys.Add(k);
				}
			}

			return keys;
		}
	}
}
