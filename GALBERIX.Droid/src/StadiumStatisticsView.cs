/*
 * Stadium statistics screen that sets up two statistics blocks: the true one from
 * StadiumStatistics, the false one from BuildingsStatistics.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class StadiumStatisticsView : StatisticsView<StadiumStatisticsViewModel>
    {
        public StadiumStatisticsView(Context context) : base(context)
        {
            InitStatistics(true, nameof(ViewModel.StadiumStatistics));
            InitStatistics(false, nameof(ViewModel.BuildingsStatistics));
        }
    }
}
