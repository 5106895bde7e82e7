/*
 * Data holders that pair slip counts with example want/got pairs, record repeated words with what
 * was typed for them, and hold correction figures with a verdict; none of them carries logic.
 */
namespace GALBERIX.Core.Scoring
{
    using System.Collections.Generic;

    public sealed class Example
    {
        public string Want;
        public string Got;
    }

    public sealed class MatraSlip
    {
        public string Family;
        public int    Count;
        /// <summary>
        /// Initialised to an empty list rather than null, so examples can be added right after
        /// construction.
        /// </summary>
        public List<Example> Examples = new List<Example>();
    }

    public sealed class LetterSlip
    {
        public CharEdit Edit;
        public int      Count;
        public List<Example> Examples = new List<Example>();
    }

    public sealed class RepeatedWord
    {
        public string Word;
        public int    Count;
        public List<string> Typed = new List<string>();
    }

    public sealed class Correction
    {
        public int    Backspaces;
        public int    Wrong;
        public double Share;
        public double Seconds;
        public string Verdict;
    }
}
