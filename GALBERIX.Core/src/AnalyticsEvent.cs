/*
 * Events Core reports; AppsFlyer receives each under its member name.
 */
namespace GALBERIX.Core
{
    public enum AnalyticsEvent
    {
        DecideFriendly
    }
}
