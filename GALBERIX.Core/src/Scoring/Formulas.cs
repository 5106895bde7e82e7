/*
 * Turns the Analysis of one typing attempt into a FormulaResult. Evaluate builds a Ctx holding the
 * minutes, the keystrokes ÷ 5 word count and the exam word count, looks up the scorer named by the
 * profile's formula in the All table and runs it. It then copies the result, rounds speeds and
 * accuracy with R2, and either disqualifies an attempt below the keystroke floor or fills in a
 * pass/fail reason. Each scorer reads its options through Params and builds bilingual tiles and
 * calculation lines through Ctx.T. The helpers above the scorers measure words past the exam
 * length, the passage word a character limit cuts through, untyped letters and edit distance; they
 * only read the Analysis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Scoring;

/// <summary>Live scoring formulas and the examination scorers: one pure function per formula, evaluated over an Analysis of one attempt.</summary>
public static class Formulas
{
    /// <summary>
    /// Bundle of inputs for one evaluation, built only in Evaluate and handed to exactly one
    /// scorer. Evaluate clamps the time to at least one second, so Minutes is at least 1/60 and
    /// dividing by it never divides by zero.
    /// </summary>
    private sealed class Ctx
    {
        /// <summary>
        /// A, P and V are assigned in the Evaluate object initializer before any scorer runs; the
        /// null! initial values only silence nullable warnings.
        /// </summary>
        public Analysis A = null!;
        public Params P = null!;
        public ExamVariant V = null!;
        /// <summary>
        /// Test time in minutes, from DurationSec or ElapsedSec depending on the basis; for
        /// example, 600 seconds gives 10.
        /// </summary>
        public double Minutes;
        /// <summary>
        /// Keystrokes counted as five-key words; for example, 1234 keystrokes give 246.8 words.
        /// </summary>
        public double Words5;
        /// <summary>
        /// Result of ExamWords(a, v), which is never below 1, so scorers can divide by it.
        /// </summary>
        public int ExamWords;
        /// <summary>
        /// Only the exact value "hi" selects the Hindi texts; any other value gives English.
        /// </summary>
        public string Lang = null!;
        /// <summary>
        /// Reads a numeric option from the profile's Params, passing d as the fallback for
        /// Params.Num to use.
        /// </summary>
        public double Num(string k, double d = 0) => P.Num(k, d);
        /// <summary>
        /// Every label, hint, reason and calculation line goes through this, so both language texts
        /// must be kept in step when one is edited.
        /// </summary>
        public string T(string en, string hi) => Lang == "hi" ? hi : en;
    }

    /// <summary>
    /// Turns curly double quotes into straight ones so that a straight quote typed by the user
    /// matches a curly one in the passage. Replace(char, char) works on single UTF-16 units, which
    /// is enough here because both quote marks are single units.
    /// </summary>
    internal static string FoldDoubleQuotes(string w) => w.Replace('“', '"').Replace('”', '"');

    /// <summary>Speeds and accuracy are rounded to 2 decimal places before they are displayed.</summary>
    private static double R2(double x) => Js.Round(x * 100d) / 100d;

    /// <summary>
    /// Formats a value for display: whole values print with no decimals, everything else with
    /// exactly two. For example, 42.0 gives "42", 42.5 gives "42.50" and 42.456 gives "42.46"; an
    /// infinite value skips the whole-number branch.
    /// </summary>
    public static string F2(double x)
    {
        // Rounds before the whole-number test, so 41.999 becomes 42 and prints as "42" rather than
        // "42.00".
        var v = R2(x);
        return v == Math.Floor(v) && !double.IsInfinity(v) ? Js.ToJsString(v) : Js.ToFixed(v, 2);
    }

    /// <summary>Lets the result tiles say "min 40" that renders "min 40" with no fraction, not "min 40.00".</summary>
    private static string N(double x) => Js.ToJsString(x);

    /// <summary>
    /// Returns 0 whenever the whole is 0 or negative, so an empty attempt shows 0% instead of NaN
    /// or Infinity; for example, 45 of 50 gives 90.
    /// </summary>
    private static double Pct(double part, double whole) => whole > 0 ? part / whole * 100d : 0d;

    /// <summary>Number of pieces a string splits into at single spaces.</summary>
    private static int Words(string s) => s.Split(' ').Length;

    // ---------- result metric tiles ----------

    private static ResultTile Tile(string label, string value, string? hint = null, string? tone = null, string? key = null)
        => new() { Label = label, Value = value, Hint = hint, Tone = tone, Key = key };

    /// <summary>Words past the passage's exam length: a correct one counts as a whole wrong word, a half mistake as the rest of one.</summary>
    private static double WordsPastLimit(Ctx c, double hw = 0.5)
    {
        // s collects the penalty; acc counts how many passage words the ops have consumed so far.
        var s = 0d;
        var acc = 0;
        foreach (var o in c.A.Ops)
        {
            // The check comes before this op's own words are added, so the op that begins at
            // passage word index ExamWords already counts. For example, with ExamWords 3 and one
            // word per op, the fourth op onward is charged.
            if (acc >= c.ExamWords)
            {
                // Only correct and half ops are charged here. At the default weight of 0.5, a
                // correct word adds 1 and a half mistake adds 0.5.
                if (o.Kind == OpKind.Correct || o.Kind == OpKind.Half)
                    s += o.Kind == OpKind.Correct ? 1d : 1d - hw;
            }
            // Ops with no Original (extra typed words) do not move the passage position; an
            // Original holding several space-separated pieces moves it by its piece count.
            if (o.Original != null) acc += Words(o.Original);
        }
        return s;
    }

    /// <summary>Index of the passage word the typist's stream reached at key K, or -1 past the end.</summary>
    private static int FindWordAt(Analysis a, double given)
    {
        // Returns the first word whose end offset is beyond the key position. For example, with
        // WordEnds [6, 12, 18], position 8 gives word 1 and position 20 gives -1.
        for (var j = 0; j < a.WordEnds.Count; j++) if (a.WordEnds[j] > given) return j;
        return -1;
    }

    /// <summary>Keys typed of the passage word the limit cuts through, when that word was typed correctly.</summary>
    private static double CutWordKeys(Analysis a, double given)
    {
        // There is no cut word when the passage has no word ends or when the limit reaches or
        // passes the whole passage.
        if (a.WordEnds.Count == 0 || given >= a.PassageKeystrokes) return 0;
        var i = FindWordAt(a, given);
        if (i < 0) return 0;
        // s is the key offset where word i starts, which is the end of the previous word. cp is
        // the word's length without its last key. For WordEnds [6, 12] and a limit of 8, i is 1, s
        // is 6 and cp is 5.
        var s = i > 0 ? a.WordEnds[i - 1] : 0;
        var cp = a.WordEnds[i] - 1 - s;
        // Only a limit strictly inside the word's characters counts. In the example above, a limit
        // of 8 passes (2 keys into the word), while a limit of 6 or one 5 or more keys past s
        // returns 0.
        if (given <= s || given - s >= cp) return 0;
        // Walks the ops, summing passage-word counts, to find the op that covers passage word i.
        var acc = 0;
        foreach (var o in a.Ops)
        {
            if (o.Original != null)
            {
                var w = Words(o.Original);
                // Returns the keys reached inside the word (2 in the example) only when that word
                // was typed correctly; any other kind of op gives 0.
                if (i < acc + w) return o.Kind == OpKind.Correct ? given - s : 0;
                acc += w;
            }
        }
        // Reached when no op covers word i.
        return 0;
    }

    /// <summary>Pieces of a cut-off word past the limit: one when letters remain, one when it ends in a non-alphanumeric character, and at least one.</summary>
    private static double CutWordPieces(Analysis a, double given)
    {
        // Pieces are counted only when CutWordKeys found a correctly typed word cut by the limit.
        var k = CutWordKeys(a, given);
        if (k == 0 || a.PassageText == null) return 0;
        var i = FindWordAt(a, given);
        var s = i > 0 ? a.WordEnds[i - 1] : 0;
        // Takes word i's code points without its last key and drops the k keys already reached.
        // For example, the word "Hello," cut after 2 keys leaves "llo,".
        var cut = Js.CodePoints(Js.SliceCp(a.PassageText, s, a.WordEnds[i] - 1)).Skip((int)k).ToList();
        var letter = cut.Any(Js.IsAlnum);
        var space = cut.Count > 0 && !Js.IsAlnum(cut[cut.Count - 1]);
        // For "llo," both tests hold, giving 2; "llo" gives 1, and "," gives 1 through its
        // trailing non-alphanumeric character.
        return Math.Max(1, (letter ? 1 : 0) + (space ? 1 : 0));
    }

    /// <summary>Levenshtein distance between two strings counted in code points.</summary>
    private static int EditDistance(string a, string b)
    {
        // Works on code points, so a character made of a surrogate pair counts as one; for
        // example, "kitten" against "sitting" gives 3.
        var x = Js.CodePoints(a);
        var y = Js.CodePoints(b);
        // Keeps only two rows of the table: d is the previous row and nd the current one, so
        // memory grows with the length of b only.
        var d = new int[y.Count + 1];
        for (var j = 0; j <= y.Count; j++) d[j] = j;
        for (var i = 1; i <= x.Count; i++)
        {
            var nd = new int[y.Count + 1];
            nd[0] = i;
            for (var j = 1; j <= y.Count; j++)
            {
                // Takes the cheapest of deletion, insertion, and substitution, where a matching
                // code point costs 0.
                nd[j] = Math.Min(Math.Min(d[j] + 1, nd[j - 1] + 1), d[j - 1] + (x[i - 1] == y[j - 1] ? 0 : 1));
            }
            d = nd;
        }
        return d[y.Count];
    }

    /// <summary>Non-space characters of the given passage that the typist did not reach.</summary>
    private static double UntypedLetters(Analysis a, double given)
    {
        // Without passage text, falls back to the gap between the limit and the keys attempted,
        // never below 0.
        if (a.PassageText == null) return Math.Max(0, given - a.AttemptedKeys);
        var cps = Js.CodePoints(a.PassageText);
        // Scans from the keys attempted up to the limit, capped at the passage length. For
        // example, with 100 code points, 80 attempted and a limit of 90, positions 80 to 89 are
        // checked. When AttemptedKeys is at or past the limit, the loop does not run and the
        // result is 0.
        var from = (int)Math.Min(a.AttemptedKeys, given);
        var to = (int)Math.Min(given, cps.Count);
        var n = 0;
        // A code point longer than one UTF-16 unit is always counted, since the whitespace test
        // looks only at single units.
        for (var i = from; i < to; i++) if (cps[i].Length != 1 || !Js.IsWs(cps[i][0])) n++;
        return n;
    }

    /// <summary>
    /// Evaluate uses this only when the scorer set no Reason. A net speed below the target gets the
    /// minimum-speed message; any other failure, such as an error percentage or a gross-speed rule,
    /// gets the generic one.
    /// </summary>
    private static string Passed(Ctx c, bool ok, double target, double net)
        => ok ? c.T("Congratulations! You qualified.", "बधाई हो! आप पास हैं।")
             : (net < target ? c.T("Minimum " + N(target) + " wpm is required to qualify.", "पास होने के लिए कम से कम " + N(target) + " wpm चाहिए।")
                             : c.T("Not qualified.", "पास नहीं।"));

    // ---------- shared helpers ----------

    /// <summary>Words typed wrongly: full plus half.</summary>
    private static double WrongOf(Ctx c) => c.A.Full + c.A.Half * c.Num("halfWeight", 0.5);

    /// <summary>
    /// Hint under the net-speed tile naming the variant's target, e.g. "wpm · min 40".
    /// </summary>
    private static string NetHint(Ctx c) => c.T("wpm · min " + N(c.V.TargetWpm), "wpm · न्यूनतम " + N(c.V.TargetWpm));

    // ---------- Positional whole-word scorer (positional-words) ----------

    private static FormulaResult PositionalWords(Ctx c)
    {
        // Passage words are limited to the exam length; an empty or null passage gives an empty
        // list.
        var passageWords = Js.SplitWords(c.A.PassageText ?? "").Take(c.ExamWords).ToList();
        // Curly double quotes are always folded; curly single quotes are folded only when
        // foldSingleQuotes is set. The comparison itself is exact and case-sensitive.
        Func<string, string> cmp = w => c.P.Truthy("foldSingleQuotes") ? FoldDoubleQuotes(w).Replace('‘', '\'').Replace('’', '\'') : FoldDoubleQuotes(w);
        // Splits at single spaces after trimming, so a double space inside the text produces an
        // empty piece.
        var parts = Js.Trim(c.A.TypedText ?? "").Split(' ');
        // Empty pieces are kept except a trailing one, and the list is cut to the passage length.
        // For example, "a  b" becomes ["a", "", "b"], and the empty piece pushes "b" into third
        // position.
        var typed = parts.Where((w, i) => w != "" || i < parts.Length - 1).Take(passageWords.Count).ToList();
        var correct = 0;
        // Word i is matched only against passage word i, so one shift makes every later word
        // wrong.
        for (var i = 0; i < typed.Count; i++) if (cmp(typed[i]) == cmp(i < passageWords.Count ? passageWords[i] : "")) correct++;
        var wordsTyped = typed.Count;
        // Accuracy is measured against every exam word, not just those typed, so untyped words
        // lower it. An empty passage uses 1 as the denominator, giving 0%.
        var accuracy = Pct(correct, passageWords.Count == 0 ? 1 : passageWords.Count);
        // Gross counts typed pieces and net counts matches; for example, 48 typed and 45 correct
        // in 10 minutes give 4.8 and 4.5.
        var gross = wordsTyped / c.Minutes;
        var net = correct / c.Minutes;
        // minAccuracyPct falls back to 0, in which case the accuracy condition always holds and
        // only net speed decides.
        var need = c.Num("minAccuracyPct", 0d);
        var accurate = accuracy >= need;
        var ok = accurate && net >= c.V.TargetWpm;
        return new FormulaResult
        {
            GrossWpm = gross, NetWpm = net, Accuracy = accuracy, Qualified = ok,
            Reason = accurate ? null : c.T("Accuracy must be at least " + N(need) + "% (yours " + F2(accuracy) + "%).", "शुद्धता कम से कम " + N(need) + "% चाहिए (आपकी " + F2(accuracy) + "%)।"),
            Tiles =
            {
                Tile(c.T("Words typed", "टाइप किए शब्द"), $"{wordsTyped} / {passageWords.Count}"),
                Tile(c.T("Correct words", "सही शब्द"), correct.ToString(), null, "good"),
                Tile(c.T("Incorrect words", "गलत शब्द"), (passageWords.Count - correct).ToString()),
                Tile(c.T("Accuracy", "शुद्धता"), F2(accuracy) + "%", c.T("min " + N(need) + "%", "न्यूनतम " + N(need) + "%"), accurate ? "good" : "bad"),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(gross), "wpm"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), NetHint(c), net >= c.V.TargetWpm ? "good" : "bad", "net"),
            },
            Calc =
            {
                c.T("Each typed word is compared with the passage word in the same position: one missed or extra word (or a double space) shifts every word after it.", "हर टाइप किया शब्द पैसेज के उसी स्थान वाले शब्द से मिलाया जाता है: एक छूटा या अतिरिक्त शब्द (या डबल स्पेस) उसके बाद के सभी शब्द खिसका देता है।"),
                c.T($"Accuracy = {correct} ÷ {passageWords.Count} × 100 = {F2(accuracy)}%", $"शुद्धता = {correct} ÷ {passageWords.Count} × 100 = {F2(accuracy)}%"),
            },
        };
    }

    // ---------- Accuracy-as-marks scorer (accuracy-marks) ----------

    private static FormulaResult AccuracyMarks(Ctx c)
    {
        var p = c.P;
        var hw = c.Num("halfWeight", 0.5);
        // With wordsBySpaces, each extra space also counts as a typed word.
        int typedWords = c.A.TypedWords + (p.Truthy("wordsBySpaces") ? c.A.ExtraSpaces : 0);
        // With doubleSpaceRule, each extra space is charged as a half mistake.
        var half = c.A.Half + (p.Truthy("doubleSpaceRule") ? c.A.ExtraSpaces : 0);
        // For example, 3 full and 2 half mistakes at weight 0.5 make 4 wrong words.
        var wrong = c.A.Full + half * hw;
        // The allowance is a percentage of typed words; for example, 200 words at relaxPct 5 allow
        // 10.
        var relaxWords = typedWords * c.Num("relaxPct", 0d) / 100d;
        // Mistakes within the allowance cost nothing, and the excess is never negative.
        var effWrong = Math.Max(0, wrong - relaxWords);
        var penalty = c.Num("penaltyPerWord", 1d);
        var penaltyWords = effWrong * penalty;
        // Continuing the example with 14 wrong words: 14 − 10 = 4, times a penalty of 1 gives 4,
        // so 196 of the 200 words count as correct.
        var correct = Math.Max(0, typedWords - penaltyWords);
        // accuracyOnGiven charges the penalty words plus every untyped exam word against the exam
        // length. For example, 250 exam words, 200 typed and 4 penalty give 100 − (4 + 50) ÷ 250 ×
        // 100 = 78.4. Otherwise accuracy is correct over typed: 196 ÷ 200 = 98.
        var accuracy = p.Truthy("accuracyOnGiven") ? Math.Max(0, 100 - Pct(penaltyWords + Math.Max(0, c.ExamWords - typedWords), c.ExamWords)) : Pct(correct, typedWords);
        // The rounded value is both shown and compared with the minimum, so rounding can change
        // the verdict.
        var accuracyShown = p.Truthy("roundAccuracy") ? Js.Round(accuracy) : accuracy;
        // floorGross drops the fraction of the gross speed, e.g. 20.7 becomes 20.
        var grossVal = p.Truthy("floorGross") ? Math.Floor(typedWords / c.Minutes) : typedWords / c.Minutes;
        var net = correct / c.Minutes;
        var minAccuracyPct = c.Num("minAccuracyPct", 0d);
        // Compares the shown accuracy (rounded when roundAccuracy is set) with minAccuracyPct.
        var accurate = accuracyShown >= minAccuracyPct;
        var minWords = c.Num("minWords", 0d);
        // minWords falls back to 0, so this condition holds unless a minimum is set.
        var fastEnough = typedWords >= minWords;
        var pctOnly = p.Truthy("accuracyIsMarks");
        var marksOutOf = c.Num("marksOutOf", 0d);
        // Used only when marksTotal is set: the total minus penalty words times marksPerWrong,
        // never below 0; for example, 50 − 4 × 1 = 46.
        var afterPenaltyMarks = c.Num("marksTotal", 0d) == 0 ? 0d : Math.Max(0, c.Num("marksTotal", 0d) - penaltyWords * c.Num("marksPerWrong", 1d));
        var marksBase = c.Num("marksBase", 0d);
        // Marks per word are marksOutOf divided by marksBase when that is set, else by the exam
        // length; for example, 50 ÷ 250 = 0.2.
        var marksPct = marksOutOf / (marksBase != 0 && !double.IsNaN(marksBase) ? marksBase : c.ExamWords);
        // marksPerDecimals truncates the per-word marks rather than rounding, e.g. 40 ÷ 300 =
        // 0.1333… becomes 0.133 at 3 decimals. The 1e-9 keeps a value that should be exact from
        // dropping a digit through floating-point error.
        var marksPerWord = p.Has("marksPerDecimals") ? Math.Floor(marksPct * Math.Pow(10, c.Num("marksPerDecimals", 3d)) + 1e-9) / Math.Pow(10, c.Num("marksPerDecimals", 3d)) : marksPct;
        var gained = 0d;
        if (marksOutOf != 0)
        {
            // Gained marks are capped at marksOutOf; for example, 0.2 × 196 = 39.2.
            var g = Math.Min(marksOutOf, marksPerWord * correct);
            gained = p.Truthy("roundMarks") ? Js.Round(g) : g;
        }
        var minMarks = c.Num("minMarks", 0d);
        // With marksTotal set, the after-penalty marks are checked. Otherwise gained marks are
        // checked only when marksOutOf is set, and with neither option the marks condition holds.
        var marksOk = c.Num("marksTotal", 0d) != 0 ? afterPenaltyMarks >= minMarks : marksOutOf == 0 || gained >= minMarks;
        var grossOnQualify = p.Is("qualifyOn", "gross");
        // qualifyOn "gross" compares gross speed with the target; any other value uses net.
        var speed = grossOnQualify ? grossVal : net;
        // All four conditions must hold; Reason below reports only the first failing one among
        // words, marks, and accuracy.
        var ok = fastEnough && accurate && marksOk && speed >= c.V.TargetWpm;
        var perCorrectAmt = c.Num("marksPerCorrect", 0d);
        Marks? duty = null;
        // The marks shown follow a fixed priority: marksPerCorrect, then marksCap, then
        // accuracyIsMarks, then marksTotal, then marksOutOf. The first that applies wins, and with
        // none of them Marks stays null.
        if (p.Truthy("marksPerCorrect"))
        {
            // For example, 196 correct words at 0.1 each give 19.6 marks out of 250 × 0.1 = 25.
            duty = new Marks { Value = R2(correct * perCorrectAmt), Total = R2(c.ExamWords * perCorrectAmt) };
        }
        else if (p.Truthy("marksCap"))
        {
            var cap = c.Num("marksCap", 0d);
            // The capped marks use the raw full and half counts with their own deduction weights,
            // and the value is clamped between 0 and the cap.
            duty = new Marks { Value = Math.Min(cap, Math.Max(0, typedWords - c.Num("fullDeduct", 0d) * c.A.Full - c.Num("halfDeduct", 0d) * c.A.Half)), Total = cap };
        }
        else if (pctOnly) duty = new Marks { Value = accuracyShown, Total = 100 };
        else if (c.Num("marksTotal", 0d) != 0) duty = new Marks { Value = afterPenaltyMarks, Total = c.Num("marksTotal", 0d) };
        else if (marksOutOf != 0) duty = new Marks { Value = gained, Total = marksOutOf };
        // Reason checks too few words first, then marks, then accuracy; a failure on speed alone
        // leaves it null, so Evaluate supplies the speed message.
        var fr = new FormulaResult
        {
            GrossWpm = grossVal, NetWpm = net, Accuracy = accuracyShown, Qualified = ok, Marks = duty,
            Reason = fastEnough ? (marksOk ? (accurate ? null : c.T("Accuracy must be at least " + N(minAccuracyPct) + "% (yours " + F2(accuracyShown) + "%).", "शुद्धता कम से कम " + N(minAccuracyPct) + "% चाहिए (आपकी " + F2(accuracyShown) + "%)।"))
                                           : c.T("At least " + N(minMarks) + " marks are needed.", "कम से कम " + N(minMarks) + " अंक चाहिए।"))
                                : c.T("Type at least " + N(minWords) + " words to be evaluated. You typed " + N(typedWords) + ".", "मूल्यांकन के लिए कम से कम " + N(minWords) + " शब्द टाइप करें। आपने " + N(typedWords) + " टाइप किए।"),
            Tiles =
            {
                minWords != 0
                    ? Tile(c.T("Words typed", "टाइप किए शब्द"), $"{N(typedWords)} / {c.ExamWords}", c.T("min " + N(minWords), "न्यूनतम " + N(minWords)), fastEnough ? null : "bad")
                    : Tile(c.T("Words typed", "टाइप किए शब्द"), $"{N(typedWords)} / {c.ExamWords}"),
                Tile(c.T("Full / half mistakes", "फुल / हाफ़ गलतियाँ"), $"{c.A.Full} / {N(half)}"),
            },
            Calc =
            {
                c.T("Accuracy = (" + N(typedWords) + " − " + F2(penaltyWords) + " wrong) ÷ " + N(typedWords) + " × 100 = " + F2(accuracyShown) + "%" + (pctOnly ? " = marks" : ""), "शुद्धता = (" + N(typedWords) + " − " + F2(penaltyWords) + " गलत) ÷ " + N(typedWords) + " × 100 = " + F2(accuracyShown) + "%" + (pctOnly ? " = अंक" : "")),
                c.T("Net speed = " + F2(correct) + " ÷ " + F2(c.Minutes) + " min = " + F2(net) + " wpm", "नेट स्पीड = " + F2(correct) + " ÷ " + F2(c.Minutes) + " मिनट = " + F2(net) + " wpm"),
            },
        };
        // The allowance and penalty tiles appear only when some mistakes were forgiven.
        if (relaxWords != 0)
        {
            fr.Tiles.Add(Tile(c.T("Allowed mistakes (" + N(c.Num("relaxPct", 0d)) + "% of " + N(typedWords) + ")", "छूट वाली गलतियाँ (" + N(typedWords) + " का " + N(c.Num("relaxPct", 0d)) + "%)"),
                              F2(relaxWords), null, null));
            fr.Tiles.Add(Tile(c.T("Net wrong words" + (penalty != 1 ? " × " + N(penalty) : ""), "नेट गलत शब्द" + (penalty != 1 ? " × " + N(penalty) : "")),
                              F2(penaltyWords), null, penaltyWords != 0 ? "bad" : "good"));
        }
        // When accuracy is the marks, the accuracy tile carries the "marks" key so it is
        // highlighted and zeroed with the other marks.
        fr.Tiles.Add(pctOnly
            ? Tile(c.T("Accuracy = marks (out of 100)", "शुद्धता = अंक (100 में से)"), F2(accuracyShown),
                   c.T("min " + N(minAccuracyPct), "न्यूनतम " + N(minAccuracyPct)), accurate ? "good" : "bad", "marks")
            : minAccuracyPct != 0
                ? Tile(c.T("Accuracy", "शुद्धता"), F2(accuracyShown) + "%", c.T("min " + N(minAccuracyPct) + "%", "न्यूनतम " + N(minAccuracyPct) + "%"))
                : Tile(c.T("Accuracy", "शुद्धता"), F2(accuracyShown) + "%"));
        // Gross speed is always shown; the optional marks tiles follow, and the net-speed tile is
        // added last.
        fr.Tiles.Add(Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(grossVal), "wpm"));
        // Shown whenever marksTotal is set, with its minimum and its pass tone.
        if (c.Num("marksTotal", 0d) != 0)
            fr.Tiles.Add(Tile(c.T("Marks (out of " + N(c.Num("marksTotal", 0d)) + ")", "अंक (" + N(c.Num("marksTotal", 0d)) + " में से)"), F2(afterPenaltyMarks),
                              c.T("min " + N(minMarks), "न्यूनतम " + N(minMarks)), marksOk ? "good" : "bad", "marks"));
        // Repeats the per-correct-word marks, rounded the same way as the Marks value above.
        if (p.Truthy("marksPerCorrect"))
            fr.Tiles.Add(Tile(c.T("Marks obtained", "प्राप्त अंक"), F2(R2(correct * perCorrectAmt)),
                              c.T(N(perCorrectAmt) + " per correct word", "हर सही शब्द पर " + N(perCorrectAmt)), null, "marks"));
        // Not shown when accuracy already stands in for the marks, which avoids two marks tiles.
        if (marksOutOf != 0 && !pctOnly)
            fr.Tiles.Add(Tile(c.T("Marks (out of " + N(marksOutOf) + ")", "अंक (" + N(marksOutOf) + " में से)"), F2(gained), null, null, "marks"));
        // The "net" key lets Evaluate rewrite this tile when the attempt is below the keystroke
        // floor.
        fr.Tiles.Add(Tile(c.T("Net speed", "नेट स्पीड"), F2(net), NetHint(c), net >= c.V.TargetWpm ? "good" : "bad", "net"));
        return fr;
    }

    // ---------- UPSSSC keystroke scorer (upsssc-keystroke) ----------

    private static FormulaResult UpsssKeystroke(Ctx c)
    {
        // The first freeWrongWords wrong words (5 by default) are forgiven.
        var free = c.Num("freeWrongWords", 5);
        var k = c.Num("extraPenaltyMultiplier", 5);
        // Dropping extra wrong words is on unless explicitly set false; rounding up applies only
        // when explicitly set true.
        var drop = !c.P.IsFalse("dropExtraWrongWords");
        var roundUp = c.P.IsTrue("roundPenaltyUp");
        // Full mistakes plus half mistakes times halfWeight.
        var wrong = WrongOf(c);
        // For example, 8 wrong words leave 3 after the 5 forgiven.
        var net = Math.Max(0, wrong - free);
        // Rounds up to whole words; the 1e-9 keeps a product that is a whole number except for
        // floating-point noise, such as 15.0000000002, at 15.
        var penalty = roundUp ? Math.Ceiling(net * k - 1e-9) : net * k;
        // With the example, a penalty of 3 × 5 = 15 plus the 3 dropped words gives 18 cut. Without
        // dropping, only the 15 is cut.
        var cut = (drop ? net : 0d) + penalty;
        // For example, 300 words minus 18 leaves 282, which over 10 minutes is 28.2 wpm. The
        // result is never below 0.
        var netCorrect = Math.Max(0, c.Words5 - cut);
        var netWpm = netCorrect / c.Minutes;
        var ok = netWpm >= c.V.TargetWpm;
        var gross = c.Words5 / c.Minutes;
        // Accuracy here is correct words over words compared and plays no part in qualifying.
        var accuracy = Pct(c.A.Correct, c.A.Compared);
        return new FormulaResult
        {
            GrossWpm = gross,
            NetWpm = netWpm,
            Accuracy = accuracy,
            Qualified = ok,
            Tiles =
            {
                Tile(c.T("Keystrokes / words typed", "की-स्ट्रोक / टाइप किए शब्द"), $"{c.A.Keystrokes} / {F2(c.Words5)}"),
                Tile(c.T("Full mistakes (words)", "फुल गलतियाँ (शब्द)"), F2(c.A.Full)),
                Tile(c.T("Half mistakes (words)", "हाफ़ गलतियाँ (शब्द)"), F2(c.A.Half)),
                Tile(c.T("Total wrong words", "कुल गलत शब्द"), F2(wrong)),
                Tile(c.T("Net wrong words", "नेट गलत शब्द"), F2(net), null, net != 0 ? "bad" : "good"),
                Tile(c.T("Words cut", "कटे शब्द"), F2(cut), null, cut != 0 ? "bad" : "good"),
                Tile(c.T("Net typing speed", "नेट टाइपिंग स्पीड"), F2(netWpm), NetHint(c), ok ? "good" : "bad", "net"),
            },
            Calc =
            {
                c.T("Net wrong words = " + F2(wrong) + " − " + N(free) + " = " + F2(net) + " (never below 0)", "नेट गलत शब्द = " + F2(wrong) + " − " + N(free) + " = " + F2(net) + " (0 से कम नहीं)"),
                drop
                    ? c.T("Net correct words = " + F2(c.Words5) + " − (" + F2(net) + " + " + F2(net) + " × " + N(k) + (roundUp ? ", rounded up" : "") + ") = " + F2(netCorrect), "नेट सही शब्द = " + F2(c.Words5) + " − (" + F2(net) + " + " + F2(net) + " × " + N(k) + (roundUp ? ", ऊपर पूर्णांक में" : "") + ") = " + F2(netCorrect))
                    : c.T("Net correct words = " + F2(c.Words5) + " − " + F2(net) + " × " + N(k) + (roundUp ? " (rounded up to whole words)" : "") + " = " + F2(c.Words5) + " − " + F2(cut) + " = " + F2(netCorrect), "नेट सही शब्द = " + F2(c.Words5) + " − " + F2(net) + " × " + N(k) + (roundUp ? " (पूरे शब्दों में ऊपर की ओर)" : "") + " = " + F2(c.Words5) + " − " + F2(cut) + " = " + F2(netCorrect)),
                c.T("Net speed = " + F2(netCorrect) + " ÷ " + F2(c.Minutes) + " min = " + F2(netWpm) + " wpm", "नेट स्पीड = " + F2(netCorrect) + " ÷ " + F2(c.Minutes) + " मिनट = " + F2(netWpm) + " wpm"),
            },
        };
    }

    // ---------- Word-level scorer (word-accuracy) ----------

    private static FormulaResult WordAccuracy(Ctx c)
    {
        var p = c.P;
        // The positional and accuracyOnTyped options hand the whole attempt to other scorers, so
        // no other option of this one applies then.
        if (p.Truthy("positional")) return PositionalWords(c);
        if (p.Truthy("accuracyOnTyped")) return AccuracyMarks(c);
        // arCount switches to counting alphanumeric words, charging words past the exam length and
        // measuring accuracy against the exam length.
        var alnum = p.Truthy("arCount");
        var typed = alnum ? c.A.TypedAlnumWords : c.A.TypedWords;
        var extraW = alnum ? WordsPastLimit(c) : 0d;
        // In arCount mode, omitted words are taken back out of the full count, half mistakes and
        // extra spaces are weighted, and words past the limit are added. Otherwise full and half
        // mistakes count as one each.
        var errors = alnum
            ? c.A.Full - c.A.Omitted + (c.A.Half + c.A.ExtraSpaces) * c.Num("halfWeight", 0.5) + extraW
            : c.A.Full + c.A.Half;
        // extraTwice charges extra words a second time. Outside arCount mode, the Analysis's own
        // correct count is used directly.
        var correct = alnum ? Math.Max(0, typed - errors - (p.Truthy("extraTwice") ? c.A.Extra : 0)) : c.A.Correct;
        var gross = typed / c.Minutes;
        var net = correct / c.Minutes;
        // In arCount mode the denominator is the exam length; otherwise it is the words compared.
        var pct = Pct(correct, alnum ? c.ExamWords : c.A.Compared);
        // An explicit minWords wins; otherwise minWordsPct (90 by default) of the exam length is
        // rounded up. For example, 250 exam words need 225 and 251 need 226.
        var minNeeded = p.Has("minWords")
            ? c.Num("minWords", 0d) : Math.Ceiling(c.ExamWords * c.Num("minWordsPct", 90d) / 100d);
        var netOnQualify = p.Is("qualifyOn", "net");
        // Qualification is on gross speed unless qualifyOn is "net".
        var speed = netOnQualify ? net : gross;
        var fastEnough = typed >= minNeeded;
        var ok = fastEnough && speed >= c.V.TargetWpm;
        return new FormulaResult
        {
            GrossWpm = gross,
            NetWpm = net,
            Accuracy = pct,
            Qualified = ok,
            Reason = fastEnough ? null : c.T("Type at least " + N(minNeeded) + " words. You typed " + N(typed) + ".", "कम से कम " + N(minNeeded) + " शब्द टाइप करें। आपने " + N(typed) + " टाइप किए।"),
            Tiles =
            {
                Tile(c.T("Words typed", "टाइप किए शब्द"), $"{N(typed)} / {c.ExamWords}",
                     c.T("min " + N(minNeeded), "न्यूनतम " + N(minNeeded)), fastEnough ? null : "bad"),
                Tile(c.T("Correct words", "सही शब्द"), F2(correct), null, "good"),
                Tile(c.T("Wrong words", "गलत शब्द"), F2(errors)),
                Tile(c.T("Omitted words", "छूटे शब्द"), c.A.Omitted.ToString()),
                Tile(c.T("Extra spaces", "अतिरिक्त स्पेस"), c.A.ExtraSpaces.ToString(), null, c.A.ExtraSpaces != 0 ? "warn" : null),
                Tile(c.T("Accuracy", "शुद्धता"), F2(pct) + "%"),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(gross), "wpm", netOnQualify ? null : (gross >= c.V.TargetWpm ? "good" : "bad")),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), "wpm", null, "net"),
            },
            Calc =
            {
                c.T("Gross speed = " + N(typed) + " words ÷ " + F2(c.Minutes) + " min = " + F2(gross) + " wpm", "ग्रॉस स्पीड = " + N(typed) + " शब्द ÷ " + F2(c.Minutes) + " मिनट = " + F2(gross) + " wpm"),
                c.T("Net speed = " + F2(correct) + " correct words ÷ " + F2(c.Minutes) + " min = " + F2(net) + " wpm", "नेट स्पीड = " + F2(correct) + " सही शब्द ÷ " + F2(c.Minutes) + " मिनट = " + F2(net) + " wpm"),
                c.T(alnum ? $"Accuracy = {F2(correct)} ÷ {c.ExamWords} passage words × 100 = {F2(pct)}%" : $"Accuracy = {c.A.Correct} ÷ {c.A.Compared} words reached × 100 = {F2(pct)}%",
                    alnum ? $"शुद्धता = {F2(correct)} ÷ {c.ExamWords} पैसेज शब्द × 100 = {F2(pct)}%" : $"शुद्धता = {c.A.Correct} ÷ {c.A.Compared} शब्द (जहाँ तक पहुँचे) × 100 = {F2(pct)}%"),
            },
        };
    }

    // ---------- Marks-deduction scorer (marks-deduction) ----------

    private static FormulaResult MarksDeduction(Ctx c)
    {
        var p = c.P;
        // With the defaults, 25 total marks and a minimum of 40% of them, which is 10.
        var totalMarks = c.Num("totalMarks", 25);
        var minMarks = c.Num("minMarks", totalMarks * 0.4);
        // Words not typed are the passage words after those compared, up to the exam length. With
        // alnumWords, only words that contain a letter or digit count. For example, 63 exam words
        // and 58 compared give 5.
        int notTyped = p.Truthy("alnumWords") && !string.IsNullOrEmpty(c.A.PassageText)
            ? Js.SplitWords(c.A.PassageText).Skip(c.A.Compared).Take(Math.Max(0, c.ExamWords - c.A.Compared)).Count(Js.HasAlnum)
            : Math.Max(0, c.ExamWords - c.A.Compared);
        var hw = c.Num("halfWeight", 0.5);
        // Words past the exam length are charged only when pastLimit is set.
        var over = p.Truthy("pastLimit") ? WordsPastLimit(c, hw) : 0d;
        var wrongWords = c.A.Full + c.A.Half * hw + (p.Truthy("doubleSpaceRule") ? c.A.ExtraSpaces * hw : 0d) + over;
        // Untyped words reduce the marks but not the net speed.
        var deducted = wrongWords + notTyped;
        var perPresent = p.Has("perDecimals") || p.Has("perWord");
        // An explicit perWord wins. Otherwise, perDecimals rounds totalMarks ÷ exam words to that
        // many places (25 ÷ 63 = 0.3968… becomes 0.397), and with neither option the exact ratio
        // is used.
        var perExplicit = p.Has("perWord")
            ? c.Num("perWord", 0d)
            : p.Has("perDecimals") ? Js.ParseNumber(Js.ToFixed(totalMarks / c.ExamWords, (int)c.Num("perDecimals", 3))) : totalMarks / c.ExamWords;
        var words = p.Truthy("alnumWords") ? c.A.TypedAlnumWords : c.A.TypedWords;
        // For example, 6.5 deducted words × 0.397 leave 25 − 2.5805 = 22.4195 marks, never below
        // 0.
        var marks = Math.Max(0, totalMarks - deducted * perExplicit);
        // Net speed subtracts only wrong words, not untyped ones.
        var speed = Math.Max(0, (words - wrongWords) / c.Minutes);
        var checkMin = p.Truthy("minMarksOfficial");
        // With minMarksOfficial, marks alone decide; otherwise the speed target must also be met.
        // Reason below explains only a marks failure, so a speed failure gets Evaluate's
        // minimum-speed message.
        var officialOK = marks >= minMarks && (checkMin || speed >= c.V.TargetWpm);
        // Per-word shown as a number when set, otherwise as the ratio (e.g. "25 ÷ 63").
        var perLabel = perPresent ? N(perExplicit) : $"{N(totalMarks)} ÷ {c.ExamWords}";
        return new FormulaResult
        {
            GrossWpm = words / c.Minutes,
            NetWpm = speed,
            Accuracy = Pct(c.A.Correct, c.A.Compared),
            Qualified = officialOK,
            Marks = new Marks { Value = marks, Total = totalMarks },
            Reason = marks >= minMarks ? null
                : (checkMin ? c.T("At least " + N(minMarks) + " marks are needed.", "कम से कम " + N(minMarks) + " अंक चाहिए।")
                            : c.T("At least " + N(minMarks) + " marks are needed (assumed minimum).", "कम से कम " + N(minMarks) + " अंक चाहिए (अनुमानित न्यूनतम)।")),
            Tiles =
            {
                Tile(c.T("Words typed", "टाइप किए शब्द"), $"{N(words)} / {c.ExamWords}"),
                Tile(c.T("Wrong words", "गलत शब्द"), F2(deducted),
                     c.T($"{c.A.Full} full · {c.A.Half} half · {N(notTyped)} not typed", $"{c.A.Full} फुल · {c.A.Half} हाफ़ · {N(notTyped)} टाइप नहीं किए")),
                Tile(c.T("Marks (out of " + N(totalMarks) + ")", "अंक (" + N(totalMarks) + " में से)"), F2(marks), checkMin ? c.T("min " + N(minMarks), "न्यूनतम " + N(minMarks)) : c.T("min " + N(minMarks) + " (assumed)", "न्यूनतम " + N(minMarks) + " (अनुमानित)"), marks >= minMarks ? "good" : "bad", "marks"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(speed), NetHint(c), speed >= c.V.TargetWpm ? "good" : "bad", "net"),
            },
            Calc =
            {
                c.T("Marks = " + N(totalMarks) + " − " + F2(deducted) + " × (" + perLabel + ") = " + F2(marks), "अंक = " + N(totalMarks) + " − " + F2(deducted) + " × (" + perLabel + ") = " + F2(marks)),
                c.T("Net speed = (" + N(words) + " − " + F2(wrongWords) + ") ÷ " + F2(c.Minutes) + " min = " + F2(speed) + " wpm", "नेट स्पीड = (" + N(words) + " − " + F2(wrongWords) + ") ÷ " + F2(c.Minutes) + " मिनट = " + F2(speed) + " wpm"),
            },
        };
    }

    // ---------- Permissible-mistakes penalty scorer (permissible-penalty) ----------

    private static FormulaResult PermissiblePenalty(Ctx c)
    {
        var p = c.P;
        // subtractFrom "speed" takes mistakes straight off the gross speed instead of multiplying
        // them by a penalty.
        var speedMode = p.Is("subtractFrom", "speed");
        // halfUp rounds words up to the next half, so 246.3 becomes 246.5. Speed mode or
        // roundWords rounds to a whole number; otherwise the raw value is used.
        var words = p.Truthy("halfUp") ? Math.Ceiling(c.Words5 * 2 - 1e-9) / 2
            : (speedMode || p.IsTrue("roundWords") ? Js.Round(c.Words5) : c.Words5);
        // With doubleSpaceRule, extra spaces join the half mistakes before they are weighted.
        var half = c.A.Half + (p.Truthy("doubleSpaceRule") ? c.A.ExtraSpaces : 0);
        var wrong = c.A.Full + half * c.Num("halfWeight", 0.5);
        var relax = c.Num("relaxPct", 5);
        // For example, 5% of 246.5 words makes 12.325 mistakes ignorable; 15 wrong words then
        // leave 2.675 admissible.
        var ignorable = words * relax / 100;
        var admissible = Math.Max(0, wrong - ignorable);
        var gross = words / c.Minutes;
        var penaltyPerWord = c.Num("penaltyPerWord", 10);
        // Penalty mode multiplies the admissible mistakes by penaltyPerWord (10 by default), so
        // the example costs 26.75 words.
        var countedMistakes = speedMode ? admissible : admissible * penaltyPerWord;
        // Over 10 minutes, penalty mode gives (246.5 − 26.75) ÷ 10 = 21.975. Speed mode gives
        // gross 24.65 − 2.675 = 21.975 here only because the penalty and the minutes are both 10.
        // Both results are floored at 0.
        var net = Math.Max(0, speedMode ? (gross - admissible) : (words - countedMistakes) / c.Minutes);
        var accuracy = Pct(c.A.Correct, c.A.Compared);
        var minAcc = c.Num("minAccuracyPct", 0d);
        // A minimum of 0 or NaN turns the accuracy condition off.
        var acceptedAcc = minAcc == 0 || double.IsNaN(minAcc) || accuracy >= minAcc;
        var ok = acceptedAcc && net >= c.V.TargetWpm;
        var fr = new FormulaResult
        {
            GrossWpm = gross, NetWpm = net, Accuracy = accuracy, Qualified = ok,
            Reason = acceptedAcc ? null : c.T("Accuracy must be at least " + N(minAcc) + "% under this rule (yours " + F2(accuracy) + "%).", "इस नियम में शुद्धता कम से कम " + N(minAcc) + "% चाहिए (आपकी " + F2(accuracy) + "%)।"),
            Tiles =
            {
                Tile(c.T("Keystrokes / words typed", "की-स्ट्रोक / टाइप किए शब्द"), $"{c.A.Keystrokes} / {F2(words)}"),
                Tile(c.T("Full mistakes", "फुल गलतियाँ"), c.A.Full.ToString()),
                Tile(c.T("Half mistakes", "हाफ़ गलतियाँ"), N(half)),
                Tile(c.T("Ignorable mistakes (" + N(relax) + "% of " + F2(words) + ")", "छूट वाली गलतियाँ (" + F2(words) + " का " + N(relax) + "%)"), F2(ignorable)),
                speedMode ? Tile(c.T("Admissible mistakes (" + F2(wrong) + " − " + F2(ignorable) + ")", "गिनी गई गलतियाँ (" + F2(wrong) + " − " + F2(ignorable) + ")"), F2(admissible), null, admissible != 0 ? "bad" : "good") : Tile(c.T("Penalty (net wrong × " + N(penaltyPerWord) + ")", "दंड (नेट गलत × " + N(penaltyPerWord) + ")"), F2(countedMistakes), null, countedMistakes != 0 ? "bad" : "good"),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(gross), "wpm"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), NetHint(c), net >= c.V.TargetWpm ? "good" : "bad", "net"),
            },
        };
        // The accuracy tile is shown only when a minimum is in force.
        if (minAcc != 0 && !double.IsNaN(minAcc)) fr.Tiles.Add(Tile(c.T("Accuracy (min " + N(minAcc) + "%)", "शुद्धता (न्यूनतम " + N(minAcc) + "%)"), F2(accuracy) + "%", null, acceptedAcc ? "good" : "bad"));
        // The explanation line follows the chosen mode.
        fr.Calc.Add(speedMode ? c.T("Net speed = gross " + F2(gross) + " − admissible mistakes " + F2(admissible) + " = " + F2(net) + " wpm", "नेट स्पीड = ग्रॉस " + F2(gross) + " − गिनी गई गलतियाँ " + F2(admissible) + " = " + F2(net) + " wpm")
                    : c.T("Net speed = (" + F2(words) + " − (" + F2(wrong) + " − " + F2(ignorable) + ") × " + N(penaltyPerWord) + ") ÷ " + F2(c.Minutes) + " min = " + F2(net) + " wpm", "नेट स्पीड = (" + F2(words) + " − (" + F2(wrong) + " − " + F2(ignorable) + ") × " + N(penaltyPerWord) + ") ÷ " + F2(c.Minutes) + " मिनट = " + F2(net) + " wpm"));
        // Notes the double-space rule and the number of extra spaces charged.
        if (p.Truthy("doubleSpaceRule")) fr.Calc.Add(c.T($"Double space rule is used with {c.A.ExtraSpaces} mistake{(c.A.ExtraSpaces == 1 ? "" : "s")}.", $"डबल स्पेस नियम लागू है: {c.A.ExtraSpaces} गलती।"));
        return fr;
    }

    // ---------- Penalty-in-keystrokes scorer (keystroke-penalty) ----------

    private static FormulaResult KeystrokePenalty(Ctx c)
    {
        var p = c.P;
        int cutChar = 0;
        // The cut-word check runs only with cutAtLimit, a passage sized in characters, an attempt
        // that reached that size, and passage text present.
        if (p.Truthy("cutAtLimit") && c.V.Passage.Unit == "chars" && c.A.Keystrokes >= c.V.Passage.Size && !string.IsNullOrEmpty(c.A.PassageText))
        {
            // The passage up to the limit in code points, with trailing whitespace removed, is
            // used to see whether the limit falls at the end of a sentence.
            var who = Js.TrimEnd(Js.SliceCp(c.A.PassageText, 0, (int)c.V.Passage.Size));
            DiffOp? last = null;
            // Finds the last op that has typed text.
            for (var i = c.A.Ops.Count - 1; i >= 0; i--) if (c.A.Ops[i].Typed != null) { last = c.A.Ops[i]; break; }
            // When the limit does not end on "." or "।" and the last typed word was correct, one
            // extra half mistake is charged.
            if (!(who.EndsWith(".", StringComparison.Ordinal) || who.EndsWith("।", StringComparison.Ordinal)) && last != null && last.Kind == OpKind.Correct)
                cutChar = 1;
        }
        var half = c.A.Half + cutChar + (p.Truthy("doubleSpaceRule") ? c.A.ExtraSpaces : 0);
        var wrong = c.A.Full + half * c.Num("halfWeight", 0.5);
        var k = c.Num("penaltyKeysPerWrong", 50);
        var penaltyKeys = wrong * k;
        // For example, 2000 keystrokes with 3 full and 2 half mistakes give 4 wrong × 50 = 200
        // penalty keys; (2000 − 200) ÷ 5 ÷ 10 minutes = 36 wpm, never below 0.
        var net = Math.Max(0, (c.A.Keystrokes - penaltyKeys) / 5 / c.Minutes);
        // Only net speed decides qualification here.
        var ok = net >= c.V.TargetWpm;
        return new FormulaResult
        {
            GrossWpm = c.Words5 / c.Minutes, NetWpm = net, Accuracy = Pct(c.A.Correct, c.A.Compared), Qualified = ok,
            Tiles =
            {
                Tile(c.T("Keystrokes", "की-स्ट्रोक"), c.A.Keystrokes.ToString()),
                Tile(c.T("Full / half mistakes", "फुल / हाफ़ गलतियाँ"), $"{c.A.Full} / {N(half)}"),
                Tile(c.T("Penalty keystrokes", "दंड के की-स्ट्रोक"), F2(penaltyKeys), null, penaltyKeys != 0 ? "bad" : "good"),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(c.Words5 / c.Minutes), "wpm"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), NetHint(c), ok ? "good" : "bad", "net"),
            },
            Calc =
            {
                c.T($"Net speed = ({c.A.Keystrokes} − {F2(wrong)} × {N(k)}) ÷ 5 ÷ {F2(c.Minutes)} min = {F2(net)} wpm", $"नेट स्पीड = ({c.A.Keystrokes} − {F2(wrong)} × {N(k)}) ÷ 5 ÷ {F2(c.Minutes)} मिनट = {F2(net)} wpm"),
            },
        };
    }

    // ---------- Error %-with-penalty scorer (error-percent-penalty) ----------

    private static FormulaResult ErrorPercentPenalty(Ctx c)
    {
        // Words are rounded to a whole number before every speed and percentage below.
        var rounded = Js.Round(c.Words5);
        var penaltyMult = c.Num("penaltyMultiplier", 2);
        // With doubleSpaceRule, extra spaces are added at the half weight.
        var wrong = WrongOf(c) + (c.P.Truthy("doubleSpaceRule") ? c.A.ExtraSpaces * c.Num("halfWeight", 0.5) : 0d);
        var gross = rounded / c.Minutes;
        // For example, 300 words with 6 wrong at a multiplier of 2 give (300 − 12) ÷ 10 = 28.8
        // wpm.
        var net = Math.Max(0, (rounded - wrong * penaltyMult) / c.Minutes);
        var errPct = Pct(wrong, rounded);
        // The error percentage is 2% without the penalty and 4% with it; only the first is checked
        // against the maximum, while the second is only displayed.
        var errPctPen = Pct(wrong * penaltyMult, rounded);
        var maxErr = c.Num("maxErrorPct", 5);
        // Both the net speed target and the maximum error (5% by default) must be met.
        var ok = net >= c.V.TargetWpm && errPct <= maxErr;
        return new FormulaResult
        {
            GrossWpm = gross, NetWpm = net, Accuracy = 100 - errPct, Qualified = ok,
            Reason = errPct > maxErr ? c.T("Error must be at most " + N(maxErr) + "% (yours " + F2(errPct) + "%).", "त्रुटि ज़्यादा से ज़्यादा " + N(maxErr) + "% होनी चाहिए (आपकी " + F2(errPct) + "%)।") : null,
            Tiles =
            {
                Tile(c.T("Keystrokes / words typed", "की-स्ट्रोक / टाइप किए शब्द"), $"{c.A.Keystrokes} / {N(rounded)}"),
                Tile(c.T("Total wrong words", "कुल गलत शब्द"), F2(wrong)),
                Tile(c.T("Error with penalty", "दंड के साथ त्रुटि"), F2(wrong) + " × " + N(penaltyMult) + " = " + F2(wrong * penaltyMult)),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(gross), "wpm"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), NetHint(c), net >= c.V.TargetWpm ? "good" : "bad", "net"),
                Tile(c.T("Error % (max " + N(maxErr) + "%)", "त्रुटि % (अधिकतम " + N(maxErr) + "%)"), F2(errPct), c.T("with penalty " + F2(errPctPen) + "%", "दंड के साथ " + F2(errPctPen) + "%"), errPct <= maxErr ? "good" : "bad"),
                Tile(c.T("Accuracy", "शुद्धता"), F2(100 - errPct) + "%"),
            },
            Calc =
            {
                c.T("Net speed = (" + N(rounded) + " − " + F2(wrong) + " × " + N(penaltyMult) + ") ÷ " + F2(c.Minutes) + " min = " + F2(net) + " wpm", "नेट स्पीड = (" + N(rounded) + " − " + F2(wrong) + " × " + N(penaltyMult) + ") ÷ " + F2(c.Minutes) + " मिनट = " + F2(net) + " wpm"),
                c.T("Error % = (" + F2(wrong) + " ÷ " + N(rounded) + ") × 100 = " + F2(errPct) + "%", "त्रुटि % = (" + F2(wrong) + " ÷ " + N(rounded) + ") × 100 = " + F2(errPct) + "%"),
            },
        };
    }

    // ---------- SSC keystroke error (ssc-keystroke-error) ----------

    private static FormulaResult SscKeystrokeError(Ctx c)
    {
        // Counts the code points of a word after removing whitespace runs; null counts 0.
        int Letters(string? en) => Js.CodePointCount(Js.WsRun.Replace(en ?? "", ""));
        var p = c.P;
        var a = c.A;
        // Keys given is the smaller of the character size and the passage length when the passage
        // is sized in characters; otherwise it is the whole passage.
        var given = c.V.Passage.Unit == "chars" && c.V.Passage.Size != 0 ? Math.Min(c.V.Passage.Size, a.PassageKeystrokes) : a.PassageKeystrokes;
        // "error-on":"typed" counts the keys the typist struck rather than the first N the passage had.
        var onTyped = p.Is("errorOn", "typed");
        // The error percentage divides by keys typed when errorOn is "typed", otherwise by keys
        // given; in typed mode untyped letters are not charged.
        var mistakeF = onTyped ? a.Keystrokes : given;
        var untyped = onTyped ? 0d : UntypedLetters(a, given);
        // Keys of a correctly typed word that the limit cuts through are charged as full-mistake
        // keys.
        var cutWordKeys = CutWordKeys(a, given);
        // "wrong-word-both-keys": a substituted word counts the letters of both words plus three;
        // a word on one side only counts its own letters.
        double full;
        // For example, "teh" typed for "the" counts 3 + 3 + 3 = 9, and an omitted "the" counts 3.
        if (p.Truthy("wrongWordBothKeys"))
        {
            full = 0d;
            foreach (var op in a.Ops)
            {
                if (op.Kind == OpKind.Correct || op.Kind == OpKind.Half) continue;
                if (op.Typed != null && op.Original != null)
                    full += Letters(op.Typed) + Letters(op.Original) + 3;
                else
                    full += Letters(op.Typed ?? op.Original);
            }
        }
        else
        {
            // FullLetters is used when the Analysis provides it; otherwise untyped keys are taken
            // out of the full-mistake keys.
            var k = a.FullLetters;
            full = k.HasValue ? k.Value : a.FullKeys - a.UntypedKeys;
        }
        double? halfAlnum = null;
        // halfAlnum counts only the letters and digits typed in half-mistake words.
        if (p.Truthy("halfAlnum"))
        {
            halfAlnum = a.Ops
                .Where(o => o.Kind == OpKind.Half)
                .Sum(o => Js.CodePoints(o.Typed ?? "").Count(Js.IsAlnum));
        }
        // Half keys are taken from halfAlnum first, then HalfLetters, then HalfKeys, and each
        // extra space adds one key.
        var half = (halfAlnum ?? (a.HalfLetters ?? (double)a.HalfKeys)) + a.ExtraSpaces;
        var mistakeKeys = full + untyped + cutWordKeys;
        var halfWeight = c.Num("halfWeight", 0.5);
        double countedHalf = 0;
        // charDiffKeys replaces the whole mistake count. Half-mistake words are charged here as
        // well; only correct ones are skipped. "teh" against "the" costs 2, and an omitted "the"
        // costs 4.
        if (p.Truthy("charDiffKeys"))
        {
            // Each non-matching word counts its edit distance from the passage word, or its length plus one when it stands alone.
            foreach (var op in a.Ops)
            {
                if (op.Kind == OpKind.Correct) continue;
                if (op.Typed != null && op.Original != null)
                    countedHalf += EditDistance(op.Typed, op.Original);
                else
                    countedHalf += Js.CodePointCount(op.Typed ?? op.Original ?? "") + 1;
            }
            countedHalf += a.ExtraSpaces;
        }
        // For example, 60 full keys plus 20 half keys at weight 0.5 make 70 mistakes; over 2000
        // keys given that is 3.5%.
        var mistakes = p.Truthy("charDiffKeys") ? countedHalf : mistakeKeys + half * halfWeight;
        var errPct = Pct(mistakes, mistakeF);
        // Rounds to two places and then prints without trailing zeros, so 3.456 shows as "3.46"
        // and 3.5 as "3.5".
        var errShown = N(Js.ParseNumber(Js.ToFixed(errPct, 2)));
        // The default maximum error is 7%.
        var maxErr = c.Num("maxErrorPct", 7);
        // Speeds can be floored to whole numbers or to a set number of decimals.
        Func<double, double> sp = x => p.Truthy("floorSpeeds") ? Math.Floor(x) : (p.Has("floorDecimals") ? Math.Floor(x * Math.Pow(10, c.Num("floorDecimals", 1))) / Math.Pow(10, c.Num("floorDecimals", 1)) : x);
        var gross = sp(c.Words5 / c.Minutes);
        // "error-words-ceil": work out the net speed from the keys kept once rounded up (8 kept keys is 2 words, not 1.6).
        var errorCeil = p.Truthy("errorWordsCeil");
        // The allowance is a percentage of the keys actually struck.
        var relaxKeys = a.Keystrokes * c.Num("relaxPct", 0d) / 100;
        // The options are tried in order. relaxPct with relaxPenalty subtracts all mistakes plus
        // relaxPenalty times the excess over the allowance. relaxPct alone subtracts only the
        // excess. errorWordsCeil takes whole error words from Words5. Otherwise the net speed is 0
        // when the error exceeds the maximum, else (keys − mistakes) ÷ 5 ÷ minutes; for example,
        // (2000 − 70) ÷ 5 ÷ 10 = 38.6.
        var net = sp(p.Truthy("relaxPct") && p.Truthy("relaxPenalty")
            ? Math.Max(0, (a.Keystrokes - mistakes - c.Num("relaxPenalty", 5) * Math.Max(0, mistakes - relaxKeys)) / 5 / c.Minutes)
            : p.Truthy("relaxPct")
            ? Math.Max(0, (a.Keystrokes - Math.Max(0, mistakes - relaxKeys)) / 5 / c.Minutes)
            : errorCeil
            ? Math.Max(0, (c.Words5 - Math.Ceiling(mistakes / 5 - 1e-9)) / c.Minutes)
            : errPct > maxErr ? 0d : Math.Max(0, (a.Keystrokes - mistakes) / 5 / c.Minutes));
        // Correct keys per hour; for example, 1000 kept keys in 15 minutes give 1000 × 4 = 4000.
        var chars = Math.Max(0, a.Keystrokes - mistakes) * (60 / c.Minutes);
        // Marks are computed only when kdphPer is set: kdphTotal × chars ÷ kdphPer, so 20 × 4000 ÷
        // 8000 = 10.
        var kdphMarks = p.Truthy("kdphPer") ? c.Num("kdphTotal", 20) * chars / c.Num("kdphPer", 8000) : (double?)null;
        // The marks condition applies only when marks were computed.
        var ok = errPct <= maxErr && net >= c.V.TargetWpm && (kdphMarks == null || kdphMarks >= c.Num("minMarks", 0d));
        var fr = new FormulaResult
        {
            GrossWpm = gross,
            NetWpm = net,
            Accuracy = a.Keystrokes != 0 ? Math.Max(0, 100 - errPct) : 0,
            Qualified = ok,
            Marks = kdphMarks == null ? null : new Marks { Value = kdphMarks.Value, Total = c.Num("kdphTotal", 20) },
            MistakeKeys = mistakes,
            Reason = errPct > maxErr ? c.T("Error must be at most " + N(maxErr) + "% (yours " + errShown + "%).", "त्रुटि ज़्यादा से ज़्यादा " + N(maxErr) + "% होनी चाहिए (आपकी " + errShown + "%)।") : null,
            Tiles =
            {
                Tile(c.T("Keystrokes", "की-स्ट्रोक"), a.Keystrokes.ToString(), c.T("of " + N(given) + " given", "दिए गए " + N(given) + " में से")),
                Tile(c.T("Full mistakes (keystrokes)", "फुल गलतियाँ (की-स्ट्रोक)"), N(mistakeKeys),
                     untyped != 0 ? c.T($"{a.Full} words + {N(untyped)} not typed", $"{a.Full} शब्द + {N(untyped)} टाइप नहीं किए")
                     : cutWordKeys != 0 ? c.T($"{a.Full} words + {N(cutWordKeys)} past the {N(given)}-key limit", $"{a.Full} शब्द + {N(given)} की-स्ट्रोक की सीमा के बाद {N(cutWordKeys)}")
                     : c.T($"{a.Full} words", $"{a.Full} शब्द")),
                Tile(c.T("Half mistakes (keystrokes)", "हाफ़ गलतियाँ (की-स्ट्रोक)"), N(half),
                     a.ExtraSpaces != 0 ? c.T($"{a.Half} words + {a.ExtraSpaces} extra space{(a.ExtraSpaces == 1 ? "" : "s")}", $"{a.Half} शब्द + {a.ExtraSpaces} अतिरिक्त स्पेस")
                     : c.T($"{a.Half} words", $"{a.Half} शब्द")),
                Tile(c.T("Error % (max " + N(maxErr) + "%)", "त्रुटि % (अधिकतम " + N(maxErr) + "%)"), errShown, null, errPct <= maxErr ? "good" : "bad"),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(gross), "wpm"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), NetHint(c), net >= c.V.TargetWpm ? "good" : "bad", "net"),
            },
        };
        // The explanation names keys typed or keys given to match the denominator used.
        fr.Calc.Add(c.T(onTyped ? "Error % = (" + N(mistakeKeys) + " + " + N(half) + " ÷ 2) ÷ " + N(mistakeF) + " key strokes typed × 100 = " + errShown + "%"
                                : "Error % = (" + N(mistakeKeys) + " + " + N(half) + " ÷ 2) ÷ " + N(given) + " key strokes given × 100 = " + errShown + "%",
                        onTyped ? "त्रुटि % = (" + N(mistakeKeys) + " + " + N(half) + " ÷ 2) ÷ टाइप किए " + N(mistakeF) + " की-स्ट्रोक × 100 = " + errShown + "%"
                                : "त्रुटि % = (" + N(mistakeKeys) + " + " + N(half) + " ÷ 2) ÷ दिए गए " + N(given) + " की-स्ट्रोक × 100 = " + errShown + "%"));
        // This line is added only when untyped letters were charged.
        if (untyped != 0)
            fr.Calc.Add(c.T("The " + N(untyped) + " characters of the first " + N(given) + " you did not type count as full mistakes (spaces don't count).", "पहले " + N(given) + " में से जो " + N(untyped) + " अक्षर टाइप नहीं किए, वे फुल गलती गिने जाते हैं (स्पेस नहीं गिने जाते)।"));
        // Shows the keys-minus-mistakes formula.
        fr.Calc.Add(c.T($"Net speed = ({a.Keystrokes} − {F2(mistakes)}) ÷ 5 ÷ {F2(c.Minutes)} min = {F2(net)} wpm", $"नेट स्पीड = ({a.Keystrokes} − {F2(mistakes)}) ÷ 5 ÷ {F2(c.Minutes)} मिनट = {F2(net)} wpm"));
        return fr;
    }

    // ---------- Simple net speed (simple-net) ----------

    private static FormulaResult SimpleNet(Ctx c)
    {
        var p = c.P;
        // roundWords rounds Words5 to a whole number only when explicitly set true.
        var words = p.IsTrue("roundWords") ? Js.Round(c.Words5) : c.Words5;
        // With cutAtLimit on a passage sized in characters, a correctly typed word cut by the
        // limit costs one whole wrong word.
        var stray = p.Truthy("cutAtLimit") && c.V.Passage.Unit == "chars" && CutWordKeys(c.A, c.V.Passage.Size) > 0 ? 1 : 0;
        var wrong = WrongOf(c) + (p.Truthy("doubleSpaceRule") ? c.A.ExtraSpaces * c.Num("halfWeight", 0.5) : 0d) + stray;
        // For example, 246.8 words with 4.5 wrong give 242.3 ÷ 10 = 24.23 wpm, never below 0.
        var net = Math.Max(0, (words - wrong) / c.Minutes);
        // With rounded words or a half weight of 1, accuracy is the share of words left after
        // mistakes; otherwise it is correct words over words compared.
        var accuracy = p.IsTrue("roundWords") || c.Num("halfWeight", 0.5) == 1 ? Math.Max(0, Pct(words - wrong, words)) : Pct(c.A.Correct, c.A.Compared);
        var ok = net >= c.V.TargetWpm;
        // When marksOutOf is set, the marks are accuracy scaled to it; for example, 96% of 20 is
        // 19.2.
        var marksOut = c.Num("marksOutOf", 0d);
        var fr = new FormulaResult
        {
            GrossWpm = words / c.Minutes, NetWpm = net, Accuracy = accuracy, Qualified = ok,
            Marks = (marksOut == 0 || double.IsNaN(marksOut)) ? null : new Marks { Value = accuracy * marksOut / 100, Total = marksOut },
            Tiles =
            {
                Tile(c.T("Keystrokes / words typed", "की-स्ट्रोक / टाइप किए शब्द"), $"{c.A.Keystrokes} / {F2(words)}"),
                Tile(c.T("Wrong words", "गलत शब्द"), F2(wrong)),
                Tile(c.T("Accuracy", "शुद्धता"), F2(accuracy) + "%"),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(words / c.Minutes), "wpm"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), NetHint(c), ok ? "good" : "bad", "net"),
            },
        };
        // Shows the words-minus-wrong formula.
        fr.Calc.Add(c.T("Net speed = (" + F2(words) + " − " + F2(wrong) + ") ÷ " + F2(c.Minutes) + " min = " + F2(net) + " wpm", "नेट स्पीड = (" + F2(words) + " − " + F2(wrong) + ") ÷ " + F2(c.Minutes) + " मिनट = " + F2(net) + " wpm"));
        return fr;
    }

    // ---------- Court KDPH marks (court-marks) ----------

    private static FormulaResult CourtMarks(Ctx c)
    {
        var p = c.P;
        var a = c.A;
        var totalMarks = c.Num("totalMarks", 25);
        var maxErrorPct = c.Num("maxErrorPct", 3);
        var hw = c.Num("halfWeight", 0.5);
        // The cut word can add up to two pieces, from CutWordPieces.
        var stray = p.Truthy("cutAtLimit") && c.V.Passage.Unit == "chars" ? CutWordPieces(a, c.V.Passage.Size) : 0d;
        var wrong = a.Full + a.Half * hw + (p.Truthy("doubleSpaceRule") ? a.ExtraSpaces * hw : 0d) + stray;
        var perMistake = c.Num("marksPerMistake", 0);
        var divisor = c.Num("marksDivisor", 0);
        // marksPerMistake makes each mistake cost exactly that many marks, since totalMarks ÷ per
        // equals it. marksDivisor is used as given. Otherwise per is 2 × (floor of maxErrorPct% of
        // the exam words + 1); for example, 3% of 400 is 12, giving 26.
        var per = perMistake != 0 && !double.IsNaN(perMistake) ? totalMarks / perMistake
                  : (divisor != 0 && !double.IsNaN(divisor) ? divisor : 2 * (Math.Floor(maxErrorPct / 100 * c.ExamWords) + 1));
        // For example, 25 − (25 ÷ 26) × 5 mistakes = 20.19, never below 0.
        var marks = Math.Max(0, totalMarks - (totalMarks / per) * wrong);
        var roundWords = p.IsTrue("roundWords");
        var words = roundWords ? Js.Round(c.Words5) : c.Words5;
        // The error percentage is over rounded words with roundWords, else over typed words.
        var errPct = Pct(wrong, roundWords ? words : a.TypedWords);
        // marksAllOrNothing replaces the deduction with full marks or 0, depending on the error
        // limit.
        if (p.Truthy("marksAllOrNothing")) marks = errPct <= maxErrorPct ? totalMarks : 0;
        Func<double, double> sp = x => p.IsTrue("roundSpeeds") ? Js.Round(x) : x;
        // penaltyWords multiplies the mistakes taken from words when working out net speed (1 by
        // default).
        var pastLimit = c.Num("penaltyWords", 1);
        var net = sp(Math.Max(0, (words - wrong * pastLimit) / c.Minutes));
        // Both the error limit and the speed target must be met; marks are only reported.
        var ok = errPct <= maxErrorPct && net >= c.V.TargetWpm;
        // Passage and typed key breakdowns, used only in the summary line.
        var o = a.OriginalKeys;
        var t = a.TypedKeys;
        var fr = new FormulaResult
        {
            GrossWpm = sp(words / c.Minutes),
            NetWpm = net,
            Accuracy = Math.Max(0, 100 - errPct),
            Qualified = ok,
            Marks = new Marks { Value = marks, Total = totalMarks },
            Reason = errPct > maxErrorPct ? c.T("Mistakes must be at most " + N(maxErrorPct) + "% of the words typed (yours " + F2(errPct) + "%).", "गलतियाँ टाइप किए शब्दों के " + N(maxErrorPct) + "% से ज़्यादा नहीं होनी चाहिए (आपकी " + F2(errPct) + "%)।") : null,
            Tiles =
            {
                Tile(c.T("Total keystrokes typed", "कुल टाइप किए की-स्ट्रोक"), a.Keystrokes.ToString()),
                Tile(c.T("Total words typed", "कुल टाइप किए शब्द"), a.TypedWords.ToString()),
                Tile(c.T("% error (max " + N(maxErrorPct) + "%)", "% त्रुटि (अधिकतम " + N(maxErrorPct) + "%)"), F2(errPct), null, errPct <= maxErrorPct ? "good" : "bad"),
                Tile(c.T("Marks (out of " + N(totalMarks) + ")", "अंक (" + N(totalMarks) + " में से)"), F2(marks), null, ok ? "good" : "bad", "marks"),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(sp(words / c.Minutes)), "wpm"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), NetHint(c), net >= c.V.TargetWpm ? "good" : "bad", "net"),
                Tile(c.T("Total wrong words", "कुल गलत शब्द"), F2(wrong), c.T($"{a.Full} full · {a.Half} half", $"{a.Full} फुल · {a.Half} हाफ़")),
            },
        };
        fr.Calc.Add(c.T("Marks = " + N(totalMarks) + " − (" + N(totalMarks) + " ÷ " + N(per) + ") × " + F2(wrong) + " mistakes = " + F2(marks), "अंक = " + N(totalMarks) + " − (" + N(totalMarks) + " ÷ " + N(per) + ") × " + F2(wrong) + " गलतियाँ = " + F2(marks)));
        fr.Calc.Add(c.T($"Keystroke summary · passage: {a.PassageKeystrokes} (letters {o.Letters}, digits {o.Digits}, punctuation {o.Punctuation}, spaces {o.Spaces}) · typed: {a.Keystrokes} (letters {t.Letters}, digits {t.Digits}, punctuation {t.Punctuation}, spaces {t.Spaces})",
                    $"की-स्ट्रोक सारांश · पैसेज: {a.PassageKeystrokes} (अक्षर {o.Letters}, अंक {o.Digits}, विराम चिह्न {o.Punctuation}, स्पेस {o.Spaces}) · टाइप किए: {a.Keystrokes} (अक्षर {t.Letters}, अंक {t.Digits}, विराम चिह्न {t.Punctuation}, स्पेस {t.Spaces})"));
        return fr;
    }

    // ---------- Qualify on gross speed (gross-qualify) ----------

    private static FormulaResult GrossQualify(Ctx c)
    {
        var p = c.P;
        var halfUpOn = p.Truthy("halfUp");
        // Rounds up to the next half word: 246.3 becomes 246.5, and 246.5 stays as it is because
        // of the 1e-9.
        Func<double, double> hu = x => halfUpOn ? Math.Ceiling(x * 2 - 1e-9) / 2 : x;
        var countRoundedWords = p.IsTrue("roundWords");
        var words = countRoundedWords ? Js.Round(c.Words5) : hu(c.Words5);
        var gross = words / c.Minutes;
        // A correctly typed word cut by a character limit costs one whole mistake.
        var stray = p.Truthy("cutAtLimit") && c.V.Passage.Unit == "chars" && CutWordKeys(c.A, c.V.Passage.Size) > 0 ? 1 : 0;
        var mistakes = c.A.Full + c.A.Half * c.Num("halfWeight", 0.5) + stray;
        var pct = c.Num("mistakesAllowedPct", 3);
        // With roundWords, pct% of the rounded words is rounded up to a half. Otherwise pct% of
        // words (with halfUp) or of typed words, rounded up to a half only with halfUp, is
        // allowed, with 0.5 at least. For example, 3% of 246 typed words allows 7.38.
        var allowed = countRoundedWords ? Math.Ceiling(words * pct / 100 * 2 - 1e-9) / 2 : Math.Max(0.5, hu((halfUpOn ? words : c.A.TypedWords) * pct / 100));
        var totalDuty = c.Num("marksTotal", 0);
        // Marks are reported only when marksTotal is set, at marksPerWrong per mistake, never
        // below 0.
        Marks? dutyScore = (totalDuty == 0 || double.IsNaN(totalDuty))
            ? null
            : new Marks { Value = Math.Max(0, totalDuty - mistakes * c.Num("marksPerWrong", 0)), Total = totalDuty };
        var net = Math.Max(0, (words - mistakes) / c.Minutes);
        // Qualification uses gross speed and the mistake allowance; net speed is only shown.
        var ok = gross >= c.V.TargetWpm && mistakes <= allowed;
        return new FormulaResult
        {
            GrossWpm = gross,
            NetWpm = net,
            Accuracy = Pct(c.A.Correct, c.A.Compared),
            Qualified = ok,
            Marks = dutyScore,
            Reason = mistakes > allowed ? c.T("At most " + F2(allowed) + " mistakes are allowed (" + N(pct) + "% of " + ((halfUpOn || countRoundedWords) ? F2(words) + " words" : "words typed") + "). You made " + F2(mistakes) + ".", "ज़्यादा से ज़्यादा " + F2(allowed) + " गलतियों की छूट है (टाइप किए शब्दों का " + N(pct) + "%)। आपकी " + F2(mistakes) + " गलतियाँ हैं।") : null,
            Tiles =
            {
                Tile(c.T("Keystrokes / words typed", "की-स्ट्रोक / टाइप किए शब्द"), $"{c.A.Keystrokes} / {F2(words)}"),
                Tile(c.T("Mistakes", "गलतियाँ"), F2(mistakes), c.T("allowed " + F2(allowed), "छूट " + F2(allowed)), mistakes <= allowed ? "good" : "bad"),
                Tile(c.T("Gross speed", "ग्रॉस स्पीड"), F2(gross), NetHint(c), gross >= c.V.TargetWpm ? "good" : "bad"),
                Tile(c.T("Net speed", "नेट स्पीड"), F2(net), c.T("wpm (not used to qualify)", "wpm (पास होने में नहीं गिनी जाती)"), null, "net"),
            },
            Calc =
            {
                c.T("Gross speed = " + F2(words) + " words ÷ " + F2(c.Minutes) + " min = " + F2(gross) + " wpm", "ग्रॉस स्पीड = " + F2(words) + " शब्द ÷ " + F2(c.Minutes) + " मिनट = " + F2(gross) + " wpm"),
            },
        };
    }

    // ---------- Dispatch ----------

    private static readonly Dictionary<string, Func<Ctx, FormulaResult>> All = new()
    {
        ["upsssc-keystroke"] = UpsssKeystroke,
        ["word-accuracy"] = WordAccuracy,
        ["marks-deduction"] = MarksDeduction,
        ["permissible-penalty"] = PermissiblePenalty,
        ["keystroke-penalty"] = KeystrokePenalty,
        ["error-percent-penalty"] = ErrorPercentPenalty,
        ["ssc-keystroke-error"] = SscKeystrokeError,
        ["simple-net"] = SimpleNet,
        ["court-marks"] = CourtMarks,
        ["gross-qualify"] = GrossQualify,
    };

    /// <summary>True when a scorer with this formula name exists.</summary>
    public static bool IsKnown(string? formula) => formula != null && All.ContainsKey(formula);

    // ---------- Official-sample marks reconciliation ---------

    /// <summary>The formulas KrutiCaseFull accepts.</summary>
    private static readonly HashSet<string> KrutiCaseFullSet = new()
    {
        "ssc-keystroke-error", "keystroke-penalty", "permissible-penalty"
    };

    /// <summary>True when the variant's first scoring profile uses one of those formulas and does not set "krutiCaseHalf".</summary>
    public static bool KrutiCaseFull(ExamVariant v)
    {
        // Only the first profile is checked. No profiles or a null formula give false, because the
        // property pattern fails on null.
        var f = v.Profiles.FirstOrDefault();
        return f is { Formula: { } name } && KrutiCaseFullSet.Contains(name)
               && !new Params(f.Params).Truthy("krutiCaseHalf");
    }

    // ---------- Keystroke floor ----------

    /// <summary>The fewest key strokes a test is valid with, or 0 when the scheme sets no floor: a fixed count, or a rounded percentage of a character-sized passage.</summary>
    public static double MinKeystrokes(Params p, ExamVariant v)
    {
        // A fixed minKeystrokes takes precedence over the percentage.
        if (p.Truthy("minKeystrokes")) return p.Num("minKeystrokes");
        if (p.Truthy("minKeystrokesPct") && v.Passage.Unit == "chars")
            return Js.Round(v.Passage.Size * p.Num("minKeystrokesPct") / 100);
        return 0;
    }

    // ---------- Examination scorers ----------

    public static int ExamWords(Analysis a, ExamVariant v)
    {
        // The result is at least 1 in every case, so scorers can divide by it.
        var size = v.Passage.Size;
        if (v.Passage.Unit == "words")
            return Math.Max(1, (int)Math.Min(a.PassageWords, size != 0 ? size : a.PassageWords));
        // Without word ends or a size, the whole passage counts.
        if (a.WordEnds.Count == 0 || size == 0) return Math.Max(1, a.PassageWords);
        // Counts words whose end, which includes one trailing key, is at most size + 1. With
        // WordEnds [6, 12, 18] and a size of 11, the first two count.
        return Math.Max(1, a.WordEnds.Count(e => e <= size + 1));
    }

    /// <summary>
    /// Score an analysed attempt with its profile's formula, round speeds
    /// and accuracy to 2 decimal places, and disqualify an attempt that
    /// falls below the minimum-keystroke floor. basis is "duration" (the
    /// set test length); anything else uses the elapsed time.
    /// </summary>
    public static FormulaResult Evaluate(Analysis a, ScoringProfile profile, ExamVariant v, string basis, string lang = "en")
    {
        // Wraps the profile's options once, and both the scorer and the floor check read them.
        var pp = new Params(profile.Params);
        // Uses the set duration when basis is "duration" and the elapsed time otherwise, with at
        // least 1 second.
        var minutes = Math.Max(basis == "duration" ? a.DurationSec : a.ElapsedSec, 1) / 60.0;
        // Words5 uses the five-keystrokes-per-word convention.
        var c = new Ctx { A = a, P = pp, V = v, Minutes = minutes, Words5 = a.Keystrokes / 5.0, ExamWords = ExamWords(a, v), Lang = lang };

        // An unknown or null formula throws ArgumentException instead of returning a result.
        if (!All.TryGetValue(profile.Formula ?? "", out var fn))
            throw new ArgumentException("Unknown formula: " + profile.Formula);

        // The scorer returns unrounded values; everything below works on a copy.
        var r = fn(c);

        // Speeds and accuracy are rounded to 2 decimal places before display.
        var f = r.Copy();
        // The copy is memberwise, so Tiles and Marks are the same objects the scorer built; only
        // the numeric fields set here differ.
        f.GrossWpm = R2(r.GrossWpm);
        f.NetWpm = R2(r.NetWpm);
        f.Accuracy = R2(r.Accuracy);
        // Carries the profile's estimated option through to the result.
        f.Estimated = pp.Truthy("estimated");

        // The floor is capped at the passage's keystrokes, so a short passage cannot demand more
        // keys than it holds.
        var floor = Math.Min(MinKeystrokes(pp, v), a.PassageKeystrokes);
        if (floor != 0 && a.Keystrokes < floor)
        {
            // Recomputes a net speed from raw key counts, with a fixed half weight of 0.5 and
            // always the elapsed time, whatever the scorer did; for example, 900 keys with 40
            // wrong keys in 300 seconds give 860 ÷ 5 ÷ 5 = 34.4.
            var typedWrong = a.FullKeys - a.UntypedKeys + a.HalfKeys * 0.5;
            var typedNet = R2(Math.Max(0, a.Keystrokes - typedWrong) / 5 / (Math.Max(a.ElapsedSec, 1) / 60));
            // "keepNetBelowMin" keeps the scored net speed instead of the speed on what was typed.
            var showTyped = pp.Truthy("keepNetBelowMin");
            // Net speed is zeroed unless keepNetBelowMin is set; marks are zeroed in either case.
            if (!showTyped) f.NetWpm = 0;
            if (f.Marks != null) f.Marks.Value = 0;
            // Rewrites every "net" tile to show the speed on what was typed, in the "bad" tone.
            if (!showTyped) foreach (var t in f.Tiles)
                if (t.Key == "net") { t.Value = F2(typedNet); t.Hint = c.T("net wpm, on what you typed", "नेट wpm, जितना टाइप किया उस पर"); t.Tone = "bad"; }
            // Disqualification always fails the attempt and replaces any reason from the scorer.
            f.Qualified = false;
            f.Disqualified = true;
            f.TypedWpm = typedNet;
            f.Reason = c.T("Disqualified: this test needs at least " + N(floor) + " key strokes. You typed " + a.Keystrokes + ".", "अयोग्य: इस टेस्ट में कम से कम " + N(floor) + " की-स्ट्रोक चाहिए। आपने " + a.Keystrokes + " टाइप किए।");
        }
        else
        {
            // A reason from the scorer wins; otherwise Passed decides using the unrounded net
            // speed.
            f.Reason = r.Reason ?? Passed(c, r.Qualified, v.TargetWpm, r.NetWpm);
        }

        // The result returned has rounded speeds and accuracy and a Reason that is always set.
        return f;
    }
}
