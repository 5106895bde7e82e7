/*
 * Declares sponsor calls by offer Guid, with Negotiate also carrying an int price.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface ISponsorService
	{
		Task<SponsorsResponse> GetSponsors();

		Task<SponsorResponse> Accept(Guid offerId);

		Task<SponsorResponse> Negotiate(Guid offerId, int price);
	}
}
