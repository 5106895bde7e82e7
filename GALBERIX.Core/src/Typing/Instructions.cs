/*
 * Turns an exam variant's scoring profile and its resolved screen settings into the plain-English
 * rule list a candidate reads. Rules builds the screen-level sentences from ResolvedUi and its
 * flags: passage size, timer, repeating, Backspace, submitting, keyboard and warm-up. It then
 * appends what ExplainFormula says about the variant's first profile. ExplainFormula picks
 * sentences by formula name and fills in numbers from Params, printing a fallback value when a key
 * is absent. Every call builds a new list, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Typing
{
	// The rules the candidate is given. Each one restates a rule the scoring
	// enforces; change the rule and change the sentence together.
	public static class Instructions
	{
		/// <summary>
		/// Every plain number in a sentence is formatted through Js.ToJsString, so the same value
		/// always prints the same way.
		/// </summary>
		private static string N(double v) { return Js.ToJsString(v); }
		/// <summary>
		/// The cast truncates toward zero before Labels.IndianNumber formats the value, so 1800.7
		/// prints as 1800.
		/// </summary>
		private static string Ind(double v) { return Labels.IndianNumber((long)v); }

		/// <summary>
		/// Returns sentences in a fixed order: the lines for the named formula, then the
		/// minimum-keystroke line. An unrecognised formula matches no case, so only the
		/// minimum-keystroke line can appear. The second argument to gp is the value printed when
		/// the key is absent from Params.
		/// </summary>
		public static List<string> ExplainFormula(string formula, Params p, ExamVariant v)
		{
			double gp(string k, double d) { return p.Num(k, d); }
			// An explicit minKeystrokes wins over minKeystrokesPct. Example: passage size 2000 and
			// minKeystrokesPct 90 give Js.Round(2000 × 90 / 100) = 1800. With neither key truthy
			// the result is 0, and no minimum sentence is added.
			double minKeys = p.Truthy("minKeystrokes") ? gp("minKeystrokes", 0)
				: p.Truthy("minKeystrokesPct") ? Js.Round(v.Passage.Size * gp("minKeystrokesPct", 0) / 100.0) : 0;
			var lines = new List<string>();
			// Only a passage measured in characters can be cut at a keystroke count, so each
			// cutAtLimit sentence below also requires ch.
			bool ch = v.Passage.Unit == "chars"; // counted in key depressions
			switch (formula)
			{
				case "upsssc-keystroke":
					lines.Add("Speed is counted in keystrokes: every 5 keystrokes make one word.");
					// The cost of an extra wrong word is the multiplier plus 1, unless
					// p.IsFalse("dropExtraWrongWords") holds. Example: with both keys absent, 5 +
					// 1 prints "6 words"; with the flag false it prints "5 words".
					lines.Add("The first " + N(gp("freeWrongWords", 5)) + " wrong words are free. Every wrong word after that costs " + N(gp("extraPenaltyMultiplier", 5) + (p.IsFalse("dropExtraWrongWords") ? 0 : 1)) + " words.");
					lines.Add("A full mistake counts as 1 wrong word and a half mistake as 0.5.");
					// Half of the multiplier is rounded up first. Example: Math.Ceiling(5 / 2) =
					// 3, plus 0.5 unless dropExtraWrongWords is false, prints 3.5 words.
					if (p.IsTrue("roundPenaltyUp")) lines.Add("The words cut are rounded up, so an extra half mistake costs " + N(Math.Ceiling(gp("extraPenaltyMultiplier", 5) / 2) + (p.IsFalse("dropExtraWrongWords") ? 0 : 0.5)) + " words.");
					break;
				case "word-accuracy":
					// The positional branch is tested before accuracyOnTyped, so when both are set
					// only the positional sentences appear.
					if (p.Truthy("positional"))
					{
						lines.Add("Each typed word is compared with the passage word in the same position. A missed word, an extra word or a double space shifts every word after it, so all of them become wrong.");
						lines.Add("Accuracy = correct words ÷ " + N(v.Passage.Size) + " × 100; you need at least " + N(gp("minAccuracyPct", 0)) + "%.");
						lines.Add("Net speed = correct words ÷ minutes taken; you need " + N(v.TargetWpm) + ".");
					}
					else if (p.Truthy("accuracyOnTyped"))
					{
						// The error form prints the allowance as 100 − minAccuracyPct, so
						// minAccuracyPct 95 reads "within 5%". Without accuracyOnGiven, the
						// typed-words accuracy sentence is used, and the marks clause is added
						// only under accuracyIsMarks.
						lines.Add(p.Truthy("accuracyOnGiven") ? "Error % = (wrong words + words not typed) ÷ " + N(v.Passage.Size) + " × 100; it must stay within " + N(100 - gp("minAccuracyPct", 0)) + "%." : "Accuracy = (words typed − wrong words) ÷ words typed × 100" + (p.Truthy("accuracyIsMarks") ? ", and your marks out of 100 are equal to it" : "") + ".");
						if (p.Truthy("minWords")) lines.Add("You must type at least " + N(gp("minWords", 0)) + " words to be evaluated.");
						// A marksPerWrong of 0 or absent is shown as 1 mark per wrong word.
						if (p.Truthy("marksTotal")) lines.Add("Marks out of " + N(gp("marksTotal", 0)) + " = " + N(gp("marksTotal", 0)) + " − " + N(gp("marksPerWrong", 0) != 0 ? gp("marksPerWrong", 0) : 1) + " per wrong word; you need at least " + N(gp("minMarks", 0)) + ".");
						if (p.Truthy("marksOutOf")) lines.Add("Marks out of " + N(gp("marksOutOf", 0)) + " = correct words ÷ " + N(v.Passage.Size) + " × " + N(gp("marksOutOf", 0)) + ".");
						if (p.Truthy("marksPerCorrect")) lines.Add("Marks obtained = correct words × " + N(p.Num("marksPerCorrect", 0)) + " (shown only; it does not decide pass or fail).");
						// The per-word cost clause appears only when penaltyPerWord is set and is
						// not 1; otherwise the sentence says that just the excess mistakes count.
						if (p.Truthy("relaxPct")) lines.Add(N(gp("relaxPct", 0)) + "% of the words you type are allowed as mistakes" + (p.Truthy("penaltyPerWord") && gp("penaltyPerWord", 0) != 1 ? "; every wrong word above that costs " + N(gp("penaltyPerWord", 0)) + " words" : "; only the wrong words above that count") + ".");
						// When minAccuracyPct is set it replaces the speed-only sentence;
						// qualifyOn chooses "gross" only for the exact value "gross".
						lines.Add(p.Truthy("minAccuracyPct") ? "You need at least " + N(gp("minAccuracyPct", 0)) + "% accuracy and " + N(v.TargetWpm) + " words per minute." : "You need a " + (p.Is("qualifyOn", "gross") ? "gross" : "net") + " speed of " + N(v.TargetWpm) + " words per minute.");
						// This checks the numeric value of halfWeight and its presence, rather
						// than calling HalfIsOne.
						lines.Add(gp("halfWeight", 0) == 1 && p.Has("halfWeight") ? "Every mistake (wrong, missing or extra word, capital letter, punctuation, extra space) is one wrong word." : "A wrong, missing or extra word is a full mistake; a capital letter, punctuation mistake or extra space is half.");
					}
					else
					{
						lines.Add("Speed is counted in words, using the time you actually took.");
						// Having a minWords key, even a zero one, prints the word count; only
						// without the key does the percentage sentence appear, defaulting to 90%.
						lines.Add(p.Has("minWords") ? "You must type at least " + N(gp("minWords", 0)) + " words." : "You must type at least " + N(gp("minWordsPct", 90)) + "% of the passage.");
						if (p.Truthy("arCount"))
						{
							// Words typed past the passage length are full mistakes here, while
							// missed words are stated not to count.
							lines.Add("A wrong or extra word is a full mistake, and so is every word typed after the first " + N(v.Passage.Size) + " words of the passage. " + (HalfIsOne(p) ? "A capital or punctuation mistake and an extra space are also one wrong word each." : "A capital or punctuation mistake and an extra space are half mistakes.") + " A missed word is not counted as a mistake.");
							if (p.Truthy("extraTwice")) lines.Add("An extra word you add is also taken off your correct words, so it costs two words of net speed.");
						}
						lines.Add("Accuracy = correct words ÷ words in the passage × 100.");
						// Anything other than qualifyOn "net", including no value at all, is
						// described as gross-speed qualifying.
						lines.Add(p.Is("qualifyOn", "net") ? "You qualify on net speed." : "You qualify on gross speed.");
					}
					break;

				case "marks-deduction":
					lines.Add("The test is out of " + N(gp("totalMarks", 25)) + " marks.");
					// Without perWord, the cost per word is total marks over passage size, shown
					// to 3 decimals. Example: 25 marks and 500 words print "25 ÷ 500 = 0.050
					// marks".
					lines.Add(p.Has("perWord") ? "Each wrong, missed or untyped word costs " + N(gp("perWord", 0)) + " marks." : "Each wrong or missed word costs " + N(gp("totalMarks", 25)) + " ÷ " + N(v.Passage.Size) + " = " + Js.ToFixed(gp("totalMarks", 25) / v.Passage.Size, 3) + " marks.");
					if (HalfIsOne(p)) lines.Add("A capital letter or punctuation mistake is a whole wrong word.");
					if (p.Truthy("pastLimit")) lines.Add("Only the first " + N(v.Passage.Size) + " words are checked; every word typed after them is a wrong word.");
					// The printed minimum defaults to 40% of the total, so 25 marks give 10.
					// minMarksOfficial only removes the net-speed clause.
					lines.Add(p.Truthy("minMarksOfficial") ? "You need at least " + N(gp("minMarks", gp("totalMarks", 25) * 0.4)) + " marks." : "You need at least " + N(gp("minMarks", gp("totalMarks", 25) * 0.4)) + " marks and the target net speed.");
					break;
				case "permissible-penalty":
					lines.Add(N(gp("relaxPct", 5)) + "% of the words you type are allowed as mistakes.");
					if (p.Is("subtractFrom", "speed")) lines.Add("Net speed = gross speed − the mistakes above that allowance.");
					else { lines.Add("Each wrong word above that is penalised by " + N(gp("penaltyPerWord", 10)) + " word" + (gp("penaltyPerWord", 10) == 1 ? "" : "s") + "."); lines.Add("Net speed = (words typed − penalty words) ÷ time."); }
					if (p.Truthy("minAccuracyPct")) lines.Add("Strict rule: you are disqualified if accuracy is below " + N(gp("minAccuracyPct", 0)) + "%.");
					if (p.Truthy("doubleSpaceRule")) lines.Add("Double spaces are counted as mistakes.");
					break;
				case "keystroke-penalty":
					// A half mistake removes half of the full penalty: the default 50 prints 25.
					lines.Add("Each full mistake removes " + N(gp("penaltyKeysPerWrong", 50)) + " keystrokes, a half mistake removes " + N(gp("penaltyKeysPerWrong", 50) / 2) + ".");
					lines.Add("Net speed = (keystrokes − penalty) ÷ 5 ÷ minutes.");
					if (p.Truthy("doubleSpaceRule")) lines.Add("Each extra space is a half mistake.");
					if (p.Truthy("cutAtLimit") && ch) lines.Add("Typing stops at " + Ind(v.Passage.Size) + " keystrokes. The passage is cut there and ends with a full stop, so the last word you type there counts as a half mistake.");
					break;
				case "error-percent-penalty":
					lines.Add("Each wrong word counts " + N(gp("penaltyMultiplier", 2)) + " times.");
					lines.Add("Your error must stay at or below " + N(gp("maxErrorPct", 5)) + "%.");
					break;
				case "ssc-keystroke-error":
					lines.Add("Mistakes are counted in keystrokes. A half mistake counts as half.");
					lines.Add("Your error must stay at or below " + N(gp("maxErrorPct", 7)) + "% (general category).");
					break;
				case "simple-net":
					lines.Add("Words = keystrokes ÷ 5. Net speed = (words − wrong words) ÷ time.");
					lines.Add(HalfIsOne(p) ? "Every mistake (wrong, missing or extra word, capital, punctuation, extra space) is one wrong word." : "A wrong, missing or extra word is a full mistake; a capital or punctuation mistake" + (p.Truthy("doubleSpaceRule") ? " or an extra space" : "") + " is half.");
					if (p.Truthy("cutAtLimit") && ch) lines.Add("Typing stops after the word that crosses " + Ind(v.Passage.Size) + " keystrokes; that word counts as wrong.");
					if (p.Truthy("marksOutOf")) lines.Add("Marks out of " + N(gp("marksOutOf", 0)) + " = accuracy % × " + N(gp("marksOutOf", 0)) + " ÷ 100.");
					break;
				case "court-marks":
					// The per-mistake cost appears only when marksDivisor is also truthy. Example:
					// 50 marks and divisor 100 print "0.50 marks".
					if (p.Truthy("totalMarks")) lines.Add("The test is marked out of " + N(gp("totalMarks", 0)) + (p.Truthy("marksDivisor") ? "; each mistake costs " + Js.ToFixed(gp("totalMarks", 0) / gp("marksDivisor", 0), 2) + " marks" : "") + ".");
					if (p.Truthy("maxErrorPct")) lines.Add("Mistakes must stay at or below " + N(gp("maxErrorPct", 0)) + "% of the words you type.");
					lines.Add(HalfIsOne(p) ? "Every mistake, including a wrong capital letter or punctuation mark, counts as one wrong word." : "A wrong, missing or extra word is a full mistake. A wrong capital letter or punctuation mark is a half mistake.");
					// With HalfIsOne an extra space is already a whole mistake, so the half-space
					// sentence is skipped.
					if (p.Truthy("doubleSpaceRule") && !HalfIsOne(p)) lines.Add("Each extra space is a half mistake.");
					if (p.Truthy("cutAtLimit") && ch) lines.Add("The passage is cut at " + Ind(v.Passage.Size) + " keystrokes; a word cut there and typed in full counts as wrong.");
					// The break leaves the case early, so the "estimated" sentence is never added
					// under marksAllOrNothing. The fallbacks 3 and 25 here differ from the 0 used
					// in the earlier lines of this case.
					if (p.Truthy("marksAllOrNothing")) { lines.Add("Within " + N(gp("maxErrorPct", 3)) + "% mistakes you get full marks (" + N(gp("totalMarks", 25)) + "); above it, 0."); break; }
					if (p.Truthy("estimated")) lines.Add("The official marking rule is not published, so marks are an estimate.");
					break;
				case "gross-qualify":
					lines.Add("You qualify on gross speed (everything you type counts): words = keystrokes ÷ 5" + (p.Truthy("halfUp") ? ", rounded up to the next half word" : "") + ".");
					lines.Add(N(gp("mistakesAllowedPct", 3)) + "% mistakes are allowed" + (p.Truthy("halfUp") ? " (a % of those words, rounded up to the next half)" : "") + ".");
					if (HalfIsOne(p)) lines.Add("Every mistake, including a capital letter or punctuation mistake, counts as one wrong word.");
					if (p.Truthy("cutAtLimit") && ch) lines.Add("The passage is cut at " + Ind(v.Passage.Size) + " keystrokes; a word cut there and typed in full counts as wrong.");
					break;
			}
			double minO = minKeys;
			// Added after every formula case, including unknown ones, whenever the minimum
			// computed above is non-zero.
			if (minO != 0) lines.Add("You must type at least " + Ind(minO) + " keystrokes, or the test is not evaluated.");
			return lines;
		}

		/// <summary>
		/// Treats halfWeight as 1 when it is stored as the text "1" or reads numerically as 1; an
		/// absent key is always false.
		/// </summary>
		private static bool HalfIsOne(Params p) { return p.Has("halfWeight") && (p.Is("halfWeight", "1") || p.Num("halfWeight", 0) == 1.0); }

		// The rule list shown on the practice and test screens. ui is what
		// this exam really does.
		public static List<string> Rules(ExamVariant v, ResolvedUi ui, string keyboard, string passageText, bool helpers, bool paperOnScreen, double? warmupSec)
		{
			string lang = Labels.Language(v.Language, "en");
			bool krutiKeys = keyboard == "krutidev" || keyboard == "mangal-remington";
			string submitName = ui.Look == "tcs" ? "END TYPING TEST" : "Submit";
			// onPaper is true only in paper mode when the passage is also kept off the screen, and
			// it adds the "not shown" clause below.
			bool onPaper = ui.PaperMode && !paperOnScreen;
			// Formatted once and reused for the passage size, the submit limit and the label for
			// keystrokes or words.
			string sizeLabel = Ind(v.Passage.Size);

			var lines = new List<string>();
			if (ui.PaperMode) lines.Add("**The passage is given on paper.** Type it on the computer from the printed passage" + (onPaper ? "; it is not shown on the screen" : "") + ".");
			lines.Add("The candidates will be provided with the master text passage of about **" + (v.Passage.Unit == "chars" ? (sizeLabel + " key depressions") : (sizeLabel + " words")) + " in " + lang + "**.");
			// The per-hour example is shown only for passages counted in key depressions.
			if (v.Passage.Unit == "chars") lines.Add("For example, 35 w.p.m. is about 10500 key depressions per hour and 30 w.p.m. corresponds to about 9000 key depressions per hour.");
			lines.Add("Time duration of **" + lang + "** typing test is **" + Labels.Clock(v.DurationSec) + " minutes.**");
			// The helpers text says the timer starts at the first key press; the other text makes
			// no such claim.
			lines.Add(helpers
				? "The countdown timer in the top right corner of the screen shows the time left. With practice helpers on, it starts with your first key press. When it reaches zero, the test ends by itself."
				: "The countdown timer in the top right corner of the screen will display the remaining time available for you to complete the examination. When the timer reaches zero, the examination will end by itself with the typed passage; you are not required to end or submit your test.");
			// The clause about revising and correcting is added only when Backspace is "allowed".
			lines.Add(ui.AllowRepeatPassage
				? "**Candidates are allowed to repeat the passage** once they have typed the whole passage within the given time."
				: "**Candidates are not required to repeat the passage**" + (ui.Backspace == "allowed" ? " if they have completed it once and have time left; they may revise and correct their mistakes during the prescribed time." : "."));
			// Any Backspace value not listed, including "allowed", falls to the default sentence.
			switch (ui.Backspace)
			{
				case "disabled": lines.Add("**Backspace and Delete keys are disabled.**"); break;
				case "current-word": lines.Add("**Backspace works only inside the word you are typing.** Finished words cannot be changed."); break;
				case "previous-word": lines.Add("**You may use the Backspace key to correct the current word and the one word immediately before it.** Older words cannot be changed."); break;
				default: lines.Add("The Backspace key may be used to correct mistakes."); break;
			}
			// Court-skin exams leave out the one-space-after-punctuation sentence.
			if (v.Skin != "court") lines.Add("After every punctuation mark, only one space is to be inserted, e.g. after a comma, full stop, mark of interrogation etc. However, candidates are advised to follow the passage scrupulously in this regard.");
			if (ui.WordMarks) lines.Add("In the passage, " + (ui.HighlightCurrentWord ? "the word you are typing is shown in blue; " : "") + "words you have typed turn grey, and a wrongly typed word turns red.");
			if (ui.BlockDoubleSpace) lines.Add("**Only one space can be typed between words; a second space in a row will not type.**");
			lines.Add("The combination of alphanumeric keys followed by one space is termed as one \"Word\".");
			// With helpers on, neither the submit-at-limit nor the locked-submit sentence appears;
			// the general submit sentence is used. If LockSubmit is set, the locked-submit
			// sentence replaces the submit-at-limit one.
			if (ui.SubmitAtLimit && !ui.LockSubmit && !helpers) lines.Add("**The " + submitName + " button opens only after you have typed " + sizeLabel + " " + (v.Passage.Unit == "words" ? "words" : "keystrokes") + ".** Before that, the test ends by itself when the timer reaches zero.");
			else if (ui.LockSubmit && !helpers) lines.Add("**The " + submitName + " button stays off during the test.** Keep typing or revising until the time is over; the test then ends by itself and no editing is possible.");
			else lines.Add("Once you have completed typing the passage and find no mistakes in it, you may submit it with the **" + submitName + "** button. After submission no editing or change in the typed passage is possible.");
			// This is skipped when repeating is allowed, because a space-bar lock at the passage
			// end would conflict with typing the passage again.
			if (ui.LockSpaceAtEnd && !ui.AllowRepeatPassage) lines.Add("After typing the number of words in the master text passage, the space bar will not allow further words. The keyboard still allows typing without the space bar.");
			// A null passageText counts as having no line breaks, so Enter is described as
			// disabled.
			lines.Add(passageText != null && passageText.Contains("\n")
				? "Press Enter where the passage starts a new paragraph. Copy and paste are disabled."
				: "Copy, paste and the Enter key are disabled.");
			// The Kruti Dev layout advice is added only for a Devanagari language and one of the
			// two keyboards checked above.
			if (Labels.Devanagari(v.Language)) lines.Add("Keyboard: **" + Labels.Keyboard(keyboard) + "**. You do not need to install anything." + (krutiKeys ? " Type with the Remington Gail (Kruti Dev) key layout on a normal English keyboard. Keep your computer's keyboard set to English." : ""));
			// Only the first profile is explained, and its raw parameters are wrapped in a new
			// Params for lookup.
			if (v.Profiles.Count > 0) lines.AddRange(ExplainFormula(v.Profiles[0].Formula, new Params(v.Profiles[0].Params), v));
			// The warm-up sentence needs a value above zero; both null and 0 leave it out.
			if (warmupSec != null && warmupSec > 0) lines.Add("Before the test you may type a **warm-up passage for " + Labels.Clock(warmupSec.Value) + " minutes**. It is not scored. When it ends, press **Start Actual Test**.");
			return lines;
		}
	}
}
