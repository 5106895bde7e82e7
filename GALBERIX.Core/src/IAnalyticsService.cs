using System;
using System.Collections.Generic;

namespace GALBERIX.Core
{
    /// <summary>
    /// An analytics back end of the platform; AppAnalytics hands each event to every one registered.
    /// </summary>
    public interface IAnalyticsService
    {
        void SetUserId(Guid id);

        void TrackUserLevel(int level);

        void TrackScreen(string screen);

        void TrackEvent(AnalyticsEvent analyticsEvent);

        void TrackPurchase(string id, string currency, double price);

        void TrackError(Exception ex, Dictionary<string, string> properties = null);
    }
}
