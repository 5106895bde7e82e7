/*
 * Holds one on/off switch per kind of notification and travels in PreferencesRequest and
 * PreferencesResponse. Every member has EmitDefaultValue = false, so a switched-off kind is left
 * out of the serialized data and reads back as false.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class NotificationSettings
    {
        [DataMember(EmitDefaultValue = false)]
        public bool System { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool MatchResults { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool LineupIncomplete { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool FriendInvite { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool FriendlyMatch { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool AuctionOverbid { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IneffectiveTraining { get; set; }
    }
}
