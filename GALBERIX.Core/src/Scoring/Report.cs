/*
 * Plain data holders for scoring results: edit sets, requirement records, mistake costs, character
 * edits, thirds, and speed bars over time. None carries logic except CharEdit.Key, which builds a
 * composite string from its fields.
 */
namespace GALBERIX.Core.Scoring
{
    using System;
    using System.Collections.Generic;

    public sealed class Edit
    {
        public HashSet<int> Fix;
        public HashSet<int> Spoil;
        public bool   OneSpace;
        public int    Append;
    }

    public sealed class Needed
    {
        public bool      Qualified;
        /// <summary>
        /// These nullable tuples stay null until assigned, so readers must check HasValue before
        /// reading Mistakes, Count, Time or Quality.
        /// </summary>
        public (int Mistakes, int Count)? Fix;
        public (int Time, double Quality)? More;
        public (int Time, double Quality)? Both;
        public int?      Spare;
    }

    public sealed class MistakeCost
    {
        public string Group;
        public int    Count;
        public double Cost;
    }

    public sealed class CharEdit
    {
        public string T;
        public string Want;
        public string Got;
        /// <summary>
        /// Joins T, Want and Got with "|" so equal triples give equal strings, fit for grouping or
        /// dictionary lookup; a null field concatenates as empty, so T null, Want "a", Got "b"
        /// yields "|a|b".
        /// </summary>
        public string Key
        {
            get
            {
                return T + "|" + Want + "|" + Got;
            }
        }
    }

    public sealed class Third
    {
        public int Full;
        public int Half;
    }

    public sealed class Thirds
    {
        public Third[] Parts;
        public string  Verdict;
    }

    public sealed class SpeedBar
    {
        public double FromSec;
        public double ToSec;
        public double Wpm;
    }

    public sealed class SpeedOverTime
    {
        public List<SpeedBar> Bars;
        public double BarSec;
        public double Change;
        public string Verdict;
        public int    Stalls;
        public double StallSec;
    }
}
