/*
 * Wraps the purchase backend for the shop. It lists and buys products, lists, buys and uses
 * equipment of a given type, and forwards a store purchase's order ID, product ID and token for
 * verification. Each method builds a request object and passes it to the base class CallApi.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class ShopService : NewBackendService<IShopApi>, IShopService
    {
        protected override string ServiceName => "Purchase";

        public async Task<ProductsResponse> GetProducts()
        {
            // Explicit type arguments are needed because the null request gives nothing to infer
            // them from.
            return await CallApi<RequestObject, ProductsResponse>(_api.GetProducts, null, true);
        }

        public async Task<ResponseObject> BuyProduct(ProductData product)
        {
            // Only the product's identifier and its cost, converted to int, are sent.
            return await CallApi(
                _api.BuyProduct,
                new ProductRequest { Identifier = product.Identifier, Cost = (int)product.Cost },
                true);
        }

        public async Task<EquipmentResponse> GetEquipment(EquipmentType equipment)
        {
            // EquipmentType is sent as its numeric value, so changing the enum's values changes
            // the request.
            return await CallApi(
                _api.GetEquipment,
                new EquipmentRequest { Equipment = (int)equipment },
                true);
        }

        public async Task<ResponseObject> BuyEquipment(Guid id, EquipmentType equipment, int cost)
        {
            return await CallApi(
                _api.BuyEquipment,
                new EquipmentRequest { Id = id, Cost = cost, Equipment = (int)equipment },
                true);
        }

        /// <summary>
        /// useCode goes into the request's InUse field as given.
        /// </summary>
        public async Task<ResponseObject> UseEquipment(Guid id, EquipmentType equipment, int useCode)
        {
            return await CallApi(
                _api.UseEquipment,
                new EquipmentRequest { Id = id, InUse = useCode, Equipment = (int)equipment },
                true);
        }

        public async Task<ResponseObject> VerifyPurchase(string orderId, string productId, string purchaseToken)
        {
            return await CallApi(
                _api.VerifyPurchase,
                new VerifyPurchaseRequest { OrderId = orderId, ProductId = productId, PurchaseToken = purchaseToken },
                true);
        }
    }
}
