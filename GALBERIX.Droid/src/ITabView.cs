/*
 * Lets a tab's view react when its tab stops being shown.
 */
namespace GALBERIX.Droid
{
    public interface ITabView
    {
        void OnTabDisappearing();
    }
}
