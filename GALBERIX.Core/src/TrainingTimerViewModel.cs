/*
 * When the countdown reports it has finished, starts a refresh of the training view model without
 * awaiting it.
 */
using System;

namespace GALBERIX.Core
{
    public class TrainingTimerViewModel : TimerViewModel
    {
        protected readonly ITrainingService _trainingService;

        public TrainingTimerViewModel()
        {
            // The training service comes from the component factory, not the constructor.
            _trainingService = ComponentFactory.Resolve<ITrainingService>();
        }


        protected override void OnTimerRefresh(TimeSpan timeLeft, bool isFininshed)
        {
            if (isFininshed)
            {
                ComponentFactory.Resolve<TrainingViewModel>().Update().FireAndForgetSafeAsync();
            }
        }
    }
}
