/*
 * Three parameterless view steps: Show, Start and Hide.
 */
namespace GALBERIX.Core
{
	public interface IViewPad
	{
		void Show();
		void Start();
        void Hide();
    }
}
