/*
 * Tabbed ladder screen with a ladder table and a rewards table, both bound to LadderViewModel.
 * When LadderTable is null the whole tab strip is hidden and a full-size no-data view with a
 * lineup button shows instead; the two use opposite visibility bindings on the same property.
 * TutorialTeamIndex changes scroll the ladder to a given row.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using GALBERIX.Core;
using GALBERIX.Core.ViewModels.ScreenViewModels;

namespace GALBERIX.Droid
{
    public class LadderView : BaseTabbedView<LadderViewModel>
    {
        private GTTableView _ladderTable;
        private GTTableView _rewardsTable;

        public LadderView(Context context) : base(context)
        {  
            AddLadderList();
            AddRewardsList();

            // Both tabs depend on LadderTable alone; RewardsTable has no effect on whether they
            // are shown.
            Bind(TabsView, nameof(TabsView.Visibility), nameof(LadderViewModel.LadderTable),
                x => (x == null).ToInverseVisibility());

            var noDataView = new NoDataView(context)
            {
                Character = Character.ManError,
                Message = "LadderAlreadyFinished".Translate(),
                Button1Text = "CheckLineup".Translate(),
                Command1 = ViewModel.OpenLineupCommand
            };
            // Added after the tabs and sized to fill the view; it is visible only while
            // LadderTable is null.
            AddView(noDataView, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            Bind(noDataView, nameof(NoDataView.Visibility), nameof(LadderViewModel.LadderTable), x => (x == null).ToVisibility());
        }

        private void AddLadderList()
        {
            _ladderTable = new GTTableView(Context)
            {
                HeaderRow = ViewModel.LadderListHeader,
                RowHeight = 40
            };
            AddTab("Ladder".Translate(), _ladderTable);

            Bind(_ladderTable, nameof(GTTableView.Rows), nameof(LadderViewModel.LadderTable));
        }

        private void AddRewardsList()
        {
            _rewardsTable = new GTTableView(Context)
            {
                HeaderRow = ViewModel.RewardsListHeader,
                RowHeight = 40
            };
            AddTab("Rewards".Translate(), _rewardsTable);

            Bind(_rewardsTable, nameof(GTTableView.Rows), nameof(LadderViewModel.RewardsTable));
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(LadderViewModel.TutorialTeamIndex))
            {
                // Scrolls only the ladder table, to the row index given by the view model.
                _ladderTable.ScrollToPosition(ViewModel.TutorialTeamIndex);
            }
        }
    }
}
