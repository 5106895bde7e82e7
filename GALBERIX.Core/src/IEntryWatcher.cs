/*
 * Declares callbacks for an input gaining focus and for editing finishing.
 */
namespace GALBERIX.Core
{
	public interface IEntryWatcher
	{
		void EntryGotFocus(object view);
		void EntryDone();
	}
}
