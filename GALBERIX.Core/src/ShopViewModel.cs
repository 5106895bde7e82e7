/*
 * Fills three shop sections from the server's product list: store-billed star packs in section 0,
 * free star offers in section 1 and medipacks paid with stars in section 2. Update fetches the
 * products, asks the platform store for localized prices of section 0 products, and turns each
 * product into a ShopItem whose command goes to Buy, which routes by section. An in-app purchase
 * connects to the store, buys, has the server verify, and on Android consumes the purchase before
 * the shop reports and reloads. ResourceService.IsSuspended stays true for the length of a store
 * purchase, and _updateAfterPurchase makes the next Android Update return early after a purchase
 * starts.
 */
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    /// <summary>
    /// Display row for one product. IsPremium is derived from a positive product cost, and
    /// CommandParameter carries the ProductData that Buy routes on.
    /// </summary>
    public class ShopItem
    {
        public string Image { get; set; }
        public string Text { get; set; }
        public int Money { get; set; }
        public int GTStars { get; set; }
        public int Medipacks { get; set; }
        public string ButtonText { get; set; }
        public int Cost { get; set; }
        public bool IsPremium { get; set; }
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }
    }

    public class ShopViewModel : BaseViewModel
    {
        private List<ShopItem> _starsShop;
        private List<ShopItem> _freeStars;
        private List<ShopItem> _medipackShop;

        /// <summary>
        /// Set to true on Android just before PurchaseAsync. The next Update on Android clears it
        /// and returns without reloading. VerifyPurchase resets it to false before calling Update,
        /// so its own reload goes through.
        /// </summary>
        private bool _updateAfterPurchase;

        private readonly IFacebookService _facebookService;
        private readonly IShopService _shopService;
        private readonly IUserService _userService;

        /// <summary>
        /// Kept from the last product response and passed to the email update popup.
        /// </summary>
        private UserData _userData;

        public List<ShopItem> StarsShop { get => _starsShop; set => Set(ref _starsShop, value); }
        public List<ShopItem> FreeStars { get => _freeStars; set => Set(ref _freeStars, value); }
        public List<ShopItem> MedipackShop { get => _medipackShop; set => Set(ref _medipackShop, value); }

        public ShopViewModel(IShopService shopService, IUserService userService, IFacebookService facebookService)
        {
            _shopService = shopService;
            _userService = userService;
            _facebookService = facebookService;
        }

        public override async Task Update()
        {
            if (DeviceInfo.Platform == DevicePlatform.Android && _updateAfterPurchase)
            {
                _updateAfterPurchase = false;
                return;
            }

            Title = "Shop".Translate();

            _facebookService.SetCallback(null);

            IsBusy = true;

            ProductsResponse response = await _shopService.GetProducts();

            // A null or empty product list returns here, before any shop list is replaced.
            if (response.Products == null || response.Products.Count == 0)
            {
                return;
            }

            _userData = response.UserData;

            Dictionary<int, List<ShopItem>> shops = new Dictionary<int, List<ShopItem>>();

            Dictionary<string, InAppBillingProduct> billingProducts = null;
            // Only section 0 products are priced by the store. Identifiers are lowercased both
            // here and at the lookup below, so the server's casing does not affect matching.
            string[] productIds = response.Products.Where(x => x.Section == 0).Select(x => x.Identifier.ToLower()).ToArray();
            if (productIds.Length > 0)
            {
                // When no section 0 products exist, billingProducts stays null and the server's
                // own texts and prices are used.
                billingProducts = await GetIAP(productIds.ToArray());
            }

            foreach (ProductData product in response.Products)
            {
                // skip invalid products
                if (string.IsNullOrEmpty(product.Image))
                {
                    continue;
                }

                // skip the free stars video on Android
                if (DeviceInfo.Platform == DevicePlatform.Android && product.Identifier == "Free_Stars_Video")
                {
                    continue;
                }

                // Section lists are created only when a valid product of that section appears. A
                // section with no products has no key and ends up as a null list.
                if (!shops.ContainsKey(product.Section))
                {
                    shops[product.Section] = new List<ShopItem>();
                }

                string text = string.Empty;
                AddAmount(ref text, product.Money);
                AddAmount(ref text, product.GTStars);
                AddAmount(ref text, product.Medipacks);

                // When the store knows the product, its localized price replaces the server's
                // Action text and StorePrice is computed from micros. For example, 1,990,000
                // micros times 0.000001 gives 1.99. StorePrice and CurrencyCode are later sent to
                // analytics.
                if ((billingProducts != null) && billingProducts.TryGetValue(product.Identifier.ToLower(), out InAppBillingProduct iabProduct))
                {
                    product.Action = iabProduct.LocalizedPrice;
                    product.StorePrice = (double)iabProduct.MicrosPrice * 0.000001d;
                    product.CurrencyCode = iabProduct.CurrencyCode;
                }

                // ButtonText passes Action through Translate, including a localized store price.
                // The int cast of Cost drops any fractional part.
                ShopItem item = new ShopItem()
                {
                    Image = product.Image,
                    ButtonText = product.Action.Translate(),
                    Text = text,
                    IsPremium = product.Cost > 0,
                    Cost = (int)product.Cost,
                    CommandParameter = product,
                    Command = new AsyncCommand<object>(Buy)
                };

                shops[product.Section].Add(item);
            }

            // TryGetValue yields null for a missing section, so the matching property is set to
            // null.
            shops.TryGetValue(0, out List<ShopItem> iapItems);
            shops.TryGetValue(1, out List<ShopItem> freeStars);
            shops.TryGetValue(2, out List<ShopItem> medipack);

            StarsShop = iapItems;
            FreeStars = freeStars;
            MedipackShop = medipack;

            IsBusy = false;
        }

        /// <summary>
        /// Joins positive amounts with " + " and formatting N0, and skips zero or negative ones.
        /// For example, Money 1000, GTStars 50 and Medipacks 0 give "1,000 + 50" under a culture
        /// that uses commas.
        /// </summary>
        private void AddAmount(ref string text, int amount)
        {
            if (amount <= 0) return;

            if (string.IsNullOrEmpty(text))
            {
                text = string.Format("{0:N0}", amount);
                return;
            }

            text = string.Format("{0} + {1:N0}", text, amount);
        }

        /// <summary>
        /// Returns null when the store connection fails or any exception occurs. Each of those
        /// paths shows the StoreUnavailable message, and exceptions are also tracked. The finally
        /// block disconnects on every path. Results are keyed by the store's ProductId.
        /// </summary>
        private async Task<Dictionary<string, InAppBillingProduct>> GetIAP(string[] productIds)
        {
            Dictionary<string, InAppBillingProduct> products = null;

            IInAppBilling billing = CrossInAppBilling.Current;
            try
            {
                bool connected = await billing.ConnectAsync(true);

                if (!connected)
                {
                    // Not connected
                    await PopupService.ShowErrorMessageAsync("StoreUnavailable".Translate());
                    return products;
                }

                var infos = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);
                products = infos?.ToDictionary(x => x.ProductId);
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                AppAnalytics.Instance.TrackError(purchaseEx);
                await PopupService.ShowErrorMessageAsync("StoreUnavailable".Translate());
            }
            catch (Exception ex)
            {
                AppAnalytics.Instance.TrackError(ex);
                await PopupService.ShowErrorMessageAsync("StoreUnavailable".Translate());
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            return products;
        }

        /// <summary>
        /// Section 0 goes to the store purchase and section 2 to medipacks. Any other section is
        /// treated as a free stars offer. A parameter that is not a ProductData only toggles
        /// IsBusy.
        /// </summary>
        private async Task Buy(object item)
        {
            IsBusy = true;

            ProductData product = item as ProductData;
            if (product != null)
            {
                switch (product.Section)
                {
                    case 0:
                        await BuyInAppPurchase(product);
                        break;
                    case 2:
                        await BuyMedipacks(product);
                        break;
                    default:
                        await GetFreeStars(product);
                        break;
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Only the email and Facebook identifiers have an action, and any other identifier does
        /// nothing.
        /// </summary>
        private async Task GetFreeStars(ProductData product)
        {
            switch (product.Identifier)
            {
                case "Free_Stars_Email":
                    await ConnectEmailAsync();
                    break;
                case "Free_Stars_Facebook":
                    await ConnectFacebookAsync();
                    break;
            }
        }

        private async Task BuyInAppPurchase(ProductData product)
        {
            IInAppBilling billing = CrossInAppBilling.Current;

            try
            {
                string productId = product.Identifier.ToLower();

                bool connected = await billing.ConnectAsync(true);

                if (!connected)
                {
                    // Not connected
                    await PopupService.ShowErrorMessageAsync("StoreUnavailable".Translate());
                    return;
                }

                // On Android the flag makes the next Update skip its reload after the purchase
                // flow starts.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    _updateAfterPurchase = true;
                }

                // Held true until the finally block below, which clears it on every exit,
                // including the early returns.
                ResourceService.IsSuspended = true;

                // if not purchased, try purchasing
                var purchase = await billing.PurchaseAsync(productId, ItemType.InAppPurchase);

                // did not purchase anything!
                if (purchase == null)
                {
                    await PopupService.ShowErrorMessageAsync(string.Empty);
                    return;
                }

                // purchased!
                if (purchase.State == PurchaseState.Purchased)
                {
                    // send off the purchase to the server!
                    await VerifyPurchase(purchase.Id, purchase.ProductId, purchase.PurchaseToken, product);
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                AppAnalytics.Instance.TrackError(purchaseEx);
            }
            catch (Exception ex)
            {
                AppAnalytics.Instance.TrackError(ex);
            }
            finally
            {
                ResourceService.IsSuspended = false;

                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Server verification comes first, and a failed verification returns false without
        /// consuming the purchase. On Android the verified purchase is consumed through the store,
        /// which lets a consumable product be bought again. On other platforms consumed stays true.
        /// </summary>
        private async Task<bool> VerifyPurchase(string orderId, string productId, string purchaseToken, ProductData product)
        {
            ResponseObject response = await _shopService.VerifyPurchase(orderId, productId, purchaseToken);
            if ((response == null) || (response.Status != ResponseStatus.OK))
            {
                return false;
            }

            bool consumed = true;

            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                IInAppBilling billing = CrossInAppBilling.Current;
                try
                {
                    await billing.ConnectAsync(true);
                    consumed = await billing.ConsumePurchaseAsync(productId, purchaseToken);
                    if (!consumed)
                    {
                        await PopupService.ShowErrorMessageAsync(string.Empty);
                    }
                }
                catch (InAppBillingPurchaseException purchaseEx)
                {
                    AppAnalytics.Instance.TrackError(purchaseEx);
                }
                catch (Exception ex)
                {
                    AppAnalytics.Instance.TrackError(ex);
                }
                finally
                {
                    await billing.DisconnectAsync();
                }
            }

            if (!consumed)
            {
                return false;
            }

            // After a successful verification the method records the purchase, shows a success
            // popup, refreshes resources and reloads the shop.
            AppAnalytics.Instance.TrackPurchase(product.Identifier, product.CurrencyCode, product.StorePrice);

            TutorialPopupViewModel viewModel = new TutorialPopupViewModel("ShopSuccessTitle".Translate(), "ShopSuccessMessage".Translate(), product);
            await PopupService.ShowPopupAsync<TutorialPopupViewModel>(viewModel);

            // Cleared here before UpdateAsync runs, ahead of the finally block in BuyInAppPurchase
            // that clears it again.
            ResourceService.IsSuspended = false;
            await ResourceService.UpdateAsync();

            // Reset so the Update call below reloads the lists on Android instead of returning
            // early.
            _updateAfterPurchase = false;
            await Update();

            return true;
        }

        /// <summary>
        /// Asks to spend stars, with the medipack count at {0} and the cost at {1} in the question.
        /// Declining stops the purchase. Resources are refreshed only when the server answers OK,
        /// and the shop lists are not reloaded.
        /// </summary>
        private async Task BuyMedipacks(ProductData product)
        {
            if (!await ResourceService.SpentGTStars(
                (int)product.Cost,
                "BuyMedipacks".Translate(),
                string.Format("BuyMedipacksQuestion".Translate(), product.Medipacks, (int)product.Cost),
                Character.Coach))
            {
                return;
            }

            ResponseObject response = await _shopService.BuyProduct(product);
            if (response.Status == ResponseStatus.OK)
            {
                await ResourceService.UpdateAsync();
            }
        }

        /// <summary>
        /// Shows the user update popup with the stored user data. Resources and the shop are
        /// reloaded only when the popup reports an update.
        /// </summary>
        private async Task ConnectEmailAsync()
        {
            bool updated = await _userService.ShowUpdateUserPopup(_userData);
            if (!updated)
            {
                return;
            }

            await ResourceService.UpdateAsync();
            await Update();
        }

        /// <summary>
        /// After a successful Facebook login, sends a UserData carrying only the Facebook id. If
        /// the server update fails, the Facebook session is logged out. On success, resources and
        /// the shop are reloaded.
        /// </summary>
        private async Task ConnectFacebookAsync()
        {
            FacebookAuthResult result = await _facebookService.LoginAsync();

            if (result.CallBack != CallbackType.Ok)
            {
                return;
            }

            UserData request = new UserData { FacebookId = result.UserId };

            bool response = await _userService.UpdateUser(request);
            if (response == false)
            {
                _facebookService.Logout();
                return;
            }

            await ResourceService.UpdateAsync();
            await Update();
        }
    }
}
