/*
 * Describes the team HTTP endpoints as a Refit interface. Each method POSTs its first argument as
 * the serialized body to the route in its attribute and deserializes the reply into the declared
 * response type. Every method also sends the version and capabilities strings as the
 * x-elnevel-version and x-elnevel-capabilities headers, so callers must supply both on each call.
 * Calls aimed at one team, news feed or mail item take an IdRequest, account-wide calls take a
 * bare IRequestObject, and renaming takes a RenameRequest.
 */
using Refit;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface INewTeamApi
    {
        /// <summary>
        /// Unlike GetMyTeamInfo below, this names the team through an IdRequest; both return
        /// TeamDataResponse, so the same result handling works for either.
        /// </summary>
        [Post("/GetTeamInfo")]
        Task<TeamDataResponse> GetTeamInfo([Body]IdRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/GetMyTeamInfo")]
        Task<TeamDataResponse> GetMyTeamInfo([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/GetMyTeamExtendedInfo")]
        Task<ExtendedTeamDataResponse> GetMyTeamExtendedInfo([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// News is requested by id here, whereas INewTeamService.GetMyClubNews takes no arguments
        /// at all.
        /// </summary>
        [Post("/GetClubNews")]
        Task<ClubNewsResponse> GetClubNews([Body]IdRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/GetMyResources")]
        Task<ResourcesResponse> GetMyResources([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/GetMyMail")]
        Task<MailResponse> GetMyMail([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// Single-mail routes (MarkAsRead, DeleteMail) send an IdRequest; the bulk routes
        /// MarkAllAsRead and DeleteAllRead send only an IRequestObject. All four return a bare
        /// ResponseObject.
        /// </summary>
        [Post("/MarkAsRead")]
        Task<ResponseObject> MarkAsRead([Body]IdRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/MarkAllAsRead")]
        Task<ResponseObject> MarkAllAsRead([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/DeleteMail")]
        Task<ResponseObject> DeleteMail([Body]IdRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/DeleteAllRead")]
        Task<ResponseObject> DeleteAllRead([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/GetAccomplishments")]
        Task<AccomplishmentsResponse> GetAccomplishments([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/GetFinanceHistory")]
        Task<FinanceHistoryResponse> GetFinanceHistory([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        [Post("/GetFinances")]
        Task<FinancesResponse> GetFinances([Body]IRequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

        /// <summary>
        /// Renaming has its own RenameRequest body and yields only a ResponseObject, so the new
        /// name is not echoed back in the reply type.
        /// </summary>
        [Post("/ChangeTeamName")]
        Task<ResponseObject> ChangeTeamName([Body]RenameRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
    }
}
