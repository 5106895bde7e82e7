/*
 * Wraps the team endpoints of the newer backend. These cover team info by id or for the caller's
 * own team, club news, resources, finances, accomplishments and renaming. They also cover a
 * mailbox with per-mail and bulk read and delete actions. Every method builds its request and
 * passes it with the matching `_api` method to `CallApi`.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class NewTeamService : NewBackendService<INewTeamApi>, INewTeamService
    {
        protected override string ServiceName => "Team";

        /// <summary>
        /// Only this method fetches another team by id; the others act on the caller's own team.
        /// </summary>
        public async Task<TeamDataResponse> GetTeamInfo(Guid teamId)
        {
            return await CallApi<IdRequest, TeamDataResponse>(_api.GetTeamInfo, new IdRequest() { Id = teamId });
        }

        public async Task<TeamDataResponse> GetMyTeamInfo()
        {
            return await CallApi<RequestObject, TeamDataResponse>(_api.GetMyTeamInfo, new RequestObject());
        }

        public async Task<ExtendedTeamDataResponse> GetMyTeamExtendedInfo()
        {
            return await CallApi<RequestObject, ExtendedTeamDataResponse>(
                _api.GetMyTeamExtendedInfo, new RequestObject());
        }

        /// <summary>
        /// Unlike the other own-team calls, this one sends an `IdRequest`, built with no id set, in
        /// place of a plain `RequestObject`.
        /// </summary>
        public async Task<ClubNewsResponse> GetMyClubNews()
        {
            return await CallApi<IdRequest, ClubNewsResponse>(_api.GetClubNews, new IdRequest());
        }

        public async Task<ResourcesResponse> GetMyResources()
        {
            return await CallApi<RequestObject, ResourcesResponse>(_api.GetMyResources, new RequestObject());
        }

        public async Task<MailResponse> GetMyMail()
        {
            return await CallApi<RequestObject, MailResponse>(_api.GetMyMail, new RequestObject());
        }

        /// <summary>
        /// The mail id is passed through the `IdRequest` constructor. `DeleteMail` does the same.
        /// </summary>
        public async Task<ResponseObject> MarkAsRead(Guid mailId)
        {
            return await CallApi<IdRequest, ResponseObject>(_api.MarkAsRead, new IdRequest(mailId));
        }

        public async Task<ResponseObject> DeleteMail(Guid mailId)
        {
            return await CallApi<IdRequest, ResponseObject>(_api.DeleteMail, new IdRequest(mailId));
        }

        /// <summary>
        /// These two bulk actions take no id. One marks all mail as read and the other deletes mail
        /// already read.
        /// </summary>
        public async Task<ResponseObject> MarkAllAsRead()
        {
            return await CallApi<RequestObject, ResponseObject>(_api.MarkAllAsRead, new RequestObject());
        }

        public async Task<ResponseObject> DeleteAllRead()
        {
            return await CallApi<RequestObject, ResponseObject>(_api.DeleteAllRead, new RequestObject());
        }

        /// <summary>
        /// This method calls the API's `GetAccomplishments`.
        /// </summary>
        public async Task<AccomplishmentsResponse> GetMyAccomplishments()
        {
            return await CallApi<RequestObject, AccomplishmentsResponse>(_api.GetAccomplishments, new RequestObject());
        }

        public async Task<FinanceHistoryResponse> GetFinanceHistory()
        {
            return await CallApi<RequestObject, FinanceHistoryResponse>(_api.GetFinanceHistory,
                new RequestObject());
        }

        public async Task<FinancesResponse> GetFinances()
        {
            return await CallApi<RequestObject, FinancesResponse>(_api.GetFinances, new RequestObject());
        }

        /// <summary>
        /// The new name is sent as `Name` in a `RenameRequest`.
        /// </summary>
        public async Task<ResponseObject> ChangeTeamName(string name)
        {
            return await CallApi<RenameRequest, ResponseObject>(_api.ChangeTeamName, new RenameRequest { Name = name });
        }
    }
}
