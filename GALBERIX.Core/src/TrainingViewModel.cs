/*
 * Loads all training data in one service call and passes each part to the view model of its tab,
 * resolved through ComponentFactory. Nothing is stored here; each tab keeps its own part.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    /// <summary>
    /// The Training screen: loads the training once and hands each tab its part.
    /// </summary>
    public class TrainingViewModel : BaseViewModel
    {
        private readonly ITrainingService _trainingService;

        public TrainingViewModel(ITrainingService trainingService)
        {
            _trainingService = trainingService;
        }

        public override async Task Update()
        {
            Title = "Training".Translate();
            var data = await _trainingService.GetTraining();
            // On a non-OK status no tab is updated, so each keeps what it showed before.
            if (data.Status != ResponseStatus.OK)
                return;
            // Parts are passed as received; the team and camp UpdateData methods read members of
            // their argument at once, so an OK response needs those parts present.
            ComponentFactory.Resolve<TeamTrainingViewModel>().UpdateData(data.TeamTraining);
            ComponentFactory.Resolve<TacticTrainingViewModel>().UpdateData(data.TacticTraining);
            ComponentFactory.Resolve<TrainingCampViewModel>().UpdateData(data.TrainingCamp);
            ComponentFactory.Resolve<IndividualTrainingViewModel>().UpdateData(data.IndividualTraining);
        }
    }
}
