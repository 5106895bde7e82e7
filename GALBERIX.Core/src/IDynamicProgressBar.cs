/*
 * Declares a progress bar driven by a percentage, with a hidden flag.
 */
namespace GALBERIX.Core
{
	public interface IDynamicProgressBar
	{
		void Update(int percentage);
		bool HiddenView { get; set; }
	}
}
