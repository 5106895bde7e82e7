using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GALBERIX.Core.Models;

namespace GALBERIX.Core.Text
{
    /// <summary>
    /// Exam-list search.
    /// </summary>
    public static class ExamSearch
    {
        private static readonly Regex NotWord = new Regex(@"[^\p{L}\p{N}\s]");
        private static readonly Regex Spaces = new Regex(@"\s+");

        /// <summary>lowercase → Unicode NFKC → punctuation→space → trim</summary>
        public static string Norm(string s)
        {
            string n = (s ?? "").ToLowerInvariant().Normalize(System.Text.NormalizationForm.FormKC);
            return Spaces.Replace(NotWord.Replace(n, " "), " ").Trim();
        }

        /// <summary>Normalized searchable string for an exam (name, posts, category label, tags, aliases).</summary>
        public static string SearchText(Exam e)
        {
            // English category label
            string cat = Labels.Category(e.Category, "en");
            string all = string.Join(" ", new[] { e.Name, e.ShortName, e.Body, cat }
                .Concat(e.Posts ?? new List<string>())
                .Concat(e.Tags ?? new List<string>())
                .Concat(e.Aliases ?? new List<string>()));
            return Norm(all);
        }

        /// <summary>
        /// Multi-token prefix matching.
        /// Empty query → everything (input order). Otherwise each space-separated token must
        /// be a prefix of some word in the searchable text. Results are ranked:
        /// short-name prefix, then full-name contains, then the rest; ties broken by input order.
        /// </summary>
        public static List<Exam> Search(IEnumerable<Exam> exams, string query)
        {
            string q = Norm(query);
            var list = exams.ToList();
            if (q.Length == 0) return list;

            string[] tokens = q.Split(' ');
            var scored = new List<(Exam exam, int rank, int idx)>();

            int idx = 0;
            foreach (var e in list)
            {
                string hay = SearchText(e);
                string[] words = hay.Split(' ');
                bool match = tokens.All(t => words.Any(w => w.StartsWith(t, StringComparison.Ordinal)));
                if (match)
                {
                    string shortName = Norm(e.ShortName);
                    string fullName = Norm(e.Name);
                    int rank;
                    if (shortName.StartsWith(q, StringComparison.Ordinal)) rank = 0;
                    else if (fullName.Contains(q)) rank = 1;
                    else rank = 2;   // matched posts / tags / aliases / category
                    scored.Add((e, rank, idx));
                }
                idx++;
            }

            return scored
                .OrderBy(x => x.rank)
                .ThenBy(x => x.idx)
                .Select(x => x.exam)
                .ToList();
        }
    }
}
