/*
 * Picks a keyboard engine for a keyboard id, maps Inscript key codes to output characters, and
 * converts buffered text into Devanagari through a substitution table. For returns one of three
 * shared engine instances. Map looks a key up in the Inscript layout tables. Render sends text
 * through KrutiDev.ToUnicode only for the Buffer engine. ToUnicode works in passes: a greedy
 * longest-match substitution, a cleanup of sign sequences, a move of each f or Ç marker to after
 * the cluster that follows it, and a move of each Z marker ahead of its cluster, ending with NFC
 * normalization.
 */
using System.Collections.Generic; using System.Linq; using System.Text;
using GALBERIX.Core.Text;
namespace GALBERIX.Core.Keyboards {
  public sealed class KeyboardEngine {
    public EngineKind Kind { get; private set; }
    private KeyboardEngine(EngineKind kind) { Kind = kind; }
    /// <summary>
    /// The three engines are shared singletons, and the private constructor means For can only
    /// return one of these instances.
    /// </summary>
    public static readonly KeyboardEngine NativeEngine = new KeyboardEngine(EngineKind.Native);
    public static readonly KeyboardEngine InscriptEngine = new KeyboardEngine(EngineKind.Map);
    public static readonly KeyboardEngine Remington = new KeyboardEngine(EngineKind.Buffer);
    /// <summary>
    /// Only Buffer-kind engines convert; Native and Map engines return the text unchanged.
    /// </summary>
    public string Render(string raw) => Kind == EngineKind.Buffer ? KrutiDev.ToUnicode(raw) : raw;
    /// <summary>
    /// A null code is looked up as an empty string. Each layout entry holds the unshifted output at
    /// index 0 and the shifted output at index 1, and an unknown code yields null.
    /// </summary>
    public string Map(string code, bool shift, bool altGr) => (altGr ? Layouts.InscriptAltGr : Layouts.Inscript).TryGetValue(code ?? "", out var k) ? k[shift ? 1 : 0] : null;
    public static KeyboardEngine For(string keyboardId, bool osInscript = false) {
      // mangal-inscript gets the in-app Inscript map only when osInscript is false; with it true,
      // the id falls through to the native engine, as does any unrecognised id.
      if (keyboardId == "mangal-inscript" && !osInscript) return InscriptEngine;
      if (keyboardId == "krutidev" || keyboardId == "mangal-remington") return Remington;
      return NativeEngine;
    }
  }
  public static class KrutiDev {
    private static readonly string[,] Table = {
      { "vks","ओ"},{"vkS","औ"},{"vk","आ"},{"v‚","ऑ"},{"bZ","ई"},{",s","ऐ"},{"{k","क्ष"},{"[k","ख"},{".k","ण"},{"/k","ध"},{"'k","श"},{"\"k","ष"},
      { "nzZ","र्द्र"},{"xz","ग्र"},{"ºz","ह्र"},{")Z","र्द्ध"},{"Vª","ट्र"},{"Mª","ड्र"},{"<ª","ढ्र"},{"Nª","छ्र"},{"Nî","छ्य"},{"Vî","ट्य"},{"Bî","ठ्य"},{"Mî","ड्य"},{"<î","ढ्य"},{"d+","क़"},{"[+k","ख़"},{"[+","ख़्"},{"x+","ग़"},{"T+","ज़्"},{"t+","ज़"},{"M+","ड़"},{"<+","ढ़"},{"Q+","फ़"},{"¶+","फ़्"},{";+","य़"},{"j+","ऱ"},{"u+","ऩ"},
      { "b±","ईं"},{"~î","्य"},{"Ü","श्"},{"å","०"},{"Œ",".",},{"ª","्र"},{"î","्य"},{"\u2008"," "},{"\u200C",""},{"\u200D",""},{"\u200E",""},{"−","-"},{"‒","-"},{"Ù","त्त्"},{"ä","क्त"},{"–","दृ"},{"—","कृ"},{"Ñ","कृ"},{"é","न्न"},{"™","न्न्"},{"à","ह्न"},{"á","ह्य"},{"â","हृ"},{"ã","ह्म"},{"º","ह्"},
      { "í","द्द"},{"{","क्ष्"},{"=","त्र"},{"«","त्र्"},{"|","द्य"},{"K","ज्ञ"},{"}","द्व"},{"J","श्र"},{"Ø","क्र"},{"Ý","फ्र"},{"æ","द्र"},{"ç","प्र"},{"Á","प्र"},{"#","रु"},{":","रू"},{"ô","क्क"},{"ê","ट्ट"},{"ë","ट्ठ"},{"ì","ड्ड"},{"ï","ड्ढ"},{")","द्ध"},
      { "v","अ"},{"Ã","ई"},{"b","इ"},{"m","उ"},{"Å","ऊ"},{",","ए"},{"_","ऋ"},{"d","क"},{"D","क्"},{"[","ख्"},
      { "x","ग"},{"X","ग्"},{"Ä","घ"},{"?","घ्"},{"³","ङ"},{"p","च"},{"P","च्"},{"N","छ"},{"t","ज"},{"T","ज्"},
      { ">","झ"},{"÷","झ्"},{"¥","ञ"},{"V","ट"},{"B","ठ"},{"M","ड"},{"<","ढ"},{".","ण्"},
      { "r","त"},{"R","त्"},{"F","थ्"},{"n","द"},{"/","ध्"},{"è","ध्"},{"u","न"},{"U","न्"},{"i","प"},{"I","प्"},
      { "Q","फ"},{"¶","फ्"},{"c","ब"},{"C","ब्"},{"H","भ्"},{"e","म"},{"E","म्"},{";","य"},{"¸","य्"},{"j","र"},
      { "y","ल"},{"Y","ल्"},{"G","ळ"},{"o","व"},{"O","व्"},{"'","श्"},{"\"","ष्"},{"l","स"},{"L","स्"},{"g","ह"},
      { "‚","ॉ"},{"¨","ो"},{"©","ौ"},{"k","ा"},{"h","ी"},{"q","ु"},{"w","ू"},{"`","ृ"},{"s","े"},{"S","ै"},
      { "a","ं"},{"¡","ँ"},{"%","ः"},{"W","ॅ"},{"~","्"},{"+","़"},{"z","्र"},{"È","ीं"},{"±","Zं"},{"Ê","ीZ"},
      { "A","।"},{"-","."},{"&","-"},{"]",","},{"@","/"},{"\\","?"},{"^","‘"},{"*","’"},{"Þ","“"},{"ß","”"},
      { "¼","("},{"½",")"},{"¾","="},{"•","ऽ"},
    };
    private static readonly Dictionary<string, string> Lookup = new Dictionary<string, string>(System.StringComparer.Ordinal);
    private static readonly int MaxKey;
    /// <summary>
    /// Loads every table row into an ordinal dictionary and records the longest key as MaxKey; a
    /// key listed twice keeps its later output.
    /// </summary>
    static KrutiDev() { for (int i = 0; i < Table.GetLength(0); i++) { Lookup[Table[i, 0]] = Table[i, 1]; MaxKey = System.Math.Max(MaxKey, Table[i, 0].Length); } }
    private const string Halant = "्";
    /// <summary>
    /// Each vowel sign and mark in the string becomes a one-character entry; the Z pass skips
    /// backwards over these.
    /// </summary>
    private static readonly HashSet<string> Matras = new HashSet<string>("ािीुूृेैोौंःँॅॉ़".Select(c => c.ToString()));
    public static string ToUnicode(string raw) {
      var sb = new StringBuilder(); int i = 0;
      while (i < raw.Length) {
        bool hit = false;
        // Greedy longest match: each position tries the longest slice allowed by MaxKey and the
        // remaining length, shrinking to one character, so a multi-character key wins over its
        // prefixes. A character with no entry is copied unchanged, which is how f and Ç markers
        // reach the later passes.
        for (int len = System.Math.Min(MaxKey, raw.Length - i); len > 0; len--) {
          if (Lookup.TryGetValue(raw.Substring(i, len), out var o)) { sb.Append(o); i += len; hit = true; break; }
        }
        if (!hit) sb.Append(raw[i++]);
      }
      // A halant followed by the aa sign is dropped, and independent vowels or the aa sign
      // followed by further signs are merged. Order matters, since the अा to आ step produces the आ
      // that the next three replacements look for.
      var out_ = sb.ToString().Replace("्ा", "").Replace("अा", "आ").Replace("आे", "ओ").Replace("आै", "औ").Replace("आॅ", "ऑ").Replace("ाे", "ो").Replace("ाै", "ौ").Replace("ाॅ", "ॉ");
      var c = Js.CodePoints(out_);
      // Walks backwards because each move removes a marker at k and inserts at or after it, so
      // positions before k stay valid for later iterations.
      for (int k = c.Count - 1; k >= 0; k--) {
        if (c[k] != "f" && c[k] != "Ç") continue;
        var mark = c[k] == "Ç" ? new[] { "ि", "ं" } : new[] { "ि" };
        // j starts on the element right after the marker and jumps two places over each following
        // consonant-halant pair, then past one nukta, landing on the last element of the cluster.
        int j = k + 1; while (j + 1 < c.Count && c[j + 1] == Halant) j += 2;
        if (j < c.Count && c[j] == "़") j++;
        // Because the marker is removed first, inserting at j puts the sign right after the
        // landing element: [f, क] gives k=0 and j=1, then [क], then [क, ि]. A marker with nothing
        // after it is replaced in place, and a nukta following the inserted sign is swapped in
        // front of it.
        if (j >= c.Count) { c.RemoveAt(k); c.InsertRange(k, mark); } else { c.RemoveAt(k); c.InsertRange(j, mark); if (j + 1 < c.Count && c[j + 1] == "़") { var tmp = c[j]; c[j] = c[j + 1]; c[j + 1] = tmp; } }
      }
      // Forward pass that replaces each Z with र plus halant placed at the start of its cluster.
      for (int k = 0; k < c.Count; k++) {
        if (c[k] != "Z") continue;
        // Skips back over trailing signs to the base consonant, then two places over each
        // preceding consonant-halant pair to the first consonant; a Z at the very start gives j of
        // -1, clamped to 0.
        int j = k - 1; while (j >= 0 && Matras.Contains(c[j])) j--;
        while (j - 2 >= 0 && c[j - 1] == Halant) j -= 2;
        c.RemoveAt(k);
        if (j < 0) j = 0;
        c.InsertRange(j, new[] { "र", "्" });
        // Removing one element and inserting two before it pushes the next unvisited element to
        // k+2, so this increment plus the loop's reaches it without rechecking the inserted
        // letters.
        k++;
      }
      // NFC gives canonically equivalent sequences from different table rows one composed form.
      return string.Concat(c).Normalize(NormalizationForm.FormC);
    }
  }
}
