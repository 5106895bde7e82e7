/*
 * Data holders for a falling-word game: cards and blocks carry a word split into keys and parts,
 * an event record reports outcomes, and the state keeps falling and stacked blocks with their
 * scores.
 */
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Keyboards;

namespace GALBERIX.Core.Games
{
    public class Card { public string Word; public List<string> Keys; public List<(string, int)> Parts;
        /// <summary>
        /// Of makes one key per UTF-16 char, so "cat" gives Keys ["c","a","t"]; Parts stays null.
        /// </summary>
        public static Card Of(string w) => new Card { Word = w, Keys = w.Select(c => c.ToString()).ToList() }; }

    public class Block
    {
        public int Id; public string Word; public List<string> Keys;
        public List<(string, int)> Parts; public double X, Y; public int Hue, Paid;
    }

    public class WordTrisEvent
    {
        public string Kind; public int? Id; public int Typed, Points, Streak, Level;
        public string Word, Ch;
    }

    public class WordTrisState
    {
        public string Mode; public double T;
        public List<Block> Falling = new List<Block>(), Stack = new List<Block>();
        public int? Lock; public int NextId = 1, Typed, Points, Streak, BestStreak, Cleared;
        public int Level = 1, Keys, Wrong, Boost; public HashSet<string> Used = new HashSet<string>();
        public bool Over;
    }
}
