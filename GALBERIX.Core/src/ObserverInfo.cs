namespace GALBERIX.Core
{
    /// <summary>
    /// Names an observer of INotificationsService.Register (declared there; nothing registers one).
    /// </summary>
    public class ObserverInfo
    {
    }
}
