// Stand-in for Plugin.InAppBilling (not the package): the store's billing client.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    /// <summary>
    /// Declares only these five calls, while Plugin.InAppBilling's IInAppBilling also has others,
    /// such as GetPurchasesAsync.
    /// </summary>
    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(bool enablePendingPurchases);

        Task DisconnectAsync();

        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);

        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);

        Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken);
    }
}
