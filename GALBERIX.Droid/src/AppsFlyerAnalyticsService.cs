/*
 * Sends analytics events to AppsFlyer for the shared base service. The overrides supply the
 * AppsFlyer event and parameter names that the base class uses when it builds events. The
 * constructor initializes and starts the SDK with the activity's Application. After that, LogEvent
 * turns generic parameter dictionaries into Java objects. TrackPurchase builds its own purchase
 * event directly.
 */
using System.Collections.Generic;
using Com.Appsflyer;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class AppsFlyerAnalyticsService : BaseAppsFlyerAnalyticsService
    {
        private const string _devKey = "YOUR_APPSFLYER_DEV_KEY";

        /// <summary>
        /// Held for its BaseContext, which every LogEvent call passes to the SDK.
        /// </summary>
        private readonly MainActivity _context;

        protected override string AF_EventUserLevel => "af_level_achieved";
        protected override string AF_EventUserEnaged => "af_tutorial_completion";
        protected override string AF_EventPurchase => "af_purchase";

        protected override string AF_UserLevel => "af_level";
        protected override string AF_Success => "af_success";
        protected override string AF_PurchaseRevenue => "af_revenue";

        protected override string AF_PurchasePrice => "af_price";
        protected override string AF_PurchaseCurrency => "af_currency";
        protected override string AF_PurchaseContentId => "af_content_id";
        protected override string AF_PurchaseContentType => "af_content_type";
        protected override string AF_PurchaseQuantity => "af_quantity";

        public AppsFlyerAnalyticsService(MainActivity activity)
        {
            _context = activity;

            // Init must precede Start. Both run once, per service instance, at construction.
            AppsFlyerLib.Instance.Init(_devKey, null, _context.Application);
            AppsFlyerLib.Instance.Start(_context.Application, _devKey);
        }

        protected override void LogEvent(string eventName, IDictionary<string, object> parameters)
        {
            var map = new Dictionary<string, Java.Lang.Object>();
            // Each value is stored as its string form, so numbers reach the SDK as text. Numeric
            // parameters need TrackPurchase's direct dictionary instead.
            foreach (var param in parameters)
            {
                map[param.Key] = param.Value.ToString();
            }
            AppsFlyerLib.Instance.LogEvent(_context.BaseContext, eventName, map);
        }

        protected override void SetCustomerUserId(string id)
        {
            AppsFlyerLib.Instance.SetCustomerUserId(id);
        }

        public override void TrackPurchase(string id, string currency, double price)
        {
            // Price is sent as both revenue and price, and quantity is fixed at 1, so one call
            // records exactly one item.
            var values = new Dictionary<string, Java.Lang.Object>
            {
                {AF_PurchaseRevenue, price},
                {AF_PurchasePrice, price},
                {AF_PurchaseCurrency, currency},
                {AF_PurchaseContentId, id},
                {AF_PurchaseContentType, "category_inapp_purchase"},
                {AF_PurchaseQuantity, 1}
            };
            AppsFlyerLib.Instance.LogEvent(_context.BaseContext, AF_EventPurchase, values);
        }
    }
}
