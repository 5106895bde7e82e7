/*
 * Builds the league screen as four table tabs, each a GTTableView created in code with its own
 * header and row height and bound to one table of LeagueViewModel. The tabs follow the
 * constructor's call order: League, Matches, Fixture list, Goal getters. That differs from the
 * order in which the helper methods are declared.
 */
using System;
using Android.Content;
using GALBERIX.Core;
using GALBERIX.Core.ViewModels.ScreenViewModels;

namespace GALBERIX.Droid
{
	/// <summary>
	/// Event arguments that carry the SearchCriteria set at construction. The property has no
	/// setter, so the reference cannot be replaced afterwards.
	/// </summary>
	public class SearchCriteriaValueChanged : EventArgs
	{
		public SearchCriteria SearchCriteria { get; }

		public SearchCriteriaValueChanged(SearchCriteria searchCriteria)
		{
			SearchCriteria = searchCriteria;
		}
	}

	public class LeagueView : BaseTabbedView<LeagueViewModel>
	{
		private GTTableView _leagueTable;
		private GTTableView _fixtureListTable;
		private GTTableView _matchesTable;
		private GTTableView _goalGettersTable;

		public LeagueView(Context context) : base(context)
		{
			AddLeagueList();
			AddMatchesList();
			AddFixtureList();
			AddGoalGettersList();
		}

		private void AddLeagueList()
		{
			_leagueTable = new GTTableView(Context){ HeaderRow = ViewModel.LeagueListHeader, RowHeight = 50 };
			AddTab("League".Translate(), _leagueTable);
			Bind(_leagueTable, RowsPropertyName, () => ViewModel.LeagueTable);
		}

		private void AddFixtureList()
		{
			_fixtureListTable = new GTTableView(Context){ HeaderRow = ViewModel.FixtureListHeader, RowHeight = 40 };
			AddTab("FixtureList".Translate(), _fixtureListTable);
			Bind(_fixtureListTable, RowsPropertyName, () => ViewModel.FixtureListTable);
		}

		private void AddMatchesList()
		{
			_matchesTable = new GTTableView(Context){ HeaderRow = ViewModel.MatchesHeader, RowHeight = 40 };
			AddTab("Matches".Translate(), _matchesTable);
			Bind(_matchesTable, RowsPropertyName, () => ViewModel.MatchesTable);
		}

		private void AddGoalGettersList()
		{
			// Goal getter rows are 60 high, taller than the 40 used for matches and fixtures and
			// the 50 used for the league table.
			_goalGettersTable = new GTTableView(Context){ HeaderRow = ViewModel.GoalGettersHeader, RowHeight = 60 };
			AddTab("GoalGetter".Translate(), _goalGettersTable);
			Bind(_goalGettersTable, RowsPropertyName, () => ViewModel.GoalGettersTable);
		}
	}
}
