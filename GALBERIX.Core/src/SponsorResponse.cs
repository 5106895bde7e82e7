/*
 * Returns a single SponsorData, which is null when the reply carries none.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class SponsorResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public SponsorData Sponsor { get; set; }
    }
}
