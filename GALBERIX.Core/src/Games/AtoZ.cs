using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Learn;

namespace GALBERIX.Core.Games {

	/// The A to Z surface's content: the alphabet runs (and the Hindi vowel
	/// and consonant runs), each letter a unit of its keys.
	/// Languages extend the mode table.
	public static class AtoZ {
		static readonly string[] Az = "abcdefghijklmnopqrstuvwxyz".Select(c => c.ToString()).ToArray();

		/// The Hindi vowels, in their traditional order.
		public static readonly string[] Swar = {"अ", "आ", "इ", "ई", "उ", "ऊ", "ऋ", "ए", "ऐ", "ओ", "औ", "अं", "अः"};

		public static readonly string[] Vyanjan
			= "क ख ग घ ङ च छ ज झ ञ ट ठ ड ढ ण त थ द ध न प फ ब भ म य र ल व श ष स ह क्ष त्र ज्ञ"
				.Split(' ');

		/// A to Z is English, both ways; the vowel and consonant runs are Hindi.
		public static readonly (string Id, string Learn, string Nav, string Nhi)[] Modes = {
			("az", "english", "a to z", "a से z"),
			("za", "english", "z to a", "z से a"),
			("swar", "hindi", "स्वर (vowels)", "स्वर"),
			("vyanjan", "hindi", "व्यंजन (consonants)", "व्यंजन")
		};

		public static string[] Letters(string mode)
			=> mode switch {
				"az" => Az,
				"za" => Az.Reverse().ToArray(),
				"swar" => Swar,
				_ => Vyanjan
			};

		public static IEnumerable<(string Id, string Learn, string Nav, string Nhi)> ModesFor(string language)
			=> Modes.Where(m => m.Learn == language);

		/// The letters as units (each letter its keys), and the letters this
		/// keyboard can't type — skipped.
		public static (List<TextUnit> Units, List<string> Skipped)
			Units(string mode, string keyboard) {
			var units = new List<TextUnit>();
			var skipped = new List<string>();
			foreach (var letter in Letters(mode)) {
				var keys = LearnKeys.LineUnits(keyboard, letter);
				if (keys == null || keys.Count == 0) {
					skipped.Add(letter);
					continue;
				}
				units.Add(new TextUnit {
					Text = letter,
					Keys = keys.SelectMany(p => p.Keys).ToList()
				});
			}
			return (units, skipped);
		}

		/// Seconds per letter, from the unit's done-at stamps (index i is the
		/// moment letter i landed).
		public static List<double> LetterTimes(IList<double> doneAt)
			=> doneAt.Select((t, i) => i == 0 ? 0.0 : (t - doneAt[i - 1]) / 1000).ToList();

		/// Where time goes, from the same stamps: the n letters that took
		/// longest, slowest first.
		public static List<(string Letter, double Seconds)> Slowest(
			IList<string> letters, IList<double> doneAt, int n = 3) {
			var times = LetterTimes(doneAt);
			return letters.Select((l, i)
					=> (Letter: l, Seconds: i < times.Count ? times[i] : 0.0))
				.Skip(1)
				.OrderByDescending(x => x.Seconds)
				.Take(n).ToList();
		}
	}
}
