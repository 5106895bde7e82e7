/*
 * One flag of the flag collection: a country and whether the team has collected its flag.
 */
using System;
using System.Runtime.Serialization;
namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class CountryCollectionData
    {
        [DataMember(EmitDefaultValue = false)]
        public string Country { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsCollected { get; set; }
    }
}
