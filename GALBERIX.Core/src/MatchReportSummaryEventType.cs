/*
 * Match report event kinds numbered 0 to 4, with Unknown last at 4 rather than at 0.
 */
namespace GALBERIX.Core
{
	public enum MatchReportSummaryEventType
	{
		Replacement = 0,
		Goal = 1,
		YellowCards = 2,
		RedCards = 3,
		Unknown = 4
	}
}
