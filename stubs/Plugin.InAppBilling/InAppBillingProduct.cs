// Stand-in for Plugin.InAppBilling (not the package): a product as the store lists it.
namespace Plugin.InAppBilling
{
    public class InAppBillingProduct
    {
        public string ProductId { get; set; }
        public string CurrencyCode { get; set; }
        public string LocalizedPrice { get; set; }
        public long MicrosPrice { get; set; }
    }
}
