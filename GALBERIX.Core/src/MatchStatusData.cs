/*
 * Request payload holding one integer warning; a zero value is not emitted.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    public class MatchStatusData : ServiceObject
    {

        [DataMember(EmitDefaultValue = false)]
        public int Warning { get; set; }

    }
}
