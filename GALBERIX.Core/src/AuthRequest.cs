/*
 * Login and registration contracts. AuthRequest carries credentials and an AuthMethod code.
 * RegisterRequest inherits those and adds guest, team, email and country fields. AuthResponse
 * returns a token, user id, level and admin flag. Both requests derive from RequestObject and the
 * response from ResponseObject. With EmitDefaultValue off, an AuthMethod of 0, IsGuest false or an
 * empty CountryId is not written at all.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class AuthRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Login { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Password { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AuthId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int AuthMethod { get; set; }
    }

    [Serializable]
    [DataContract]
    public class RegisterRequest : AuthRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public bool IsGuest { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Email { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid CountryId { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AuthResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Token { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid UserId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Level { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsAdmin { get; set; }
    }
}
