/*
 * Request and response pair for tutorials: the request names a topic, and the response returns the
 * current TutorialStep. Both use the common RequestObject and ResponseObject bases.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class TutorialRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string TopicID { get; set; }
    }

    [DataContract]
    [Serializable]
    public class TutorialResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public TutorialStep CurrentStep { get; set; }
    }
}
