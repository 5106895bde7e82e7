/*
 * Declares shop calls in plain parameters: a product to buy, an equipment type with an id plus a
 * cost or use code, and order, product and purchase-token strings for verification.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface IShopService
    {
        Task<ProductsResponse> GetProducts();
        Task<ResponseObject> BuyProduct(ProductData product);
        Task<EquipmentResponse> GetEquipment(EquipmentType equipment);
        Task<ResponseObject> BuyEquipment(Guid id, EquipmentType equipment, int cost);
        Task<ResponseObject> UseEquipment(Guid id, EquipmentType equipment, int useCode);
        Task<ResponseObject> VerifyPurchase(string orderId, string productId, string purchaseToken);
    }
}
