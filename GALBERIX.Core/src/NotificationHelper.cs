/*
 * Schedules and cancels the game's local reminders through INotificationManager, gated by the
 * player's switches in IPreferencesService. Each public Update or Add method first cancels the
 * reminders it owns by their fixed IDs. It then returns if the matching switch is off, and
 * otherwise schedules fresh ones, so calling it again replaces the reminders rather than
 * duplicating them. Work that needs the backend, such as finding the building under construction
 * or the season start, runs in a fire-and-forget task. Inactivity and season reminders are rebuilt
 * at most once a day through the WasUpdatedToday check on their keys, unless an inactivity update
 * is forced.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class NotificationHelper
    {
        #region Singleton

        /// <summary>
        /// Lazy creation defers resolving the two services until Instance is first read, so
        /// ComponentFactory must have them registered by then.
        /// </summary>
        private static Lazy<NotificationHelper> _instance = new Lazy<NotificationHelper>(() => new NotificationHelper());
        public static NotificationHelper Instance => _instance.Value;
        /// <summary>For a new start: the next Instance is made anew, with the services of the container set by then.</summary>
        public static void Renew() => _instance = new Lazy<NotificationHelper>(() => new NotificationHelper());
        private NotificationHelper()
        {
            _preferencesService = ComponentFactory.Resolve<IPreferencesService>();
            _notificationManager = ComponentFactory.Resolve<INotificationManager>();
        }

        #endregion

        #region Notification IDs

        /// <summary>
        /// These IDs also serve as cancellation handles: each scheduling method cancels with the
        /// same IDs it later schedules under. Per-player IDs embed the player's Guid, so reminders
        /// for different players never share an ID.
        /// </summary>
        private static class NotificationId
        {
            public static string Stadium => "Stadium";
            public static string MainSponsor => "MainSponsor";
            public static string SecondarySponsor => "SecondarySponsor";
            public static string Training(Guid playerId) => $"{playerId}-training";
            public static string Contract(Guid playerId, bool before) => $"{playerId}-contract{(before ? "-before" : string.Empty)}";
            public static string SeasonStart1 => "SeasonStart1";
            public static string SeasonStart2 => "SeasonStart2";
            public static string SeasonEnd1 => "SeasonEnd1";
            public static string SeasonEnd2 => "SeasonEnd2";
            public static string Transfermarket5(Guid playerId) => $"{playerId}-transfer5";
            public static string Transfermarket30(Guid playerId) => $"{playerId}-transfer30";
            public static string Inactivity(int number) => $"Inactivity-{number}";
        }

        #endregion

        /// <summary>
        /// Keys passed to WasUpdatedToday to limit inactivity and season rescheduling to once per
        /// day.
        /// </summary>
        private const string InactivityUpdatedKey = "inactivity_updated";
        private const string SeasonUpdatedKey = "season_updated";
        /// <summary>
        /// Number of staggered inactivity reminders; each i from 1 to this value is scheduled i*3
        /// days ahead.
        /// </summary>
        private const int NotificationInactivityCount = 3;

        private readonly IPreferencesService _preferencesService;
        private readonly INotificationManager _notificationManager;

        public void RemoveAllPlayerNotifications(Guid playerId)
        {
        }

        public void UpdateStadium(string buildingName = null, DateTime endDate = default(DateTime))
        {
            // The cancel runs before the switch and date checks, so a call with the switch off or
            // with no end date only clears the stadium reminder.
            _notificationManager.CancelNotification(NotificationId.Stadium);

            if (!_preferencesService.IsBuildingCompleteEnabled)
                return;

            if (endDate == default(DateTime))
                return;

            // A non-default end date with no name makes the task look the building up from the
            // backend; PreferencesService relies on this by passing null and DateTime.Now.
            TaskExtension.FireAndForgetSafeAsync(UpdateStadiumTask(buildingName, endDate));
        }

        private async Task UpdateStadiumTask(string buildingName, DateTime endDate)
        {
            // With no name given, the passed date only acts as a trigger and is replaced by the
            // backend's build end. A null or non-OK response, or no building under construction,
            // leaves no reminder, since the earlier cancel already ran.
            if (string.IsNullOrEmpty(buildingName) && endDate != default(DateTime))
            {
                var response = await ComponentFactory.Resolve<INewStadiumService>().GetUnderConstruction();

                if (response == null || response.Status != ResponseStatus.OK || response.Building == null)
                    return;

                buildingName = response.Building.Name;
                endDate = response.Building.BuildEndValue;
            }

            // ToLocalTime treats a DateTime of Unspecified kind as UTC, so end dates are expected
            // in UTC or already local.
            _notificationManager.SendNotification(new NotificationData(
                NotificationId.Stadium,
                "LocalNotificationBuildingCompleteTitle".Translate(),
                $"{buildingName}. {"LocalNotificationBuildingCompleteBody".Translate()}",
                "menu_stadium"),
                endDate.ToLocalTime());
        }

        public void AddTransfermarket(TransfermarketPlayerData player)
        {
            // Both auction reminders are cancelled first, so a repeat call for the same player
            // reschedules them instead of stacking them.
            _notificationManager.CancelNotification(NotificationId.Transfermarket5(player.ID), NotificationId.Transfermarket30(player.ID));

            if (!_preferencesService.IsAuctionEndSoonEnabled)
                return;

            // Example: an auction ending at 18:00 local time gets one reminder at 17:55 and
            // another at 17:30.
            _notificationManager.SendNotification(new NotificationData(
                NotificationId.Transfermarket5(player.ID),
                "LocalNotificationAuctionEndsTitle".Translate(),
                string.Format("LocalNotificationAuctionEnds5mBody".Translate(), player.Name),
                "menu_transfermarket"),
                player.EndDateValue.ToLocalTime().AddMinutes(-5));

            _notificationManager.SendNotification(new NotificationData(
                NotificationId.Transfermarket30(player.ID),
                "LocalNotificationAuctionEndsTitle".Translate(),
                string.Format("LocalNotificationAuctionEnds30mBody".Translate(), player.Name),
                "menu_transfermarket"),
                player.EndDateValue.ToLocalTime().AddMinutes(-30));
        }

        public void UpdateInactivity(bool forceUpdate = false)
        {
            // Without force, the rest is skipped once WasUpdatedToday reports the key as done; the
            // settings switch passes force so that a toggle applies at once.
            if (!forceUpdate)
                if (InactivityUpdatedKey.WasUpdatedToday())
                    return;

            // Builds the IDs Inactivity-1 to Inactivity-3 from the count, so all of them are
            // cancelled together.
            _notificationManager.CancelNotification(Enumerable.Range(1, NotificationInactivityCount).Select(x => NotificationId.Inactivity(x)).ToArray());

            if (!_preferencesService.IsReturnInviteEnabled)
                return;

            // Reminders are counted from now, so each run pushes them back. Example: a run now
            // sets reminders 3, 6 and 9 days out; a run two days later moves them to days 5, 8 and
            // 11 from the first run.
            var now = DateTime.Now;

            for (int i = 1; i <= NotificationInactivityCount; i++)
            {
                string title;
                string body;

                switch (i)
                {
                    case 1:
                        title = "LocalNotificationInactive1Title".Translate();
                        body = "LocalNotificationInactive1Body".Translate();
                        break;

                    case 2:
                        title = "LocalNotificationInactive2Title".Translate();
                        body = "LocalNotificationInactive2Body".Translate();
                        break;

                    // The default branch covers i = 3, and any higher i if
                    // NotificationInactivityCount grows, which would reuse the third text.
                    default:
                        title = "LocalNotificationInactive3Title".Translate();
                        body = "LocalNotificationInactive3Body".Translate();
                        break;
                }

                _notificationManager.SendNotification(
                    new NotificationData(NotificationId.Inactivity(i), title, body, string.Empty),
                    now.AddDays(i * 3));
            }
        }

        public void UpdateNewSeason(string currentSeasonStartDate = null)
        {
            // This method has no force option, so once WasUpdatedToday reports true for the season
            // key even the cancel is skipped; this also applies to calls from the settings switch.
            if (SeasonUpdatedKey.WasUpdatedToday())
                return;

            _notificationManager.CancelNotification(NotificationId.SeasonStart1, NotificationId.SeasonStart2, NotificationId.SeasonEnd1, NotificationId.SeasonEnd2);

            if (!_preferencesService.IsSeasonInformationEnabled)
                return;

            TaskExtension.FireAndForgetSafeAsync(UpdateNewSeasonTask(currentSeasonStartDate));
        }

        private async Task UpdateNewSeasonTask(string currentSeasonStartDate)
        {
            // A null or empty argument triggers a fetch of the season info string from
            // ICommonService.
            if (string.IsNullOrEmpty(currentSeasonStartDate))
                currentSeasonStartDate = await ComponentFactory.Resolve<ICommonService>().GetSeasonInfo();

            // Example: if the parsed value falls on local day D, the base time is D at 09:00 and
            // the next season start is D+30 at 09:00. The start reminders then fire at D+29 and
            // D+27, one and three days ahead, and the end reminders at D+25 and D+28.
            var seasonStartDate = currentSeasonStartDate.ParseToDate();
            var seasonEndDate = seasonStartDate.ToLocalTime().Date.AddHours(9);
            var nextSeasonStartDate = seasonEndDate.AddDays(30);

            _notificationManager.SendNotification(new NotificationData(
                NotificationId.SeasonStart1,
                "LocalNotificationSeasonStartTitle".Translate(),
                "LocalNotificationSeasonStart1dayBody".Translate(),
                string.Empty),
                nextSeasonStartDate.AddDays(-1));

            _notificationManager.SendNotification(new NotificationData(
                NotificationId.SeasonStart2,
                "LocalNotificationSeasonStartTitle".Translate(),
                "LocalNotificationSeasonStart3dayBody".Translate(),
                string.Empty),
                nextSeasonStartDate.AddDays(-3));

            _notificationManager.SendNotification(new NotificationData(
                NotificationId.SeasonEnd1,
                "LocalNotificationSeasonEndTitle".Translate(),
                "LocalNotificationSeasonEndBody".Translate(),
                string.Empty),
                seasonEndDate.AddDays(25));

            _notificationManager.SendNotification(new NotificationData(
                NotificationId.SeasonEnd2,
                "LocalNotificationSeasonEndTitle".Translate(),
                "LocalNotificationSeasonEndBody".Translate(),
                string.Empty),
                seasonEndDate.AddDays(28));
        }
    }
}
