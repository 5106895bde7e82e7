namespace GALBERIX.Core
{
    /// <summary>
    /// How a user signs in; sent as a number (AuthRequest.AuthMethod) and kept in the secure
    /// storage. Login and password is 0 and Facebook 1, as UserService reads them.
    /// </summary>
    public enum AuthMethod
    {
        None = -1,
        LoginAndPassword = 0,
        Facebook = 1,
        Google = 2,
        Apple = 3
    }
}
