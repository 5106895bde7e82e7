// Stand-in for Plugin.InAppBilling (not the package): the store's answer to a purchase.
namespace Plugin.InAppBilling
{
    public class InAppBillingPurchase
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
    }
}
