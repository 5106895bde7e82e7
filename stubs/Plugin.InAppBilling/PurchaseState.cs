// Stand-in for Plugin.InAppBilling (not the package): states of a purchase. The stand-in store
// never gives Purchased.
namespace Plugin.InAppBilling
{
    public enum PurchaseState
    {
        Purchased,
        Canceled
    }
}
