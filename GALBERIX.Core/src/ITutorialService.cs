/*
 * Tutorial operations without header arguments, each resolving to a TutorialResponse;
 * ResetTutorial is the only one with an argument, a topic id.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface ITutorialService
    {
        Task<TutorialResponse> GetTutorial();

        Task<TutorialResponse> FinishTutorialStep();

        Task<TutorialResponse> SkipTutorial();

        Task<TutorialResponse> ResetTutorial(string topicId);
    }
}
