/*
 * Player statistics screen that sets up two statistics blocks, the true one from MatchesList and
 * the false one from GoalsList.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class PlayerStatisticsView : StatisticsView<PlayerStatisticsViewModel>
    {
        public PlayerStatisticsView(Context context) : base(context)
        {
            InitStatistics(true, "MatchesList");
            InitStatistics(false, "GoalsList");
        }
    }
}
