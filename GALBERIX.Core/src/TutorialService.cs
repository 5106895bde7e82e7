/*
 * Maps the four tutorial operations onto ITutorialApi calls through the inherited CallApi helper.
 * Each returns the server's TutorialResponse, whose CurrentStep is the step to show next. Only
 * ResetTutorial sends data, namely the topic to restart from; the others send an empty request
 * object.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class TutorialService : NewBackendService<ITutorialApi>, ITutorialService
    {
        protected override string ServiceName { get { return "Tutorial"; } }

        public async Task<TutorialResponse> GetTutorial()
        {
            return await CallApi(_api.GetTutorial, new RequestObject());
        }

        public async Task<TutorialResponse> SkipTutorial()
        {
            return await CallApi(_api.SkipTutorial, new RequestObject());
        }

        public async Task<TutorialResponse> FinishTutorialStep()
        {
            return await CallApi(_api.FinishTutorialStep, new RequestObject());
        }
       
        public async Task<TutorialResponse> ResetTutorial(string topicId)
        {
            // The topic ID is passed through unchanged, so TutorialManager's pad and reset topics
            // decide where the server restarts the tutorial.
            return await CallApi(_api.ResetTutorial, new TutorialRequest() { TopicID = topicId });
        }
    }
}
