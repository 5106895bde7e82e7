namespace GALBERIX.Core
{
    /// <summary>
    /// Name of a parameter sent with an analytics event. No event carries one yet.
    /// </summary>
    public enum AnalyticsKey
    {
    }
}
