/*
 * The one place Core reports to analytics. It forwards each call to the analytics services the
 * platform's start registers (Register); with none registered, the calls go nowhere.
 */
using System;
using System.Collections.Generic;

namespace GALBERIX.Core
{
    /// <summary>
    /// One shared instance (Instance, private constructor) sends each call to every registered
    /// service, in the order they were registered.
    /// </summary>
    public class AppAnalytics
    {
        /// <summary>
        /// Locked on itself by both Register and ForEach.
        /// </summary>
        private readonly List<IAnalyticsService> _services = new List<IAnalyticsService>();

        public static AppAnalytics Instance { get; } = new AppAnalytics();

        private AppAnalytics()
        {
        }

        /// <summary>
        /// There is no duplicate check: a service registered twice receives every call twice.
        /// </summary>
        public void Register(IAnalyticsService service)
        {
            lock (_services)
            {
                _services.Add(service);
            }
        }

        public void SetUserId(Guid id) => ForEach(x => x.SetUserId(id));

        public void TrackUserLevel(int level) => ForEach(x => x.TrackUserLevel(level));

        public void TrackScreen(string screen) => ForEach(x => x.TrackScreen(screen));

        public void TrackEvent(AnalyticsEvent analyticsEvent) => ForEach(x => x.TrackEvent(analyticsEvent));

        public void TrackPurchase(string id, string currency, double price) => ForEach(x => x.TrackPurchase(id, currency, price));

        public void TrackError(Exception ex) => ForEach(x => x.TrackError(ex));

        private void ForEach(Action<IAnalyticsService> action)
        {
            IAnalyticsService[] services;
            // The list is copied under the lock and the services are called outside it. A Register
            // made during a call does not change the loop already running. An exception from one
            // service skips the services after it for that call.
            lock (_services)
            {
                services = _services.ToArray();
            }

            foreach (var service in services)
            {
                action(service);
            }
        }
    }
}
