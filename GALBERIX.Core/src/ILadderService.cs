/*
 * Declares ladder calls taking ladder and opponent ids.
 */
using System;
using System.Threading.Tasks;
namespace GALBERIX.Core
{
	public interface ILadderService
	{
		/// <summary>
		/// When the id is omitted, Guid.Empty is sent.
		/// </summary>
		Task<LadderResponse> GetLadder(Guid ladderId = new Guid());

		Task<LadderChallengeResponse> GetLadderChallenge(Guid ladderId, Guid opponentTeamId);

		Task<TextResponse> RestoreStamina();

		Task<LadderMatchResponse> RunMatch(Guid ladderId, Guid opponentTeamId);
	}
}
