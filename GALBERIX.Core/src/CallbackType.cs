namespace GALBERIX.Core
{
    /// <summary>
    /// Outcome of a Facebook sign-in reported through FacebookAuthResult.
    /// </summary>
    public enum CallbackType
    {
        Ok,
        Failed,
        ForceRelogin,
        UserLogedIn,
        LoggedOut,
        Canceled
    }
}
