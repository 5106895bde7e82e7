/*
 * Response carrying a list of PlayerData; a null list is left out when serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TeamPlayersResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<PlayerData> Players { get; set; }
    }
}
