/*
 * Declares the stadium endpoints as a Refit interface. Each method POSTs its serialized body to a
 * relative path and sends the version and capabilities headers from its string arguments. Reads
 * and changes share this single pattern.
 */
using Refit;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface IStadiumApi
    {
        [Post("/GetStadium")]
        Task<StadiumResponse> GetStadium([Body]IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// Like GetUnderConstruction, it sends a plain RequestObject with no stadium id, unlike
        /// GetStadium.
        /// </summary>
        [Post("/RenewGrass")]
        Task<ValueResponse> RenewGrass([Body]RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The new name travels in a TextRequest.
        /// </summary>
        [Post("/RenameStadium")]
        Task<ResponseObject> RenameStadium([Body]TextRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// Build sends an OrderRequest and returns a TextResponse.
        /// </summary>
        [Post("/Build")]
        Task<TextResponse> Build([Body]OrderRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// BuildPlaces has its own request and response types.
        /// </summary>
        [Post("/BuildPlaces")]
        Task<StadiumPlacesResponse> BuildPlaces([Body]StadiumPlacesRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// Speedup is addressed by an id.
        /// </summary>
        [Post("/Speedup")]
        Task<ResponseObject> Speedup([Body]IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetUnderConstruction")]
        Task<UnderConstructionResponse> GetUnderConstruction([Body]RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
    }
}
