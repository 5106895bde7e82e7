using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALBERIX.Core.Learn;
using Newtonsoft.Json;

namespace GALBERIX.Core.Games {

	public class VocabItem {
		[JsonProperty("id")] public string Id;
		[JsonProperty("c")] public string C;
		[JsonProperty("l")] public string L;
		[JsonProperty("h", NullValueHandling = NullValueHandling.Ignore)] public string H;
		/// Tricky: a priority card (0/1, not bool — it's on the wire).
		[JsonProperty("t", NullValueHandling = NullValueHandling.Ignore)] public int? T;
	}

	/// What one player has seen and struggled with, per language, persisted:
	/// `seen` is the current pass's ids; `miss` the struggled ids,
	/// most-recent-last, capped.
	public class DeckState {
		[JsonProperty("seen")] public List<string> Seen = new List<string>();
		[JsonProperty("miss")] public List<string> Miss = new List<string>();
	}

	/// The Words game's content: vocabulary that materialises as rows to
	/// type, and the order the deck deals it in.
	public static class Vocab {
		/// Choosable kinds per language: (wire name = vocab item "c", deck
		/// Latin name, deck Devanagari name). ows keeps its wire name but
		/// displays as one-word substitutions.
		public static readonly Dictionary<string, (string, string, string)[]> WordKinds
			= new Dictionary<string, (string, string, string)[]> {
				["english"] = new[] {
					("ows", "One-word substitutions", "एक शब्द (OWS)"),
					("idiom", "Idioms", "मुहावरे (Idioms)"),
					("syn", "Synonyms", "समानार्थी (Synonyms)"),
					("ant", "Antonyms", "विलोम (Antonyms)"),
					("phrasal", "Phrasal verbs", "फ्रेज़ल वर्ब")
				},
				["hindi"] = new[] {
					("ekshabd", "एक शब्द", "एक शब्द"),
					("muhavara", "मुहावरे", "मुहावरे"),
					("lokokti", "लोकोक्ति", "लोकोक्ति"),
					("paryay", "पर्यायवाची", "पर्यायवाची"),
					("vilom", "विलोम", "विलोम"),
					("tatsam", "तत्सम-तद्भव", "तत्सम-तद्भव")
				}
			};

		/// The kinds the player picked, kept in curriculum order; blank (empty
		/// or all of them) = all — the one meaning of the control.
		public static List<string> CleanKinds(string language, IEnumerable<string> picked) {
			if (picked == null) return new List<string>();
			var chosen = new HashSet<string>(picked);
			var kept = WordKinds[language].Select(k => k.Item1).Where(chosen.Contains).ToList();
			return kept.Count == WordKinds[language].Length ? new List<string>() : kept;
		}

		/// Remington layouts, whose repertoire drops the odd word.
		static bool IsRemington(string kb) => kb is "krutidev" or "mangal-remington";

		/// The deck an entry starts from: the picked kinds (none = all), on
		/// Remington boards filtered to the words the board can type.
		public static List<VocabItem> RoundPool(IList<VocabItem> items, IList<string> kinds, string keyboard) {
			var pool = kinds.Count > 0
				? items.Where(i => kinds.Contains(i.C)).ToList()
				: items.ToList();
			return IsRemington(keyboard)
				? pool.Where(i => Row(i, keyboard) != null).ToList()
				: pool;
		}

		/// A word's line as the board types it: on Remington boards ँ is
		/// typed as ं.
		public static string TypedText(string line, string keyboard)
			=> IsRemington(keyboard) ? line.Replace("ँ", "ं") : line;

		public static Row Row(VocabItem item, string keyboard) {
			var units = LearnKeys.LineUnits(keyboard, TypedText(item.L, keyboard));
			if (units == null || units.Count == 0) return null;
			units.Add(new TextUnit {
				Text = " ",
				Keys = new List<KeyStep> {LearnKeys.Step("Space")}
			});
			return new Row {
				Units = units,
				Hint = item.H,
				Tag = item.C,
				Id = item.Id,
				Top = item.T == 1
			};
		}

		static readonly Dictionary<string, List<VocabItem>> Loaded = new Dictionary<string, List<VocabItem>>();

		public static List<VocabItem> Load(string language) {
			lock (Loaded) {
				if (Loaded.TryGetValue(language, out var hit)) return hit;
				var name = language == "hindi" ? "vocab-hi.json" : "vocab-en.json";
				using (var s = typeof(Vocab).Assembly.GetManifestResourceStream("GALBERIX.Core.Games." + name))
				using (var r = new StreamReader(s))
					return Loaded[language] = JsonConvert.DeserializeObject<VocabFile>(r.ReadToEnd()).Items;
			}
		}

		sealed class VocabFile {
			[JsonProperty("items")] public List<VocabItem> Items;
		}

		const int NewPass = 50;
		const int MissMax = 200;

