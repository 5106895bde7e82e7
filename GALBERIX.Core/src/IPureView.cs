/*
 * Declares appearing and disappearing hooks a view implements.
 */
namespace GALBERIX.Core
{
	public interface IPureView
	{
		void OnAppearing();

		void OnDisappearing();
	}
}
