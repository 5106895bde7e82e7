/*
 * A ServiceObject message that declares no members of its own.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [Serializable]
    [DataContract]
    public class JsonPreferences : ServiceObject
    {
    }
}
