/*
 * Answer with the league scorer list as GoalGetterData entries, each carrying its team and an
 * IsMine flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class GoalGettersResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<GoalGetterData> Players { get; set; }
    }
}
