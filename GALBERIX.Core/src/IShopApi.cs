/*
 * Describes shop endpoints through Refit: each POSTs its body to the named route with the version
 * and capabilities headers. Product listing sends a bare IRequestObject, buying sends a
 * ProductRequest, and the three equipment routes share one EquipmentRequest type for listing,
 * buying and using. Purchase verification has its own request type.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
    public interface IShopApi
    {
        [Post("/GetProducts")]
        Task<ProductsResponse> GetProducts([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/BuyProduct")]
        Task<ResponseObject> BuyProduct([Body]ProductRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// Only this equipment route has a typed reply; buying and using equipment return just a
        /// ResponseObject.
        /// </summary>
        [Post("/GetEquipment")]
        Task<EquipmentResponse> GetEquipment([Body]EquipmentRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/BuyEquipment")]
        Task<ResponseObject> BuyEquipment([Body]EquipmentRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/UseEquipment")]
        Task<ResponseObject> UseEquipment([Body]EquipmentRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/VerifyPurchase")]
        Task<ResponseObject> VerifyPurchase([Body]VerifyPurchaseRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
    }
    
}
