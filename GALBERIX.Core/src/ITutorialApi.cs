/*
 * Refit client for tutorial progress: each call posts its body to the attribute's path with
 * version and capabilities headers and returns a TutorialResponse.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
    public interface ITutorialApi
    {
        [Post("/GetTutorial")]
        Task<TutorialResponse> GetTutorial([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/SkipTutorial")]
        Task<TutorialResponse> SkipTutorial([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/FinishTutorialStep")]
        Task<TutorialResponse> FinishTutorialStep([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        /// <summary>
        /// ResetTutorial is the only call that sends a TutorialRequest;
        /// ITutorialService.ResetTutorial takes a topicId string in its place.
        /// </summary>
        [Post("/ResetTutorial")]
        Task<TutorialResponse> ResetTutorial([Body]TutorialRequest request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);
    }
}
