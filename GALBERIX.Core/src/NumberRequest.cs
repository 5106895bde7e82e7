/*
 * Id request that adds one integer; a zero Number is omitted when it is serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class NumberRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public int Number { get; set; }
    }
}
