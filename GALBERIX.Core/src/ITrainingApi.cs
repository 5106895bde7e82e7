/*
 * Refit client interface for the training endpoints. Refit generates the implementation, and each
 * method sends its body argument as a POST to the path in its attribute. The version and
 * capabilities strings go out as request headers on every call. Results deserialize into one of
 * five data types grouped by area: general, team, tactic, camp and individual training.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
    public interface ITrainingApi
    {
        [Post("/GetTraining")]
        Task<TrainingData> GetTraining([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/SaveTeamTraining")]
        Task<TeamTrainingData> SaveTeamTraining([Body]TeamTrainingInfo request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        /// <summary>
        /// The body here is an IdRequest, whereas ITrainingService.SaveTacticTraining accepts a
        /// TacticData.
        /// </summary>
        [Post("/SaveTacticTraining")]
        Task<TacticTrainingData> SaveTacticTraining([Body]IdRequest request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/BookCamp")]
        Task<TrainingCampData> BookCamp([Body]TrainingCampBookInfo request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        /// <summary>
        /// CancelCamp and UpdateCamps send only the base RequestObject, so the body names no camp,
        /// unlike BookCamp with its TrainingCampBookInfo.
        /// </summary>
        [Post("/CancelCamp")]
        Task<TrainingCampData> CancelCamp([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/UpdateCamps")]
        Task<TrainingCampData> UpdateCamps([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        /// <summary>
        /// Starting, cancelling and renewing a single individual training share the
        /// IndividualTrainingInfo body; RenewAllIndividualTrainings sends a bare RequestObject
        /// instead.
        /// </summary>
        [Post("/StartIndividualTraining")]
        Task<IndividualTrainingData> StartIndividualTraining([Body]IndividualTrainingInfo request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/CancelIndividualTraining")]
        Task<IndividualTrainingData> CancelIndividualTraining([Body]IndividualTrainingInfo request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/RenewIndividualTraining")]
        Task<IndividualTrainingData> RenewIndividualTraining([Body]IndividualTrainingInfo request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/RenewAllIndividualTrainings")]
        Task<IndividualTrainingData> RenewAllIndividualTrainings([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);
    }
}
