/*
 * Serializable tutorial contracts built on ServiceObject: one names a topic by TopicID, the other
 * carries the current TutorialStep.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    public class TutorialInfo : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string TopicID { get; set; }
    }

    [DataContract]
    public class TutorialData : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public TutorialStep CurrentStep { get; set; }
    }
}
