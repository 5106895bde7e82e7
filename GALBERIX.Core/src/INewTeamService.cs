/*
 * Declares team calls that take at most one plain value, a Guid or a name, with no request object
 * and no version or capabilities arguments. They return the same response types as the team API
 * routes.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface INewTeamService
    {
        Task<TeamDataResponse> GetTeamInfo(Guid teamId);
        Task<TeamDataResponse> GetMyTeamInfo();
        Task<ExtendedTeamDataResponse> GetMyTeamExtendedInfo();
        Task<ClubNewsResponse> GetMyClubNews();
        Task<ResourcesResponse> GetMyResources();
        Task<MailResponse> GetMyMail();
        /// <summary>
        /// Mail is identified by its Guid here; MarkAllAsRead and DeleteAllRead take no id.
        /// </summary>
        Task<ResponseObject> MarkAsRead(Guid mailId);
        Task<ResponseObject> DeleteMail(Guid mailId);
        Task<ResponseObject> MarkAllAsRead();
        Task<ResponseObject> DeleteAllRead();
        Task<AccomplishmentsResponse> GetMyAccomplishments();
        Task<FinanceHistoryResponse> GetFinanceHistory();
        Task<FinancesResponse> GetFinances();
        Task<ResponseObject> ChangeTeamName(string name);
    }
}
