/*
 * Serves the tutorial endpoints through the older `TeamService.svc` service at the base service
 * URL, the same URL and name `MyTeamService` uses.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class LegacyTutorialService : BackendService<ITeamApi>, ITutorialService
    {
        protected override string ServiceUrl => URLHelper.BaseServiceUrl;

        protected override string ServiceName => "TeamService.svc";

        /// <summary>
        /// This call, like `SkipTutorial` and `FinishTutorialStep`, passes no request object to
        /// `CallApi`. Only `ResetTutorial` sends one.
        /// </summary>
        public async Task<TutorialResponse> GetTutorial()
        {
            return await CallApi<RequestObject, TutorialResponse>(_api.GetTutorial);
        }

        public async Task<TutorialResponse> SkipTutorial()
        {
            return await CallApi<RequestObject, TutorialResponse>(_api.SkipTutorial);
        }

        public async Task<TutorialResponse> FinishTutorialStep()
        {
            return await CallApi<RequestObject, TutorialResponse>(_api.FinishTutorialStep);
        }

        /// <summary>
        /// The caller's topic id is sent as `TopicID`.
        /// </summary>
        public async Task<TutorialResponse> ResetTutorial(string topicId)
        {
            return await CallApi<TutorialRequest, TutorialResponse>(_api.ResetTutorial, new TutorialRequest { TopicID = topicId });
        }
    }
}
