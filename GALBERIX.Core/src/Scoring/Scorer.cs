using GALBERIX.Core.Models;

namespace GALBERIX.Core.Scoring
{
    /// <summary>
    /// A score recomputed from a raw attempt.
    /// </summary>
    public sealed class ServerScore
    {
        public double NetWpm;
        public double GrossWpm;
        public double Accuracy;
        public bool Qualified;
        public int Full;
        public int Half;
        public int Keystrokes;
    }

    public static class Scorer
    {
        /// <summary>
        /// Score a submission from its raw attempt; the numbers are
        /// recomputed, never read back from the submission.
        /// </summary>
        public static ServerScore ScoreAttempt(RawAttempt raw, ExamVariant variant)
        {
            var analysis = Analyzer.AnalyzeAttempt(raw, variant.DurationSec, Formulas.KrutiCaseFull(variant));
            var result = Formulas.Evaluate(analysis, variant.Profiles[0], variant, variant.SpeedBasis, "en");
            return new ServerScore
            {
                NetWpm = result.NetWpm,
                GrossWpm = result.GrossWpm,
                Accuracy = result.Accuracy,
                Qualified = result.Qualified,
                Full = analysis.Full,
                Half = analysis.Half,
                Keystrokes = analysis.Keystrokes,
            };
        }
    }
}
