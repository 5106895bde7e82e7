/*
 * Names one stadium building by ID and name with an Order value; an Order of 0 is the int default
 * and is not emitted.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonStadiumBuilding : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Name { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Order { set; get; }
    }
}
