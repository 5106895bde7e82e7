/*
 * Plain mutable data holders for a bubble game: a pool letter, one on-screen bubble, an event
 * record, and the game state that owns the bubble list and the counters.
 */
using System.Collections.Generic;

namespace GALBERIX.Core.Games
{
    public class Letter { public string Ch; public string Key; }

    public class Bubble
    {
        public int Id; public string Ch; public string Key;
        public double X; public double Y; public double V; public int Hue; public double Wob;
    }

    public class BubblesEvent
    {
        public string Kind; public int Id; public int Hue; public int Points; public int Combo;
        public int Level; public string Ch; public double X; public double Y;
    }

    public class BubblesState
    {
        public string Mode; public double T;
        public List<Bubble> Bubbles = new List<Bubble>();
        /// <summary>
        /// A new state starts with NextId 1 and SpawnIn 0.5, and the three counters on this line
        /// start at zero.
        /// </summary>
        public int NextId = 1; public double SpawnIn = 0.5; public int Points, Combo, BestCombo;
        public int Lives = 3; public int Popped, Wrong; public int Level = 1; public int Boost;
        public List<double> RecentX = new List<double>();
        /// <summary>
        /// Pool has no initializer, so it stays null until something assigns it.
        /// </summary>
        public List<Letter> Pool;
        public bool Over;
    }
}
