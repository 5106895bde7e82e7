/*
 * Declares asynchronous stadium calls: loading, renaming, renewing grass, building places or
 * properties with a premium flag, speeding up, and listing current construction.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface INewStadiumService
	{
		/// <summary>
		/// An omitted teamId arrives as Guid.Empty.
		/// </summary>
		Task<StadiumResponse> GetStadium(Guid teamId = default(Guid));

		Task<ResponseObject> RenameStadium(string name);

		Task<ValueResponse> RenewGrass();

		Task<StadiumPlacesResponse> BuildPlaces(List<StadiumPlacesOrder> places, bool premium);

		Task<TextResponse> Build(Guid propertyId, bool premium);

		Task<ResponseObject> Speedup(Guid propertyId);

		Task<UnderConstructionResponse> GetUnderConstruction();
	}
}
