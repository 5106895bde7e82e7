/*
 * Declares scheduling of local notifications for transfers, stadium, inactivity, season,
 * trainings, contracts and sponsors, plus generic creation and cancellation and enabling per
 * notification type.
 */
using System;

using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core
{
    public interface ILocalNotificationService
    {
        void AddTransfermarket(JsonExtendedPlayer player);

        void RemoveTransfermarket(JsonExtendedPlayer player);

        void UpdateStadium();

        void UpdateInactivity();

        void UpdateNewSeason();

        void UpdateTrainings();
        void UpdateContracts();
        void UpdateSponsors();

        void RemoveAllPlayerNotifications(Guid playerId);

        /// <summary>
        /// The id passed here is the handle that CancelNotification later uses. secondsDelay sets
        /// how long after scheduling the notification fires.
        /// </summary>
        void CreateNotification(string id, string title, string subTitle, string body, double secondsDelay);

        /// <summary>
        /// Takes any number of ids in one call.
        /// </summary>
        void CancelNotification(params string[] ids);

        /// <summary>
        /// SetEnabled and GetEnabled store and read a switch per LocalNotificationType.
        /// </summary>
        void SetEnabled(LocalNotificationType notificationType, bool value);

        bool GetEnabled(LocalNotificationType notificationType);
    }
}
