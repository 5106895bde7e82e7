namespace GALBERIX.Core
{
    /// <summary>
    /// Where a notification badge shows (IShell.ShowNotification).
    /// </summary>
    public enum BadgeControllerType
    {
    }
}
