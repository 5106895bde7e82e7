/*
 * Records one accomplishment of a team with a name and an image string. A Guid.Empty ID or TeamID
 * is left out of the output.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonAccomplishment : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Image { get; set; }
    }
}
