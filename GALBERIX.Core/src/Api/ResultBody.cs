/*
 * Builds the JSON body for a finished typing attempt from a flat Input. Numbers pass through Num
 * so whole values go out as JSON integers. Optional keys are added only when set, which keeps
 * false flags and empty lists off the wire. The detail block of raw texts is sent only when an
 * attempt exists, is not redacted and fits the byte cap.
 */
using System;
using System.Collections.Generic;
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GALBERIX.Core.Api {
    // The body for POST /results. Own-text attempts (passageId "own-<hash>")
    // from a guest get their title redacted and no detail block. A detail
    // block over the cap is dropped as a whole.
    public static class ResultBody {
        /// <summary>
        /// Counted in UTF-8 bytes, not characters, by TooLong.
        /// </summary>
        public const int MaxDetailText = 150000;

        // Send only integral numbers as JSON integers.
        public static JToken Num(double x) {
            // The 9e15 bound stays below 2^53, so every double under it that is a whole number
            // casts to long exactly. For example 42.0 goes out as 42, while 42.5 or NaN stays a
            // double.
            return !double.IsNaN(x) && !double.IsInfinity(x) && Math.Floor(x) == x && Math.Abs(x) < 9e15
                ? (JToken)new JValue((long)x)
                : new JValue(x);
        }

        private static bool TooLong(RawAttempt r) {
            // Null texts count as empty. Either text alone going over the cap is enough. For
            // example 60,000 characters that each take 3 bytes come to 180,000 bytes and exceed
            // 150,000.
            return
                System.Text.Encoding.UTF8.GetByteCount(r.Original ?? "") > MaxDetailText ||
                System.Text.Encoding.UTF8.GetByteCount(r.Typed ?? "") > MaxDetailText;
        }

        public static JObject Build(Input i) {
            // OwnTextId is case-sensitive and false for null, so a signed-in user keeps the real
            // title and the detail block.
            var redacted = OwnTextId(i.PassageId) && !i.SignedIn;
            var body = new JObject {
                ["clientId"] = i.ClientId,
                ["localId"] = i.LocalId,
                ["examSlug"] = i.ExamSlug,
                ["examName"] = i.ExamName,
                ["variantId"] = i.VariantId,
                ["keyboard"] = i.Keyboard ?? "",
                ["passageId"] = i.PassageId ?? "",
                ["passageTitle"] = redacted ? "Own text" : i.PassageTitle,
                ["language"] = i.Language,
                ["durationSec"] = Num(Js.Round(i.ElapsedSec)),
                ["grossWpm"] = Num(i.GrossWpm),
                ["netWpm"] = Num(i.NetWpm),
                ["accuracy"] = Num(i.Accuracy),
                ["fullMistakes"] = Num(i.FullMistakes),
                ["halfMistakes"] = Num(i.HalfMistakes),
                ["backspaces"] = Num(i.Backspaces),
                ["keystrokes"] = Num(i.Keystrokes),
                ["qualified"] = i.Qualified,
                ["pauses"] = Num(i.Pauses),
                ["pausedSec"] = Num(Js.Round(i.PausedSec))
            };
            // Only a non-empty list is sent. Null and an empty list both leave the key out.
            if (i.CustomRules != null && i.CustomRules.Count > 0) {
                body["customRules"] = new JArray(i.CustomRules);
            }
            if (i.CustomSetup) {
                body["customSetup"] = true;
            }
            // The start token sits outside the detail block, so it is still sent when detail is
            // redacted or dropped for size.
            if (!string.IsNullOrEmpty(i.Raw?.StartToken)) {
                body["startToken"] = i.Raw.StartToken;
            }
            if (i.Live) {
                body["live"] = true;
            }
            // rawKeys below falls back to 0 when RawKeys is null.
            if (i.Raw != null && !redacted && !TooLong(i.Raw)) {
                var detail = new JObject {
                    ["original"] = i.Raw.Original,
                    ["typed"] = i.Raw.Typed,
                    ["elapsedSec"] = Num(i.Raw.ElapsedSec),
                    ["backspaces"] = Num(i.Raw.Backspaces),
                    ["keyPresses"] = Num(i.Raw.KeyPresses),
                    ["rawKeys"] = Num(i.Raw.RawKeys ?? 0)
                };
                // The raw pair goes out together or not at all. TypedRaw may be an empty string,
                // but OriginalRaw must have content.
                if (i.Raw.TypedRaw != null && !string.IsNullOrEmpty(i.Raw.OriginalRaw)) {
                    detail["typedRaw"] = i.Raw.TypedRaw;
                    detail["originalRaw"] = i.Raw.OriginalRaw;
                }
                if (i.Raw.Timeline != null) {
                    detail["timeline"] = new JArray(i.Raw.Timeline);
                }
                body["detail"] = detail;
            }
            return body;
        }

        /// <summary>
        /// Ordinal comparison, so "OWN-" does not count as own text.
        /// </summary>
        public static bool OwnTextId(string id) {
            return id != null && id.StartsWith("own-", StringComparison.Ordinal);
        }

        /// <summary>
        /// Plain carrier filled by the caller. Each double passes through Num, so whole values
        /// arrive as integers.
        /// </summary>
        public sealed class Input {
            public string ClientId;
            public string LocalId;
            public string ExamSlug, ExamName, VariantId;
            public string Keyboard, PassageId, PassageTitle, Language;
            public double ElapsedSec, GrossWpm, NetWpm, Accuracy, FullMistakes,
                HalfMistakes;
            public int Backspaces, Keystrokes, Pauses;
            public double PausedSec;
            public bool Qualified;
            public bool CustomSetup, Live, SignedIn;
            public List<string> CustomRules;
            public RawAttempt Raw;
        }
    }
}
