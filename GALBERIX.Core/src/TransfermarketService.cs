/*
 * Exposes market search, bid placement and bid lookup through the older BaseService backend. Each
 * method hands its JSON request and the matching ITransfermarketApi call to ExecuteApiAsync and
 * returns the typed reply. The service name is built from the bid service identifier plus a ".svc"
 * suffix. All collaborators go straight to the base constructor.
 */
using System.Threading.Tasks;
using GALBERIX.Core.Json;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core
{
    public class TransfermarketService : BaseService<ITransfermarketApi>, ITransfermarketService
    {
        protected override string ServiceName => $"{GameServices.BidService}.svc";

        public TransfermarketService(ICoreHelperService coreHelperService, ICrypterService crypterService, IDeviceService deviceService, IPopupService popupService, IAuthService authService)
            : base(coreHelperService, crypterService, deviceService, popupService, authService)
        {
        }

        public async Task<JsonSearchTransfermarket> SearchTransfermarket(JsonSearchTransfermarket jsonSearchTransfermarket)
        {
            return await ExecuteApiAsync(jsonSearchTransfermarket, _api.SearchTransfermarket);
        }

        public async Task<JsonTransfermarket> PlaceBid(JsonTransfermarket jsonTransfermarket)
        {
            return await ExecuteApiAsync(jsonTransfermarket, _api.PlaceBid);
        }

        public async Task<JsonTransfermarket> GetBid(JsonTransfermarket jsonTransfermarket)
        {
            return await ExecuteApiAsync(jsonTransfermarket, _api.GetBid);
        }
    }
}
