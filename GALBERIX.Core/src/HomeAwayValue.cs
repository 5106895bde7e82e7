using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// A league figure split into home and away matches.
    /// </summary>
    [Serializable]
    [DataContract]
    public class HomeAwayValue
    {
        [DataMember(EmitDefaultValue = false)]
        public int Home { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Away { get; set; }

        public int Total => Home + Away;

        /// <summary>
        /// The home part, the away part or both, as the table shown asks.
        /// </summary>
        public int Get(bool home, bool away)
        {
            return (home ? Home : 0) + (away ? Away : 0);
        }
    }
}
