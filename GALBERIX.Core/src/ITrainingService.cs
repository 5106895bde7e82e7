/*
 * Service-level counterpart of ITrainingApi with the same ten operations and result types but
 * without the version and capabilities arguments, plus a settable PlayerId Guid held on the
 * service.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface ITrainingService
    {
        Guid PlayerId { get; set; }

        Task<TrainingData> GetTraining();

        Task<TeamTrainingData> SaveTeamTraining(TeamTrainingInfo settings);

        /// <summary>
        /// Takes a TacticData, while the matching API call sends an IdRequest.
        /// </summary>
        Task<TacticTrainingData> SaveTacticTraining(TacticData tactic);

        Task<TrainingCampData> BookCamp(TrainingCampBookInfo bookInfo);

        Task<TrainingCampData> CancelCamp();

        Task<TrainingCampData> UpdateCamps();

        Task<IndividualTrainingData> StartIndividualTraining(IndividualTrainingInfo training);

        Task<IndividualTrainingData> CancelIndividualTraining(IndividualTrainingInfo training);

        Task<IndividualTrainingData> RenewIndividualTraining(IndividualTrainingInfo training);

        Task<IndividualTrainingData> RenewAllIndividualTrainings();
    }
}
