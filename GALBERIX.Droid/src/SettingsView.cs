/*
 * Settings screen with a general tab and a notifications tab, both inflated from layouts. The
 * general tab holds the language picker, music and sound switches, version and user name labels, a
 * Facebook login button and profile picture, and buttons for more apps and changing user. The
 * notifications tab binds each toggle's IsOn to one view model flag. The language picker is kept
 * in a field so its menu can be closed when the screen disappears.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class SettingsView : BaseTabbedView<SettingsViewModel>
	{
		private readonly ComboBox _languageComboBox;

		public SettingsView(Context context) : base(context)
		{
			var layout = LayoutInflater.From(context).Inflate(Resource.Layout.view_settings, null);
			AddTab("Settings".Translate(), layout);

			_languageComboBox = layout.FindViewById<ComboBox>(Resource.Id.languageComboBox);
			_languageComboBox.Items = ViewModel.LanguageList;
			Bind(_languageComboBox, "SelectedValue", "SelectedLanguage");
			_languageComboBox.SelectedIndex = 1;

			// The login button asks for the permissions in Settings.FacebookExtendedPermissions
			// and plays no click sound.
			var facebookButton = layout.FindViewById<Xamarin.Facebook.Login.Widget.LoginButton>(Resource.Id.facebookButton);
			facebookButton.SetPermissions(Settings.FacebookExtendedPermissions);
			facebookButton.SetSoundEffect(Sounds.None);

			var facebookImage = layout.FindViewById<Xamarin.Facebook.Login.Widget.ProfilePictureView>(Resource.Id.profilePictureView);
			// The picture gets the current Facebook user id at once, then follows FacebookUserId
			// through the binding.
			facebookImage.ProfileId = ComponentFactory.Resolve<IFacebookService>().UserId;
			Bind(facebookImage, "ProfileId", "FacebookUserId");

			var notificationsLayout = LayoutInflater.From(context).Inflate(Resource.Layout.view_settings_notifications, null);
			AddTab("Notifications".Translate(), notificationsLayout);

			Bind(layout, Resource.Id.switchMusic, "IsOn", "IsMusicEnabled");
			Bind(layout, Resource.Id.switchSound, "IsOn", "IsSoundEnabled");
			Bind(layout, Resource.Id.versionLabel, "Text", nameof(ViewModel.Version));

			// Toggle ids and flag names do not always match, for example
			// toggleFriendInviteAccepted goes to IsFriendMatchEnabled and toggleConstructionEnd to
			// IsBuildingCompleteEnabled; these pairs decide which setting each switch changes.
			Bind(notificationsLayout, Resource.Id.toggleSeasonInformation, "IsOn", "IsSeasonInformationEnabled");
			Bind(notificationsLayout, Resource.Id.toggleSponsorExpire, "IsOn", "IsSponsorExpiredEnabled");
			Bind(notificationsLayout, Resource.Id.togglePlayerContract, "IsOn", "IsPlayerContractEndEnabled");
			Bind(notificationsLayout, Resource.Id.toggleSingleTrainingExpired, "IsOn", "IsSingleTrainingExpiredEnabled");
			Bind(notificationsLayout, Resource.Id.toggleConstructionEnd, "IsOn", "IsBuildingCompleteEnabled");
			Bind(notificationsLayout, Resource.Id.toggleAuctionLastDay, "IsOn", "IsAuctionEndSoonEnabled");
			Bind(notificationsLayout, Resource.Id.toggleAuctionOverbid, "IsOn", "IsAuctionOverbidEnabled");
			Bind(notificationsLayout, Resource.Id.toggleMatchResult, "IsOn", "IsMatchResultsEnabled");
			Bind(notificationsLayout, Resource.Id.toggleIncompleteLineup, "IsOn", "IsLineupIncompleteEnabled");
			Bind(notificationsLayout, Resource.Id.toggleFriendInvite, "IsOn", "IsFriendInviteEnabled");
			Bind(notificationsLayout, Resource.Id.toggleFriendInviteAccepted, "IsOn", "IsFriendMatchEnabled");
			Bind(notificationsLayout, Resource.Id.toggleIneffectiveTraining, "IsOn", "IsIneffectiveTrainingEnabled");
			Bind(notificationsLayout, Resource.Id.toggleReturnInvite, "IsOn", "IsReturnInviteEnabled");
			Bind(notificationsLayout, Resource.Id.toggleSystemMessages, "IsOn", "IsSystemMessagesEnabled");
			Bind(layout, Resource.Id.MoreAlphabetButton, ViewModel.ShowMoreAppsCommand);
			Bind(layout, Resource.Id.changeUserButton, ViewModel.UpdateUserCommand);
			Bind(layout, Resource.Id.userNameLabel, "Text", "ManagerName");
		}

		public override void OnDisappearing()
		{
			base.OnDisappearing();

			// Closes the language picker's menu whenever the screen disappears, after the base
			// handling.
			_languageComboBox.CloseMenu();
		}
	}
}
