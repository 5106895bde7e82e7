/*
 * Request carrying one Guid Id. The parameterless constructor leaves Id as Guid.Empty, which is
 * then omitted from the message.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class IdRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }

        public IdRequest()
        {
        }

        public IdRequest(Guid id)
        {
            Id = id;
        }
    }
}
