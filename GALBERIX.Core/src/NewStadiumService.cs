/*
 * Wraps the stadium endpoints of the newer backend: reading a stadium, grass renewal, renaming,
 * building and speeding up properties, building seating, and listing work under construction.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class NewStadiumService : NewBackendService<IStadiumApi>, INewStadiumService
    {
        protected override string ServiceName => "Stadium";

        /// <summary>
        /// With no argument the team id sent is `Guid.Empty`.
        /// </summary>
        public async Task<StadiumResponse> GetStadium(Guid teamId = default)
        {
            return await CallApi<IdRequest, StadiumResponse>(_api.GetStadium,
                new IdRequest { Id = teamId });
        }

        public async Task<ValueResponse> RenewGrass()
        {
            return await CallApi<RequestObject, ValueResponse>(_api.RenewGrass,
                new RequestObject());
        }

        public async Task<ResponseObject> RenameStadium(string name)
        {
            return await CallApi<TextRequest, ResponseObject>(_api.RenameStadium, 
                new TextRequest { Text = name });
        }

        /// <summary>
        /// The `premium` flag goes with the property id in an `OrderRequest`.
        /// </summary>
        public async Task<TextResponse> Build(Guid propertyId, bool premium)
        {
            return await CallApi<OrderRequest, TextResponse>(_api.Build, 
                new OrderRequest { Id = propertyId, IsPremium = premium });
        }

        /// <summary>
        /// The caller's list is placed in the request by reference. Changes made to it before the
        /// request is serialized would be sent.
        /// </summary>
        public async Task<StadiumPlacesResponse> BuildPlaces(List<StadiumPlacesOrder> places, bool premium)
        {
            return await CallApi<StadiumPlacesRequest, StadiumPlacesResponse>(_api.BuildPlaces,
                new StadiumPlacesRequest
                {
                    Places = places,
                    IsPremium = premium
                });
        }

        /// <summary>
        /// Only the property id is sent.
        /// </summary>
        public async Task<ResponseObject> Speedup(Guid propertyId)
        {
            return await CallApi<IdRequest, ResponseObject>(_api.Speedup, 
                new IdRequest { Id = propertyId });
        }

        public async Task<UnderConstructionResponse> GetUnderConstruction()
        {
            return await CallApi<RequestObject, UnderConstructionResponse>(_api.GetUnderConstruction, new RequestObject());
        }
    }
}
