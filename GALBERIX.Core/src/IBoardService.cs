/*
 * Declares shared board state for the UI: messaging keys and channel lists, a timeout, the current
 * view, a device token, the UI-up flag and per-screen badge counts. It also covers app-icon badge
 * updates and initial data loading with or without a completion callback.
 */
using System;
using System.Collections.Generic;
namespace GALBERIX.Core
{
	public interface IBoardService
	{
		string PubnubSubscribeKey { get; }
		string PubnubPublishKey { get; }

		int TIMEOUT { get; }

		IGTViewBase CurrentView { get; set; }

		bool ForceRenderTransfermarketSearchResult { get; set; }

		List<string> PubnubChannelsMyAuctions { get; set; }

		List<string> PubnubChannelsBidsFavourites { get; set; }

		List<string> PubnubChannels { get; set; }

		/// <summary>
		/// Each badge array here has an All…BadgeCount property for the same screen. The six
		/// screens are player, team, friends, support, stadium and training.
		/// </summary>
		int[] PlayerViewControllerBadges { get; }
		int[] TeamViewControllerBadges { get; }
		int[] FriendsViewControllerBadges { get; }
		int[] SupportViewControllerBadges { get; }
		int AllSupportViewControllerBadgeCount { get; }
		int[] StadiumViewControllerBadges { get; }
		int[] TrainingViewControllerBadges { get; }

		void UpdateAppIconBadge();

		/// <summary>
		/// The callback overload lets the caller act once loading finishes, while the parameterless
		/// overload gives no completion signal.
		/// </summary>
		void LoadInitialData(Action callback);
		void LoadInitialData();

		string DeviceToken { get; set; }

		bool IsUIUp { get; set; }

		int AllStadiumViewControllerBadgeCount { get; }

		int AllPlayerViewControllerBadgeCount { get; }

		int AllTrainingViewControllerBadgeCount { get; }

		int AllTeamViewControllerBadgeCount { get; }

		int AllFriendsViewControllerBadgeCount { get; }
	}
}
