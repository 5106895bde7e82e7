/*
 * Adds the new Name to what IdRequest already sends.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class RenameRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
