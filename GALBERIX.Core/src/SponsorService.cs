/*
 * Wraps the sponsor backend: it lists sponsor offers, accepts one by ID, or answers one with a
 * price to negotiate. Each call goes through the base class CallApi.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class SponsorService : NewBackendService<ISponsorApi>, ISponsorService
    {
        protected override string ServiceName => "Sponsor";

        public async Task<SponsorResponse> Accept(Guid offerId)
        {
            return await CallApi(
                _api.Accept,
                new IdRequest { Id = offerId },
                true);
        }

        public async Task<SponsorsResponse> GetSponsors()
        {
            // Explicit type arguments are needed because the request is null.
            return await CallApi<RequestObject, SponsorsResponse>(_api.GetSponsors, null, true);
        }

        public async Task<SponsorResponse> Negotiate(Guid offerId, int price)
        {
            return await CallApi(
                _api.Negotiate,
                new OrderRequest { Id = offerId, Price = price },
                true);
        }
    }
}
