/*
 * Chooses one feedback message for a finished attempt by checking in order: first test, new speed
 * best, new accuracy best, faster, slower, or steady against the latest attempt. Each result
 * carries matching English and Hindi text. ResultPose then maps the chosen Kind and the pass
 * result to a pose name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALBERIX.Core.Scoring
{
    /// <summary>
    /// How an attempt compares with the user's earlier ones. Pure - previous
    /// attempts are passed in, the latest first.
    /// </summary>
    public sealed class Progress
    {
        /// <summary>
        /// One of "first", "record", "accuracy", "better", "slower" or "steady". DeltaWpm stays 0
        /// for first and accuracy.
        /// </summary>
        public string Kind;
        public double DeltaWpm;
        public string Message;
        public string MessageHi;

        /// <summary>
        /// Rounds to one decimal through Js.Round: 42.46 becomes 424.6, then 425, then 42.5.
        /// </summary>
        private static double R1(double n)
        {
            return Text.Js.Round(n * 10) / 10;
        }

        private static string S(double n)
        {
            return Text.Js.ToJsString(n);
        }

        public static Progress Compare(IList<(double Net, double Accuracy)> prior, double netWpm, double accuracy)
        {
            if (prior.Count == 0)
            {
                return new Progress
                {
                    Kind = "first",
                    Message = "First test done. This is your starting point.",
                    MessageHi = "पहला टेस्ट पूरा। यही आपकी शुरुआत है।",
                };
            }
            var bestNet = prior.Max(h => h.Net);
            var bestAcc = prior.Max(h => h.Accuracy);
            // A tie with the best speed is not a record. The delta is rounded from the raw
            // difference: best 40 and now 42.34 give 2.3 and the speed shown as 42.3.
            if (netWpm > bestNet)
            {
                var delta = R1(netWpm - bestNet);
                return new Progress
                {
                    Kind = "record",
                    DeltaWpm = delta,
                    Message = "New personal best: " + S(R1(netWpm)) + " wpm, " + S(delta) + " faster than your old best.",
                    MessageHi = "आपका नया सबसे अच्छा स्कोर: " + S(R1(netWpm)) + " wpm, पिछले सबसे अच्छे से " + S(delta) + " तेज़।",
                };
            }
            // Checked only when speed is not a record, so one attempt never reports both.
            if (accuracy > bestAcc)
            {
                return new Progress
                {
                    Kind = "accuracy",
                    Message = "Your most accurate test yet: " + S(R1(accuracy)) + "%.",
                    MessageHi = "अब तक का सबसे शुद्ध टेस्ट: " + S(R1(accuracy)) + "%।",
                };
            }
            // Compares with prior[0], the latest attempt, and the ±0.5 limits apply after
            // rounding. Last 40 and now 40.44 round to 0.4, which is steady; now 40.6 gives 0.6,
            // which is better.
            var delta2 = R1(netWpm - prior[0].Net);
            if (delta2 >= 0.5)
            {
                return new Progress
                {
                    Kind = "better",
                    DeltaWpm = delta2,
                    Message = S(delta2) + " wpm faster than last time. Keep going.",
                    MessageHi = "पिछली बार से " + S(delta2) + " wpm तेज़। ऐसे ही लगे रहें।",
                };
            }
            if (delta2 <= -0.5)
            {
                return new Progress
                {
                    Kind = "slower",
                    DeltaWpm = delta2,
                    Message = S(Math.Abs(delta2)) + " wpm slower than last time. Retry while the passage is fresh.",
                    MessageHi = "पिछली बार से " + S(Math.Abs(delta2)) + " wpm धीमे। पैसेज याद रहते फिर से दें।",
                };
            }
            return new Progress
            {
                Kind = "steady",
                DeltaWpm = delta2,
                Message = "Same speed as last time. Steady is good.",
                MessageHi = "पिछली बार जितनी ही स्पीड। एक जैसा रहना भी अच्छा है।",
            };
        }

        /// <summary>
        /// Record and accuracy ignore qualified. Slower, steady and any unknown kind fall to the
        /// default pair.
        /// </summary>
        public static string ResultPose(bool qualified, string kind)
        {
            switch (kind)
            {
                case "record": return "king";
                case "accuracy": return "starstruck";
                case "better": return qualified ? "joy" : "wink";
                case "first": return qualified ? "cheer" : "curious";
                default: return qualified ? "blush" : "sad";
            }
        }
    }
}
