/*
 * A ServiceObject message in Json.Member that declares no members itself.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [Serializable]
    [DataContract]
    public class JsonTransfermarket : ServiceObject
    {
    }
}
