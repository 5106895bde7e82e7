/*
 * Places one position slot of a match system on the pitch, using integer coordinates, an order and
 * a quadrant.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonMatchSystemField : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid MatchSystemID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid MatchPositionID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int FieldX { get; set; }

        /// <summary>
        /// The iPhone coordinates are nullable while FieldX and FieldY are not, so a 0 here is
        /// still written, but a 0 in FieldX or FieldY is dropped and read back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? FieldXiPhone { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int FieldY { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? FieldYiPhone { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Order { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Quadrant { get; set; }
    }
}
