/*
 * Screen ids numbered explicitly from None = 0 to Settings = 33. Members named Parent_Part take
 * the numbers right after their parent; for example, Squad = 16 is followed by Squad_Statistics =
 * 17 and Squad_TrainingProgress = 18.
 */
namespace GALBERIX.Core
{
	public enum ScreenIdentifier
	{
		None = 0,
		Login = 1,
		QuickStart = 2,
		RegisterNewPlayer = 3,
		CountrySelection = 4,

		Club = 5,
		Club_MailDetails = 6,

		Sponsors = 7,
		Inbox = 8,
		Accomplishments = 9,
		Shop = 10,
		Videos = 11,

		Finances = 12,

		Stadium = 13,
		Stadium_Statistics = 14,

		Equipment = 15,

		Squad = 16,
		Squad_Statistics = 17,
		Squad_TrainingProgress = 18,

		Lineup = 19,
		Lineup_Formation = 20,

		Training = 21,

		Scouting = 22,
		Scouting_Details = 23,

		Transfermarket = 24,
		Transfermarket_Auction = 25,

		GTLadder = 26,

		Friends = 27,
		Friends_Invite = 28,
		Friends_Flags = 29,

		League = 30,

		Live = 31,
		Support = 32,
		Settings = 33
	}
}
