namespace GALBERIX.Core
{
    /// <summary>
    /// The screen's safe-area margins (IDeviceService.SafeAreaInsets).
    /// </summary>
    public struct EdgeInsets
    {
    }
}
