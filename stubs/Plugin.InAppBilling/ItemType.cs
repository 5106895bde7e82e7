// Stand-in for Plugin.InAppBilling (not the package): kinds of store items.
namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase
    }
}
