/*
 * Turns positioned text runs from pages into readable text. ToLines groups runs into Lines and
 * records any trailing number set apart from the rest of its line. CleanPages works on PageLines
 * built from those lines. It first counts which line texts recur on page edges across all pages,
 * then strips running line numbers, drops navigation lines, lifts a title off the first page and
 * joins the rest. MaybeNumber and IsNumber are separate checks on OCR reads, and all shared state
 * is the static regexes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Reader
{
    /// <summary>
    /// One text run with its position and size in page units; H is the scale for the row and gap
    /// tolerances in ToLines.
    /// </summary>
    public sealed class Item
    {
        public string Str;
        public double X, Y, W, H;
        public Item(string str, double x, double y, double w, double h)
        {
            Str = str;
            X = x;
            Y = y;
            W = w;
            H = h;
        }
    }

    /// <summary>
    /// X0 is the first run's left edge and X1 the last run's right edge; Y and H come from the
    /// first run. Tail is the trailing number found by ToLines, or null.
    /// </summary>
    public sealed class Line
    {
        public string Text;
        public double X0, X1, Y, H;
        public double? Tail;

        /// <summary>
        /// Copies the geometry and Tail with new text, so a line whose running number was stripped
        /// is still placed by AtEdge as before.
        /// </summary>
        public Line With(string text)
        {
            return new Line { Text = text, X0 = X0, X1 = X1, Y = Y, H = H, Tail = Tail };
        }
    }

    public class PageLines
    {
        public double Width, Height;
        public List<Line> Lines = new List<Line>();
    }

    /// <summary>
    /// Dropped lists the text of each removed non-empty line, in the order pages and lines were
    /// read.
    /// </summary>
    public sealed class Cleaned
    {
        public string Text = "";
        public string Title = "";
        public List<string> Dropped = new List<string>();
    }

    public static class PageText
    {
        /// <summary>
        /// An explicit whitespace class used inside the patterns below in place of \s.
        /// </summary>
        private static readonly string S = "[\\t\\n\\v\\f\\r \u00A0\u1680\u2000-\u200A\u2028\u2029\u202F\u205F\u3000\uFEFF]";
        /// <summary>
        /// ASCII-only word boundaries: a Devanagari letter beside "id" or "page" does not block a
        /// match.
        /// </summary>
        private const string B0 = @"(?<![A-Za-z0-9_])";
        private const string B1 = @"(?![A-Za-z0-9_])";

        private static readonly Regex AllDigits = new Regex(@"^[0-9]{1,6}$");
        private static readonly Regex Spaces = Js.WsRun;
        /// <summary>
        /// Matches a whole line that is only a page number: optional punctuation, an optional page
        /// word, 1 to 4 digits and an optional "of n" or "/ n", as in "- 3 -", "Page 2 of 10" or
        /// "2/10".
        /// </summary>
        private static readonly Regex PageNo = new Regex(
            @"^[^\p{L}\p{M}\p{N}]*(page|पृष्ठ|पेज)?" + S + @"*[0-9]{1,4}" + S +
            @"*((of|/|में से)" + S + @"*[0-9]{1,4})?[^\p{L}\p{M}\p{N}]*\z",
            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches "page n of m" anywhere in a line, with whitespace required between parts, so it
        /// drops such lines even away from the page edges.
        /// </summary>
        private static readonly Regex HasPageOf = new Regex(B0 + @"page" + S + @"+[0-9]+" + S + @"+(of|/)" + S + @"+[0-9]+",
            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        private static readonly Regex HasSite = new Regex(B0 + @"(www\.|https?://)[^\s]+|" + B0 + @"[a-z0-9-]+\.(com|in|org|net|co\.in|gov\.in)" + B1,
            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        private static readonly Regex Stats = new Regex(@"^(words|characters|word count|कुल शब्द|शब्द)" + S + @"*[:：-]" + S + @"*[0-9]+",
            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        /// <summary>
        /// Text ending in sentence or clause punctuation, optionally followed by one closing quote
        /// or bracket; lines like this are never taken as title lines.
        /// </summary>
        private static readonly Regex Ends = new Regex(@"[.!?।:;,][""'”’)]?\z");
        private static readonly Regex Digits = new Regex("[0-9]+");
        private static readonly Regex TailNumber = new Regex(S + @"*[0-9]{1,6}\z");
        private static readonly Regex IdWord = new Regex(B0 + "id" + B1, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        /// <summary>Group positioned glyphs into lines, left to right.</summary>
        public static List<Line> ToLines(IEnumerable<Item> items)
        {
            // Runs are read in input order, and each one joins only the newest row. Example:
            // last.H 10 and item.H 12 give a tolerance of max(2, 6) = 6, so a Y gap of 5 joins and
            // 7 starts a new row; a run more than 1 unit left of the previous run also starts a
            // new row.
            var rows = new List<List<Item>>();
            foreach (var item in items)
            {
                // Whitespace-only runs are skipped, so they never start a row or act as the row's
                // last run.
                if (Js.Trim(item.Str).Length == 0) continue;
                var current = rows.Count > 0 ? rows[rows.Count - 1] : null;
                var last = current != null ? current[current.Count - 1] : null;
                if (last != null &&
                    Math.Abs(last.Y - item.Y) < Math.Max(2, 0.5 * Math.Max(last.H, item.H)) &&
                    item.X >= last.X - 1)
                {
                    current.Add(item);
                }
                else
                {
                    rows.Add(new List<Item> { item });
                }
            }
            return rows.Select(row =>
            {
                var last = row[row.Count - 1];
                var before = row.Count > 1 ? row[row.Count - 2] : null;
                var gap = before != null ? last.X - (before.X + before.W) : 0.0;
                var trimmed = Js.Trim(last.Str);
                // A trailing number needs at least two runs and a last run of 1 to 6 ASCII digits
                // set off by more than 0.4 × H. With H 10, a gap of 5 gives a Tail and a gap of 3
                // does not.
                double? tail = before != null && AllDigits.IsMatch(trimmed) && gap > 0.4 * last.H
                    ? double.Parse(trimmed, CultureInfo.InvariantCulture)
                    : (double?)null;
                var text = "";
                for (var i = 0; i < row.Count; i++)
                {
                    var item = row[i];
                    var prev = i > 0 ? row[i - 1] : null;
                    // A space goes in when the gap is over 0.12 × the run's height and neither
                    // side already has whitespace. With H 10, a gap of 1.5 adds a space and 1.0
                    // glues the runs.
                    var join = prev != null && item.X - (prev.X + prev.W) > 0.12 * item.H && !EndsWithSpace(text) && !StartsWithSpace(item.Str);
                    text = text + (join ? " " : "") + item.Str;
                }
                text = Js.Trim(Spaces.Replace(text, " "));
                return new Line { Text = text, X0 = row[0].X, X1 = last.X + last.W, Y = row[0].Y, H = row[0].H, Tail = tail };
            }).ToList();
        }

        private static bool EndsWithSpace(string s)
        {
            return s.Length > 0 && Js.IsWs(s[s.Length - 1]);
        }

        private static bool StartsWithSpace(string s)
        {
            return s.Length > 0 && Js.IsWs(s[0]);
        }

        /// <summary>
        /// Digits become "#" and case folds, so "Page 3" and "Page 4" share the key "page #" and
        /// count as the same recurring edge line.
        /// </summary>
        private static string Key(string s)
        {
            return Digits.Replace(s, "#").ToLowerInvariant();
        }

        /// <summary>Whether a line sits in the top or bottom band of its page.</summary>
        internal static bool AtEdge(Line l, PageLines p)
        {
            // True when Y is below 12% of the page height or above 90%; for a height of 800 that
            // is Y < 96 or Y > 720.
            return l.Y < p.Height * 0.12 || l.Y > p.Height * 0.9;
        }

        /// <summary>Whether the page's trailing line numbers keep counting upward.</summary>
        private static bool RunningCount(List<Line> lines)
        {
            // Needs at least three tails that rise strictly: 1, 2, 3 passes, but 5, 5, 6 or only
            // two tails fail, and the page keeps its numbers.
            var tails = lines.Where(l => l.Tail.HasValue).Select(l => l.Tail.Value).ToList();
            if (tails.Count < 3) return false;
            for (var i = 1; i < tails.Count; i++)
            {
                if (!(tails[i] > tails[i - 1])) return false;
            }
            return true;
        }

        /// <summary>
        /// Join pages and drop the navigation a reading surface must not
        /// read: empty lines, word counts and "page n of m" cues anywhere,
        /// and on a page's top or bottom band also page numbers, site
        /// addresses and lines that recur on the edges of other pages.
        /// Running line numbers are stripped when a page's numbers count
        /// upward. A short run of narrow lines above the first wide one is
        /// dropped and taken as the title.
        /// </summary>
        public static Cleaned CleanPages(IList<PageLines> pages)
        {
            var dropped = new List<string>();
            var title = "";
            // The number of pages on which each key appears at an edge; the HashSet makes a key
            // repeated on one page count once.
            var edges = new Dictionary<string, int>();
            foreach (var p in pages)
            {
                foreach (var key in new HashSet<string>(p.Lines.Where(l => AtEdge(l, p)).Select(l => Key(l.Text))))
                {
                    edges.TryGetValue(key, out var count);
                    edges[key] = count + 1;
                }
            }
            var kept = new List<string>();
            foreach (var p in pages)
            {
                var counts = RunningCount(p.Lines);
                // Only lines with a Tail lose their trailing number, once; other lines keep their
                // text even on a counting page.
                var lines = p.Lines.Select(l => counts && l.Tail.HasValue ? l.With(Js.Trim(TailNumber.Replace(l.Text, "", 1))) : l).ToList();
                lines = lines.Where(l =>
                {
                    var edge = AtEdge(l, p);
                    var nav = l.Text == "" || Stats.IsMatch(l.Text) || HasPageOf.IsMatch(l.Text) ||
                              (edge && (PageNo.IsMatch(l.Text) || HasSite.IsMatch(l.Text) ||
                                        (pages.Count > 1 && edges.TryGetValue(Key(l.Text), out var e) && e > 1)));
                    // Empty lines are removed but not recorded in Dropped.
                    if (nav && l.Text.Length > 0) dropped.Add(l.Text);
                    return !nav;
                }).ToList();
                // The widest kept line on this page; 0 when nothing is kept.
                var wide = Math.Max(0, lines.Count == 0 ? 0 : lines.Max(l => l.X1 - l.X0));
                // The first full-width body line: wider than 85% of the widest line and longer
                // than 30 characters.
                var title0 = lines.FindIndex(l =>
                    l.X1 - l.X0 > wide * 0.85 && l.Text.Length > 30);
                // The title is taken only on the first page, when 1 to 4 lines sit above the first
                // wide line, at least two lines remain from it onward, and each line above is
                // narrower than 75% of the widest and does not end like a sentence.
                if (ReferenceEquals(p, pages[0]) && title0 > 0 && title0 <= 4 && lines.Count - title0 >= 2 &&
                    lines.Take(title0).All(l => l.X1 - l.X0 < wide * 0.75 && !Ends.IsMatch(l.Text)))
                {
                    foreach (var l in lines.Take(title0))
                    {
                        dropped.Add(l.Text);
                        // The first line always sets the title, and a later line replaces it
                        // unless it holds the word "id". For "Typing Test", "Candidate ID: 7",
                        // "Passage One" the title ends as "Passage One".
                        if (title == "" || !IdWord.IsMatch(l.Text)) title = l.Text;
                    }
                    lines = lines.Skip(title0).ToList();
                }
                kept.AddRange(lines.Select(l => l.Text));
            }
            // Page texts join with a single newline, with no mark between pages.
            return new Cleaned { Text = string.Join("\n", kept), Title = title, Dropped = dropped };
        }

        /// <summary>
        /// Whether an OCR read may be a number: it holds a Latin or
        /// Devanagari digit or a plus, or it is a short, unsure read.
        /// </summary>
        public static bool MaybeNumber(string text, double confidence)
        {
            // A low-confidence read (below 30) of 5 code points or fewer counts as a possible
            // number even with no digit.
            return AnyDigit.IsMatch(text) || (confidence < 30 && Js.CodePoints(text).Count <= 5);
        }

        /// <summary>
        /// ASCII digits, Devanagari digits ० to ९, or a plus sign.
        /// </summary>
        private static readonly Regex AnyDigit = new Regex("[0-9०-९+]");
        /// <summary>
        /// Starts with an ASCII digit, followed only by digits and . , : / % - marks; "12.5%"
        /// matches and "१२" does not.
        /// </summary>
        private static readonly Regex PlainNumber = new Regex(@"^[0-9][0-9.,:/%-]*\z");

        /// <summary>A confident OCR read of numbers: digits and plain marks.</summary>
        public static bool IsNumber(string text, double confidence)
        {
            return confidence >= 85 && PlainNumber.IsMatch(text);
        }
    }
}
