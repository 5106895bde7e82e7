/*
 * Hosts a TabsView as the view's whole content and lets subclasses reach its tab operations,
 * forwarding each call unchanged. Appear and disappear events run the base handling first. They
 * then go to every tab view that implements IPureView, and on disappearing, views implementing
 * ITabView also get OnTabDisappearing.
 */
using Android.Content;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class BaseTabbedView<T> : BaseView<T>, ITabbedView where T : BaseViewModel
    {
        protected readonly TabsView TabsView;

        public BaseTabbedView(Context context) : base(context)
        {
            // Assigned in the base constructor, so a subclass constructor can add tabs right away.
            TabsView = new TabsView(context);
            SetContent(TabsView);
        }

        protected void AddTab(string name, View view, string tag = null)
        {
            TabsView.AddTab(name, view, tag);
        }

        public void SelectTab(int tabIndex)
        {
            TabsView.SelectTab(tabIndex);
        }

        protected void SetTabTitle(int tabIndex, string text)
        {
            TabsView.SetTabTitle(tabIndex, text);
        }

        protected void SetTabNotificationsCount(int tabIndex, int count)
        {
            TabsView.SetTabNotificationsCount(tabIndex, count);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            foreach (var view in TabsView.GetViews())
            {
                if (view is IPureView pureView)
                {
                    pureView.OnAppearing();
                }
            }
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            foreach (var view in TabsView.GetViews())
            {
                if (view is IPureView pureView)
                {
                    pureView.OnDisappearing();
                }

                // Checked separately from IPureView, so a view implementing both gets both calls,
                // IPureView first.
                if (view is ITabView tabView)
                {
                    tabView.OnTabDisappearing();
                }
            }
        }
    }
}
