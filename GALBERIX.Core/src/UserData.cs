/*
 * Serializable profile record for a user: name, score, rank, linked Facebook id, email and
 * password, with its created and last-activity values. Every member is omitted from the output
 * when null or zero, so a partial update can send only the fields that are set.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class UserData
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Score { get; set; }
        /// <summary>
        /// Created and LastActivity stay as strings; nothing here parses them into dates.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Created { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LastActivity { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string FacebookId { get; set; }        
        [DataMember(EmitDefaultValue = false)]
        public string Email { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Password { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Rank { get; set; }
    }
}
