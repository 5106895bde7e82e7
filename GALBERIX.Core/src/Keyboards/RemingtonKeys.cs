using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Keyboards
{
    /// <summary>
    /// Devanagari text to Remington (Kruti Dev) keystrokes.
    /// Walks Unicode clusters (base + nukta + half-forms/conjuncts + matras + signs).
    /// Key order within a cluster: pre-base ि first, then the consonant body, then the
    /// other matras, then the reph, then ं / ः.
    /// </summary>
    public static class RemingtonKeys
    {
        private const string Nukta = "\u093C";
        private const string Halant = "\u094D";

        private static bool InRange(string c, int lo, int hi) =>
            c.Length == 1 && c[0] >= lo && c[0] <= hi;

        private static bool Cons(string c) =>
            // Consonants plus the precomposed nukta consonants.
            InRange(c, 0x0915, 0x0939) || InRange(c, 0x0958, 0x095F);
        private static bool Matra(string c) =>
            InRange(c, 0x093E, 0x094C) || c == "\u0962" || c == "\u0963";
        private static bool Sign(string c) => InRange(c, 0x0901, 0x0903);
        private static bool Vowel(string c) => InRange(c, 0x0904, 0x0914);

        /// <summary>Splits text into clusters: a consonant with its nukta, halant-joined
        /// consonants, matras and signs; or an independent vowel with its signs.</summary>
        public static List<string> Clusters(string text)
        {
            var s = Js.CodePoints(Js.Nfc(text));
            string At(int k) => k < s.Count ? s[k] : null;
            var o = new List<string>();
            int i = 0;
            while (i < s.Count)
            {
            string k = s[i++];
            if (Cons(k))
            {
                if (At(i) == Nukta) k += s[i++];
                // Greedy (्C)* with an optional nukta after each consonant.
                while (At(i) == Halant && At(i + 1) != null && Cons(At(i + 1)))
                {
                    k += s[i++] + s[i++];
                    if (At(i) == Nukta) k += s[i++];
                }
                if (At(i) == Halant) k += s[i++]; // dangling half-form
                while (i < s.Count && (Matra(s[i]) || Sign(s[i]))) k += s[i++];
            }
            else if (Vowel(k))
                while (i < s.Count && Sign(s[i])) k += s[i++];
            o.Add(k);
            }
            return o;
        }

        static readonly Dictionary<string, string> Full = new Dictionary<string, string>
        {
            ["क"] = "d",["ख"] = "[k",["ग"] = "x",["घ"] = "?k",["च"] = "p",["छ"] = "N",
            ["ज"] = "t",["झ"] = ">",["ट"] = "V",["ठ"] = "B",["ड"] = "M",["ढ"] = "<",["ण"] = ".k",
            ["त"] = "r",["थ"] = "Fk",["द"] = "n",["ध"] = "/k",["न"] = "u",["प"] = "i",
            ["फ"] = "Q",["ब"] = "c",["भ"] = "Hk",["म"] = "e",["य"] = ";",["र"] = "j",["ल"] = "y",
            ["ळ"] = "G",["व"] = "o",["श"] = "'k",["ष"] = "\"k",["स"] = "l",["ह"] = "g"
        };
        static readonly Dictionary<string, string> Half = new Dictionary<string, string>
        {
            ["क"] = "D",["ख"] = "[",["ग"] = "X",["घ"] = "?",["च"] = "P",["ज"] = "T",["ण"] = ".",
            ["त"] = "R",["थ"] = "F",["ध"] = "/",["न"] = "U",["प"] = "I",["ब"] = "C",["भ"] = "H",
            ["म"] = "E",["ल"] = "Y",["व"] = "O",["श"] = "'",["ष"] = "\"",["स"] = "L"
        };
        static readonly Dictionary<string, string> Special = new Dictionary<string, string>
        { ["क्ष"] = "{k", ["त्र"] = "=", ["ज्ञ"] = "K", ["श्र"] = "J", ["द्ध"] = ")", ["द्य"] = "|", ["द्व"] = "}" };
        public static readonly Dictionary<string, string> MatraKey = new Dictionary<string, string>
        {
            ["ा"] = "k",["ि"] = "f",["ी"] = "h",["ु"] = "q",["ू"] = "w",["ृ"] = "`",
            ["े"] = "s",["ै"] = "S",["ो"] = "ks",["ौ"] = "kS",["ॅ"] = "W",["ॉ"] = "kW",
            ["ं"] = "a",["ः"] = "%"
        };
        static readonly Dictionary<string, string> VowelKey = new Dictionary<string, string>
        {
            ["अ"] = "v",["आ"] = "vk",["इ"] = "b",["ई"] = "bZ",["उ"] = "m",["ए"] = ",",
            ["ऐ"] = ",s",["ओ"] = "vks",["औ"] = "vkS",["ऑ"] = "vkW",["ऋ"] = "_"
        };
        // Space, punctuation and digits.
        static readonly Dictionary<string, string> OtherKey = BuildOther();
        static Dictionary<string, string> BuildOther()
        {
            var d = new Dictionary<string, string>
            { [" "] = " ",["।"] = "A",[","] = "]",["."] = "-",["-"] = "&",
              ["?"] = "\\",["!"] = "!" };
            foreach (var dg in "0123456789") d[dg.ToString()] = dg.ToString();
            return d;
        }

        /// <summary>Full-form key of a consonant; with a nukta the "+" key goes before
        /// a trailing "k" of a two-key form, else at the end.</summary>
        static string FullKey(string c, bool nukta)
        {
            if (!Full.TryGetValue(c, out var k)) return null;
            if (!nukta) return k;
            if (k.EndsWith("k") && k.Length == 2) return k[0] + "+k";
            return k + "+";
        }

        static string HalfKey(string c, bool nukta)
        {
            if (Half.TryGetValue(c, out var k)) return nukta ? k + "+" : k;
            var f = FullKey(c, nukta);
            return f is null ? null : f + "~";
        }

        static string ClusterToKruti(string cl)
        {
            var ch = Js.CodePoints(cl);
            if (OtherKey.TryGetValue(cl, out var ok)) return ok;
            // Independent vowel followed by its signs.
            if (Vowel(ch[0]))
            {
                if (!VowelKey.TryGetValue(ch[0], out var kv)) return null;
                var o = kv;
                foreach (var m in ch.Skip(1))
                {
                    if (!MatraKey.TryGetValue(m, out var x)) return null;
                    o += x;
                }
                return o;
            }
            if (!Cons(ch[0])) return null;

            // Walk consonants with their nukta and halant.
            var letters = new List<(string C, bool Nu)>();
            int i = 0;
            bool final = false;
            while (i < ch.Count && Cons(ch[i]))
            {
                var c = ch[i++];
                bool nu = i < ch.Count && ch[i] == Nukta;
                if (nu) i++;
                // ऱ is typed as र plus the nukta key.
                if (c == "ऱ") { c = "र"; nu = true; }
                letters.Add((c, nu));
                if (i < ch.Count && ch[i] == Halant)
                {
                    i++;
                    if (i >= ch.Count || !Cons(ch[i])) final = true;
                }
            }
            var matras = ch.Skip(i).ToList();
            bool reph = false;
            if (letters.Count >= 2 && letters[0].C == "र" && !letters[0].Nu)
            {
                reph = true;
                letters.RemoveAt(0);
            }
            var head = "";
            for (int k = 0; k < letters.Count; k++)
            {
                bool last = k == letters.Count - 1;
                var pair = k + 1 < letters.Count ? letters[k].Item1 + "्" + letters[k + 1].Item1 : "";
                // Special ligatures apply only to the last two consonants, with no trailing halant.
                if (pair != "" && Special.ContainsKey(pair) && !letters[k].Nu && !letters[k + 1].Nu && k + 1 == letters.Count - 1 && !final)
                {
                    head += Special[pair];
                    k++;
                    continue;
                }
                // A consonant followed by a final र types its full key plus "z".
                if (k + 1 < letters.Count && letters[k + 1].Item1 == "र" && !letters[k + 1].Nu && k + 1 == letters.Count - 1 && !final)
                {
                    var f = FullKey(letters[k].Item1, letters[k].Nu);
                    if (f is null) return null;
                    head += f + "z";
                    k++;
                    continue;
                }
                string e = !last || final ? HalfKey(letters[k].Item1, letters[k].Nu) : FullKey(letters[k].Item1, letters[k].Nu);
                if (e is null) return null;
                head += e;
            }
            // र with ु / ू has keys of its own: # / :
            if (letters.Count == 1 && letters[0].Item1 == "र" && !letters[0].Nu && !reph && matras.Count > 0)
                if (matras[0] == "ु" || matras[0] == "ू") { head = matras[0] == "ु" ? "#" : ":"; matras.RemoveAt(0); }

            // Matra placement: ि goes before the body, ं / ः after the reph, all others after the body.
            var pre = ""; var post = ""; var topm = "";
            foreach (var m in matras)
            {
                if (!MatraKey.TryGetValue(m, out var z)) return null;
                if (m == "ि") pre = "f";
                else if (m == "ं" || m == "ः") topm += z;
                else post += z;
            }
            return pre + head + post + (reph ? "Z" : "") + topm;
        }

        /// <summary>Clusters ↔ keys in parallel (per-cluster visualization).</summary>
        public static List<(string C, string K)> ToKrutiParts(string text)
        {
            var parts = new List<(string C, string K)>();
            foreach (var cl in Clusters(text))
            {
                var k = ClusterToKruti(cl);
                if (k is null) return null;
                parts.Add((cl, k));
            }
            // Same check as ToKruti: the keys must convert back to the exact text.
            if (KrutiDev.ToUnicode(string.Concat(parts.Select(x => x.K))) != Js.Nfc(text)) return null;
            return parts;
        }

        public static string ToKruti(string text)
        {
            var cl = Clusters(text);
            var o = new List<string>();
            foreach (var k in cl)
            {
                var x = ClusterToKruti(k);
                if (x is null) return null;
                o.Add(x);
            }
            var outText = string.Concat(o);
            // Reverse-verify against KrutiDev.ToUnicode: the output must convert back to
            // the exact input, otherwise the caller gets null.
            return KrutiDev.ToUnicode(outText) != Js.Nfc(text) ? null : outText;
        }
    }
}
