// Stand-in for Plugin.InAppBilling (not the package). There is no store here: it connects, lists
// every asked-for product at the price set in MicrosPrice/CurrencyCode, and answers each purchase with no
// purchase (null, the plugin's "not purchased"), never as Purchased, so nothing is bought and no
// purchase can be consumed.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public class InAppBillingImplementation : IInAppBilling
    {
        /// <summary>The price listed for every product, in micros of the currency.</summary>
        public long MicrosPrice { get; set; } = 990000;

        public string CurrencyCode { get; set; } = "EUR";

        public Task<bool> ConnectAsync(bool enablePendingPurchases) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            string price = string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1}", MicrosPrice / 1000000m, CurrencyCode);
            IEnumerable<InAppBillingProduct> products = productIds.Select(id => new InAppBillingProduct
            {
                ProductId = id,
                CurrencyCode = CurrencyCode,
                LocalizedPrice = price,
                MicrosPrice = MicrosPrice
            }).ToList();
            return Task.FromResult(products);
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
        {
            return Task.FromResult<InAppBillingPurchase>(null);
        }

        public Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken) => Task.FromResult(false);
    }
}
