/*
 * Carries one player's data as a data contract: identity and team links, contract and injury
 * details, card, goal and match counters split by season, team and career, skill ratings, position
 * strengths, skin strings and a list of history entries. Every serialized property sets
 * EmitDefaultValue = false, so a value equal to its type's default is left out of the output, and
 * a reader that finds the key missing gets that default back. InjuredDaysText is the only computed
 * member and has no [DataMember], so it never travels; it is derived locally from Injured.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    /// <summary>
    /// [DataContract] makes serialization opt-in: only members marked [DataMember] are written or
    /// read, which is why InjuredDaysText below stays out of the payload.
    /// </summary>
    [DataContract]
    public class JsonPlayer : ServiceObject
    {
        /// <summary>
        /// With EmitDefaultValue = false, an ID equal to Guid.Empty is omitted entirely, so to the
        /// receiver a missing ID and an empty one look the same.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid OldTeamID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid CountryID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public string Country { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CountryName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CustomName { set; get; }

        /// <summary>
        /// For the bool flags here and below, false is the default, so only true values appear in
        /// the output; IsActive = false and an absent key read back identically.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsActive { set; get; }

        /// <summary>
        /// An Age of 0 is the int default and is dropped on write; the same holds for the card,
        /// goal, hattrick and match counters below, which show up only when non-zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Age { set; get; }

        /// <summary>
        /// CareerStart and the contract dates are plain strings, not DateTime, so no date format is
        /// checked here; a null string is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public String CareerStart { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String ContractStart { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String ContractEnd { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public string Name { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Salary { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal MarketValue { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsForSale { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Boolean IsYouthPlayer { set; get; }
        
        /// <summary>
        /// Nullable, so the omitted default is null rather than 0: ShirtNr = null leaves the key
        /// out, while ShirtNr = 0 is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ShirtNr { set; get; }

        /// <summary>
        /// InjuredDaysText reads this as a number of days and treats null as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? Injured { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String InjuredDate { set; get; }

        /// <summary>
        /// Turns Injured into a TimeSpan of that many days and formats it with the
        /// ToLocalizedString extension, passing true; e.g. Injured = 3 gives
        /// TimeSpan.FromDays(3.0), and null gives a zero TimeSpan through GetValueOrDefault. The
        /// (double) cast selects the double FromDays overload.
        /// </summary>
        public String InjuredDaysText { get { return ((TimeSpan.FromDays((double)Injured.GetValueOrDefault())).ToLocalizedString(true)); } }

        [DataMember(EmitDefaultValue = false)]
        public bool HasRedCard { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int RedCardsThisSeason { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int RedCardsTotalThisTeam { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int RedCardsTotal { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int YellowCards { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int YellowCardsThisSeason { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int YellowCardsTotalThisTeam { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int YellowCardsTotal { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Mood { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsScoredThisSeason { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsScoredTotalThisTeam { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsScoredTotal { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int HattricksThisSeason { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int HattricksTotalThisTeam { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int HattricksTotal { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int MatchesThisSeason { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int MatchesTotalThisTeam { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int MatchesTotal { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int TransfermarktListed { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Talent { set; get; }

        /// <summary>
        /// The skill ratings from Keeper through Form are decimals, so a rating of exactly 0 is the
        /// dropped default and is not sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal Keeper { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Playmaking { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Shots { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String SkinBody { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String SkinHead { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String SkinGloves { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String SkinShoes { set; get; }

        /// <summary>
        /// Nullable like ShirtNr: null is omitted, while 0 is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? SpecialSkill { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Defence { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal BallControl { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Passing { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Duel { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal OneOnOne { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Header { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Speed { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Flanks { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Cornerkick { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Freekick { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Penalty { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Experience { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Form { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Boolean Upgraded { set; get; }

        /// <summary>
        /// A null list is left out; an empty list is not a default value, so it is still written as
        /// an empty array.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<JsonPlayerHistory> PlayerHistory { set; get; }

        /// <summary>
        /// The position strengths are decimals as well, so a strength of 0 for a position is absent
        /// from the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal KeeperStrength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal DefenceCenterStrength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal DefenceFlankStrength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal MidCenterStrength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal MidFlankStrength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal StrikerCenterStrength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal StrikerFlankStrength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal MaxUpgradeStrength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Position { set; get; }
        
        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsFrozen { set; get; }
    }
}
