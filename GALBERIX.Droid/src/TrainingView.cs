/*
 * Training screen with four tabs added in order: team training, tactics, training camp and
 * individual training. The titles are translated keys, and only the last tab gets an extra
 * identifier string.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class TrainingView : BaseTabbedView<TrainingViewModel>
	{
		public TrainingView(Context context)
			: base(context)
		{
			AddTab("TeamTraining".Translate(), new TeamTrainingView(context));
			AddTab("Tactics".Translate(), new TacticTrainingView(context));
			AddTab("TrainingCamp".Translate(), new TrainingCampView(context));
			AddTab("IndividualTraining".Translate(), new IndividualTrainingView(context), "tab_individual_training");
		}
	}
}
