/*
 * Persists the player's sound, notification and intro settings in Xamarin.Essentials Preferences.
 * Each setting is one boolean stored under the property's own name, and each reads true until it
 * is first set. A few setters act at once after saving: the music and sound switches drive
 * ISoundManager, and the season, building and return-invite switches make NotificationHelper
 * cancel or reschedule its reminders. The other switches are only stored here for other code to
 * read. ClearAll removes every stored key, after which all properties read their true defaults
 * again.
 */
using System;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public class PreferencesService : IPreferencesService
    {
        public bool IsMusicEnabled
        {
            // nameof makes the property name the storage key, so renaming a property loses its
            // saved value.
            get => Preferences.Get(nameof(IsMusicEnabled), true);
            set
            {
                // The value is saved first, then the music resumes or pauses to match it.
                Preferences.Set(nameof(IsMusicEnabled), value);

                var manager = ComponentFactory.Resolve<ISoundManager>();
                if (value)
                    manager.PlayMusic();
                else
                    manager.PauseMusic();
            }
        }

        public bool IsSoundEnabled
        {
            get => Preferences.Get(nameof(IsSoundEnabled), true);
            set
            {
                Preferences.Set(nameof(IsSoundEnabled), value);

                // Only the sound manager's enabled flag changes here; nothing is played or stopped
                // directly.
                ComponentFactory.Resolve<ISoundManager>().SetSoundEnabled(value);
            }
        }

        public bool IsSeasonInformationEnabled
        {
            get => Preferences.Get(nameof(IsSeasonInformationEnabled), true);
            set
            {
                // The value is saved first because UpdateNewSeason reads
                // IsSeasonInformationEnabled after cancelling to decide whether to reschedule. The
                // call still goes through that method's once-a-day gate.
                Preferences.Set(nameof(IsSeasonInformationEnabled), value);

                NotificationHelper.Instance.UpdateNewSeason();
            }
        }

        public bool IsSponsorExpiredEnabled
        {
            get => Preferences.Get(nameof(IsSponsorExpiredEnabled), true);
            set => Preferences.Set(nameof(IsSponsorExpiredEnabled), value);
        }

        public bool IsPlayerContractEndEnabled
        {
            get => Preferences.Get(nameof(IsPlayerContractEndEnabled), true);
            set => Preferences.Set(nameof(IsPlayerContractEndEnabled), value);
        }

        public bool IsSingleTrainingExpiredEnabled
        {
            get => Preferences.Get(nameof(IsSingleTrainingExpiredEnabled), true);
            set => Preferences.Set(nameof(IsSingleTrainingExpiredEnabled), value);
        }

        public bool IsBuildingCompleteEnabled
        {
            get => Preferences.Get(nameof(IsBuildingCompleteEnabled), true);
            set
            {
                Preferences.Set(nameof(IsBuildingCompleteEnabled), value);

                // Passing null with DateTime.Now, a non-default date, gets past UpdateStadium's
                // empty-date check and makes it look up the building under construction from the
                // backend. When the switch is off, the call only cancels.
                NotificationHelper.Instance.UpdateStadium(null, DateTime.Now);
            }
        }

        public bool IsReturnInviteEnabled
        {
            get => Preferences.Get(nameof(IsReturnInviteEnabled), true);
            set
            {
                Preferences.Set(nameof(IsReturnInviteEnabled), value);

                // forceUpdate bypasses the once-a-day gate, so the inactivity reminders are
                // cancelled or rebuilt straight away.
                NotificationHelper.Instance.UpdateInactivity(forceUpdate: true);
            }
        }

        public bool IsAuctionEndSoonEnabled
        {
            get => Preferences.Get(nameof(IsAuctionEndSoonEnabled), true);
            set => Preferences.Set(nameof(IsAuctionEndSoonEnabled), value);
        }

        public bool IsAuctionOverbidEnabled
        {
            get => Preferences.Get(nameof(IsAuctionOverbidEnabled), true);
            set => Preferences.Set(nameof(IsAuctionOverbidEnabled), value);
        }

        public bool IsMatchResultsEnabled
        {
            get => Preferences.Get(nameof(IsMatchResultsEnabled), true);
            set => Preferences.Set(nameof(IsMatchResultsEnabled), value);
        }

        public bool IsLineupIncompleteEnabled
        {
            get => Preferences.Get(nameof(IsLineupIncompleteEnabled), true);
            set => Preferences.Set(nameof(IsLineupIncompleteEnabled), value);
        }

        public bool IsFriendInviteEnabled
        {
            get => Preferences.Get(nameof(IsFriendInviteEnabled), true);
            set => Preferences.Set(nameof(IsFriendInviteEnabled), value);
        }

        public bool IsFriendMatchEnabled
        {
            get => Preferences.Get(nameof(IsFriendMatchEnabled), true);
            set => Preferences.Set(nameof(IsFriendMatchEnabled), value);
        }

        public bool IsIneffectiveTrainingEnabled
        {
            get => Preferences.Get(nameof(IsIneffectiveTrainingEnabled), true);
            set => Preferences.Set(nameof(IsIneffectiveTrainingEnabled), value);
        }

        public bool IsSystemMessagesEnabled
        {
            get => Preferences.Get(nameof(IsSystemMessagesEnabled), true);
            set => Preferences.Set(nameof(IsSystemMessagesEnabled), value);
        }

        public bool IntroVideoPlayed
        {
            get => Preferences.Get(nameof(IntroVideoPlayed), true);
            set => Preferences.Set(nameof(IntroVideoPlayed), value);
        }

        public void ClearAll()
        {
            // Clears every key in the app's default preferences store, not only the ones declared
            // in this class.
            Preferences.Clear();
        }
    }
}
