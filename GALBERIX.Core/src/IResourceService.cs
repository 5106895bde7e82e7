/*
 * Declares read-only money, GTStars and medipack balances, synchronous and asynchronous refresh,
 * spending calls returning Task<bool> with optional prompt text and a Character, direct additions
 * of medipacks and GTStars, and one IResourceUpdatedDelegate set through SetUpdatedDelegate.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface IResourceService
	{
		long Money { get; }

		long GTStars { get; }

		long Medipacks { get; }

		bool IsSuspended { get; set; }

		void Update();

		Task UpdateAsync();

		Task<bool> Spent(int value, bool isPremium, string title = null, string question = null, Character character = Character.Coach);

		/// <summary>
		/// A call such as SpentMoney(100) binds to this one-argument overload rather than the
		/// optional-parameter one, because C# prefers the candidate that needs no omitted defaults.
		/// </summary>
		Task<bool> SpentMoney(int value);

		Task<bool> SpentMoney(int value, string title = null, string question = null, Character character = Character.Coach);

		Task<bool> SpentGTStars(int value, string title = null, string question = null, Character character = Character.Coach);

		Task<bool> SpentMedipacks(int value, string title = null, string question = null, Character character = Character.Coach);

		Task<bool> CheckGTStars(int value);

		void AddMedipacks(int value);

		void AddGTStars(int value);

		void SetUpdatedDelegate(IResourceUpdatedDelegate resourceUpdatedDelegate);
	}

	public interface IResourceUpdatedDelegate
	{
		void Updated();
	}
}
