/*
 * Declares progress display holders and a percentage update.
 */
namespace GALBERIX.Core
{
	public interface ILoadingProgressService
	{
		IProgressView ProgressViewBig { get; set; }
		IDynamicProgressBar DynamicProgressBar { get; set; }
		bool HiddenView { set; }

		void UpdateProgress(int percentage);
	}
}
