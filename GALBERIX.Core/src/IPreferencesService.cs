/*
 * Declares user preferences as read/write flags: music and sound switches, one flag per
 * notification category, and whether the intro video was played. ClearAll acts on the whole set at
 * once rather than per flag.
 */
namespace GALBERIX.Core
{
	public interface IPreferencesService
	{
		bool IsMusicEnabled { get; set; }

		bool IsSoundEnabled { get; set; }

		bool IsSeasonInformationEnabled { get; set; }

		bool IsSponsorExpiredEnabled { get; set; }

		bool IsPlayerContractEndEnabled { get; set; }

		bool IsSingleTrainingExpiredEnabled { get; set; }

		bool IsBuildingCompleteEnabled { get; set; }

		bool IsReturnInviteEnabled { get; set; }

		bool IsAuctionEndSoonEnabled { get; set; }

		bool IsAuctionOverbidEnabled { get; set; }

		bool IsMatchResultsEnabled { get; set; }

		bool IsLineupIncompleteEnabled { get; set; }

		bool IsFriendInviteEnabled { get; set; }

		bool IsFriendMatchEnabled { get; set; }

		bool IsIneffectiveTrainingEnabled { get; set; }

		bool IsSystemMessagesEnabled { get; set; }

		bool IntroVideoPlayed { get; set; }

		void ClearAll();
	}
}
