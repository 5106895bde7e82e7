/*
 * Declares in-app purchasing: four settable Action callbacks for product-fetch and transaction
 * outcomes, a Request call, product lookup by id, purchase with or without a post-return value,
 * and asynchronous package and special-offer queries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
	public interface IPurchaseService
	{
		Action TransactionSucceeded { get; set; }

		Action TransactionFailed { get; set; }

		Action ProductsFetched { get; set; }

		Action ProductsFetchedFailed { get; set; }

		void Request();

		bool HasProducts { get; }

		void Purchase(string productIdentifier, string postReturnValue);

		void Purchase(string productIdentifier);

		PurchaseProduct GetProduct(string productID);

		Task<List<JsonPackage>> GetActivePackagesAsync();

		Task<PurchaseProduct> GetSpecialOffer();
	}
}
