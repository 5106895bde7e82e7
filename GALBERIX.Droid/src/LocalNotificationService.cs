/*
 * Implements ILocalNotificationService with empty members: scheduling, cancelling and update calls
 * return without doing anything, and GetEnabled reports false for every notification type. Callers
 * therefore see every type as disabled, and SetEnabled does not change that.
 */
using GALBERIX.Core;
using GALBERIX.Core.Json.Member;
using System;

namespace GALBERIX.Droid
{
    public class LocalNotificationService : ILocalNotificationService
    {
        public LocalNotificationService() {
        }

        public void AddTransfermarket(JsonExtendedPlayer player) {
		}

        public void CancelNotification(params string[] ids) {
		}

        public void CreateNotification(string id, string title, string subTitle, string body, double secondsDelay) {
		}

        public bool GetEnabled(LocalNotificationType notificationType) {
            return false;
		}

        public void RemoveAllPlayerNotifications(Guid playerId) {
		}

        public void RemoveTransfermarket(JsonExtendedPlayer player) {
		}

        public void SetEnabled(LocalNotificationType notificationType, bool value) {
		}

        public void UpdateContracts() {
		}

        public void UpdateInactivity() {
		}

        public void UpdateNewSeason() {
		}

        public void UpdateSponsors() {
		}

        public void UpdateStadium() {
		}

        public void UpdateTrainings() {
		}
    }
}
