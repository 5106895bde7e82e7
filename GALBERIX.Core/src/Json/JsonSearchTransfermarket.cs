/*
 * Groups a transfer-market search into one data contract: an array per player attribute, position
 * flags, a single player id, the player list and a favourites string. Every member uses
 * EmitDefaultValue = false, so null arrays and lists, a zero BudgetValue, Guid.Empty and false
 * flags are left out of the output. The receiver reads them back as those same defaults.
 */
using GALBERIX.Core.Json.Member;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonSearchTransfermarket : ServiceObject
    {
        /// <summary>
        /// A long array, unlike the int arrays below, so values beyond int range fit. A null array
        /// is omitted, but an empty array is not the default and is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long[] MarketValue { get; set; }
        /// <summary>
        /// A plain long, so a budget of 0 is never written, and the receiver cannot tell an
        /// explicit zero from a missing value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long BudgetValue { get; set; }

        /// <summary>
        /// The attribute arrays are independent of each other, and the contract itself enforces no
        /// length, order or range on any of them.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int[] Age { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Talent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Keeper { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Playmaking { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Shots { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Defence { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] BallControl { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Passing { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Duel { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] OneOnOne { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Header { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Speed { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Flanks { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Cornerkick { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Freekick { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Penalty { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Experience { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Form { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Leadership { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int[] Strength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int[] MinimumBid { get; set; }
        
        /// <summary>
        /// An unset id is Guid.Empty, the default, so it is left out entirely.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid PlayerId { get; set; }

        /// <summary>
        /// The four position flags are separate booleans, so more than one may be true at once;
        /// only true values reach the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool OnlyKeeper { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool OnlyDefence { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool OnlyMidfield { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool OnlyStriker { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public List<JsonExtendedPlayer> Players { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TransfermarketFavourites { get; set; }
    }
}
