/*
 * Builds the tabbed club screen. The club info layout is inflated and four tabs are added: club,
 * sponsors, inbox and accomplishments, in that order. Buttons and the team logo are bound to
 * view-model commands, and labels and lists are bound to named view-model properties.
 * OnPropertyChanged covers changes that need image resources, text sizes or several views updated
 * together. The match panel switches between the last and next match through the two
 * UpdateMatchInfo overloads.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class ClubView : BaseTabbedView<ClubViewModel>
    {
        private ImageView _stadiumImage;
        private ImageView _teamLogo;
        private ImageView _homeTeamLogo;
        private ImageView _awayTeamLogo;
        private ImageView _homeTrikot;
        private ImageView _awayTrikot;
        private Button _nextMatchButton;
        private Button _lastMatchButton;
        private Button _lineupButton;
        private Button _compareButton;
        private TextView _matchInfoStatus;
        private GTStrengthStarsView _lastMatchHomeStrength;
        private GTStrengthStarsView _lastMatchAwayStrength;

        private Color _activeButtonColor;
        private Color _inactiveButtonColor;

        public ClubView(Context context) : base(context)
        {
            var clubView = LayoutInflater.From(context).Inflate(Resource.Layout.ClubInfoView, null);
            
            InitClubNewsList(clubView);

            _stadiumImage = clubView.FindViewById<ImageView>(Resource.Id.stadiumImage);
            _teamLogo = clubView.FindViewById<ImageView>(Resource.Id.teamImage);
            _homeTeamLogo = clubView.FindViewById<ImageView>(Resource.Id.matchInfoLabelTeam1Image);
            _awayTeamLogo = clubView.FindViewById<ImageView>(Resource.Id.matchInfoLabelTeam2Image);
            _homeTrikot = clubView.FindViewById<ImageView>(Resource.Id.homeTrikotButton);
            _awayTrikot = clubView.FindViewById<ImageView>(Resource.Id.awayTrikotButton);
            _matchInfoStatus = clubView.FindViewById<TextView>(Resource.Id.matchInfoLabelStatus);
            _lastMatchHomeStrength = clubView.FindViewById<GTStrengthStarsView>(Resource.Id.strengthSHomeStars);
            _lastMatchAwayStrength = clubView.FindViewById<GTStrengthStarsView>(Resource.Id.strengthSAwayStars);

            // The star views start with no strength until LastMatch supplies values through the
            // bindings below.
            _lastMatchHomeStrength.ForPlayer = false;
            _lastMatchAwayStrength.ForPlayer = false;
            _lastMatchHomeStrength.Strength = 0;
            _lastMatchAwayStrength.Strength = 0;

            // White marks the selected last/next match button and light grey the other; both are
            // applied in OnPropertyChanged.
            _activeButtonColor = Color.Rgb(255, 255, 255);
            _inactiveButtonColor = Color.Rgb(200, 200, 200);



            _lastMatchButton = clubView.FindViewById<Button>(Resource.Id.previousMatchButton);
            _nextMatchButton = clubView.FindViewById<Button>(Resource.Id.nextMatchButton);
            _lineupButton = clubView.FindViewById<Button>(Resource.Id.lineupButton);
            _compareButton = clubView.FindViewById<Button>(Resource.Id.compareButton);
            

            // SetTabNotificationsCount later addresses tabs by position, so these calls must keep
            // the order club, sponsors, inbox, accomplishments.
            AddTab("MyClub".Translate(), clubView, "tab_club");
            AddTab("Sponsors".Translate(), new SponsorsView(context), "tab_sponsors");
            // The inbox tab is added between sponsors and accomplishments, which makes it the
            // third tab (index 2).
            AddMailList();

            var achievementsView = new AccomplishmentsView(Context);
            AddTab("Accomplishments".Translate(), achievementsView);

            Bind(_compareButton, ViewModel.ShowCompareCommand);
            Bind(_lastMatchButton, ViewModel.ShowLastMatchCommand);
            Bind(_teamLogo, ViewModel.ShowEmblemsCommand);
            Bind(_homeTrikot, ViewModel.ShowShirtsCommand);
            Bind(_awayTrikot, ViewModel.ShowShirtsCommand);
            Bind(_nextMatchButton, ViewModel.ShowNextMatchCommand);
            Bind(_lineupButton, ViewModel.ShowLineupCommand);

            // The inverted converter marks exactly one of the two buttons as selected; it expects
            // IsNextMatchSelected to be a bool.
            Bind(_lastMatchButton, "Selected", "IsNextMatchSelected", x => !(bool)x);
            Bind(_nextMatchButton, "Selected", "IsNextMatchSelected");

            Bind(achievementsView, "Accomplishments", "Accomplishments");

            // A null LastMatch, or any value that is not MatchData, gives a strength of 0.
            Bind(_lastMatchHomeStrength, "Strength", "LastMatch", x => (x as MatchData)?.HomeStrength ?? 0);
            Bind(_lastMatchAwayStrength, "Strength", "LastMatch", x => (x as MatchData)?.AwayStrength ?? 0);

            Bind(clubView, Resource.Id.clubNameLabel, "Text", "ClubName");
            Bind(clubView, Resource.Id.teamDescriptionLabel, "Text", "SeasonInfo");
            Bind(clubView, Resource.Id.matchInfoLabelStatus, "Text", "MatchStatus");
            Bind(clubView, Resource.Id.homeTeamLabel, "Text", "HomeTeamName");
            // Text and visibility both follow HomeTeamName, so the label is hidden when the name
            // is null or empty.
            Bind(clubView, Resource.Id.homeTeamLabel, "Visibility", "HomeTeamName", x => x.HideIfNullOrEmpty());
            Bind(clubView, Resource.Id.awayTeamLabel, "Text", "AwayTeamName");
            Bind(clubView, Resource.Id.awayTeamLabel, "Visibility", "AwayTeamName", x => x.HideIfNullOrEmpty());
            Bind(clubView, Resource.Id.dateLabel, "Text", "MatchDate");

            Bind(clubView, Resource.Id.clubInfoList, "DataSource", "ClubInfo");

            // Every tappable element plays the same button sound.
            _teamLogo.SetSoundEffect(Sounds.Button);
            _homeTrikot.SetSoundEffect(Sounds.Button);
            _awayTrikot.SetSoundEffect(Sounds.Button);
            _lastMatchButton.SetSoundEffect(Sounds.Button);
            _nextMatchButton.SetSoundEffect(Sounds.Button);
            _lineupButton.SetSoundEffect(Sounds.Button);
            _compareButton.SetSoundEffect(Sounds.Button);
        }

        /// <summary>
        /// Inflates the inbox layout and adds it as a tab. It then shows either the mail table or a
        /// "no mails" message, depending on whether the Mails list has entries.
        /// </summary>
        private void AddMailList()
        {
            var mailsView = LayoutInflater.From(Context).Inflate(Resource.Layout.MailsList, null, false);
            AddTab("Inbox".Translate(), mailsView);

            var mailsList = mailsView.FindViewById<GTTableView>(Resource.Id.tableView);
            // The header row is read once from the view model, not bound, so later changes to
            // MailsHeader are not picked up.
            mailsList.HeaderRow = ViewModel.MailsHeader;
            Bind(mailsList, "Visibility", "Mails", x => x.HideIfListIsNullOrEmpty());
            Bind(mailsList, "Rows", "Mails");

            // Uses the opposite converter to the table's, so exactly one of the table and the
            // empty message is visible at a time.
            Bind(mailsView, Resource.Id.noMailsMessageText, "Visibility", "Mails", x => x.ShowIfListIsNullOrEmpty());
        }

        /// <summary>
        /// Sets the news list's item layout and per-item field bindings before its DataSource is
        /// bound to ClubNews.
        /// </summary>
        private void InitClubNewsList(View parent)
        {
            var newsList = parent.FindViewById<GTListView>(Resource.Id.styledListView);
            newsList.ItemTemplate = Resource.Layout.ClubNewsView;
            newsList.SetContentPadding(0, Resources.GetDimensionPixelSize(Resource.Dimension.content_padding));
            newsList.Bind(Resource.Id.clubNewsText, "Text", "Text");
			// The raw Date value is turned into a string, parsed into a date and reformatted for
			// display.
			newsList.Bind(Resource.Id.clubNewsDate, "Text", "Date", x => x.ToString().ParseToDate().ToGTDateTimeString());
			newsList.Bind(Resource.Id.clubNewsHeader, "Text", "Title");
			Bind(newsList, "DataSource", "ClubNews", null, true);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(ViewModel.StadiumLevel):
                    // The resource name is "stadium" followed by the level, so level 3 looks up
                    // the image named stadium3.
                    _stadiumImage.SetImageResource($"stadium{ViewModel.StadiumLevel}".GetImageId(Context));
                    break;
                case nameof(ViewModel.TeamData):
                    // A null TeamData leaves the previous logo and shirt images in place.
                    if (ViewModel.TeamData != null)
                    {
                        _teamLogo.SetImageResource(ViewModel.TeamData.Logo.GetTeamLogoId(Context));
                        _homeTrikot.SetImageResource(ViewModel.TeamData.HomeTrikot.GetTrikotId(Context));
                        _awayTrikot.SetImageResource(ViewModel.TeamData.AwayTrikot.GetTrikotId(Context));
                    }
                    break;
                case nameof(ViewModel.LastMatch):
                case nameof(ViewModel.NextMatch):
                    UpdateMatchInfo();
                    break;
                case nameof(ViewModel.ShowScore):
                    // The score is shown at 26 dip and other status text at 16 dip.
                    _matchInfoStatus.SetTextSize(Android.Util.ComplexUnitType.Dip, ViewModel.ShowScore ? 26 : 16);
                    break;
                // Besides refreshing the match panel, this brings the selected button to the front
                // of its siblings' drawing order and recolours both buttons.
                case nameof(ViewModel.IsNextMatchSelected):
                    UpdateMatchInfo();
                    Button selectedButton, otherButton;
                    if (ViewModel.IsNextMatchSelected)
                    {
                        selectedButton = _nextMatchButton;
                        otherButton = _lastMatchButton;
                    }
                    else
                    {
                        selectedButton = _lastMatchButton;
                        otherButton = _nextMatchButton;
                    }
                    selectedButton.BringToFront();
                    selectedButton.SetTextColor(_activeButtonColor);
                    otherButton.SetTextColor(_inactiveButtonColor);
                    break;
                
                case nameof(ViewModel.NewMails):
                    // Index 2 is the inbox tab and index 1 the sponsors tab, given the AddTab
                    // order in the constructor.
                    SetTabNotificationsCount(2, ViewModel.NewMails);
                    break;
                case nameof(ViewModel.SponsorsCount):
                    SetTabNotificationsCount(1, ViewModel.SponsorsCount);
                    break;
            }
        }

        /// <summary>
        /// Picks the match matching IsNextMatchSelected. Lineup and compare are shown only for an
        /// existing next match; the strength stars are shown only for the last match. A missing
        /// last match still shows stars, at strength 0 through their bindings.
        /// </summary>
        private void UpdateMatchInfo()
        {
            if (ViewModel.IsNextMatchSelected)
            {
                UpdateMatchInfo(ViewModel.NextMatch);
                _lineupButton.Visibility = ViewModel.NextMatch != null ? ViewStates.Visible : ViewStates.Invisible;
                _compareButton.Visibility = ViewModel.NextMatch != null ? ViewStates.Visible : ViewStates.Invisible;
                _lastMatchHomeStrength.Visibility = ViewStates.Invisible;
                _lastMatchAwayStrength.Visibility = ViewStates.Invisible;
            }
            else
            {
                UpdateMatchInfo(ViewModel.LastMatch);
                _lineupButton.Visibility = ViewStates.Invisible;
                _compareButton.Visibility = ViewStates.Invisible;
                _lastMatchHomeStrength.Visibility = ViewStates.Visible;
                _lastMatchAwayStrength.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Shows both team logos for a match and hides them when there is none. The visibility
        /// lines after each call in the other overload then set the lineup and compare buttons.
        /// </summary>
        private void UpdateMatchInfo(MatchData match)
        {
            if (match == null)
            {
                _homeTeamLogo.Visibility = ViewStates.Invisible;
                _awayTeamLogo.Visibility = ViewStates.Invisible;
                _lineupButton.Visibility = ViewStates.Invisible;
                _compareButton.Visibility = ViewStates.Invisible;
            }
            else
            {
                // The images are set before the logos are made visible, so a stale logo is never
                // shown.
                _homeTeamLogo.SetImageResource(match.HomeLogo.GetTeamLogoId(Context));
                _awayTeamLogo.SetImageResource(match.AwayLogo.GetTeamLogoId(Context));
                _homeTeamLogo.Visibility = ViewStates.Visible;
                _awayTeamLogo.Visibility = ViewStates.Visible;
            }
        }
    }
}
