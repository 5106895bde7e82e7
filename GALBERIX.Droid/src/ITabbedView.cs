/*
 * Lets a container be told to switch to the tab at an index.
 */
namespace GALBERIX.Droid
{
    public interface ITabbedView
    {
        void SelectTab(int tabIndex);
    }
}
