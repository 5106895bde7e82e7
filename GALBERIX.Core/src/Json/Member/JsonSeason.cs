/*
 * Describes one season as a data contract: ID, name, a start date kept as a string and a matchday
 * number; a Matchday of 0 is the int default and is left out of the output.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonSeason : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Name { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String StartDate { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Matchday { set; get; }
    }
}
