/*
 * Describes sponsor endpoints through Refit, each POSTing its body with the version and
 * capabilities headers. Listing sends a RequestObject, accepting an IdRequest and negotiating an
 * OrderRequest; accept and negotiate both return SponsorResponse.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface ISponsorApi
	{
		[Post("/GetSponsors")]
		Task<SponsorsResponse> GetSponsors([Body]GALBERIX.Core.RequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

		[Post("/Accept")]
		Task<SponsorResponse> Accept([Body]GALBERIX.Core.IdRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

		[Post("/Negotiate")]
		Task<SponsorResponse> Negotiate([Body]OrderRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
	}
}
