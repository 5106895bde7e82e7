/*
 * Sends a list of place orders at once, with IsPremium as one flag for the whole request; a false
 * flag is left out.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class StadiumPlacesRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public bool IsPremium { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<StadiumPlacesOrder> Places { get; set; }
    }
}
