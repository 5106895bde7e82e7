/*
 * News contracts: ClubNewsResponse returns a list of ClubNews items, each with a date string, a
 * title and a text, and any member is left out when it is null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    
    public class ClubNews
    {
        [DataMember(EmitDefaultValue = false)]
        public string Date { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Title { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Text { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ClubNewsResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<ClubNews> News { get; set; }
    }
}
