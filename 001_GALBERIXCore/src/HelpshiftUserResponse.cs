using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class HelpshiftUserResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string ManagerName { get; set; }
    }
}
