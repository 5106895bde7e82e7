/*
 * A ResponseObject carrying a list of countries, the type ChangeOriginPopupViewModel offers as
 * choices.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class CountriesResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<CountryData> Countries { get; set; }
    }
}
