/*
 * Lists integer prices for game actions, one property per action, such as renames, ladder fitness,
 * sponsor offers, contract renewal, youth spending, scout speed-ups, video ads, bids and camp
 * updates.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonCosts : ServiceObject
    {
        /// <summary>
        /// Each price is an int whose default is 0, and 0 is not emitted. A free action and an
        /// unset one therefore look the same, because the receiver reads 0 in both cases.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public int ChangedStadiumName { get; set; }
        [DataMember(EmitDefaultValue = false)] public int ChangedPlayerName { get; set; }
        [DataMember(EmitDefaultValue = false)] public int ChangedPlayerShirtNr { get; set; }
        [DataMember(EmitDefaultValue = false)] public int ChangedTeamName { get; set; }
        [DataMember(EmitDefaultValue = false)] public int ChangedPlayerOrigin { get; set; }
        [DataMember(EmitDefaultValue = false)] public int LadderTeamFitness { get; set; }
        [DataMember(EmitDefaultValue = false)] public int NegotiatedSponsorOffer { get; set; }
        [DataMember(EmitDefaultValue = false)] public int RenewPlayerContract { get; set; }
        [DataMember(EmitDefaultValue = false)] public int YouthCosts { get; set; }
        [DataMember(EmitDefaultValue = false)] public int YouthBudgetCosts { get; set; }
        [DataMember(EmitDefaultValue = false)] public int SpecialScoutSpeedupCosts { get; set; }
        [DataMember(EmitDefaultValue = false)] public int VideoAdReward { get; set; }
        [DataMember(EmitDefaultValue = false)] public int PlaceBid { get; set; }
        [DataMember(EmitDefaultValue = false)] public int UpdateCamps { get; set; }
    }
}
