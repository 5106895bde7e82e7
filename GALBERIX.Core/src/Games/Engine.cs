using System;
using System.Collections.Generic;
using GALBERIX.Core.Learn;
using GALBERIX.Core.Text;
using Newtonsoft.Json;

namespace GALBERIX.Core.Games {

	/// A row to type through, in the editor's own shape so any editor text
	/// becomes a round.
	public class Row {
		[JsonProperty("units")] public List<TextUnit> Units = new List<TextUnit>();
		[JsonProperty("hint", NullValueHandling = NullValueHandling.Ignore)] public string Hint;
		/// Stroke kind this row is measured as (the Words game measures a
		/// vocab item as its kind) — its misses and skips read as that kind's.
		[JsonProperty("tag", NullValueHandling = NullValueHandling.Ignore)] public string Tag;
		/// Pin to the top (a deck's priority card).
		[JsonProperty("top", NullValueHandling = NullValueHandling.Ignore)] public bool? Top;
		/// A row's own identity (vocab item's id) — the stats identity.
		[JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)] public string Id;
	}

	public struct Cursor : IEquatable<Cursor> {
		[JsonProperty("row")] public int Row;
		[JsonProperty("unit")] public int Unit;
		[JsonProperty("key")] public int Key;

		public Cursor(int row, int unit, int key) {
			Row = row;
			Unit = unit;
			Key = key;
		}

		public bool Equals(Cursor o) => Row == o.Row && Unit == o.Unit && Key == o.Key;

		public override bool Equals(object o) => o is Cursor c && Equals(c);

		public override int GetHashCode() => (Row * 397 + Unit) * 397 + Key;
	}

	public class StepResult {
		public bool Ok;
		/// Keys a correct stroke carried (its skips are those minus one).
		public int Span;
		public Cursor Cursor;
		public bool UnitDone, RowDone, End;
		public string Want;
	}

	public class Stroke {
		/// "ok" | "bad" | "skip" | "late" | "stay".
		public string Kind;
		public Cursor At, Next;
		/// Keys a skip carried over — they count as misses.
		public int Missed;
		public double T;
		/// A word stroke — Erase steps back only as far as one.
		public bool Word;
	}

	/// A wire record a game serializes per stroke (a flat data shape, never
	/// logic).
	public class GamePress : Press {
		[JsonProperty("row")] public int Row;
		[JsonProperty("unit")] public int Unit;
		[JsonProperty("erased", NullValueHandling = NullValueHandling.Ignore)] public bool? Erased;
		[JsonProperty("missed", NullValueHandling = NullValueHandling.Ignore)] public int? Missed;
	}

	/// A typing game's shared engine: cursor over rows→units→keys, the text
	/// truth, keyboard checks and scoring.
	public static class Engine {
		public static readonly Cursor Start = new Cursor(0, 0, 0);

		static TextUnit UnitAt(IList<Row> rows, Cursor c)
			=> c.Row < 0 || c.Row >= rows.Count || c.Unit < 0
			           || c.Unit >= rows[c.Row].Units.Count
				? null
				: rows[c.Row].Units[c.Unit];

		/// The key a unit wants at the cursor (null when there's none).
		public static string WantedKey(IList<Row> rows, Cursor c) {
			var u = UnitAt(rows, c);
			return u != null && c.Key < u.Keys.Count ? u.Keys[c.Key].Id : null;
		}

		static StepResult Advance(IList<Row> rows, Cursor c, int span) {
			var u = rows[c.Row].Units[c.Unit];
			var row = c.Row;
			var unit = c.Unit;
			var key = c.Key + span;
			var ud = false;
			var rd = false;
			if (key >= u.Keys.Count) {
				key = 0;
				unit++;
				ud = true;
				if (unit >= rows[row].Units.Count) {
					unit = 0;
					row++;
					rd = true;
				}
			}
			return new StepResult {
				Cursor = new Cursor(row, unit, key),
				UnitDone = ud, RowDone = rd, End = row >= rows.Count
			};
		}

		/// One strict stroke, on the keyboard's own truth: the layout's key
		/// at the wanted cursor; unknown means the right key, span 1.
		public static StepResult PressKey(IList<Row> rows, Cursor c, string got, string keyboard) {
			var u = UnitAt(rows, c);
			var want = u != null && c.Key < u.Keys.Count ? u.Keys[c.Key].Id : "";
			if (u == null)
				return new StepResult { Cursor = c, End = true, Want = want };
			var span = got == want ? 1 : LearnKeys.ShortcutSteps(keyboard, got, u.Keys, c.Key);
			if (span == 0)
				return new StepResult { Cursor = c, Want = want };
			var r = Advance(rows, c, span);
			r.Ok = true;
			r.Span = span;
			r.Want = span > 1 ? got : want;
			return r;
		}

		static bool IsSpace(IList<Row> rows, int row, int unit)
			=> row >= 0 && row < rows.Count && unit >= 0 && unit < rows[row].Units.Count
			   && rows[row].Units[unit].Text == " ";

		/// Where a Space may start a word: a new unit's first key.
		public static bool AtWordStart(IList<Row> rows, Cursor c)
			=> c.Key == 0 && (c.Unit == 0 || IsSpace(rows, c.Row, c.Unit - 1));

		/// One error-free stroke: a wrong key STAYS, a Space steps the whole
		/// word over (skip, missed), the right key moves on. A Space at a word's
		/// start stays, late ("late") when the last stroke was a wrong Space.
		public static Stroke FreeStep(IList<Row> rows, Cursor c, StepResult r, bool space, double t, Stroke last) {
			Stroke S(string kind, Cursor next, int missed = 0, bool word = false)
				=> new Stroke { Kind = kind, At = c, Next = next, Missed = missed, T = t, Word = word };
			if (r.Ok)
				return S("ok", r.Cursor, 0, r.End || (r.UnitDone && IsSpace(rows, c.Row, c.Unit)));
			if (space && AtWordStart(rows, c))
				return S(last?.Kind == "bad" && IsSpace(rows, last.At.Row, last.At.Unit) ? "late" : "stay", c);
			if (space) {
				var units = rows[c.Row].Units;
				var missed = -c.Key;
				var unit = c.Unit;
				while (unit < units.Count && units[unit].Text != " ")
					missed += units[unit++].Keys.Count;
				return S("skip",
					unit + 1 < units.Count
						? new Cursor(c.Row, unit + 1, 0)
						: new Cursor(c.Row + 1, 0, 0), missed, true);
			}
			var adv = Advance(rows, c, 1);
			return S("bad", adv.Cursor, 0, adv.End || IsSpace(rows, c.Row, c.Unit));
		}

		/// How many keys an Erase takes back: the last stroke (or last one
		/// from a word's start when word-wise).
		public static int EraseCount(IList<Row> rows, IList<Stroke> strokes, bool word) {
			var n = 0;
			while (n < strokes.Count) {
				n++;
				if (!word || AtWordStart(rows, strokes[strokes.Count - n].At))
					break;
			}
			return n;
		}

		/// Where the text carries a mark — under a wrong key, or a skip's
		/// landings: a set of "row:unit" spots, and how many strokes they
		/// stood for (a skip counts all of its misses, not once).
		public static (HashSet<string> Spots, int Count) Marks(IList<Row> rows, IEnumerable<Stroke> strokes) {
			var spots = new HashSet<string>();
			var n = 0;
			foreach (var s in strokes) {
				var spot = $"{s.At.Row}:{s.At.Unit}";
				if (s.Kind == "bad") {
					spots.Add(spot);
					n++;
				}
				else if (s.Kind == "skip") {
					n += s.Missed;
					var units = rows[s.At.Row].Units;
					for (var i = s.At.Unit; i < units.Count && units[i].Text != " "; i++)
						spots.Add($"{s.At.Row}:{i}");
				}
			}
			return (spots, n);
		}

		/// Race time, inflated by misses: ms * keys / (keys - wrongKeys), so
		/// error-free typing clocks exactly its own time.
		public static double RaceTime(double ms, int totalKeys, int wrongKeys)
			=> ms * totalKeys / Math.Max(1, totalKeys - wrongKeys);

		/// The learn surfaces' shared score: WPM and accuracy off what was
		/// actually typed this round. A correct stroke's carried misses count
		/// as mistakes; erased strokes don't count.
		public static (int Strokes, int Mistakes, double Wpm, double Accuracy) Score(IEnumerable<GamePress> presses, double seconds) {
			var correct = 0;
			var miss = 0;
			foreach (var p in presses) {
				if (p.Got != p.Want)
					miss++;
				else if (p.Erased != true) {
					correct++;
					miss += p.Missed ?? 0;
				}
			}
			var wpm = seconds > 0
				? Js.Round(correct / 5.0 / (seconds / 60) * 100) / 100
				: 0;
			var acc = correct + miss > 0 ? Js.Round(correct * 10000.0 / (correct + miss)) / 100 : 0;
			return (correct, miss, wpm, acc);
		}
	}
}