		static List<T> Shuffle<T>(List<T> a, Func<double> rnd) {
			for (var i = a.Count - 1; i > 0; i--) {
				var j = (int)Math.Floor(rnd() * (i + 1));
				(a[i], a[j]) = (a[j], a[i]);
			}
			return a;
		}

		/// The ordered deck: unseen first (all of them again once fewer than
		/// 50 remain), priority cards ahead of the rest, and every 5th card a
		/// struggled word while the struggled pile lasts (re-shown until a
		/// typing misses no keys).
		public static List<VocabItem> DeckOrder(IList<VocabItem> items, DeckState state, Func<double> rnd) {
			var byId = new Dictionary<string, VocabItem>();
			foreach (var i in items) byId[i.Id] = i;
			var seen = new HashSet<string>(state.Seen);
			var fresh = items.Where(i => !seen.Contains(i.Id)).ToList();
			if (fresh.Count < NewPass) fresh = items.ToList();
			fresh = Shuffle(fresh.Where(i => i.T == 1).ToList(), rnd)
				.Concat(Shuffle(fresh.Where(i => i.T != 1).ToList(), rnd))
				.ToList();
			var miss = state.Miss.Where(byId.ContainsKey).Select(id => byId[id]).ToList();
			var deck = new List<VocabItem>();
			var inDeck = new HashSet<string>();
			var mi = 0;
			foreach (var item in fresh) {
				if (deck.Count % 5 == 4 && mi < miss.Count) {
					var m = miss[mi++];
					if (inDeck.Add(m.Id)) deck.Add(m);
				}
				if (inDeck.Add(item.Id)) deck.Add(item);
			}
			return deck;
		}

		/// The next deal: the ordered deck first, then the rest of the pool
		/// re-shuffled — the game keeps going instead of ending.
		public static List<VocabItem> DealRound(IList<VocabItem> pool, DeckState state, Func<double> rnd) {
			var ordered = DeckOrder(pool, state, rnd);
			var used = new HashSet<string>(ordered.Select(i => i.Id));
			return ordered.Concat(Shuffle(pool.Where(i => !used.Contains(i.Id)).ToList(), rnd)).ToList();
		}

		/// A round's start: when fewer than a pass of unseen words remain in
		/// the pool, the pool's ids drop out of `seen`. Pure: returns the state
		/// that holds when the round begins.
		public static DeckState StartPass(DeckState d, IList<VocabItem> pool) {
			var seen = new HashSet<string>(d.Seen);
			if (pool.Count(i => !seen.Contains(i.Id)) >= NewPass) return d;
			foreach (var i in pool) seen.Remove(i.Id);
			return new DeckState {Seen = d.Seen.Where(seen.Contains).ToList(), Miss = d.Miss};
		}

		/// What a round's end stamps, given the turn's `done` log
		/// ((id, cleanly typed)) against the entry's starting state: each id
		/// records as seen once; one that cost a miss joins the back of the
		/// struggled queue, and a clean typing takes it off. `seen` resets once
		/// it covers `total`.
		public static DeckState SaveRound(DeckState d, int total, IList<(string Id, bool Clean)> done) {
			var seen = new List<string>(d.Seen);
			var seenSet = new HashSet<string>(d.Seen);
			var miss = d.Miss.Where(id => !done.Any(x => x.Id == id && x.Clean)).ToList();
			foreach (var x in done) {
				if (seenSet.Add(x.Id)) seen.Add(x.Id);
				if (!x.Clean && !miss.Contains(x.Id)) miss.Add(x.Id);
			}
			return new DeckState {
				Seen = seenSet.Count >= total ? new List<string>() : seen,
				Miss = miss.Skip(Math.Max(0, miss.Count - MissMax)).ToList()
			};
		}

		public static readonly int[] Times = {30, 60, 120, 300};

		public static readonly Dictionary<string, (string En, string Nhi)> Categories
			= new Dictionary<string, (string, string)> {
				["ows"] = ("One word", "एक शब्द"),
				["syn"] = ("Synonym", "समानार्थी"),
				["ant"] = ("Antonym", "विलोम"),
				["idiom"] = ("Idiom", "मुहावरा"),
				["phrasal"] = ("Phrasal verb", "फ्रेज़ल वर्ब"),

				["paryay"] = ("पर्यायवाची", "पर्यायवाची"),
				["vilom"] = ("विलोम", "विलोम"),
				["muhavara"] = ("मुहावरा", "मुहावरा"),
				["lokokti"] = ("लोकोक्ति", "लोकोक्ति"),
				["ekshabd"] = ("एक शब्द", "एक शब्द"),

				["tatsam"] = ("तत्सम-तद्भव", "तत्सम-तद्भव"),

				["keys"] = ("Numbers & symbols", "अंक और चिह्न")
			};
	}

	/// What the art surface draws for a word.
	public class WordView {
		public string Text = "";
		public List<string> Misses = new List<string>();
		public bool Left;
		public bool Cut;
		public bool Slow;
		public bool Drill;
	}
}
