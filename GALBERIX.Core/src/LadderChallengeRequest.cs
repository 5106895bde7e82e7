/*
 * Request with the inherited Id plus the TeamId of the team concerned.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LadderChallengeRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamId { get; set; }
    }
}
