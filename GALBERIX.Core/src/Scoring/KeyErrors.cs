/*
 * Counts, per keyboard key, the characters a typist missed in words they typed wrongly. From skips
 * every diff op that lacks both texts or is correct, omitted or extra, then aligns the expected
 * and typed code points by edit distance. It maps each missed expected character to a key through
 * a reverse layout table built once at type load, where Hindi and Marathi share the Inscript
 * table. A language without a table, or a character with no key, adds nothing to the counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Text;
using GALBERIX.Core.Keyboards;

namespace GALBERIX.Core.Scoring
{
    public sealed class KeyErrors
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Reverse =
            new Dictionary<string, Dictionary<string, string>>
            {
                ["english"] = BuildReverse(Layouts.Qwerty),
                ["hindi"] = BuildReverse(Layouts.Inscript),
                ["marathi"] = BuildReverse(Layouts.Inscript),
            };

        /// <summary>
        /// Each layout value holds the unshifted output at [0] and the shifted output at [1]. Only
        /// single code point outputs are mapped, the first key seen keeps a character used twice,
        /// and " " is then forced to Space.
        /// </summary>
        private static Dictionary<string, string> BuildReverse(Dictionary<string, string[]> layout)
        {
            var reverse = new Dictionary<string, string>();
            foreach (var kv in layout)
            {
                var normal = kv.Value[0];
                var shift = kv.Value[1];
                if (Js.CodePointCount(normal) == 1 && !reverse.ContainsKey(normal)) reverse[normal] = kv.Key;
                if (Js.CodePointCount(shift) == 1 && !reverse.ContainsKey(shift)) reverse[shift] = kv.Key;
            }
            reverse[" "] = "Space";
            return reverse;
        }

        /// <summary>
        /// Total is the sum of ByKey's values, and Max is the largest single count, or 0 when no
        /// key was counted.
        /// </summary>
        public Dictionary<string, int> ByKey = new Dictionary<string, int>();
        public int Total;
        public int Max;

        public static string KeyFor(string ch, string language)
        {
            Dictionary<string, string> map;
            if (!Reverse.TryGetValue(language, out map)) return null;
            string result;
            return map.TryGetValue(ch, out result) ? result : null;
        }

        /// <summary>
        /// Builds the edit distance table, then walks back from the end. It prefers a match, then a
        /// substitution, then a deleted expected character, and otherwise an extra typed one.
        /// Substitutions and deletions record the expected character, so "cat" typed as "cut"
        /// returns ["a"], in end-to-start order.
        /// </summary>
        private static List<string> MissedChars(IList<string> want, IList<string> got)
        {
            var n = want.Count;
            var m = got.Count;
            var dp = new int[n + 1, m + 1];
            for (var i = 0; i <= n; i++) dp[i, 0] = i;
            for (var j = 1; j <= m; j++) dp[0, j] = j;
            for (var i = 1; i <= n; i++)
            {
                for (var j = 1; j <= m; j++)
                {
                    dp[i, j] = Math.Min(Math.Min(dp[i - 1, j] + 1, dp[i, j - 1] + 1),
                        dp[i - 1, j - 1] + (want[i - 1] == got[j - 1] ? 0 : 1));
                }
            }
            var missed = new List<string>();
            int x = n, y = m;
            while (x > 0)
            {
                if (y > 0 && want[x - 1] == got[y - 1] && dp[x, y] == dp[x - 1, y - 1]) { x--; y--; }
                else if (y > 0 && dp[x, y] == dp[x - 1, y - 1] + 1)
                {
                    missed.Add(want[x - 1]);
                    x--;
                    y--;
                }
                else if (dp[x, y] == dp[x - 1, y] + 1)
                {
                    missed.Add(want[x - 1]);
                    x--;
                }
                else y--;
            }
            return missed;
        }

        public static KeyErrors From(IEnumerable<DiffOp> ops, string language)
        {
            var attempt = new KeyErrors();
            foreach (var op in ops)
            {
                // Only ops with both sides, other than correct ones, are aligned; omitted and
                // extra words add no key counts.
                if (op.Kind == OpKind.Correct || op.Kind == OpKind.Omitted ||
                    op.Kind == OpKind.Extra || op.Original == null || op.Typed == null)
                {
                    continue;
                }
                // NFC makes composed and decomposed forms compare equal. Splitting into code
                // points makes each Devanagari sign its own character to align.
                var want = Js.CodePoints(Js.Nfc(op.Original));
                var got = Js.CodePoints(Js.Nfc(op.Typed));
                var missed = MissedChars(want, got);
                foreach (var ch in missed)
                {
                    var key = KeyFor(ch, language);
                    if (key == null) continue;
                    attempt.ByKey[key] = (attempt.ByKey.TryGetValue(key, out var existing) ? existing : 0) + 1;
                    attempt.Total++;
                }
            }
            attempt.Max = attempt.ByKey.Count == 0 ? 0 : attempt.ByKey.Values.Max();
            return attempt;
        }
    }
}
