/*
 * Live match screen with two tabs, a ticker and a player list. The ticker binds the score, the
 * minute and a waiting spinner, plus team names, logos and shirts taken from Match. It also holds
 * a list of match events whose row layout depends on the event source. In each row, GetIcon
 * chooses the icon and GetBackground the background image from the event type. The players tab
 * only binds its list to LivePlayers.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using GALBERIX.Core;
using Java.Lang;

namespace GALBERIX.Droid
{
    public class LiveView : BaseTabbedView<LiveViewModel>
    {
        public LiveView(Context context) : base(context)
        {
            AddLiveTab();
            AddPlayersTab();
        }

        private void AddLiveTab()
        {
            // Inflated without a parent, so AddTab attaches it to the tab container.
            var content = LayoutInflater.From(Context).Inflate(Resource.Layout.LiveView, null);
            AddTab("LiveTicker".Translate(), content);

            Bind(content, Resource.Id.LiveViewScoreTextView, nameof(Android.Widget.TextView.Text), nameof(ViewModel.Score));
            Bind(content, Resource.Id.LiveViewMinuteTextView, nameof(Android.Widget.TextView.Text), nameof(ViewModel.Time));
            Bind(content, Resource.Id.LiveViewProgressBar, nameof(Android.Widget.ProgressBar.Visibility), nameof(ViewModel.IsWaitingVisible), x => x.ToVisibility(true));
            // These converters cast Match to MatchData and read it, so Match must be non-null
            // whenever these bindings evaluate.
            Bind(content, Resource.Id.LiveViewTeamAway2, nameof(Android.Widget.TextView.Text), nameof(ViewModel.Match), x => ((MatchData)x).HomeName);
            Bind(content, Resource.Id.LiveViewTeamHome2, nameof(Android.Widget.TextView.Text), nameof(ViewModel.Match), x => ((MatchData)x).AwayName);
            Bind(content, Resource.Id.LiveViewTeamLogo2, "TeamLogo", nameof(ViewModel.Match), x => ((MatchData)x).HomeLogo);
            Bind(content, Resource.Id.LiveViewTeamLogo1, "TeamLogo", nameof(ViewModel.Match), x => ((MatchData)x).AwayLogo);
            Bind(content, Resource.Id.LiveViewTeamTrikot2, "Trikot", nameof(ViewModel.Match), x => ((MatchData)x).HomeTrikot);
            Bind(content, Resource.Id.LiveViewTeamTrikot1, "Trikot", nameof(ViewModel.Match), x => ((MatchData)x).AwayTrikot);

            var list = content.FindViewById<GTListView>(Resource.Id.LiveViewMatchEventList);
            // Each of the three layouts tests a different EventSource value, so at most one shows
            // per row; system events also show the background below.
            list.Bind(Resource.Id.MatchEventAwayLayout, nameof(Android.Widget.FrameLayout.Visibility), nameof(MatchReportEntryData.EventSource), x => ((EventSource)x == EventSource.Away).ToVisibility(true));
            list.Bind(Resource.Id.MatchEventHomeLayout, nameof(Android.Widget.FrameLayout.Visibility), nameof(MatchReportEntryData.EventSource), x => ((EventSource)x == EventSource.Home).ToVisibility(true));
            list.Bind(Resource.Id.MatchEventSystemLayout, nameof(Android.Widget.FrameLayout.Visibility), nameof(MatchReportEntryData.EventSource), x => ((EventSource)x == EventSource.System).ToVisibility(true));
            list.Bind(Resource.Id.MatchEventSystemBackground, nameof(Android.Widget.FrameLayout.Visibility), nameof(MatchReportEntryData.EventSource), x => ((EventSource)x == EventSource.System).ToVisibility(true));
            list.Bind(Resource.Id.MessageText, nameof(Android.Widget.TextView.Text), nameof(MatchReportEntryData.Message));
            // System messages use the tiny text style, while home and away messages use the
            // smaller style.
            list.Bind(Resource.Id.MessageText, "TextStyle", nameof(MatchReportEntryData.EventSource),x => (EventSource)x == EventSource.System ? Resource.Style.TextTiny : Resource.Style.TextSmaller);
            // The minute gets an apostrophe appended, so 67 shows as 67'.
            list.Bind(Resource.Id.MessageTime, nameof(Android.Widget.TextView.Text), nameof(MatchReportEntryData.Minute),x => $"{x}'");
            list.Bind(Resource.Id.MessageTime, nameof(Android.Widget.TextView.Visibility), nameof(MatchReportEntryData.IsMinuteVisible), x => x.ToVisibility(true));
            list.Bind(Resource.Id.MatchEventIcon, nameof(GTImageView.ImageResource), nameof(MatchReportEntryData.Type), x => GetIcon(x));
            list.Bind(Resource.Id.MatchEventMessageStub, nameof(GTImageView.ImageResource), nameof(MatchReportEntryData.Type), x => GetBackground(x));
            Bind(list, nameof(list.DataSource), nameof(ViewModel.MatchEvents));
        }

        /// <summary>
        /// The two score types get the goal background; every other type gets the normal one.
        /// </summary>
        private int GetBackground(object x)
        {
            int id;
            switch ((EventType)x)
            {
                case EventType.ScoreTo:
                case EventType.ScoreAway:
                    id = Resource.Mipmap.event_bg_goal;
                    break;
                default:
                    id = Resource.Mipmap.event_bg_normal;
                    break;

            }
            return id;
        }

        /// <summary>
        /// Yellow cards, red cards (also used for yellow-red), injuries and the two goal types each
        /// map to an icon. Any other type returns 0, which is not a valid resource id.
        /// </summary>
        private int GetIcon(object x)
        {
            int id;
            switch ((EventType)x)
            {
                case EventType.YellowCard:
                    id = Resource.Mipmap.icon_moneycard_yellow;
                    break;
                case EventType.RedCard:
                case EventType.YellowRedCard:
                    id = Resource.Mipmap.icon_moneycard_red;
                    break;
                case EventType.Injury:
                    id = Resource.Mipmap.icon_injurie;
                    break;
                case EventType.GoalTo:
                case EventType.GoalAway:
                    id = Resource.Mipmap.icon_goal;
                    break;
                default:
                    id = 0;
                    break;

            }
            return id;
        }

        /// <summary>
        /// The players tab is added second, so its tab index is 1.
        /// </summary>
        private void AddPlayersTab()
        {
            var content = LayoutInflater.From(Context).Inflate(Resource.Layout.LivePlayersView, null);
            AddTab("Players".Translate(), content);
            Bind(content, Resource.Id.LiveViewListView, nameof(GTListView.DataSource), nameof(ViewModel.LivePlayers));
        }
    }
}
