/*
 * Builds the friends screen as three tabs of a BaseTabbedView: a friends list, a challenges list
 * and a friend search, each bound to properties and commands of FriendsViewModel. The constructor
 * adds them in that order, and that call order is the tab order. The search tab is a FrameLayout
 * subclass of its own so that it can implement ITabView and close its language combo box menu in
 * OnTabDisappearing.
 */
using Android.Content;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class FriendsSearchView : Android.Widget.FrameLayout, ITabView
	{
		/// <summary>
		/// Inflates the search layout with this view as root and attaches it, so FindViewById on
		/// this view reaches the combo box, buttons, input and table used by
		/// FriendsView.AddFriendsSearch.
		/// </summary>
		public FriendsSearchView(Context context) : base(context)
		{
			LayoutInflater.From(Context).Inflate(Resource.Layout.FriendsView_SearchFriends, this, true);
		}

		public void OnTabDisappearing()
		{
			// Closes the drop-down menu of the language combo box, the only control this tab
			// closes when it disappears.
			var comboBox = FindViewById<ComboBox>(Resource.Id.FriendsViewLanguageComboBox);
			comboBox.CloseMenu();
		}
	}

	public class FriendsView : BaseTabbedView<FriendsViewModel>
	{
		public FriendsView(Context context) : base(context)
		{
			AddFriendsList();
			AddChallengesList();
			AddFriendsSearch();
		}

		private void AddFriendsList()
		{
			// Inflated with no parent and not attached; the detached view is handed to AddTab.
			var view =  LayoutInflater.From(Context).Inflate(Resource.Layout.FriendsView_FriendsList, null, false);

			AddTab("FriendsList".Translate(), view);

			var table = view.FindViewById<GTTableView>(Resource.Id.FriendsViewFriendsTable);
			table.RowHeight = 40;
			table.HeaderRow = ViewModel.FriendsListHeader;
			// The table and the no-data view below both watch MyFriendsTable, one through
			// HideIfListIsNullOrEmpty and the other through ShowIfListIsNullOrEmpty, so one takes
			// the other's place.
			Bind(table, VisibilityPropertyName, () => ViewModel.MyFriendsTable, HideIfListIsNullOrEmpty);
			Bind(table, RowsPropertyName, () => ViewModel.MyFriendsTable);
			
			var noFriends = view.FindViewById<NoDataView>(Resource.Id.FriendsViewNoDataTable);
			Bind(noFriends, VisibilityPropertyName, () => ViewModel.MyFriendsTable, ShowIfListIsNullOrEmpty);
			// The empty-list view offers two ways out: going to the search and inviting friends.
			noFriends.Command1 = ViewModel.GoToSearchFriendsCommand;
			noFriends.Command2 = ViewModel.GoToInviteFriendsCommand;
		}
		private void AddChallengesList()
		{
			var view =  LayoutInflater.From(Context).Inflate(Resource.Layout.FriendsView_ChallengesList, null, false);

			AddTab("Challenges".Translate(), view);
			
			var table = view.FindViewById<GTTableView>(Resource.Id.FriendsViewChallengesTable);
			table.RowHeight = 40;
			table.HeaderRow = ViewModel.ChallengesHeader;
			Bind(table, RowsPropertyName, () => ViewModel.ChallengesTable);
			Bind(table, VisibilityPropertyName, () => ViewModel.ChallengesTable, HideIfListIsNullOrEmpty);

			// The challenges no-data view is never fetched into a variable; it is bound by its id
			// inside the inflated view.
			Bind(view, Resource.Id.FriendsViewMyNoDataTable, VisibilityPropertyName, () => ViewModel.ChallengesTable, ShowIfListIsNullOrEmpty);
		}

		private void AddFriendsSearch()
		{
			// Uses FriendsSearchView rather than a plain inflated layout, so the tab can react to
			// OnTabDisappearing.
			var view =  new FriendsSearchView(Context);

			AddTab("SearchFriends".Translate(), view);

			Bind(view, Resource.Id.FriendsViewSerchButton, ViewModel.SearchCommand);
			Bind(view, Resource.Id.FriendsViewResetButton, ViewModel.ResetCommand);

			var combobox = view.FindViewById<ComboBox>(Resource.Id.FriendsViewLanguageComboBox);
			combobox.Items = ViewModel.LanguageList;
			Bind(combobox, SelectedValuePropertyName, () => ViewModel.SelectedLanguage);
			// Picks the first language after the SelectedValue binding is already in place.
			combobox.SelectedIndex = 0;
			
			var textField = view.FindViewById<TextField>(Resource.Id.FriendsViewFindFriendInput);
			Bind(textField, nameof(ViewModel.SearchedText));

			var friendsTable = view.FindViewById<GTTableView>(Resource.Id.FriendsViewSearchFriendsTable);
			friendsTable.HeaderRow = ViewModel.FriendsSearchHeader;
			friendsTable.RowHeight = 40;
			Bind(friendsTable, RowsPropertyName, () => ViewModel.FriendsSearchTable);
		}	
	}
}
