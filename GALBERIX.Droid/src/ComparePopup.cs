/*
 * Builds a tabbed popup that compares another club with the user's, using six menu buttons that
 * each reveal one content view. Initialize runs from every constructor. It inflates the popup
 * layout, finds the buttons and the content frame, then creates each content view, binds its data
 * and stacks it in the same FrameLayout. Bind then links each button to SelectMenuCommand with its
 * menu item. It makes a view visible only while SelectedItem equals that view's item, so switching
 * tabs only flips visibility and never rebuilds views.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using Microcharts;
using Microcharts.Droid;
using SkiaSharp;

using Encoding = System.Text.Encoding;

namespace GALBERIX.Droid
{
    [ViewFor(typeof(ComparePopupViewModel))]
    public class ComparePopup : BasePopup<ComparePopupViewModel>
    {
        /// <summary>
        /// Menu buttons; each is passed to BindMenuItem together with the view it reveals.
        /// </summary>
        private Button _clubButton;
        private Button _squadButton;
        private Button _leagueButton;
        private Button _matchdayButton;
        private Button _goalscorersButton;
        private Button _foreignButton;
        /// <summary>
        /// Frame inside the popup layout that holds all content views at once; only visibility
        /// decides which one is seen.
        /// </summary>
        private FrameLayout _comparePopupContent;

        /// <summary>
        /// Content views are created by the Add methods and read again in Bind, so they must be set
        /// before Bind runs.
        /// </summary>
        private View _compareClubView;
        private GTTableView _compareSquadView;
        private View _compareLeagueView;
        private View _compareMatchdayView;
        private View _compareGoalscorersView;
        private View _compareForeignView;
        
        public ComparePopup(Context context) : base(context)
        {
            Initialize();
        }

        public ComparePopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ComparePopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }
        
        private void Initialize()
        {
            // The content must be set first, because every lookup below searches PopupContent for
            // the menu and frame ids.
            SetPopupContent(Resource.Layout.comparePopup);

            _clubButton = PopupContent.FindViewById<Button>(Resource.Id.menuClub);
            _squadButton = PopupContent.FindViewById<Button>(Resource.Id.menuSquad);
            _leagueButton = PopupContent.FindViewById<Button>(Resource.Id.menuLeague);
            _matchdayButton = PopupContent.FindViewById<Button>(Resource.Id.menuMatchday);
            _goalscorersButton = PopupContent.FindViewById<Button>(Resource.Id.menuGoalscorers);
            _foreignButton = PopupContent.FindViewById<Button>(Resource.Id.menuForeign);

            _comparePopupContent = PopupContent.FindViewById<FrameLayout>(Resource.Id.popupContent);
            
            // Each Add method appends one view to _comparePopupContent, so the views overlap in
            // this order until the visibility bindings hide all but the selected one.
            AddCompareClubView();
            AddSquadView();
            AddLeagueView();
            AddMatchesView();
            AddGoalscorersView();
            AddForeignView();
            AddStadium();
        }

        protected override void Bind()
        {
            // Base bindings go first. The loader's visibility is then driven by IsBusy, converted
            // with ToVisibility.
            base.Bind();

            Bind(Resource.Id.comparePopupLoader, "Visibility", "IsBusy", x => x.ToVisibility());

            BindMenuItem(_clubButton, _compareClubView, ComparePopupMenuItem.Club);
            BindMenuItem(_squadButton, _compareSquadView, ComparePopupMenuItem.Squad);
            BindMenuItem(_foreignButton, _compareForeignView, ComparePopupMenuItem.Compare);
            BindMenuItem(_leagueButton, _compareLeagueView, ComparePopupMenuItem.League);
            BindMenuItem(_matchdayButton, _compareMatchdayView, ComparePopupMenuItem.Matchday);
            BindMenuItem(_goalscorersButton, _compareGoalscorersView, ComparePopupMenuItem.Goalscorers);
        }
        
        /// <summary>
        /// Wires one tab. For example, with SelectedItem = League only the league button gets
        /// Selected true, and only the league table's visibility converter receives true; the other
        /// five receive false. The button hands its own menu item to SelectMenuCommand as the
        /// parameter.
        /// </summary>
        private void BindMenuItem(Button button, View layout, ComparePopupMenuItem menuItem)
        {
            Bind(button, ViewModel.SelectMenuCommand, menuItem);
            Bind(button, "Selected", "SelectedItem", x => (ComparePopupMenuItem) x == menuItem);
            Bind(layout, "Visibility", "SelectedItem", x => ((ComparePopupMenuItem) x == menuItem)
                .ToVisibility());
        }

        private void OnDoneButtonClicked(object sender, EventArgs eventArgs)
        {
            ClosePopup(PopupResult.Done);
        }
        
        private void AddCompareClubView()
        {
            // Inflated without a parent; it is attached by the AddView call at the end of this
            // method.
            _compareClubView = LayoutInflater.From(Context).Inflate(Resource.Layout.compareClubView, null);

            var clubInfoList = _compareClubView.FindViewById<TextValueListView>(Resource.Id.compareClubInfoList);
            var clubLogo = _compareClubView.FindViewById<GTImageView>(Resource.Id.compareClubLogo);
            var clubName = _compareClubView.FindViewById<TextView>(Resource.Id.compareClubName);
            var btnFriend = _compareClubView.FindViewById<GTButton>(Resource.Id.compareBtnFriend);
            var btnChallange = _compareClubView.FindViewById<GTButton>(Resource.Id.compareBtnChallange);
            var trikot_one = _compareClubView.FindViewById<GTImageView>(Resource.Id.compareClubTrikotOne);
            var trikot_two = _compareClubView.FindViewById<GTImageView>(Resource.Id.compareClubTrikotTwo);
            
            // The friend button's title follows IsFriends: true shows the translated EndFriendship
            // text, false shows BecomeFriends. The button runs LikeUnlikeCommand in both cases.
            Bind(btnFriend, "Title", "IsFriends", x => (bool)x ? "EndFriendship".Translate() : "BecomeFriends".Translate(), false);
            Bind(btnFriend, "Command", "LikeUnlikeCommand");
            // The challenge button is enabled only while IsChallangeSended is false and becomes
            // disabled once it turns true.
            Bind(btnChallange, "Enabled", "IsChallangeSended", x => !((bool)x), false);
            Bind(btnChallange, "Command", "SendChallangeCommand");
            Bind(clubLogo, "TeamLogo", "Logo");
            Bind(clubName, "Text", "ClubName");
            Bind(trikot_one, "ImageName", "HomeTrikot");
            Bind(trikot_two, "ImageName", "AwayTrikot");
            Bind(clubInfoList, "DataSource", "ClubInfo");
            
            _comparePopupContent.AddView(_compareClubView);
        }
        
        /// <summary>
        /// The squad, league, matchday and goalscorer tabs are all GTTableView instances built in
        /// code with RowHeight 55. Each binds a header row and a row collection from its own pair
        /// of view-model properties.
        /// </summary>
        private void AddSquadView()
        {
            _compareSquadView = new GTTableView(Context) { RowHeight = 55 };

            Bind(_compareSquadView, "HeaderRow", "PlayersListHeader");
            Bind(_compareSquadView, "Rows", "PlayerTableRows");
            
            _comparePopupContent.AddView(_compareSquadView);
        }
        
        private void AddLeagueView()
        {
            _compareLeagueView = new GTTableView(Context) { RowHeight = 55 };
            
            Bind(_compareLeagueView, "HeaderRow", "LeagueListHeader");
            Bind(_compareLeagueView, "Rows", "LeagueTableRows");
            
            _comparePopupContent.AddView(_compareLeagueView);
        }

        private void AddMatchesView()
        {
            _compareMatchdayView = new GTTableView(Context) { RowHeight = 55 };
            
            Bind(_compareMatchdayView, "HeaderRow", "MatchesHeader");
            Bind(_compareMatchdayView, "Rows", "MatchesTableRows");

            _comparePopupContent.AddView(_compareMatchdayView);
        }
        
        private void AddGoalscorersView()
        {
            _compareGoalscorersView = new GTTableView(Context) { RowHeight = 55 };
            
            Bind(_compareGoalscorersView, "HeaderRow", "GoalGettersHeader");
            Bind(_compareGoalscorersView, "Rows", "GoalGettersTableRows");
            
            _comparePopupContent.AddView(_compareGoalscorersView);
        }
        
        private void AddForeignView()
        {
            // The foreign tab shows the compared club (Logo, ClubName), the user's club (MyLogo,
            // MyClubName) and a list of rows from ForeignInfo.
            _compareForeignView = LayoutInflater.From(Context).Inflate(Resource.Layout.compareForeignView, null);

            var clubList = _compareForeignView.FindViewById<GTListView>(Resource.Id.clubForeignCellList);
            var compareForeignClubLogo = _compareForeignView.FindViewById<GTImageView>(Resource.Id.compareForeignClubLogo);
            var compareMyClubLogo = _compareForeignView.FindViewById<GTImageView>(Resource.Id.compareMyClubForeignLogo);
            var compareForeignClubNmae = _compareForeignView.FindViewById<TextView>(Resource.Id.compareForeignClubName);
            var compareMyClubName = _compareForeignView.FindViewById<TextView>(Resource.Id.compareMyClubForeignName);
            
            // Each list cell shows a text and two values. Both value colours arrive as
            // TableCellColor and are turned into Android colours using the popup's Context.
            clubList.ItemTemplate = Resource.Layout.readyClubCellView;
            clubList.Bind(Resource.Id.readyClubNameTV, "Text", "Text");
            clubList.Bind(Resource.Id.readyClub_date, "Text", "FirstValue");
            clubList.Bind(Resource.Id.readyClub_date, "TextColor", "FirstValueColor", x => ((TableCellColor) x).ToColor(Context));
            clubList.Bind(Resource.Id.readyClubTimeTV, "Text", "SecondValue");
            clubList.Bind(Resource.Id.readyClubTimeTV, "TextColor", "SecondValueColor", x => ((TableCellColor) x).ToColor(Context));
            
            Bind(clubList, "DataSource", "ForeignInfo");
            Bind(compareForeignClubLogo, "TeamLogo", "Logo");
            Bind(compareForeignClubNmae, "Text", "ClubName");
            Bind(compareMyClubLogo, "TeamLogo", "MyLogo");
            Bind(compareMyClubName, "Text", "MyClubName");
            
            _comparePopupContent.AddView(_compareForeignView);
        }

        private void AddStadium()
        {
        }
    }
}
