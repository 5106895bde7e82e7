/*
 * Sends app analytics and error reports to App Center. The constructor starts the Analytics and
 * Crashes services. The fixed events then forward to Analytics.TrackEvent with the constant names
 * and property keys declared below, and TrackError forwards to Crashes.TrackError. The generic
 * TrackEvent overloads build names from enum values' ToString text. Every property value is sent
 * as a string.
 */
using GALBERIX.Core;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;

namespace GALBERIX.Droid
{
    public class AppCenterAnalyticsService : IAnalyticsService
    {
        private const string EventPurchase = "Purchase";
        private const string EventUserLevel = "UserLevel";
        private const string EventScreen = "Screen";

        private const string ParameterProduct = "Product";
        private const string ParameterPrice = "Price";
        private const string ParameterLevel = "Level";
        private const string ParameterScreen = "Name";

        /// <summary>
        /// Creating an instance is what starts App Center, so calls only reach the SDK once a
        /// service has been constructed.
        /// </summary>
        public AppCenterAnalyticsService()
        {
            AppCenter.Start("<appcenter-app-secret>",
                typeof(Analytics), typeof(Crashes));
        }

        public void SetUserId(Guid id)
        {
            AppCenter.SetUserId(id.ToString());
        }

        /// <summary>
        /// The event name is the enum member's text, so a member X is sent as the event "X".
        /// </summary>
        private string GetEventName(AnalyticsEvent analyticsEvent)
        {
            return analyticsEvent.ToString();
        }

        private string GetParameterName(AnalyticsKey key)
        {
            return key.ToString();
        }

        public void TrackUserLevel(int level)
        {
            Analytics.TrackEvent(EventUserLevel, new Dictionary<string, string> { { ParameterLevel, level.ToString() } });
        }

        public void TrackScreen(string screen)
        {
            Analytics.TrackEvent(EventScreen, new Dictionary<string, string> { { ParameterScreen, screen } });
        }

        public void TrackEvent(AnalyticsEvent analyticsEvent)
        {
            Analytics.TrackEvent(GetEventName(analyticsEvent));
        }

        /// <summary>
        /// Price is sent as currency and amount joined by a space, e.g. "EUR" and 4.99 give "EUR
        /// 4.99". The double is formatted with the current culture, so a comma-decimal culture
        /// yields "EUR 4,99".
        /// </summary>
        public void TrackPurchase(string id, string currency, double price)
        {
            var eventName = EventPurchase;
            var eventData = new Dictionary<string, string>
            {
                { ParameterProduct, id },
                { ParameterPrice, $"{currency} {price}" }
            };
            Analytics.TrackEvent(eventName, eventData);
        }

        /// <summary>
        /// Properties may be null and are passed to Crashes.TrackError as given.
        /// </summary>
        public void TrackError(Exception ex, Dictionary<string, string> properties = null)
        {
            Crashes.TrackError(ex, properties);
        }

        /// <summary>
        /// Sends one property whose key is the key enum's text and whose value is value.ToString(),
        /// so value must not be null.
        /// </summary>
        public void TrackEvent(AnalyticsEvent analyticsEvent, AnalyticsKey key, object value)
        {
            var eventName = GetEventName(analyticsEvent);
            var parameterName = GetParameterName(key);
            var eventData = new Dictionary<string, string>
            {
                { parameterName, value.ToString() }
            };
            Analytics.TrackEvent(eventName, eventData);
        }
    }
}
