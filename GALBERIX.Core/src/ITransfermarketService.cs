/*
 * Exposes the three JsonSearchTransfermarket and JsonTransfermarket calls of ITransfermarketApi
 * without the version and capabilities arguments, each returning the type it receives.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface ITransfermarketService
	{
		Task<GALBERIX.Core.Json.JsonSearchTransfermarket> SearchTransfermarket(GALBERIX.Core.Json.JsonSearchTransfermarket jsonSearchTransfermarket);
		Task<GALBERIX.Core.Json.Member.JsonTransfermarket> PlaceBid(GALBERIX.Core.Json.Member.JsonTransfermarket jsonTransfermarket);
		Task<GALBERIX.Core.Json.Member.JsonTransfermarket> GetBid(GALBERIX.Core.Json.Member.JsonTransfermarket jsonTransfermarket);
	}
}
