/*
 * Exposes the training endpoints of the new backend: each public method forwards to one
 * ITrainingApi call through the inherited CallApi helper and returns the typed reply. Calls that
 * need no input pass a null request, while the others pass the caller's object through unchanged.
 * For tactics, the request carries only the tactic's ID.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class TrainingService : NewBackendService<ITrainingApi>, ITrainingService
    {
        protected override string ServiceName { get { return "Training"; } }

        public Guid PlayerId { get; set; } = Guid.Empty;

        public async Task<TrainingData> GetTraining()
        {
            // The generic types are given explicitly because a bare null argument leaves the
            // request type impossible to infer; the same pattern recurs in CancelCamp, UpdateCamps
            // and RenewAllIndividualTrainings.
            return await CallApi<RequestObject, TrainingData>(_api.GetTraining, null);
        }

        public async Task<TeamTrainingData> SaveTeamTraining(TeamTrainingInfo settings)
        {
            return await CallApi(_api.SaveTeamTraining, settings);
        }

        public async Task<TacticTrainingData> SaveTacticTraining(TacticData tactic)
        {
            // Only the tactic's ID is sent, wrapped in an IdRequest, so no other tactic fields
            // reach the server; the ID is read before any call is made.
            return await CallApi(_api.SaveTacticTraining, new IdRequest() { Id = tactic.ID });
        }

        // Camp
        public async Task<TrainingCampData> BookCamp(TrainingCampBookInfo bookInfo)
        {
            return await CallApi(_api.BookCamp, bookInfo);
        }

        public async Task<TrainingCampData> CancelCamp()
        {
            return await CallApi<RequestObject, TrainingCampData>(_api.CancelCamp, null);
        }

        public async Task<TrainingCampData> UpdateCamps()
        {
            return await CallApi<RequestObject, TrainingCampData>(_api.UpdateCamps, null);
        }

        // Individual Training
        public async Task<IndividualTrainingData> StartIndividualTraining(IndividualTrainingInfo training)
        {
            return await CallApi(_api.StartIndividualTraining, training);
        }

        public async Task<IndividualTrainingData> CancelIndividualTraining(IndividualTrainingInfo training)
        {
            return await CallApi(_api.CancelIndividualTraining, training);
        }

        public async Task<IndividualTrainingData> RenewIndividualTraining(IndividualTrainingInfo training)
        {
            return await CallApi(_api.RenewIndividualTraining, training);
        }

        public async Task<IndividualTrainingData> RenewAllIndividualTrainings()
        {
            // Unlike the single-training calls, this one sends no training info, so the request
            // covers every individual training at once.
            return await CallApi<RequestObject, IndividualTrainingData>(_api.RenewAllIndividualTrainings, null);
        }
    }
}
