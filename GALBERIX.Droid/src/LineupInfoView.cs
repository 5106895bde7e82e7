/*
 * Shows upcoming lineups in a list view built in code, where each row is bound to one lineup
 * status record. A row shows the date, a league or friendly icon, both teams' logos and names, and
 * a translated status text. The status text's color and the warning marker depend on the status
 * value. Tapping a row runs ShowLineupCommand with the lineup's Id, and the warning marker runs
 * ShowWarningCommand.
 */
using Android.Content;
using Android.Graphics;
using GALBERIX.Core;
using LineupData = GALBERIX.Core.NewLineupStatusData;

namespace GALBERIX.Droid
{
    public class LineupInfoView : BaseView<LineupInfoViewModel>
    {
        public LineupInfoView(Context context) : base(context)
        {
            var lineupsView = new GTListView(Context)
            {
                ItemTemplate = Resource.Layout.Item_LineupInfo,
                IsSoundEnabled = true,
            };
            // Android view tags are Java objects, so the tutorial id is wrapped in a Java string;
            // a null id leaves the tag null.
            lineupsView.Bind(Resource.Id.LineupItemContentLayout, nameof(lineupsView.Tag), nameof(LineupData.TutorialControlId), x => x != null ? new Java.Lang.String(x.ToString()) : null);
            lineupsView.Bind(Resource.Id.LineupItemContentLayout, "Command", nameof(ViewModel.ShowLineupCommand));
            lineupsView.Bind(Resource.Id.LineupItemContentLayout, "CommandParameter", nameof(LineupData.Id));
            // DateValue is cast to DateTime, so it must hold a boxed DateTime.
            lineupsView.Bind(Resource.Id.LineupItemLeagueDate, nameof(Android.Widget.TextView.Text), nameof(LineupData.DateValue), x => ((System.DateTime)x).ToGTDateTimeString());
            lineupsView.Bind(Resource.Id.LineupItemLogo, nameof(GTImageView.ImageResource), nameof(LineupData.IsLeagueMatch), x => (bool)x ? "menu_league".GetImageId(Context) : "friendly_match".GetImageId(Context));
            lineupsView.Bind(Resource.Id.LineupItemHomeLogo, nameof(GTImageView.ImageResource), nameof(LineupData.HomeLogo), x => x.ToString().GetTeamLogoId(Context));
            lineupsView.Bind(Resource.Id.LineupItemAwayLogo, nameof(GTImageView.ImageResource), nameof(LineupData.AwayLogo), x => x.ToString().GetTeamLogoId(Context));
            lineupsView.Bind(Resource.Id.LineupItemHome, nameof(Android.Widget.TextView.Text), nameof(LineupData.HomeName));
            lineupsView.Bind(Resource.Id.LineupItemAway, nameof(Android.Widget.TextView.Text), nameof(LineupData.AwayName));
            // The translation key is built from the enum name; for example, LineupStatus.NoLineup
            // gives the key LineupStatus_NoLineup.
            lineupsView.Bind(Resource.Id.LineupItemLineupStatus, nameof(Android.Widget.TextView.Text), nameof(LineupData.LineupStatus), x => $"LineupStatus_{(LineupStatus)x}".Translate());
            lineupsView.Bind(Resource.Id.LineupItemLineupStatus, "TextColor", nameof(LineupData.LineupStatus), x => StatusToColor((LineupStatus)x));
            // The warning marker shows for every status except OK.
            lineupsView.Bind(Resource.Id.LineupItemWarningView, nameof(lineupsView.Visibility), nameof(LineupData.LineupStatus), x => ((LineupStatus)x != LineupStatus.OK).ToVisibility(true));
            lineupsView.Bind(Resource.Id.LineupItemWarningView, "Command", nameof(ViewModel.ShowWarningCommand));
            Bind(lineupsView, nameof(lineupsView.DataSource), nameof(ViewModel.Lineups));

            SetContent(lineupsView);
        }

        /// <summary>
        /// Incomplete maps to orange and NoLineup to red; every other status, OK included, maps to
        /// light gray.
        /// </summary>
        private Color StatusToColor(LineupStatus status)
        {
            Color color;
            switch (status)
            {
                case LineupStatus.Incomplete:
                    color = Resource.Color.base_orange.ToColor(Context);
                    break;

                case LineupStatus.NoLineup:
                    color = Resource.Color.base_red.ToColor(Context);
                    break;

                default:
                    color = Resource.Color.base_light_gray.ToColor(Context);
                    break;
            }
            return color;
        }
    }
}
