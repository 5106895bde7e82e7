/*
 * Push notification kinds with implicit values 0 to 7, from AuctionOverbid to System.
 */
using Refit;

namespace GALBERIX.Core
{
	public enum PushNotificationType
	{
		AuctionOverbid,
		AuctionEnd,
		MatchResults,
		LineupIncomplete,
		FriendInvite,
		FriendlyMatch,
		IneffectiveTraining,
		System
	}
}
