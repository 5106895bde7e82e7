/*
 * A request naming one market listing; an empty Guid ID is left out of the serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    public class TransfermarketBid : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TransfermarketId { get; set; }
    }
}
