/*
 * Wraps the list of training exercises. The Member prefix picks the element type over this class.
 */
using GALBERIX.Core.Json.Member;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonTrainingExercise : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonTrainingExercise> Exercises { get; set; }
    }
}
