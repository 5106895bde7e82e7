/*
 * Describes a sponsor as a data contract with ID, name, description, URL and image URL strings,
 * and two ints, Tries and Type. A Tries or Type of 0 is dropped from the output and reads back as
 * 0.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonSponsor : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Name { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Description { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Url { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String ImageUrl { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Tries { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Type { set; get; }
    }
}
