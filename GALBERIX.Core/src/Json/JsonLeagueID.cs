/*
 * Locates a league by LeagueHirachyID and Order and carries its own ID; zero and empty values are
 * omitted from the output.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonLeagueID : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid LeagueHirachyID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Order { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
    }
}
