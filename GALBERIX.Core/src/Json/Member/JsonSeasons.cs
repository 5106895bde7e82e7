/*
 * Wraps a list of JsonSeason so that a set of seasons travels as one object; a null list is
 * omitted.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonSeasons : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<JsonSeason> Seasons { set; get; }
    }
}
