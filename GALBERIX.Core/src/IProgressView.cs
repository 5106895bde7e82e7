/*
 * Declares a progress indicator's Start and Stop controls.
 */
namespace GALBERIX.Core
{
	public interface IProgressView
	{
		void Start();
		void Stop();
	}
}
