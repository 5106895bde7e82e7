/*
 * Serializable base response with an error message and a status.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ResponseObject : IResponseObject
    {
        /// <summary>
        /// EmitDefaultValue = false leaves a null ErrorMessage out of serialized output and drops
        /// Status when it is 0, a value that names no ResponseStatus member.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string ErrorMessage { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public ResponseStatus Status { get; set; }
    }
}
