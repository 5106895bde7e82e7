/*
 * Holds a user account: identity, team, names, external account ids, time values kept as strings,
 * a hash, a level and flags. It can also make a copy of itself.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonUser : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string AppVersion { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsGuest { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsAdmin { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ManagerName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Password { get; set; }

        /// <summary>
        /// All time values here are strings, and the contract neither parses nor checks their
        /// format.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Created { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EMail { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string FacebookId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AppleId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LastLogin { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LastActivity { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LastProfileUpdate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Hash { get; set; }

        /// <summary>
        /// A Level of 0 is omitted on write and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Level { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsRewarded { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field shallowly, including any inherited from
        /// ServiceObject. Each property declared here is a value type or an immutable string, so
        /// setting one on the clone leaves the original untouched.
        /// </summary>
        public JsonUser Clone()
        {
            return (JsonUser)this.MemberwiseClone();
        }
    }
}
