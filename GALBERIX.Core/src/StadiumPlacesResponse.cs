/*
 * Adds no members of its own to ResponseObject.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class StadiumPlacesResponse : ResponseObject
    {
    }
}
