/*
 * Answer with the flag collection's countries as CountryCollectionData, which
 * FlagCollectionViewModel copies into its Flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class FlagCollectionResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<CountryCollectionData> Flags { get; set; }
    }
}
