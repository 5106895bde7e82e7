/*
 * A vertical list layout manager that allows scrolling only when the tutorial state permits it.
 */
using Android.Content;
using AndroidX.RecyclerView.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class GTListViewLayoutManager : LinearLayoutManager
    {
        private readonly ITutorialController _tutorialController;

        /// <summary>
        /// Scrolling is allowed when no tutorial is running, or during a tutorial while the
        /// controller reports the UI locked.
        /// </summary>
        private bool IsScrollEnabled => !TutorialManager.Instance.InProgress || _tutorialController.GetIsUILocked();

        public GTListViewLayoutManager(Context context, bool isEditMode) : base(context)
        {
            if (isEditMode)
            {
                // When isEditMode is true, the controller is not resolved and stays null.
                return;
            }

            _tutorialController = ComponentFactory.Resolve<ITutorialController>();
        }

        public override bool CanScrollVertically()
        {
            return IsScrollEnabled && base.CanScrollVertically();
        }
    }
}
