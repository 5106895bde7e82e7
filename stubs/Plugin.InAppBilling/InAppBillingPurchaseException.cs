// Stand-in for Plugin.InAppBilling (not the package): a store failure.
using System;

namespace Plugin.InAppBilling
{
    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(string message) : base(message)
        {
        }
    }
}
