/*
 * Maps each IAnalyticsService call onto the subclass's LogEvent, building a new parameter
 * dictionary on every call with the names the subclass supplies. The user id goes to
 * SetCustomerUserId as text.
 */
using System;
using System.Collections.Generic;

namespace GALBERIX.Core
{
    /// <summary>
    /// Analytics through AppsFlyer: the platform names the events and parameters and sends them
    /// (LogEvent, SetCustomerUserId). AppsFlyer records attribution events only, so screens and
    /// errors are not sent to it.
    /// </summary>
    public abstract class BaseAppsFlyerAnalyticsService : IAnalyticsService
    {
        /// <summary>
        /// Event names for the level and purchase events, supplied by the subclass.
        /// </summary>
        protected abstract string AF_EventUserLevel { get; }
        protected abstract string AF_EventUserEnaged { get; }
        protected abstract string AF_EventPurchase { get; }

        /// <summary>
        /// Parameter keys. TrackUserLevel sends the level under AF_UserLevel.
        /// </summary>
        protected abstract string AF_UserLevel { get; }
        protected abstract string AF_Success { get; }
        protected abstract string AF_PurchaseRevenue { get; }

        protected abstract string AF_PurchasePrice { get; }
        protected abstract string AF_PurchaseCurrency { get; }
        protected abstract string AF_PurchaseContentId { get; }
        protected abstract string AF_PurchaseContentType { get; }
        protected abstract string AF_PurchaseQuantity { get; }

        protected abstract void LogEvent(string eventName, IDictionary<string, object> parameters);

        protected abstract void SetCustomerUserId(string id);

        public void SetUserId(Guid id)
        {
            // The Guid's default text form: 32 hex digits with hyphens.
            SetCustomerUserId(id.ToString());
        }

        public void TrackUserLevel(int level)
        {
            LogEvent(AF_EventUserLevel, new Dictionary<string, object> { { AF_UserLevel, level } });
        }

        public void TrackScreen(string screen)
        {
        }

        public void TrackEvent(AnalyticsEvent analyticsEvent)
        {
            // The enum member's name becomes the event name, for example DecideFriendly, with an
            // empty parameter set.
            LogEvent(analyticsEvent.ToString(), new Dictionary<string, object>());
        }

        /// <summary>
        /// Virtual so a subclass can send purchases differently. This form sends the price as
        /// revenue, together with the currency and the content id.
        /// </summary>
        public virtual void TrackPurchase(string id, string currency, double price)
        {
            LogEvent(AF_EventPurchase, new Dictionary<string, object>
            {
                { AF_PurchaseRevenue, price },
                { AF_PurchaseCurrency, currency },
                { AF_PurchaseContentId, id }
            });
        }

        public void TrackError(Exception ex, Dictionary<string, string> properties = null)
        {
        }
    }
}
