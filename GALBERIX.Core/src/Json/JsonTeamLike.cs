/*
 * Carries one like or dislike of a team, given by id and name, along with a list of team likes.
 */
using GALBERIX.Core.Json.Member;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonTeamLike : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid LikeTeamID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LikeTeamName { get; set; }
        /// <summary>
        /// A false IsDislike is omitted, so when the flag is missing it reads back as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsDislike { get; set; }
        /// <summary>
        /// The Member prefix picks the inner like type over this class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonTeamLike> TeamLikes { get; set; }
    }
}
