/*
 * Local notification kinds without explicit values, so they are numbered 0 to 6 in declared order.
 */
using Refit;

namespace GALBERIX.Core
{
	public enum LocalNotificationType
	{
		SeasonInforamtions,
		SponsorExpired,
		PlayerContractEnded,
		SingleTrainingExpired,
		BuildingCompleted,
		AuctionEndSoon,
		ReturnInvite
	}
}
