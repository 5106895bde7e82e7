/*
 * Refit client for the transfer market in which every method posts its body to the attribute's
 * path and passes version and capabilities as headers. It mixes two families of types: the first
 * three calls exchange GALBERIX.Core.Json types, and the rest use request and response classes
 * such as TransfermarketBid and TransfermarketData.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface ITransfermarketApi
	{
		[Post("/SearchTransfermarket")]
		Task<GALBERIX.Core.Json.JsonSearchTransfermarket> SearchTransfermarket([Body] GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

		[Post("/PlaceBid")]
		Task<GALBERIX.Core.Json.Member.JsonTransfermarket> PlaceBid([Body] GALBERIX.Core.Json.Member.JsonTransfermarket jsonTransfermarket, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

		[Post("/GetBid")]
		Task<GALBERIX.Core.Json.Member.JsonTransfermarket> GetBid([Body] GALBERIX.Core.Json.Member.JsonTransfermarket jsonTransfermarket, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);
		

		/// <summary>
		/// This PlaceBid posts to the same /PlaceBid path as the one above. The two overloads
		/// differ only by body type, TransfermarketBid versus JsonTransfermarket, and this one
		/// returns a plain ResponseObject.
		/// </summary>
		[Post("/PlaceBid")]
		Task<ResponseObject> PlaceBid([Body]TransfermarketBid request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

		[Post("/Search")]
		Task<TransfermarketData> Search([Body]TransfermarketInfo request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

		[Post("/GetDetails")]
		Task<TransfermarketDetailsResponse> GetDetails([Body]TransfermarketDetailsInfo request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

		[Post("/GetFavorites")]
		Task<TransfermarketData> GetFavorites([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

		/// <summary>
		/// Adding and removing a favourite both reuse the TransfermarketBid body, while
		/// GetFavorites returns the same TransfermarketData as Search.
		/// </summary>
		[Post("/AddFavorite")]
		Task<ResponseObject> AddFavorite([Body]TransfermarketBid request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

		[Post("/RemoveFavorite")]
		Task<ResponseObject> RemoveFavorite([Body]TransfermarketBid request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);
    }
}
